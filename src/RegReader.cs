/*
 * Reads string values from the current user's Software key for a system code.
 */
namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// レジストリの読み込みです。
    /// </summary>
    public class RegReader : RegBase
    {
        /// <summary>
        /// キーを読み込み用に開きます。無いキーは開きません。
        /// </summary>
        public RegReader(RegTypeCode inRegTypeCode, string inSystemCD)
        {
            // OpenSubKey opens the key read-only and returns null when the key is missing;
            // GetString then treats every value as missing.
            m_RegistryKey = GetHive(inRegTypeCode).OpenSubKey(GetKeyPath(inSystemCD));
        }

        /// <summary>
        /// 文字列の値を返します。キーか値が無い場合は既定値です。
        /// </summary>
        public string GetString(string inName, string inDefault)
        {
            if (m_RegistryKey == null) return inDefault;
            return (string)m_RegistryKey.GetValue(inName, inDefault);
        }
    }
}
