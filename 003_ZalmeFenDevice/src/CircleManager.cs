/*
 * Runs two background loops over a list of registered callbacks. A read loop polls each callback
 * at a rate set by its ReadPriority, and a write loop processes callbacks queued through
 * AddToSetQueue. Both loops take readWriteLockObj, so a read and a write never run at once. A
 * ManualResetEvent and a replaceable CancellationTokenSource let a queued write pause further
 * reads and cancel the read in progress. StartCircle must run before AddToSetQueue, and StopCircle
 * cancels both loops and waits for them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device
{
    using System.Collections.Generic;
    using System.Collections.Concurrent;

    public sealed class CircleManager : IDisposable
    {
        public int ReadSleepTime { get; set; } = 50;
        public int WriteSleepTime { get; set; } = 50;

        #region 构造函数、初始化

        public CircleManager()
        {

        }

        #endregion

        /// <summary>
        /// Fisher–Yates shuffle under the list lock. The read loop pairs its random offsets with
        /// callbacks by list position, so a shuffle while running gives callbacks different
        /// offsets.
        /// </summary>
        public void Shuffle()
        {
            Random rng = new Random();
            lock (circleCallbacks)
            for (int i = circleCallbacks.Count - 1; i >= 0; i--)
            {
                int j = rng.Next(0, i + 1);
                ICircleCallback temp = circleCallbacks[j];
                circleCallbacks[j] = circleCallbacks[i];
                circleCallbacks[i] = temp;
            }
        }
        public void AddCircleCallbacks(IEnumerable<ICircleCallback> ccs)
        {
            lock (circleCallbacks)
            circleCallbacks.AddRange(ccs);
        }

        public void AddCircleCallback(ICircleCallback cc)
        {
            lock (circleCallbacks)
            circleCallbacks.Add(cc);
        }

        public void ClearCircleCallbacks()
        {
            lock (circleCallbacks)
            circleCallbacks.Clear();
        }

        /// <summary>
        /// Each start creates a new queue and dispose token, so a stopped manager can be started
        /// again. Until the first start the queue is null, so AddToSetQueue needs this call first.
        /// </summary>
        public void StartCircle()
        {
            waitForSetQueue = new BlockingCollection<ICircleCallback>();
            disposeToken = new CancellationTokenSource();
            readTask = Task.Factory.StartNew(readCircle);
            setTask = Task.Factory.StartNew(setCircle);
        }

        /// <summary>
        /// Cancelling disposeToken ends the read loop and is passed into each write. CompleteAdding
        /// lets the write loop's enumeration finish once the queue is drained. Only cancellation is
        /// swallowed, whether bare or as an AggregateException whose inner exception is
        /// OperationCanceledException; other task failures propagate.
        /// </summary>
        public void StopCircle()
        {
            disposeToken?.Cancel();
            waitForSetQueue?.CompleteAdding();
            try
            {
                readTask?.Wait();
                setTask?.Wait();
            }
            catch (AggregateException ex) when (ex.InnerException is OperationCanceledException)
            {
                // 这个异常是预期的，可以忽略或记录
            }
            catch(OperationCanceledException)
            {

            }       
            
        }

        public void AddToSetQueue(ICircleCallback callBack)
        {
            waitForSetQueue.Add(callBack);
        }

        /// <summary>
        /// For each queued callback it first cancels the token of any read in progress, then resets
        /// mre so the read loop blocks before its next read, and then runs RemoveDifference under
        /// the shared lock. An OperationCanceledException reopens mre and is rethrown, which ends
        /// this task.
        /// </summary>
        private void setCircle()
        {
            foreach (ICircleCallback circleCallback in waitForSetQueue.GetConsumingEnumerable())
            {
                tokenSource?.Cancel();
                mre.Reset();
                lock (readWriteLockObj)
                {
                    try
                    {
                        if (!circleCallback.RemoveDifference(-1, disposeToken.Token))
                        {
                        }
                    }
                    catch (OperationCanceledException ex)
                    {
                        mre.Set();
                        throw ex;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are only logged, and the loop moves on to the next
                        // queued callback.
                        Console.WriteLine($"callback instance:{circleCallback}, \r\nCircleManager Write Exception: {ex.Message}");
                    }
                    finally
                    {
                        // The sleep runs inside the lock, so reads stay blocked for at least
                        // WriteSleepTime after each write.
                        Thread.Sleep(WriteSleepTime);
                    }
                }
                // Reads resume only after the whole queue is drained, so a burst of writes keeps
                // the read loop paused.
                if (waitForSetQueue.Count == 0)
                {
                    mre.Set();
                }
                // A cancelled source cannot be reused, so reads get a fresh one after each write.
                tokenSource = new CancellationTokenSource();
            }
        }

        List<ICircleCallback> circleCallbacks = new List<ICircleCallback>();
        private Task readTask;
        private Task setTask;
        private BlockingCollection<ICircleCallback> waitForSetQueue;
        /// <summary>
        /// Starts signaled, so reads run freely until the first write is taken from the queue.
        /// </summary>
        ManualResetEvent mre = new ManualResetEvent(true);
        CancellationTokenSource disposeToken;
        CancellationTokenSource tokenSource = new CancellationTokenSource();
        public object readWriteLockObj = new object();
        
        /// <summary>
        /// Polls the callbacks until the dispose token is cancelled. Each pass works on a snapshot
        /// of the list, so callbacks can be added or cleared while the loop runs.
        /// </summary>
        private void readCircle()
        {
            int loopCount = 0;
            List<int> offsets = new List<int>();
            Random rnd = new Random();
            lock (circleCallbacks)
            foreach (ICircleCallback cc in circleCallbacks)
            {
                // One offset is drawn per callback, matched to the callback by position.
                offsets.Add(rnd.Next(1000));
            }
            while (!disposeToken.IsCancellationRequested)
            {

                // loopCount runs from 0 to 1000 and then restarts. A callback is read when
                // loopCount plus its offset divides evenly by ReadPriority. Example: with priority
                // 3 and offset 7, reads happen at loopCount 2, 5, 8 and so on; a priority of 0 or
                // less is never read.
                if (loopCount > 1000) loopCount = 0;
                int callBackIdx = 0;
                ICircleCallback[] snapshot;
                lock (circleCallbacks)
                {
                    snapshot = circleCallbacks.ToArray();
                }
                // Callbacks added after start get new offsets appended, keeping the offset indices
                // in line with the snapshot.
                while (offsets.Count < snapshot.Length)
                {
                    offsets.Add(rnd.Next(1000));
                }

                foreach (ICircleCallback circleCallback in snapshot)
                {
                    if (disposeToken.IsCancellationRequested)
                    {
                        break;
                    }
                    if (circleCallback.ReadPriority > 0 && (loopCount + offsets[callBackIdx]) % circleCallback.ReadPriority == 0)
                    {
                        // Blocks here while the write loop has writes pending.
                        mre.WaitOne();

                        lock (readWriteLockObj)
                        {
                            try
                            {
                                // Registering on disposeToken makes a stop also cancel the current
                                // per-read token, so a read in progress is aborted. The
                                // registration is disposed right after the read.
                                var linkedSource = disposeToken.Token.Register(() => tokenSource.Cancel());
                                try
                                {
                                    circleCallback.ReadIfChanged(-1, tokenSource.Token);
                                }
                                finally
                                {
                                    linkedSource.Dispose();
                                }

                            }
                            catch (OperationCanceledException)
                            {
                                // Cancellation without a stop means a write cancelled this read,
                                // and the callback is just skipped for this pass. On a stop, break
                                // leaves the foreach and the while condition ends the loop.
                                if (disposeToken.IsCancellationRequested)
                                {
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {                               
                                Console.WriteLine($"callback instance:{circleCallback}, \r\nCircleManager Read Exception: {ex.Message}");
                            }
                            finally
                            {
                                Thread.Sleep(ReadSleepTime);
                            }
                        }

                    }
                    callBackIdx++;
                }
                loopCount++;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Both Dispose and the finalizer call StopCircle, and disposedValue keeps it to the first
        /// call.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }
                StopCircle();

                disposedValue = true;
            }
        }
        ~CircleManager()
        {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(false);
        }

        // 添加此代码以正确实现可处置模式。
        public void Dispose()
        {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


    }

/// <summary>
///   DeviceHandleAttribute
/// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DeviceHandleAttribute : Attribute
    {
        public string ShowName { get; set; }
        public bool IsLockGet { get; set; } = true;
        public bool IsLockSet { get; set; } = true;

        public int ReadPriority { get; set; } = 1;

        public DeviceHandleAttribute()
        {

        }

    }
}
