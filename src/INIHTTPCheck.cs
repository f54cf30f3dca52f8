namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// HTTPチェックです。
    /// </summary>
    public class INIHTTPCheck
    {
        #region インスタンス

        /// <summary>
        /// 僕のインスタンスです。
        /// </summary>
        private static INIHTTPCheck s_INIHTTPCheck;

        /// <summary>
        /// 僕のインスタンスを返します。
        /// </summary>
        /// <returns>僕のインスタンス</returns>
        public static INIHTTPCheck GetInstance()
        {
            // Loaded lazily once per process with no lock, so the settings are read only once;
            // later edits to the file are not picked up.
            if (s_INIHTTPCheck == null)
            {
                s_INIHTTPCheck = new INIHTTPCheck();
            }
            return s_INIHTTPCheck;
        }
        #endregion

        #region ファイル・セクション名

        /// <summary>
        /// ファイル名です。
        /// </summary>
        private const string c_FileName = "BRGHTTPCheck.ini";

        /// <summary>
        /// HTTP リクエストクライアントがサーバの要求に従って宛先の URI を自動的に変更することを許可するかどうかを示す値のセクション名です。
        /// </summary>
        private const string c_WebRequestAutoRedirect = "WebRequestAutoRedirect";
        /// <summary>
        /// HTTP リクエストクライアントがサーバの最大リダイレクト要求を受け付ける最大回数のセクション名です。
        /// </summary>
        private const string c_WebRequestMaximumRedirectCount = "WebRequestMaximumRedirectCount";
        /// <summary>
        /// インターネットの要求に対して同じ TCP 接続を使用するかどうかを示す値のセクション名です。
        /// </summary>
        private const string c_WebRequestKeepAlive = "WebRequestKeepAlive";
        #endregion

        #region プロパティー
        /// <summary>
        /// HTTP リクエストクライアントがサーバの要求に従って宛先の URI を自動的に変更することを許可するかどうかを示す値を取得または設定します。
        /// </summary>
        public bool WebRequestAutoRedirect { get; private set; }
        /// <summary>
        /// HTTP リクエストクライアントがサーバの最大リダイレクト要求を受け付ける最大回数を取得または設定します。
        /// </summary>
        public int WebRequestMaximumRedirectCount { get; private set; }
        /// <summary>
        /// インターネットの要求に対して同じ TCP 接続を使用するかどうかを示す値を取得または設定します。
        /// </summary>
        public bool WebRequestKeepAlive { get; private set; }
        #endregion

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        public INIHTTPCheck()
        {
            doLoad();
        }


        /// <summary>
        /// 内容を読み込みます。
        /// </summary>
        private void doLoad()
        {
            //Ｐ．ＩＮＩファイルを開く
            var iniFile = new INIFile(
                new BRGEnvironments(
                BRGEnvironments.BridgeSystemCD).INIFileFolderPath, c_FileName, false, false);

            //Ｐ．内容を読み込む
            WebRequestAutoRedirect = iniFile[c_WebRequestAutoRedirect].GetBoolSingleValue(true);
            // Defaults when the keys are missing: auto redirect on, at most 50 redirects,
            // keep-alive off.
            WebRequestMaximumRedirectCount = iniFile[c_WebRequestMaximumRedirectCount].GetIntSingleValue(50);
            WebRequestKeepAlive = iniFile[c_WebRequestKeepAlive].GetBoolSingleValue(false);
        }
    }
}
