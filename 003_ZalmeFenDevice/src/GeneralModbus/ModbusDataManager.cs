/*
 * Runs one background task that serves two groups of values. One group is polled in a cycle; the
 * other group's target changes are pushed into the same FIFO queue. Each value taken from the
 * queue gets TrySync, and the next polling value is added only when the queue is empty, so pending
 * writes are served before polling goes on. StartManager must be called to begin and StopManager
 * cancels. The queue, the token and the event subscriptions are created inside the task and torn
 * down in its finally block.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.GeneralModbus
{
    /// <summary>
    /// modbus值分发器
    /// </summary>
    public class ModbusDataManager
    {
        /// <summary>
        /// 维护绑定对象组
        /// </summary>
        IEnumerable<IComValue> values;
        /// <summary>
        /// regists holds the values whose OnTrySetData is subscribed while the task runs; values is
        /// the polling cycle. The same object may appear in both groups.
        /// </summary>
        IEnumerable<IComValue> regists;
        /// <summary>
        /// 值消费者mq
        /// </summary>
        protected BlockingCollection<IComValue> DataConsumer { get; set; }
        /// <summary>
        /// Public so callers can watch or wait on the running loop.
        /// </summary>
        public Task ConsumerTask;
        /// <summary>
        /// 值操作的轮询间隔
        /// </summary>

        public int Interval { get; set; }
        /// <summary>
        /// Logging covers failed syncs only and is off by default.
        /// </summary>
        public bool EnableLog { get; set; } = false;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="circleValues">轮询组</param>
        /// <param name="registValues">注册组</param>
        public ModbusDataManager(IEnumerable<IComValue> circleValues, IEnumerable<IComValue> registValues)
        {
            values = circleValues;
            regists = registValues;
        }

        private CancellationTokenSource cancelToken;
        private void Subscribe()
        {

            foreach (IComValue comV in regists)
            {
                comV.OnTrySetData += ComV_OnTrySetData;
            }


        }

        private void UnSubscribe()
        {
            foreach (IComValue comV in regists)
            {
                comV.OnTrySetData -= ComV_OnTrySetData;
            }
        }

        /// <summary>
        /// Runs on whatever thread set the target and only enqueues the value; the device access
        /// happens on the consumer task.
        /// </summary>
        private void ComV_OnTrySetData(object sender, EventArgs e)
        {
            IComValue comValue = sender as IComValue;
            if (comValue != null) DataConsumer.Add(comValue);
        }

        /// <summary>
        /// 启动消费线程
        /// </summary>
        public void StartManager()
        {
            // A running loop is cancelled and waited for before a new one starts. The wait ends
            // only when the old loop takes its next item, because cancellation is checked once per
            // item.
            if (ConsumerTask != null && ConsumerTask.Status == TaskStatus.Running)
            {
                cancelToken?.Cancel();
                ConsumerTask.Wait();
            }
            ConsumerTask = new Task(ConsumerFunction);
            ConsumerTask.Start();
        }
        /// <summary>
        /// 关闭消费线程
        /// </summary>
        public void StopManager()
        {
            // Only signals the token; the loop notices on its next item, then completes the queue
            // and unsubscribes.
            cancelToken?.Cancel();
        }
        /// <summary>
        /// 线程函数
        /// </summary>
        private void ConsumerFunction()
        {
            try
            {
                // The token and queue exist before the change events are subscribed.
                cancelToken = new CancellationTokenSource();
                DataConsumer = new BlockingCollection<IComValue>();
                Subscribe();
                // The enumerator is kept across items so polling resumes where it left off.
                var list = values.GetEnumerator();

                if (list.MoveNext()) DataConsumer.Add(list.Current);
                //按照FIFO顺序的分发指令
                foreach (IComValue comV in DataConsumer.GetConsumingEnumerable())
                {
                    // Checked once per taken item, so a stop request takes effect only when the
                    // next value comes out of the queue.
                    cancelToken.Token.ThrowIfCancellationRequested();
                    // A failed sync is only logged, and only when EnableLog is set; the loop
                    // carries on.
                    if (!comV.TrySync(Interval))
                    {
                        if (EnableLog)
                        {
                            LogHelper.LogInfo("Write " + comV.ToString() + " Failed", "modbus");
                        }
                    }
                    if (DataConsumer.Count == 0)
                    {
                        if (list.MoveNext())
                        {
                            DataConsumer.Add(list.Current);
                        }
                        else
                        {
                            // Wraps to the first value; an empty group queues nothing.
                            list = values.GetEnumerator();
                            if (list.MoveNext()) DataConsumer.Add(list.Current);
                        }
                    }

                    // Interval, in milliseconds, also serves as the write-to-read delay inside
                    // TrySync; here it paces the loop after each item.
                    Thread.Sleep(Interval);
                }
            }
            catch (OperationCanceledException) { }
            finally
            {
                // Completing the queue and unsubscribing stop further targets reaching this loop;
                // a later start builds a fresh queue.
                DataConsumer.CompleteAdding();
                UnSubscribe();
            }
        }
    }
}
