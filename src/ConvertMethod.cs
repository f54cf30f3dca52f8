/*
 * Builds an http URL from host, port, site and file name.
 */
namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// 変換メソッドです。
    /// </summary>
    public static class ConvertMethod
    {
        /// <summary>
        /// ホスト、ポート、サイト、ファイル名から http://FQDN:port/site/file の形のURLを組み立てます。
        /// </summary>
        public static string GetURL(string inFQDN, int inPort, string inSiteName, string inFileName)
        {
            return "http://" + inFQDN + ":" + inPort.ToString() + "/" + inSiteName + "/" + inFileName;
        }
    }
}
