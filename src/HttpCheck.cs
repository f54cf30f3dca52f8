/*
 * Checks whether an HTTP URL answers with status 200 by sending one request, optionally through a
 * proxy, and records the status, a result message and the round-trip time. All constructors funnel
 * into the six-argument one, which parses the URL into a Uri and copies the redirect and
 * keep-alive defaults from the shared INIHTTPCheck instance. Check then builds a fresh
 * HttpWebRequest from these fields on every call. After Check returns, HttpStatus, RoundTripTime,
 * RedirectLocation and RedirectOccurred describe that call, and the next Check resets and
 * overwrites them.
 */
using System;
using System.Net;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Webリクエスト。ICMPが無効なHTTPサーバをリモートチェックするにはこちらの方が扱いやすい、とのことです。
    /// </summary>
    public class HttpCheck
    {
        /// <summary>
        /// WebProxyのInfoです。
        /// </summary>
        private WebProxyInfoBase m_WebProxyInfoBase;
        /// <summary>
        /// ネットワーク扱いが容易になる再利用可能なURL構文解析済みのアドレスです。
        /// </summary>
        private Uri m_Uri;

        /// <summary>
        /// 僕です。
        /// </summary>
        private string m_URL;
        /// <summary>
        /// 僕です。
        /// </summary>
        public string URL
        {
            get
            {
                return m_URL;
            }
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        private string m_HostName;
        /// <summary>
        /// 僕です。
        /// </summary>
        public string HostName
        {
            get { return m_HostName; }
        }

		/// <summary>
		/// リクエストに使用するユーザー エージェント ヘッダーの値です。 
		/// </summary>
		public string UserAgent
		{
			// Set only by the constructor; while it is null, Check leaves the request's own
			// User-Agent header untouched.
			get;
			private set;
		}

        /// <summary>
        /// 僕です。
        /// </summary>
        private string m_URL4Display;
        /// <summary>
        /// 僕です。
        /// </summary>
        public string URL4Display
        {
            get
            {
                // Used only inside ResultMessage text; the constructors that take no display value
                // pass the URL itself.
                return m_URL4Display;
            }
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        private int m_TimeoutMilliseconds;

        /// <summary>
        /// 僕です。
        /// </summary>
        public int TimeoutMilliseconds
        {
            // Applied to HttpWebRequest.Timeout at each Check, so a change takes effect on the
            // next call; the one-argument constructor uses 60000.
            get
            {
                return m_TimeoutMilliseconds;
            }
            set
            {
                m_TimeoutMilliseconds = value;
            }
        }

        /// <summary>
        /// HTTP リクエストクライアントがサーバの要求に従って宛先の URI を自動的に変更することを許可するかどうかを示す値を取得または設定します。
        /// </summary>
        public bool AllowAutoRedirect
        {
            // Seeded from INIHTTPCheck and copied onto each request; when false, HttpWebRequest
            // hands 3xx responses back to Check instead of following them, which is the only way
            // RedirectLocation gets filled.
            get;
            set;
        }

        /// <summary>
        /// HTTP リクエストクライアントがサーバの最大リダイレクト要求を受け付ける最大回数を取得または設定します。
        /// </summary>
        public int MaximumAutoRedirections
        {
            // Copied to MaximumAutomaticRedirections, whose setter rejects zero or less with
            // ArgumentException; Check's general catch turns that into an "Exception occurred"
            // message.
            get;
            set;
        }

        /// <summary>
        /// インターネットの要求に対して同じ TCP 接続を使用するかどうかを示す値を取得または設定します。
        /// </summary>
        public bool KeepAlive
        {
            get;
            set;
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        private string m_ResultMessage = string.Empty;

        /// <summary>
        /// 僕です。
        /// </summary>
        public string ResultMessage
        {
            // Starts empty until Check writes one of its four forms: a reply, a protocol error, an
            // HTTP error or an exception message.
            get
            {
                return m_ResultMessage;
            }
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        private double m_RoundTripTime;

        /// <summary>
        /// 僕です。
        /// </summary>
        public double RoundTripTime
        {
            // Fractional milliseconds taken from TimeSpan.TotalMilliseconds.
            get { return m_RoundTripTime; }
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        public HttpStatusCode HttpStatus
        {
            // Stays 0, which matches no named HttpStatusCode, when the request failed without any
            // HTTP response, such as on a timeout or a name-resolution failure.
            get;
            private set;
        }

        /// <summary>
        /// 要求したリソースが移動されたことを示すステータスコード
        /// </summary>
        public static bool CheckRedirectStatus(HttpStatusCode inHttpStatus)
        {
            // Treats only 300, 301, 302, 303 and 307 as redirects; codes such as 304 Not Modified
            // return false.
            if (
				inHttpStatus == HttpStatusCode.MultipleChoices
                || inHttpStatus == HttpStatusCode.MovedPermanently
                || inHttpStatus == HttpStatusCode.Found
                || inHttpStatus == HttpStatusCode.SeeOther
                || inHttpStatus == HttpStatusCode.TemporaryRedirect
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 要求したリソースの場所を取得します。
        /// </summary>
        public string RedirectLocation
        {
            // Filled only on the non-OK redirect-status path in Check, holding the Location header
            // exactly as the server sent it, possibly relative.
            get;
            private set;
        }

        /// <summary>
        /// Both tests must pass, so a 302 with no Location header reports false, as does a freshly
        /// cleared status of 0.
        /// </summary>
        public bool RedirectOccurred
        {
            get
            {
                //ステータスが、要求したリソースが移動されたことを示すステータスコードでない場合はリダイレクトは発生していない
                if (!CheckRedirectStatus(HttpStatus)) return false;

                //要求したリソースの場所がレスポンスヘッダに格納されていない場合はリダイレクトが発生していない。
                if (string.IsNullOrEmpty(this.RedirectLocation)) return false;

                return true;
            }
        }

        /// <summary>
		/// このクラスの新しいインスタンスを初期化します。インスタンスを作成する場合は、
		/// 試行するトランザクションのタイムアウト値を指定する必要があります。タイムアウトの
		/// デフォルト値は 60,000 ミリ秒 (1 分) です。
        /// </summary>
        /// <param name="inURL">対象のURL</param>
        public HttpCheck(string inURL)
            : this(inURL, 60000)
        {
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。インスタンスを作成する場合は、
        /// 試行するトランザクションのタイムアウト値を指定する必要があります。タイムアウトの
        /// デフォルト値は 60,000 ミリ秒 (1 分) です。
        /// </summary>
        /// <param name="inURL">対象のURL</param>
        /// <param name="inTimeoutMilliseconds">タイムアウト値</param>
        public HttpCheck(string inURL, int inTimeoutMilliseconds)
            : this(inURL, inTimeoutMilliseconds, new WebProxyInfoLevelServer())
        {
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。インスタンスを作成する場合は、
        /// 試行するトランザクションのタイムアウト値を指定する必要があります。タイムアウトの
        /// デフォルト値は 60,000 ミリ秒 (1 分) です。
        /// </summary>
        /// <param name="inURL">対象のURL</param>
        /// <param name="inTimeoutMilliseconds">タイムアウト値</param>
        /// <param name="inWebProxyInfoBase">プロキシ</param>
        public HttpCheck(string inURL, int inTimeoutMilliseconds, WebProxyInfoBase inWebProxyInfoBase)
            : this(inURL, null, inURL, inTimeoutMilliseconds, inWebProxyInfoBase)
        {
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。インスタンスを作成する場合は、
        /// 試行するトランザクションのタイムアウト値を指定する必要があります。タイムアウトの
        /// デフォルト値は 60,000 ミリ秒 (1 分) です。
        /// </summary>
        /// <param name="inURL">対象のURL</param>
        /// <param name="inHostName">対象のHostName</param>
        /// <param name="inURL4Display">対象のURL4Display</param>
        /// <param name="inTimeoutMilliseconds">タイムアウト値</param>
        /// <param name="inWebProxyInfoBase">プロキシ</param>
        public HttpCheck(string inURL, string inHostName, string inURL4Display, int inTimeoutMilliseconds, WebProxyInfoBase inWebProxyInfoBase)
            : this(inURL, inHostName, null, inURL4Display, inTimeoutMilliseconds, inWebProxyInfoBase)
        {
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。インスタンスを作成する場合は、
        /// 試行するトランザクションのタイムアウト値を指定する必要があります。タイムアウトの
        /// デフォルト値は 60,000 ミリ秒 (1 分) です。
        /// </summary>
        /// <param name="inURL">対象のURL</param>
        /// <param name="inHostName">対象のHostName</param>
		/// <param name="inUserAgent">The value of the User-agent HTTP header. The default value is the BRIDGE HTTP_UserAgent.</param>
        /// <param name="inURL4Display">対象のURL4Display</param>
        /// <param name="inTimeoutMilliseconds">タイムアウト値</param>
        /// <param name="inWebProxyInfoBase">プロキシ</param>
        public HttpCheck(string inURL, string inHostName, string inUserAgent, string inURL4Display, int inTimeoutMilliseconds, WebProxyInfoBase inWebProxyInfoBase)
        {
            // Every shorter constructor ends here; for example, HttpCheck(url) gives a timeout of
            // 60000, a new WebProxyInfoLevelServer, no Host override, no User-Agent and the URL
            // itself as display text.
            this.m_URL = inURL;
            m_HostName = inHostName;
            UserAgent = inUserAgent;
            this.m_URL4Display = inURL4Display;
            this.m_TimeoutMilliseconds = inTimeoutMilliseconds;
            this.m_WebProxyInfoBase = inWebProxyInfoBase;

            // The URL is parsed once here, so a relative or malformed URL throws
            // UriFormatException, and a null one ArgumentNullException, from the constructor
            // before any check runs.
            m_Uri = new Uri(m_URL);

            // The INI instance is created on first use and then shared, so later constructions do
            // not reread BRGHTTPCheck.ini; each property can still be changed after construction.
            var iniHTTPCheck = INIHTTPCheck.GetInstance();
            AllowAutoRedirect = iniHTTPCheck.WebRequestAutoRedirect;
            MaximumAutoRedirections = iniHTTPCheck.WebRequestMaximumRedirectCount;
            KeepAlive = iniHTTPCheck.WebRequestKeepAlive;
        }

        /// <summary>
        /// 僕です。
        /// </summary>
        public bool Check()
        {
            // -1 marks "no round trip measured"; it stays -1 on every failure path and on non-OK
            // statuses. The status and redirect location of an earlier call are cleared too.
            m_RoundTripTime = -1;
            // 0 is not a redirect status, so RedirectOccurred reads false until a response sets
            // HttpStatus.
            HttpStatus = 0;
            RedirectLocation = null;

            if (this.m_URL.Length == 0)
            {
                return false;
            }

            // A new request is built per call, because an HttpWebRequest can be sent only once.
            var WebReq = (HttpWebRequest)HttpWebRequest.Create(m_Uri);

            // For WebProxyInfoLevelServer, Refresh rereads BRGWebProxy.ini before every request,
            // so proxy edits apply without rebuilding this object; these two calls sit outside the
            // try, so their exceptions reach the caller rather than ResultMessage.
            m_WebProxyInfoBase.Refresh();
            // A null proxy, returned when UseProxyServer is false, makes HttpWebRequest connect
            // directly rather than through the system default.
            WebReq.Proxy = m_WebProxyInfoBase.GetWebProxy();

            try
            {
                WebReq.Timeout = this.m_TimeoutMilliseconds;

                // Overrides only the Host header, while the connection still goes to the host in
                // the Uri, so a server can be reached by IP address while a virtual host is named.
                if (m_HostName != null)
                {
                    WebReq.Host = m_HostName;
                }

                if(UserAgent != null)
				{
                    WebReq.UserAgent = UserAgent;
				}

                WebReq.AllowAutoRedirect = AllowAutoRedirect;
                WebReq.MaximumAutomaticRedirections = MaximumAutoRedirections;
                WebReq.KeepAlive = KeepAlive;

                // Timing starts after the request is configured and covers connecting, any
                // followed redirects and receiving the headers; the body is never read.
                var startTimeUTCDateTime = UTCDateTime.NowDateTime;
                using (var Res = (HttpWebResponse)WebReq.GetResponse())
                {
                    HttpStatus = Res.StatusCode;
                    // Any 2xx other than 200, such as 204, is reported as a failure here, and so
                    // are 3xx responses that were not followed.
                    if (HttpStatus != HttpStatusCode.OK)
                    {
                        if (CheckRedirectStatus(HttpStatus))
                        {
                            RedirectLocation = Res.Headers[HttpResponseHeader.Location];
                        }

                        m_ResultMessage
                         = "Http Protocol Error" + Environment.NewLine
                           + "URL:" + this.m_URL4Display + Environment.NewLine
                           + "Status=" + HttpStatus.ToString()
                           + "(" + ((int)HttpStatus).ToString() + ")"
                           + Environment.NewLine
                           + Res.StatusDescription;
                        return false;
                    }

                    // Both timestamps come from UTCDateTime.NowDateTime; for example, a start at
                    // 10.100 s and an end at 10.350 s give a RoundTripTime of 250.
                    var endTimeUTCDateTime = UTCDateTime.NowDateTime;
                    m_RoundTripTime = (endTimeUTCDateTime.DateTime - startTimeUTCDateTime.DateTime).TotalMilliseconds;


                    // For a 200 reply the status part reads "Status=OK(200)".
                    m_ResultMessage
                     = "Http Reply from " + m_URL4Display + ":"
                       + " Status=" + Res.StatusCode.ToString()
                       + "(" + ((int)Res.StatusCode).ToString() + ")";
                    // The using block disposes the response before the method returns, which frees
                    // the connection for reuse when KeepAlive is on.
                    return true;
                }
            }
            catch (WebException e)
            {
                // HttpWebRequest throws for 4xx and 5xx statuses; the response still comes with
                // the exception and is disposed here.
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    using (var Res = (HttpWebResponse)e.Response)
                    {
                        // RedirectLocation is not filled on this path, so RedirectOccurred stays
                        // false even when the status is a redirect code.
                        HttpStatus = Res.StatusCode;
                        m_ResultMessage
                         = "Http Protocol Error" + Environment.NewLine
                           + "URL:" + this.m_URL4Display + Environment.NewLine
                           + "Status=" + Res.StatusCode.ToString()
                           + "(" + ((int)Res.StatusCode).ToString() + ")"
                           + Environment.NewLine
                           + Res.StatusDescription;
                    }
                }
                else
                {
                    // Covers failures with no HTTP response, such as timeouts, name-resolution and
                    // connection errors; HttpStatus stays 0.
                    m_ResultMessage = "Http Error" + Environment.NewLine
                                      + "URL:" + this.m_URL4Display + Environment.NewLine
                                      + e.Message;
                }
                return false;
            }
            catch (Exception e)
            {
                // Catches anything else thrown inside the try, such as an ArgumentException from
                // an invalid Host value or redirect limit.
                m_ResultMessage = "Exception occurred" + Environment.NewLine
                                  + "URL:" + this.m_URL4Display + Environment.NewLine
                                  + e.Message;
                return false;
            }
        }
    }
}
