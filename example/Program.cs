/*
 * Runs an HttpCheck for each command-line URL and prints whether it passed, its message,
 * round-trip time, numeric HTTP status and redirect location, with a blank line between URLs.
 */
using System;

namespace lorrevia.com.Bridge.Common.Example
{
    /// <summary>
    /// コマンドラインの各URLを、サーバレベルのプロキシ設定で HttpCheck します。
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 各URLの結果を表示します。
        /// </summary>
        public static void Main(string[] inArgs)
        {
            foreach (var url in inArgs)
            {
                var check = new HttpCheck(url);
                Console.WriteLine("Check()=" + check.Check());
                Console.WriteLine(check.ResultMessage);
                // The status is cast to int so the number is printed, not the enum name.
                Console.WriteLine("RoundTripTime=" + check.RoundTripTime + " HttpStatus=" + (int)check.HttpStatus
                    + " RedirectLocation=" + check.RedirectLocation);
                Console.WriteLine();
            }
        }
    }
}
