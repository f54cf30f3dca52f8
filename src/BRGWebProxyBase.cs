/*
 * Gives subclasses and callers a static URL builder that passes its four arguments to
 * ConvertMethod.GetURL.
 */
namespace lorrevia.com.Bridge.Common
{
    public abstract class BRGWebProxyBase : DisposeBase
    {
        public static string GetURL(string inFQDN, int inPort, string inSiteName, string inFileName)
        {
            return ConvertMethod.GetURL(inFQDN, inPort, inSiteName, inFileName);
        }
    }
}
