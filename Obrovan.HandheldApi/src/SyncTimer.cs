using System;
using System.Threading;

namespace Obrovan.HandheldApi
{
    /// <summary>
    /// Because of a bug it is needed to synchronize the timer. A timer may fire after a Change is
    /// already been called. These calls are against each other for a short period and this resulted in
    /// a exception. This class solves this problem.
    /// </summary>
    class SyncTimer : IDisposable
    {
        private object lockObject;
        private Timer timer;
        private Boolean disposed;

        /// <summary>
        /// The timer constructor
        /// </summary>
        public SyncTimer(TimerCallback callback, object state, long dueTime, long period)
        {
            lockObject = new object();
            timer = new Timer(callback, state, dueTime, period);
        }

        /// <summary>
        /// Destructor. Deletes the timer (is called when instance is deleted from memory
        /// through Garbage Collection).
        /// </summary>
        ~SyncTimer()
        {
            Dispose();
        }

        /// <summary>
        /// When the Change method is called from an timer object, the public
        /// methods that call Change, will lock on the same object, which means
        /// Dispose/Change will halt until the Change method can be executed.
        /// </summary>
        /// <param name="dueTime">Wait for start. This first tick can be looked upon as the initial tick.</param>
        /// <param name="period">Interval of ticks.</param>
        public void Change(long dueTime, long period)
        {
            lock (lockObject)
            {
                if (disposed == false)
                {
                    timer.Change(dueTime, period);
                }
            }
        }

        public void Dispose()
        {
            // Locking after check since two threads can come through otherwise, causing this thread to wait
            // for the end of a change and then calling dispose which results in an exception.
            // (the chance of this happening is minimal but it could occur if deregister and
            // the timer trigger happen at the same time)
            lock (lockObject)
            {
                if (disposed == false)
                {
                    disposed = true;
                    timer.Dispose();
                }
            }
        }
    }
}
