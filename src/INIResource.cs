/*
 * Supplies the user agent string the library sends.
 */
namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// 共通の資源です。
    /// </summary>
    public static class INIResource
    {
        /// <summary>
        /// このライブラリのユーザーエージェント、&lt;システムコード&gt;/&lt;アセンブリのバージョン&gt; です。
        /// </summary>
        public static string HTTP_UserAgent
        {
            get { return BRGEnvironments.BridgeSystemCD + "/" + typeof(INIResource).Assembly.GetName().Version.ToString(); }
        }
    }
}
