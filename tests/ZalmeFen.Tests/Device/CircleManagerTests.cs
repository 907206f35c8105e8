/*
 * Checks how CircleManager drives ICircleCallback objects. After StartCircle it repeatedly calls
 * ReadIfChanged on every registered callback, at a rate set by ReadPriority. It calls
 * RemoveDifference only for callbacks queued with AddToSetQueue. StopCircle ends both, even while
 * a write is blocked. Stub callbacks count the calls, and sleep times of 1 ms keep the cycles fast
 * enough to count within a few hundred milliseconds.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZalmeFen.Device;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class CircleManagerTests
    {
        /// <summary>
        /// Counts reads and writes with Interlocked, because the counts are incremented while the
        /// manager runs and are read from the test thread. Reads report no change and writes report
        /// success.
        /// </summary>
        private sealed class Counter : ICircleCallback
        {
            public int ReadPriority { get; set; }
            public int Reads;
            public int Writes;
            public bool ReadIfChanged(int timeout = -1, CancellationToken token = default) { Interlocked.Increment(ref Reads); return false; }
            public bool RemoveDifference(int timeout = -1, CancellationToken token = default) { Interlocked.Increment(ref Writes); return true; }
            public Task<bool> IsSetted() => Task.FromResult(true);
        }

        [Fact]
        public void CallbacksArePolledByPriorityAndQueuedSetsAreWritten()
        {
            var often = new Counter { ReadPriority = 1 };
            var seldom = new Counter { ReadPriority = 5 };
            var never = new Counter { ReadPriority = 0 };
            var circle = new CircleManager { ReadSleepTime = 1, WriteSleepTime = 1 };
            circle.AddCircleCallbacks(new List<ICircleCallback> { often, seldom, never });

            circle.StartCircle();
            circle.AddToSetQueue(seldom);
            Thread.Sleep(400);
            circle.StopCircle();

            // Priority 1 should be read many times in 400 ms. Priority 5 is read at least once but
            // no more than a third as often. Priority 0 is never read.
            Assert.True(often.Reads > 10);
            Assert.InRange(seldom.Reads, 1, often.Reads / 3);
            Assert.Equal(0, never.Reads);
            // Only the callback passed to AddToSetQueue is written, and it is written exactly
            // once.
            Assert.Equal(1, seldom.Writes);
            Assert.Equal(0, often.Writes);
        }

        [Fact]
        public void ACallbackAddedWhileRunningIsPolledToo()
        {
            var first = new Counter { ReadPriority = 1 };
            var added = new Counter { ReadPriority = 1 };
            var circle = new CircleManager { ReadSleepTime = 1, WriteSleepTime = 1 };
            circle.AddCircleCallback(first);
            circle.StartCircle();
            // Waiting for a first read makes sure the cycle is running before the second callback
            // is added.
            Assert.True(TestHost.WaitFor(() => first.Reads > 0));

            circle.AddCircleCallback(added);
            Assert.True(TestHost.WaitFor(() => added.Reads > 5));
            circle.StopCircle();
        }

        /// <summary>
        /// A write that gives up when the manager is disposed.
        /// </summary>
        private sealed class WaitingWrite : ICircleCallback
        {
            public int ReadPriority { get; set; } = 1;
            public bool ReadIfChanged(int timeout = -1, CancellationToken token = default) => false;
            /// <summary>
            /// Blocks until the token is cancelled, then throws OperationCanceledException, so the
            /// write can only end through cancellation.
            /// </summary>
            public bool RemoveDifference(int timeout = -1, CancellationToken token = default)
            {
                token.WaitHandle.WaitOne();
                token.ThrowIfCancellationRequested();
                return true;
            }
            public Task<bool> IsSetted() => Task.FromResult(true);
        }

        [Fact]
        public void StoppingEndsAWriteThatIsStillWaiting()
        {
            var write = new WaitingWrite();
            var circle = new CircleManager { ReadSleepTime = 1, WriteSleepTime = 1 };
            circle.AddCircleCallback(write);
            circle.StartCircle();
            circle.AddToSetQueue(write);
            // Gives the queued write time to start and block inside RemoveDifference.
            Thread.Sleep(100);

            // StopCircle runs on a task bounded to 5 seconds, so if the blocked write kept
            // StopCircle from returning, the test would fail instead of hanging.
            Assert.True(Task.Run(circle.StopCircle).Wait(5000));
        }
    }
}
