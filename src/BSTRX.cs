/*
 * Packs a fixed number of strings into one string as length-colon-text pairs and unpacks them
 * again. Because each part carries its own length, a part may itself contain colons or digits. The
 * indexer turns null into an empty string, so Plain always finds a non-null value in each slot.
 */
using System.Collections.Generic;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// 決まった数の文字列を、それぞれ「長さ:文字列」にして一つの文字列に詰めたものです。
    /// </summary>
    public class BSTRX
    {
        /// <summary>
        /// 文字列の形式です。
        /// </summary>
        public enum StringStyle
        {
            /// <summary>
            /// 「長さ:文字列」を並べた形式です。
            /// </summary>
            Plain,
        }

        /// <summary>
        /// 文字列です。
        /// </summary>
        private string[] m_Values;

        /// <summary>
        /// 空文字列を指定の数だけ持つインスタンスを初期化します。
        /// </summary>
        /// <param name="inCount">文字列の数</param>
        public BSTRX(int inCount)
        {
            m_Values = new string[inCount];
            // Every slot starts empty so Plain never meets a null value.
            for (var i = 0; i < inCount; i++) m_Values[i] = string.Empty;
        }

        /// <summary>
        /// 詰めた文字列を解いてインスタンスを初期化します。
        /// </summary>
        /// <param name="inValue">詰めた文字列</param>
        /// <param name="inStyle">その形式</param>
        public BSTRX(string inValue, StringStyle inStyle)
        {
            var values = new List<string>();
            var position = 0;
            // An empty input skips the loop and yields zero strings.
            while (position < inValue.Length)
            {
                var colon = inValue.IndexOf(':', position);
                // The digits before the next colon give the length; for "3:a:b1:x" the first pass
                // reads 3, takes "a:b" and moves position to 5, and the second pass reads 1 and
                // takes "x".
                var length = int.Parse(inValue.Substring(position, colon - position));
                values.Add(inValue.Substring(colon + 1, length));
                position = colon + 1 + length;
            }
            m_Values = values.ToArray();
        }

        /// <summary>
        /// 位置の文字列を取得または設定します。
        /// </summary>
        public string this[int inIndex]
        {
            get { return m_Values[inIndex]; }
            set { m_Values[inIndex] = value ?? string.Empty; }
        }

        /// <summary>
        /// 詰めた文字列です。
        /// </summary>
        public string Plain
        {
            get
            {
                var result = new StringBuilder();
                foreach (var value in m_Values)
                {
                    // Length counts UTF-16 chars, which matches the Substring lengths the parsing
                    // constructor uses.
                    result.Append(value.Length).Append(':').Append(value);
                }
                return result.ToString();
            }
        }
    }
}
