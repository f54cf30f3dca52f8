/*
 * Keeps the current user's proxy settings in the registry as one value: the base EncodeString
 * passed through CryptoP1 with a constant key. The constructor loads that value and Save writes it
 * back. Refresh is not overridden, so it does nothing.
 */
namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// ユーザーレベルのプロキシ情報です。
    /// </summary>
    public class WebProxyInfoLevelUser : WebProxyInfoBase
    {
        private const string c_CryptoKey = "CRYPTO_KEY_PLACEHOLDER";
        private const string c_RegKey = "WebProxyInfo";

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        public WebProxyInfoLevelUser()
        {
            using (var regReader = new RegReader(RegBase.RegTypeCode.Current, BRGEnvironments.BridgeSystemCD))
            {
                // The setter below decodes the value first; the base setter then parses the nine
                // fields, or calls Clear if the decoded text is empty.
                EncodeString = regReader.GetString(c_RegKey, string.Empty);
            }

        }

        /// <summary>
        /// インスタンスの情報を保存します。
        /// </summary>
        public override void Save()
        {
            using (var regWriter = new RegWriter(RegBase.RegTypeCode.Current, BRGEnvironments.BridgeSystemCD))
            {
                regWriter.SaveString(c_RegKey, EncodeString);
            }
        }

        /// <summary>
        /// 暗号化されたエンコード文字列です。
        /// </summary>
        public override string EncodeString
        {
            get
            {
                var crypto = new CryptoP1(c_CryptoKey);
                return crypto.Encode(base.EncodeString);
            }
            set
            {
                var crypto = new CryptoP1(c_CryptoKey);
                base.EncodeString = crypto.Decode(value);
            }
        }
    }
}
