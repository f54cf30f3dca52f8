/*
 * Holds proxy settings in memory and turns them into an IWebProxy. The constructor and Clear set
 * the defaults: proxy off, port 80 and empty strings. Subclasses fill the properties from their
 * own storage and override Refresh and Save, which do nothing here. EncodeString packs all nine
 * settings into one BSTRX string and unpacks them again, so a whole configuration can be stored as
 * a single value. GetWebProxy reads only the current properties, so callers that need fresh stored
 * values call Refresh first.
 */
namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// プロキシ情報の基底クラスです。
    /// </summary>
    public abstract class WebProxyInfoBase
    {
        #region プロパティ

        /// <summary>
        /// プロキシサーバを使用する場合は true。それ以外の場合は false。
        /// </summary>
        private bool m_UseProxyServer;
        /// <summary>
        /// プロキシサーバを使用する場合は true。それ以外の場合は false。
        /// </summary>
        public bool UseProxyServer
        {
            // GetWebProxy checks this first; false yields null and every other setting is ignored.
            get { return m_UseProxyServer; }
            set { m_UseProxyServer = value; }
        }

        /// <summary>
        /// 個別プロキシ設定をする場合は true。システムプロキシ設定をする場合は false。
        /// </summary>
        private bool m_UseProxyServerSettings;
        /// <summary>
        /// 個別プロキシ設定をする場合は true。システムプロキシ設定をする場合は false。
        /// </summary>
        public bool UseProxyServerSettings
        {
            // In GetWebProxy, true selects the explicit host and port, and false selects the
            // system proxy.
            get { return m_UseProxyServerSettings; }
            set { m_UseProxyServerSettings = value; }
        }

        /// <summary>
        /// プロキシサーバのアドレス
        /// </summary>
        private string m_ProxyServerFQDN;
        /// <summary>
        /// プロキシサーバのアドレス
        /// </summary>
        public string ProxyServerFQDN
        {
            // Used only when UseProxyServer and UseProxyServerSettings are both true.
            get { return m_ProxyServerFQDN; }
            set { m_ProxyServerFQDN = value; }
        }

        /// <summary>
        /// プロキシサーバのポート番号
        /// </summary>
        private int m_ProxyServerPort;
        /// <summary>
        /// プロキシサーバのポート番号
        /// </summary>
        public int ProxyServerPort
        {
            get { return m_ProxyServerPort; }
            set { m_ProxyServerPort = value; }
        }

        /// <summary>
        /// 現在のユーザーのプロパティを反映したプロパティである既定のシステム資格情報を使用す場合は true。それ以外の場合は false。
        /// </summary>
        private bool m_UseProxyDefaultCredential;
        /// <summary>
        /// 現在のユーザーのプロパティを反映したプロパティである既定のシステム資格情報を使用す場合は true。それ以外の場合は false。
        /// </summary>
        public bool UseProxyDefaultCredential
        {
            // Takes precedence over UseProxyClearTextCredential when both are true.
            get { return m_UseProxyDefaultCredential; }
            set { m_UseProxyDefaultCredential = value; }
        }

        /// <summary>
        /// 個別プロキシユーザーを用いて資格情報を使用する場合は true。それ以外の場合は false。
        /// </summary>
        private bool m_UseProxyClearTextCredential;
        /// <summary>
        /// 個別プロキシユーザーを用いて資格情報を使用する場合は true。それ以外の場合は false。
        /// </summary>
        public bool UseProxyClearTextCredential
        {
            get { return m_UseProxyClearTextCredential; }
            set { m_UseProxyClearTextCredential = value; }
        }

        /// <summary>
        /// プロキシサーバに接続するプロキシユーザーの識別子。
        /// 通常はドメインユーザー名が入る。
        /// </summary>
        private string m_ProxyServerUserCD;
        /// <summary>
        /// プロキシサーバに接続するプロキシユーザーの識別子。
        /// 通常はドメインユーザー名が入る。
        /// </summary>
        public string ProxyServerUserCD
        {
            get { return m_ProxyServerUserCD; }
            set { m_ProxyServerUserCD = value; }
        }

        /// <summary>
        /// プロキシサーバに接続するプロキシユーザーのパスワード。
        /// </summary>
        private string m_ProxyServerUserPassword;
        /// <summary>
        /// プロキシサーバに接続するプロキシユーザーのパスワード。
        /// </summary>
        public string ProxyServerUserPassword
        {
            get { return m_ProxyServerUserPassword; }
            set { m_ProxyServerUserPassword = value; }
        }

        /// <summary>
        /// プロキシサーバに接続するのドメイン情報。
        /// </summary>
        private string m_ProxyServerUserDomain;
        /// <summary>
        /// プロキシサーバに接続するのドメイン情報。
        /// </summary>
        public string ProxyServerUserDomain
        {
            get { return m_ProxyServerUserDomain; }
            set { m_ProxyServerUserDomain = value; }
        }
        #endregion

        #region 文字列へのエンコード/デコード

        /// <summary>
        /// エンコード文字列です。
        /// </summary>
        public virtual string EncodeString
        {
            get
            {
                // The index of each value is the stored format; the getter and setter use the same
                // nine positions, so a new setting means adding index 9 to both.
                var result = new BSTRX(9);
                // bool.ToString gives "True" or "False", which bool.Parse in the setter accepts
                // back.
                result[0] = UseProxyServerSettings.ToString();
                result[1] = ProxyServerFQDN;
                result[2] = ProxyServerPort.ToString();
                result[3] = UseProxyDefaultCredential.ToString();
                result[4] = UseProxyClearTextCredential.ToString();
                result[5] = ProxyServerUserCD;
                result[6] = ProxyServerUserPassword;
                result[7] = ProxyServerUserDomain;
                result[8] = UseProxyServer.ToString();

                //Ｐ．文字列にして返す
                return result.Plain;
            }
            set
            {
                //Ｐ．エンコードされた内容が無いのであれば消去だけ行って終了
                if (value.Length == 0)
                {
                    // An empty string restores the Clear defaults instead of being parsed.
                    Clear();
                    return;
                }

                //Ｐ．ＢＳＴＲＸとして解釈
                var cooked = new BSTRX(value, BSTRX.StringStyle.Plain);

                //Ｐ．デコードして結果に格納
                UseProxyServerSettings = bool.Parse(cooked[0]);
                ProxyServerFQDN = cooked[1];
                // bool.Parse and int.Parse throw FormatException on a malformed part, and fields
                // assigned before it keep their new values; for example, a bad port leaves
                // UseProxyServerSettings and ProxyServerFQDN already set.
                ProxyServerPort = int.Parse(cooked[2]);
                UseProxyDefaultCredential = bool.Parse(cooked[3]);
                UseProxyClearTextCredential = bool.Parse(cooked[4]);
                ProxyServerUserCD = cooked[5];
                ProxyServerUserPassword = cooked[6];
                ProxyServerUserDomain = cooked[7];
                UseProxyServer = bool.Parse(cooked[8]);
            }
        }
        #endregion

        /// <summary>
        /// インスタンスを消去します。
        /// </summary>
        public void Clear()
        {
            m_UseProxyServer = false;
            m_UseProxyServerSettings = false;
            m_ProxyServerFQDN = string.Empty;
            // Port 80 is also the default argument INIWebProxyBase passes when reading the port
            // entry.
            m_ProxyServerPort = 80;
            m_UseProxyDefaultCredential = false;
            m_UseProxyClearTextCredential = false;
            m_ProxyServerUserCD = string.Empty;
            m_ProxyServerUserPassword = string.Empty;
            m_ProxyServerUserDomain = string.Empty;
        }

        /// <summary>
        /// 内容を再読込みします。
        /// </summary>
        public virtual void Refresh()
        {
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        public WebProxyInfoBase()
        {
            // The base constructor runs before the derived constructor body, so subclasses start
            // from these defaults and then overwrite them.
            Clear();
        }

        /// <summary>
        /// インスタンスの情報を保存します。
        /// </summary>
        public virtual void Save()
        {
        }

        /// <summary>
        /// 設定値に応じたWebProxy情報を返却します。
        /// </summary>
        /// <returns>WebProxy情報</returns>
        public System.Net.IWebProxy GetWebProxy()
        {
            //UseProxyServer値がfalseの場合は、nullを返す
            if (!UseProxyServer)
            {
                // HttpCheck assigns this null to HttpWebRequest.Proxy, which means no proxy at
                // all.
                return null;
            }

            System.Net.IWebProxy result;
            //UseProxyServerSettings値がtrueの場合は、ProxyServerFQDNとProxyServerPortで指定されたプロキシサーバーを使用する
            //UseProxyServerSettings値がfalseの場合は、システムのプロキシ設定を使用する
            if (UseProxyServerSettings)
            {
                // WebProxy(string, int) forms the proxy URI from the configured host and port, for
                // example the host with port 8080.
                result = new System.Net.WebProxy(ProxyServerFQDN, ProxyServerPort);
            }
            else
            {
                // Reflects the system proxy settings at the time of this call; nothing here caches
                // the result.
                result = System.Net.WebRequest.GetSystemWebProxy();
            }
            //UseProxyDefaultCredential値がtrueの場合は、既定の資格情報を使用する
            //UseProxyClearTextCredential値がtrueの場合は、ユーザー名とパスワードによる資格情報を使用する。
            //ProxyServerUserDomain項目が空でない場合は、ドメインを付加する。
            if (UseProxyDefaultCredential)
            {
                // With neither credential flag set, no credentials are assigned and the proxy
                // keeps the Credentials it was created with.
                result.Credentials = System.Net.CredentialCache.DefaultCredentials;
            }
            else if (UseProxyClearTextCredential)
            {
                // An empty domain selects the two-argument NetworkCredential, and any other value
                // is passed as the domain; the domain must be non-null when this flag is on.
                if (m_ProxyServerUserDomain.Length == 0)
                {
                    result.Credentials = new System.Net.NetworkCredential(m_ProxyServerUserCD, m_ProxyServerUserPassword);
                }
                else
                {
                    result.Credentials = new System.Net.NetworkCredential(m_ProxyServerUserCD, m_ProxyServerUserPassword, m_ProxyServerUserDomain);
                }
            }
            // A new proxy object is built on every call, so property changes affect only proxies
            // obtained afterwards.
            return result;
        }
    }
}
