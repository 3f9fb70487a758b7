/*
 * Checks two things about CallingThread. First, Post runs its callback through the
 * SynchronizationContext that was current when CallingThread.Current was read. Second, an
 * exception thrown by work given to DoThreadPoolWork reaches the log as an error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Base;
using Xunit;

namespace Tests
{
    public class CallingThreadTests
    {
        /// <summary>
        /// Runs each posted callback at once on the posting thread and counts it, so the test can
        /// check the result synchronously.
        /// </summary>
        private class RecordingContext : SynchronizationContext
        {
            public int Posts;

            public override void Post(SendOrPostCallback d, object state)
            {
                Posts++;
                d(state);
            }
        }

        [Fact]
        public void PostRunsOnTheCapturedContext()
        {
            var context = new RecordingContext();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            CallingThread thread;
            try
            {
                thread = CallingThread.Current;
            }
            finally
            {
                // The previous context is restored before Post is called. A count of 1 on the
                // recording context therefore proves that the captured context was used, not the
                // current one.
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            var ran = false;
            thread.Post(() => ran = true);
            Assert.Equal(1, context.Posts);
            Assert.True(ran);
        }

        [Fact]
        public async Task ThreadPoolWorkThatThrowsIsLogged()
        {
            var logged = new TaskCompletionSource<string>();
            Action<string> listener = s => logged.TrySetResult(s);
            Log.LoggedError += listener;
            try
            {
                new CallingThread(null).DoThreadPoolWork(t => { throw new InvalidOperationException("boom"); });
                // The work runs on a pool thread, so the test awaits the listener's result.
                // WaitAsync throws TimeoutException after 10 seconds, so the test fails instead of
                // hanging when nothing is logged.
                Assert.Contains("boom", await logged.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                Log.LoggedError -= listener;
            }
        }
    }
}
