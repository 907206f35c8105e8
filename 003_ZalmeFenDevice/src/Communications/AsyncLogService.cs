/*
 * Queues log messages from any thread and writes them on one background thread. LogInfo stamps
 * each message and enqueues it, while the loop started in the constructor dequeues messages and
 * hands them to LogHelper.LogInfo, sleeping 100 ms whenever the queue is empty.
 */
using System.Collections.Concurrent;
using System.Threading;
using System;

namespace ZalmeFen.Device.Communications
{
    public class AsyncLogService
    {
        private ConcurrentQueue<LogMesg> logMesgs = new ConcurrentQueue<LogMesg>();

        public AsyncLogService()
        {
            // The background flag lets the process exit while this endless loop is still running.
            new Thread(() =>
            {
                while (true)
                {
                    if (logMesgs.Count == 0) Thread.Sleep(100);
                    if (logMesgs.TryDequeue(out LogMesg result))
                    {
                        LogHelper.LogInfo(result);
                    }
                }
            })
            { IsBackground = true }.Start();
        }

        public void LogInfo(string message, string fileName)
        {
            // The timestamp and thread id are captured here on the caller's thread, not when the
            // message is written.
            var mesg = new LogMesg($"{DateTime.Now:HH-mm-ss-fff} [{Thread.CurrentThread.ManagedThreadId:000}] [{message}]", fileName);
            logMesgs.Enqueue(mesg);
        }
    }
}
