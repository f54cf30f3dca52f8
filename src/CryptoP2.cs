namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// 文字列の暗号化です。暗号化は CryptoP1 と同じです。
    /// </summary>
    public class CryptoP2 : CryptoP1
    {
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="inKey">キー文字列</param>
        public CryptoP2(string inKey)
            : base(inKey)
        {
        }
    }
}
