using Microsoft.Win32;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// レジストリの Software\&lt;システムコード&gt; キーの基底クラスです。
    /// </summary>
    public abstract class RegBase : DisposeBase
    {
        /// <summary>
        /// レジストリの種類です。
        /// </summary>
        public enum RegTypeCode
        {
            /// <summary>
            /// 現在のユーザーです。
            /// </summary>
            Current,
        }

        /// <summary>
        /// 開いたキーです。無い場合は null です。
        /// </summary>
        protected RegistryKey m_RegistryKey;

        /// <summary>
        /// キーのパスを返します。
        /// </summary>
        protected static string GetKeyPath(string inSystemCD)
        {
            return @"Software\" + inSystemCD;
        }

        /// <summary>
        /// 種類のハイブを返します。Current は現在のユーザーです。
        /// </summary>
        protected static RegistryKey GetHive(RegTypeCode inRegTypeCode)
        {
            return Registry.CurrentUser;
        }

        /// <summary>
        /// キーを閉じます。
        /// </summary>
        protected override void doDispose()
        {
            if (m_RegistryKey != null) m_RegistryKey.Close();
        }
    }
}
