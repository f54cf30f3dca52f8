using System;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// UTCの日時です。
    /// </summary>
    public class UTCDateTime
    {
        /// <summary>
        /// UTCの日時を取得します。
        /// </summary>
        public DateTime DateTime { get; private set; }

        /// <summary>
        /// 現在のUTC日時を返します。
        /// </summary>
        public static UTCDateTime NowDateTime
        {
            get { return new UTCDateTime { DateTime = DateTime.UtcNow }; }
        }
    }
}
