using System;
using System.Threading;
using System.Threading.Tasks;

namespace Base
{
    /// <summary>
    /// Holds a synchronization context, captured by default from the creating thread, so work can
    /// later be posted back to it.
    /// </summary>
    public class CallingThread
    {
        private readonly SynchronizationContext _cx;

        public SynchronizationContext SynchronizationContext { get { return _cx; } }

        public CallingThread(SynchronizationContext cx)
        {
            _cx = cx;
        }

        public CallingThread() : this(SynchronizationContext.Current)
        {
        }

        /// <summary>
        /// Captures the current thread's synchronization context.
        /// 
        /// If there is no synchronization context, work posted to this captured synchronization 
        /// context will be posted to a thread pool thread. Currently, that is the default behavior.
        /// </summary>
        public static CallingThread Current
        {
            get
            {
                return new CallingThread();
            }
        }

        /// <summary>
        /// Executes the given callback on the thread pool. If an error occurs executing the callback, 
        /// it's logged, but otherwise silently swallowed.
        /// </summary>
        /// <param name="cb"></param>
        public void DoThreadPoolWork(Action<CallingThread> cb)
        {
            // uses a standard Action and Task to do the work itself.
            Task.Run(
                        () =>
                        {
                            // Exceptions from cb are logged and not rethrown, so the returned Task
                            // never faults and callers are not told of failure.
                            try
                            {
                                cb(this);
                            }
                            catch (Exception exc)
                            {
                                Log.WriteError("Error in thread pool work item: " + exc);
                                // swallow the exception, but log it first.
                            }
                        }
                    );
        }

        public void Post(Action t)
        {
            // Without a context, such as on a pool thread, the work runs on the thread pool, so it
            // may run concurrently and out of order.
            if (_cx == null)
            {
                // No synchronization context.  This will be the common case for users calling from a thread pool thread.
                // Therefore, it's probably cheaper to just dispatch to a thread pool thread again by default.
                Task.Run(() => t());
            }
            else
            {
                // We have a synchronization context, so just dispatch the work using it.
                _cx.Post(param => t(), null);
            }
        }
    }
}
