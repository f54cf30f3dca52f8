/*
 * Holds a named system mutex from construction until Dispose, so code in a using block runs one at
 * a time for each name, across processes too.
 */
using System.Threading;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// 名前付きミューテックスの排他区間です。生成で所有を待ち、破棄で解放します。
    /// </summary>
    public class WaitMutex : DisposeBase
    {
        /// <summary>
        /// 所有しているミューテックスです。
        /// </summary>
        private Mutex m_Mutex;

        /// <summary>
        /// 名前付きミューテックスの所有を待ちます。
        /// </summary>
        /// <param name="inName">ミューテックスの名前</param>
        public WaitMutex(string inName)
        {
            m_Mutex = new Mutex(false, inName);
            // WaitOne blocks with no timeout until the mutex is free.
            m_Mutex.WaitOne();
        }

        /// <summary>
        /// ミューテックスを解放します。
        /// </summary>
        protected override void doDispose()
        {
            // ReleaseMutex must run on the thread that acquired the mutex.
            m_Mutex.ReleaseMutex();
            m_Mutex.Close();
        }
    }
}
