/*
 * Loads and saves a proxy configuration kept in an INI file, whose folder comes from
 * BRGEnvironments for the given system code. The constructor loads at once. Reload always rebuilds
 * from the file, while Refresh rebuilds only when INIFile.Refresh reports a change. The user code,
 * password and domain go through Crypto.Decode when read and Crypto.Encode when written, and empty
 * values are stored as empty. Save writes every property back and then clears all pooled SOAP
 * clients, so clients built with the old proxy are not reused.
 */
namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// 僕です。
    /// </summary>
    public abstract class INIWebProxyBase
    {
        /// <summary>
        /// 僕です。
        /// </summary>
        private string m_SystemCD;
        /// <summary>
        /// 僕です。
        /// </summary>
        private string m_FileName;
        /// <summary>
        /// 僕です。
        /// </summary>
        private INIFile m_INIFile;

        #region 暗号化

        /// <summary>
        /// 暗号化キーです。
        /// </summary>
        private const string c_CryptoKey1 = "CRYPTO_KEY_PLACEHOLDER";
        /// <summary>
        /// 暗号化キーです。
        /// </summary>
        private const string c_CryptoKey2 = "CRYPTO_KEY_SUFFIX_PLACEHOLDER";

        /// <summary>
        /// 僕です。
        /// </summary>
        private CryptoP2 m_Crypto;
        /// <summary>
        /// 僕です。
        /// </summary>
        private CryptoP2 Crypto
        {
            // Created on first access and then reused, so loading a file with no stored
            // credentials never builds a CryptoP2; its argument is the two constants joined.
            get
            {
                if (m_Crypto == null)
                    m_Crypto = new CryptoP2(c_CryptoKey1 + c_CryptoKey2);
                return m_Crypto;
            }
        }
        #endregion

        #region セクション名
        /// <summary>
        /// These names are read by doLoad and written by Save; renaming one leaves the value
        /// already stored under the old name unread.
        /// </summary>
        private const string c_UseProxyServer = "UseProxyServer";
        private const string c_UseProxyServerSettings = "UseProxyServerSettings";
        private const string c_ProxyServerFQDN = "ProxyServerFQDN";
        private const string c_ProxyServerPort = "ProxyServerPort";
        private const string c_UseProxyDefaultCredential = "UseProxyDefaultCredential";
        private const string c_UseProxyClearTextCredential = "UseProxyClearTextCredential";
        private const string c_ProxyServerUserCD = "ProxyServerUserCD";
        private const string c_ProxyServerUserPassword = "ProxyServerUserPassword";
        private const string c_ProxyServerUserDomain = "ProxyServerUserDomain";
        #endregion

        #region プロパティー

        /// <summary>
        /// 僕です。
        /// </summary>
        public bool UseProxyServer { get; set; }
        /// <summary>
        /// 僕です。
        /// </summary>
        public bool UseProxyServerSettings { get; set; }
        /// <summary>
        /// 僕です。
        /// </summary>
        public string ProxyServerFQDN { get; set; }
        /// <summary>
        /// 僕です。
        /// </summary>
        public int ProxyServerPort { get; set; }
        /// <summary>
        /// 僕です。
        /// </summary>
        public bool UseProxyDefaultCredential { get; set; }
        /// <summary>
        /// 僕です。
        /// </summary>
        public bool UseProxyClearTextCredential { get; set; }
        /// <summary>
        /// 僕です。
        /// </summary>
        public string ProxyServerUserCD { get; set; }
        /// <summary>
        /// 僕です。
        /// パスワード。
        /// </summary>
        public string ProxyServerUserPassword { get; set; }
        /// <summary>
        /// 僕です。
        /// </summary>
        public string ProxyServerUserDomain { get; set; }
        #endregion

        /// <summary>
        /// 僕です。
        /// </summary>
        /// <param name="inSystemCD">僕です。</param>
        /// <param name="inFileName">
        /// 僕です。
        /// 内部で環境に合わせてフォルダ名を加える。
        /// </param>
        public INIWebProxyBase(string inSystemCD, string inFileName)
        {
            // Both fields must be set before Reload, because doLoad uses them to locate the file.
            m_SystemCD = inSystemCD;
            m_FileName = inFileName;
            Reload();
        }


        /// <summary>
        /// 僕です。
        /// </summary>
        public void Reload()
        {
            // Unlike Refresh, this rereads even when the file is unchanged, so any unsaved
            // property edits are discarded.
            doLoad();
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        public bool ExitsINIFile
        {
            get
            {
                // m_INIFile exists once construction has finished, because the constructor always
                // loads.
                return m_INIFile.INIAttribute.Exists;
            }
        }

        /// <summary>
        /// 僕です。
        /// INIファイルのパスです。
        /// </summary>
        public string INIFilePath
        {
            get
            {
                return m_INIFile.INIFilePath;
            }
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        private void doLoad()
        {
            //Ｐ．設定用ＩＮＩファイルを開く
            m_INIFile = new INIFile(
                new BRGEnvironments(
                m_SystemCD).INIFileFolderPath, m_FileName, false, false);

            // false and 80 are passed as the default arguments of these readers.
            UseProxyServer = m_INIFile[c_UseProxyServer].GetBoolSingleValue(false);
            UseProxyServerSettings = m_INIFile[c_UseProxyServerSettings].GetBoolSingleValue(false);
            // The host is taken as stored, without decoding and without a default argument.
            ProxyServerFQDN = m_INIFile[c_ProxyServerFQDN].SingleValue;
            ProxyServerPort = m_INIFile[c_ProxyServerPort].GetIntSingleValue(80);
            UseProxyDefaultCredential = m_INIFile[c_UseProxyDefaultCredential].GetBoolSingleValue(false);
            UseProxyClearTextCredential = m_INIFile[c_UseProxyClearTextCredential].GetBoolSingleValue(false);

            // An empty entry skips decoding, so an empty user code, password or domain stays an
            // empty string instead of going through Crypto.Decode.
            if (m_INIFile[c_ProxyServerUserCD].SingleValue.Length == 0)
            {
                ProxyServerUserCD = string.Empty;
            }
            else
            {
                ProxyServerUserCD = Crypto.Decode(m_INIFile[c_ProxyServerUserCD].SingleValue);
            }

            if (m_INIFile[c_ProxyServerUserPassword].SingleValue.Length == 0)
            {
                ProxyServerUserPassword = string.Empty;
            }
            else
            {
                ProxyServerUserPassword = Crypto.Decode(m_INIFile[c_ProxyServerUserPassword].SingleValue);
            }

            if (m_INIFile[c_ProxyServerUserDomain].SingleValue.Length == 0)
            {
                ProxyServerUserDomain = string.Empty;
            }
            else
            {
                ProxyServerUserDomain = Crypto.Decode(m_INIFile[c_ProxyServerUserDomain].SingleValue);
            }
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        public bool Refresh()
        {
            //Ｐ．ファイルに変化がない
            if (!m_INIFile.Refresh()) return false;

            // Reached only when INIFile.Refresh reports a change; the true result tells callers
            // that the properties were replaced.
            doLoad();
            return true;
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        public void Save()
        {
            // Each value is set on m_INIFile and written out by the m_INIFile.Save call below.
            m_INIFile[c_UseProxyServer].SetBoolSingleValue(UseProxyServer);
            m_INIFile[c_UseProxyServerSettings].SetBoolSingleValue(UseProxyServerSettings);
            m_INIFile[c_ProxyServerFQDN].SetStringSingleValue(ProxyServerFQDN);
            m_INIFile[c_ProxyServerPort].SetIntSingleValue(ProxyServerPort);
            m_INIFile[c_UseProxyDefaultCredential].SetBoolSingleValue(UseProxyDefaultCredential);
            m_INIFile[c_UseProxyClearTextCredential].SetBoolSingleValue(UseProxyClearTextCredential);

            // The user code, password and domain must be non-null here because Length is read; an
            // empty one is stored as empty rather than encoded.
            if (ProxyServerUserCD.Length == 0)
            {
                m_INIFile[c_ProxyServerUserCD].SetStringSingleValue(string.Empty);
            }
            else
            {
                m_INIFile[c_ProxyServerUserCD].SetStringSingleValue(Crypto.Encode(ProxyServerUserCD));
            }

            if (ProxyServerUserPassword.Length == 0)
            {
                m_INIFile[c_ProxyServerUserPassword].SetStringSingleValue(string.Empty);
            }
            else
            {
                m_INIFile[c_ProxyServerUserPassword].SetStringSingleValue(Crypto.Encode(ProxyServerUserPassword));
            }

            if (ProxyServerUserDomain.Length == 0)
            {
                m_INIFile[c_ProxyServerUserDomain].SetStringSingleValue(string.Empty);
            }
            else
            {
                m_INIFile[c_ProxyServerUserDomain].SetStringSingleValue(Crypto.Encode(ProxyServerUserDomain));
            }

            // Uses the system code given to the constructor; if this call throws, the SOAP pool is
            // not cleared.
            m_INIFile.Save(m_SystemCD);

            //Ｐ．プロキシ情報を変更する事により存在するＳＯＡＰクライアントは無効になるので、リロードする。
            SOAPClientStack.ClearSOAPClient();
        }
    }
}
