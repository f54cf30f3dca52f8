using System;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// GUIDです。
    /// </summary>
    public static class GUID
    {
        /// <summary>
        /// 新しいGUIDを文字列で返します。
        /// </summary>
        public static string GetGUID()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
