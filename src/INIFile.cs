/*
 * Reads and writes a settings file in which each [name] line is followed by one line holding that
 * section's value. The constructor loads the file into a dictionary of sections, and the indexer
 * hands out sections, creating empty ones on demand. Refresh reloads the file when its existence,
 * write time or size has changed since the last load. Save writes all sections back while holding
 * a named mutex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// ＩＮＩファイルです。[セクション名] の行の次の行がその値です。
    /// </summary>
    public class INIFile
    {
        /// <summary>
        /// true の場合、ファイルが無ければ FileNotFoundException。false の場合、無いファイルは空として読みます。
        /// </summary>
        private bool m_MustExist;
        /// <summary>
        /// true の場合、読み込み専用で Save は InvalidOperationException。
        /// </summary>
        private bool m_ReadOnly;
        /// <summary>
        /// セクション名ごとのセクションです。
        /// </summary>
        private Dictionary<string, INISection> m_SectionDictionary;

        /// <summary>
        /// ＩＮＩファイルのパスです。
        /// </summary>
        public string INIFilePath { get; private set; }

        /// <summary>
        /// 最後に読み込んだ時のファイルの属性です。
        /// </summary>
        public FileInfo INIAttribute { get; private set; }

        /// <summary>
        /// ファイルを開いて読み込みます。
        /// </summary>
        /// <param name="inFolderPath">フォルダのパス</param>
        /// <param name="inFileName">ファイル名</param>
        /// <param name="inMustExist">true の場合、ファイルが無ければ例外</param>
        /// <param name="inReadOnly">true の場合、保存しない</param>
        public INIFile(string inFolderPath, string inFileName, bool inMustExist, bool inReadOnly)
        {
            INIFilePath = Path.Combine(inFolderPath, inFileName);
            m_MustExist = inMustExist;
            m_ReadOnly = inReadOnly;
            doLoad();
        }

        /// <summary>
        /// セクションを返します。無いセクションは空の値で加えます。
        /// </summary>
        public INISection this[string inSectionName]
        {
            get
            {
                INISection result;
                // Reading an unknown section adds it, so a later Save writes that section with an
                // empty value.
                if (!m_SectionDictionary.TryGetValue(inSectionName, out result))
                {
                    result = new INISection();
                    m_SectionDictionary.Add(inSectionName, result);
                }
                return result;
            }
        }

        /// <summary>
        /// 内容を読み込みます。
        /// </summary>
        private void doLoad()
        {
            //Ｐ．属性をこの時点のものに固定する
            INIAttribute = new FileInfo(INIFilePath);
            // Refresh fills the cached attributes now, so Refresh() later compares against the
            // file as it was at load time.
            INIAttribute.Refresh();
            m_SectionDictionary = new Dictionary<string, INISection>();
            if (!INIAttribute.Exists)
            {
                if (m_MustExist) throw new FileNotFoundException(INIFilePath);
                return;
            }

            //Ｐ．[セクション名] の次の行を値とする
            var lines = File.ReadAllLines(INIFilePath);
            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i].Trim();
                if (line.Length < 2 || line[0] != '[' || line[line.Length - 1] != ']') continue;
                // The line after a header is always consumed as its value, even if it looks like
                // another header.
                i++;
                // The value line is kept untrimmed. A header on the last line gets an empty value,
                // and a repeated header overwrites the earlier value.
                this[line.Substring(1, line.Length - 2)].SetStringSingleValue(i < lines.Length ? lines[i] : string.Empty);
            }
        }

        /// <summary>
        /// 最後に読み込んでからファイルが現れた、消えた、書かれた場合は読み直して true を返します。
        /// </summary>
        public bool Refresh()
        {
            var current = new FileInfo(INIFilePath);
            // No change is seen while the file stays absent, or stays present with the same UTC
            // write time and length; an edit that keeps both the same goes unnoticed.
            if (current.Exists == INIAttribute.Exists
                && (!current.Exists
                    || (current.LastWriteTimeUtc == INIAttribute.LastWriteTimeUtc && current.Length == INIAttribute.Length)))
            {
                return false;
            }

            doLoad();
            return true;
        }

        /// <summary>
        /// システムコードとファイル名の排他の中で、フォルダが無ければ作ってファイルを書きます。
        /// </summary>
        /// <param name="inSystemCD">システムコード</param>
        public void Save(string inSystemCD)
        {
            if (m_ReadOnly) throw new InvalidOperationException("Read-only INI file: " + INIFilePath);

            var text = new StringBuilder();
            foreach (var section in m_SectionDictionary)
            {
                text.Append('[').Append(section.Key).AppendLine("]");
                text.AppendLine(section.Value.SingleValue);
            }

            // The mutex name joins the system code and the file name, so saves of that file from
            // other processes wait for each other. The folder is created inside the lock.
            using (new WaitMutex(inSystemCD + "." + Path.GetFileName(INIFilePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(INIFilePath));
                File.WriteAllText(INIFilePath, text.ToString());
            }
        }
    }
}
