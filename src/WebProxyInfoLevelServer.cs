/*
 * Fills the proxy settings from BRGWebProxy.ini through a fresh INIWebProxy, which loads the file
 * again on every construction. Construction and Refresh copy all nine values in. Save copies them
 * out to a new INIWebProxy and calls its Save, which writes the file and clears pooled SOAP
 * clients. Because each Refresh opens the file again, HttpCheck sees edits on its next Check.
 */
namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// サーバレベルのプロキシ情報です。
    /// </summary>
    public class WebProxyInfoLevelServer : WebProxyInfoBase
    {
        /// <summary>
        /// 設定用ＩＮＩファイルの存在判定をします。
        /// <para>false :ファイルが存在しない</para>
        /// <para>true  :ファイルが存在する</para>
        /// </summary>
        public bool ExitsINIFile
        {
            get
            {
                // Builds and loads a whole INIWebProxy, including decoding its credentials, just
                // to test whether the file exists.
                var iniWebProxy = new INIWebProxy();
                return iniWebProxy.ExitsINIFile;
            }
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        public WebProxyInfoLevelServer()
        {
            doLoad();
        }

        /// <summary>
        /// 僕を読み込む。
        /// </summary>
        private void doLoad()
        {
            //Ｐ．設定用ＩＮＩファイルを開く
            var iniWebProxyInfo = new INIWebProxy();

            // INIWebProxy has already decoded the credentials, so they are held here in decoded
            // form.
            UseProxyServer = iniWebProxyInfo.UseProxyServer;
            UseProxyServerSettings = iniWebProxyInfo.UseProxyServerSettings;
            ProxyServerFQDN = iniWebProxyInfo.ProxyServerFQDN;
            ProxyServerPort = iniWebProxyInfo.ProxyServerPort;
            UseProxyDefaultCredential = iniWebProxyInfo.UseProxyDefaultCredential;
            UseProxyClearTextCredential = iniWebProxyInfo.UseProxyClearTextCredential;
            ProxyServerUserCD = iniWebProxyInfo.ProxyServerUserCD;
            ProxyServerUserPassword = iniWebProxyInfo.ProxyServerUserPassword;
            ProxyServerUserDomain = iniWebProxyInfo.ProxyServerUserDomain;
        }

        /// <summary>
        /// 内容を再読込みします。
        /// </summary>
        public override void Refresh()
        {
            // Unlike INIWebProxyBase.Refresh, this always rereads without checking whether the
            // file changed.
            doLoad();
        }

        /// <summary>
        /// インスタンスの情報を保存します。
        /// </summary>
        public override void Save()
        {
            //Ｐ．設定用ＩＮＩファイルを開く
            var iniWebProxyInfo = new INIWebProxy();

            // Every one of the nine properties is copied, so Save replaces all stored values,
            // including ones changed in the file since this object last loaded.
            iniWebProxyInfo.UseProxyServer = this.UseProxyServer;
            iniWebProxyInfo.UseProxyServerSettings = this.UseProxyServerSettings;
            iniWebProxyInfo.ProxyServerFQDN = this.ProxyServerFQDN;
            iniWebProxyInfo.ProxyServerPort = this.ProxyServerPort;
            iniWebProxyInfo.UseProxyDefaultCredential = this.UseProxyDefaultCredential;
            iniWebProxyInfo.UseProxyClearTextCredential = this.UseProxyClearTextCredential;
            iniWebProxyInfo.ProxyServerUserCD = this.ProxyServerUserCD;
            iniWebProxyInfo.ProxyServerUserPassword = this.ProxyServerUserPassword;
            iniWebProxyInfo.ProxyServerUserDomain = this.ProxyServerUserDomain;

            iniWebProxyInfo.Save();
        }
    }
}
