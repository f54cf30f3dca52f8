namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// 僕です。
    /// </summary>
    public class INIWebProxy : INIWebProxyBase
    {
        #region ファイル・セクション名
        /// <summary>
        /// ファイル名です。
        /// </summary>
        private const string c_FileName = "BRGWebProxy.ini";
		#endregion

		/// <summary>
		/// このクラスの新しいインスタンスを初期化します。
		/// </summary>
		public INIWebProxy()
			: base(BRGEnvironments.BridgeSystemCD, c_FileName)
        {
        }
    }
}
