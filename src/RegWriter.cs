/*
 * Writes string values to the current user's Software key for a system code.
 */
namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// レジストリの書き込みです。
    /// </summary>
    public class RegWriter : RegBase
    {
        /// <summary>
        /// キーを書き込み用に開きます。無いキーは作ります。
        /// </summary>
        public RegWriter(RegTypeCode inRegTypeCode, string inSystemCD)
        {
            // CreateSubKey opens the key writable and creates it when absent.
            m_RegistryKey = GetHive(inRegTypeCode).CreateSubKey(GetKeyPath(inSystemCD));
        }

        /// <summary>
        /// 文字列の値を保存します。
        /// </summary>
        public void SaveString(string inName, string inValue)
        {
            // SetValue stores the text as a registry string and replaces any earlier value with
            // that name.
            m_RegistryKey.SetValue(inName, inValue);
        }
    }
}
