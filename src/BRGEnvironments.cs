using System;
using System.IO;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// システムの環境です。
    /// </summary>
    public class BRGEnvironments
    {
        /// <summary>
        /// このシステムのシステムコードです。
        /// </summary>
        public static readonly string BridgeSystemCD = "Bridge";

        /// <summary>
        /// システムコードです。
        /// </summary>
        private string m_SystemCD;

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="inSystemCD">システムコード</param>
        public BRGEnvironments(string inSystemCD)
        {
            m_SystemCD = inSystemCD;
        }

        /// <summary>
        /// ＩＮＩファイルのフォルダ、&lt;プログラムのフォルダ&gt;/&lt;システムコード&gt; です。
        /// </summary>
        public string INIFileFolderPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_SystemCD); }
        }
    }
}
