using System;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// 破棄できるクラスの基底クラスです。
    /// </summary>
    public abstract class DisposeBase : IDisposable
    {
        /// <summary>
        /// 破棄済みの場合は true。
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// 僕を破棄します。二度目以降の呼び出しは何もしません。
        /// </summary>
        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            doDispose();
        }

        /// <summary>
        /// 派生クラスが持つ資源を解放します。
        /// </summary>
        protected virtual void doDispose()
        {
        }
    }
}
