using System.Collections.Generic;
using System.Web.Services.Protocols;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// プロキシ情報をもったＳＯＡＰクライアントスタックです。
    /// </summary>
    public class SOAPClientStack
    {
        /// <summary>
        /// SOAPクライアントの生成メソッドです。
        /// </summary>
        /// <returns>SOAPクライアント</returns>
        public delegate SoapHttpClientProtocol CreateSOAPClientDelegate();

        #region スタティックへのアクセス

        /// <summary>
        /// 僕のスタティックな構成要素です。
        /// </summary>
        private static Dictionary<string, SOAPClientStack> s_SOAPClientStackDictionary;

        /// <summary>
        /// スタティックへのアクセスの排他制御用文字列です。
        /// </summary>
        /// <remarks>
        /// スタティック要素にインスタンス毎のアクセスが発生する可能性があるのでロックする必要がある。
        /// それぞれのインスタンス間にはプロパティがなく衝突回数を減らすための分割が行えない
        /// ので、1つのプロジェクトで必ず一意に決めておく。
        /// </remarks>
        private const string c_MutexString = "lorrevia.com.Bridge.Common.SOAPClientStack";

        /// <summary>
        /// 僕を初期化します。
        /// </summary>
        static SOAPClientStack()
        {
            // One pool per lower-cased URL; the dictionary is replaced as a whole instead of being
            // cleared in place.
            s_SOAPClientStackDictionary = new Dictionary<string, SOAPClientStack>();
        }

        /// <summary>
        /// 僕のインスタンスを全て消去します。
        /// </summary>
        public static void ClearSOAPClient()
        {
            // Swaps in a new dictionary under the shared mutex. Clients returned later through
            // SetSOAPClient then find no entry for their URL and are dropped.
            using (new WaitMutex(c_MutexString))
            {
                //僕のインスタンスを初期化する。
                s_SOAPClientStackDictionary = new Dictionary<string, SOAPClientStack>();
            }
        }

        /// <summary>
        /// SOAPクライアント(プロキシ付き)を取得します。
        /// </summary>
        /// <param name="inCreateSOAPClientDelegate">SOAPクライアントの生成メソッド</param>
        /// <param name="inURL">取得するSOAPクライアントに指定するURL</param>
        /// <param name="inWebProxyInfo">取得するSOAPクライアントに指定するプロキシ情報</param>
        /// <returns>SOAPクライアント</returns>
        public static SoapHttpClientProtocol GetSOAPClient(CreateSOAPClientDelegate inCreateSOAPClientDelegate, string inURL, WebProxyInfoBase inWebProxyInfo)
        {
            // Keys are lower-cased, so URLs that differ only in case share one pool. The pool
            // itself keeps the casing of the first URL.
            var urlLower = inURL.ToLower();
            SOAPClientStack stack;
            // The dictionary is read only under the mutex, so a concurrent Add or
            // ClearSOAPClient cannot break the lookup.
            //Ｐ．排他開始
            using (new WaitMutex(c_MutexString))
            {
                //Ｐ．このURL用のスタックが存在するかどうかをチェック(排他内)
                if (!s_SOAPClientStackDictionary.ContainsKey(urlLower))
                {
                    //Ｐ．このURL用のスタックを生成
                    s_SOAPClientStackDictionary.Add(urlLower
                        , new SOAPClientStack(inURL, inWebProxyInfo)
                        );
                }
                stack = s_SOAPClientStackDictionary[urlLower];
            }
            //Ｐ．排他終了

            //Ｐ．このURL用のスタックに処理を渡す。
            return stack.GetSOAPClient_Instance(inCreateSOAPClientDelegate);
        }

        /// <summary>
        /// SOAPクライアント(プロキシ付き)を返却します。
        /// </summary>
        /// <param name="inSOAPClient">SOAPクライアント</param>
        public static void SetSOAPClient(SoapHttpClientProtocol inSOAPClient)
        {
            SOAPClientStack stack;
            using (new WaitMutex(c_MutexString))
            {
                s_SOAPClientStackDictionary.TryGetValue(inSOAPClient.Url.ToLower(), out stack);
            }

            // A client checked out before ClearSOAPClient has no stack any more and keeps the old
            // proxy, so it is dropped.
            //Ｐ．このURL用のスタックに処理を渡す。
            if (stack != null)
            {
                stack.SetSOAPClient_Instance(inSOAPClient);
            }
        }
        #endregion

        /// <summary>
        /// ＵＲＬです。
        /// </summary>
        private string m_URL;
        /// <summary>
        /// ＵＲＬです。
        /// </summary>
        public string URL
        {
            get { return m_URL; }
        }

        /// <summary>
        /// 排他制御用文字列です。
        /// </summary>
        private string m_MutexString;
        /// <summary>
        /// 僕のプロキシ情報です。
        /// </summary>
        private WebProxyInfoBase m_WebProxyInfo;

        /// <summary>
        /// ＳＯＡＰクライアントのリストです。
        /// </summary>
        private List<SoapHttpClientProtocol> m_SOAPClientList;

        /// <summary>
        /// SOAPクライアントを初期化します。
        /// </summary>
        internal SOAPClientStack(string inURL, WebProxyInfoBase inWebProxyInfo)
        {
            this.m_URL = inURL;
            this.m_WebProxyInfo = inWebProxyInfo;
            //Ｐ．排他用の文字列には管理用ＧＵＩＤを付け加える
            this.m_MutexString = c_MutexString + '.' + GUID.GetGUID();
            this.m_SOAPClientList = new List<SoapHttpClientProtocol>();
        }

        /// <summary>
        /// SOAPクライアントを取得するメソッドです。
        /// </summary>
        /// <param name="inCreateSOAPClientDelegate">SOAPクライアントの生成メソッド</param>
        /// <returns>SOAPクライアント</returns>
        internal SoapHttpClientProtocol GetSOAPClient_Instance(CreateSOAPClientDelegate inCreateSOAPClientDelegate)
        {
            //Ｐ．排他開始
            using (new WaitMutex(m_MutexString))
            {
                // An empty pool creates a new client that is not tracked. It only enters the list
                // when SetSOAPClient returns it, so the pool grows to the highest number of
                // clients used at the same time.
                if (this.m_SOAPClientList.Count == 0)
                {
                    //Ｐ．スタックが空の場合は、新規生成する
                    var soapClient = inCreateSOAPClientDelegate();
                    soapClient.UserAgent = INIResource.HTTP_UserAgent;
                    soapClient.Url = this.m_URL;
                    // The proxy is read once when the client is created; later proxy changes need
                    // ClearSOAPClient.
                    soapClient.Proxy = this.m_WebProxyInfo.GetWebProxy();
                    return soapClient;
                }

                var result = this.m_SOAPClientList[0];
                this.m_SOAPClientList.Remove(result);
                return result;
            }
        }

        /// <summary>
        /// SOAPクライアントを返却するメソッドです。
        /// </summary>
        /// <param name="inSOAPClient">SOAPクライアント</param>
        internal void SetSOAPClient_Instance(SoapHttpClientProtocol inSOAPClient)
        {
            //Ｐ．排他開始
            using (new WaitMutex(m_MutexString))
            {
                //Ｐ．ＳＯＡＰクライアントの返却
                this.m_SOAPClientList.Add(inSOAPClient);
            }
        }
    }
}
