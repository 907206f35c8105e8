/*
 * Runs registered actions again and again at fixed intervals from one shared long-running loop.
 * The singleton's constructor starts the loop, which waits DelayTime milliseconds once and then,
 * roughly every millisecond, walks the TaskInfo list under a lock so each entry can decide whether
 * to fire. An entry starts its action on the thread pool only when its interval has passed and its
 * previous run has finished, so runs of one action never overlap. AddAction and RemoveAction take
 * the same lock; DestoryAll cancels the loop and waits for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// 长期的
    /// </summary>
    class AlarmLongThread
    {
        /// <summary>
        /// The Lazy is read at once in the static initializer, so the instance and its loop start
        /// when the class is first used.
        /// </summary>
        public static readonly AlarmLongThread Instance = new Lazy<AlarmLongThread>(() => new AlarmLongThread()).Value;

        public CancellationTokenSource token;

        private Task LongTask;

        private object _lock = new object();

        private AlarmLongThread()
        {
            token = new CancellationTokenSource();

            LongTask = Task.Factory.StartNew(() =>
            {
                Thread.Sleep(_delayTime);
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        // Holding the lock through the whole pass stops AddAction and RemoveAction
                        // from changing the list mid-enumeration; an exception ends only that
                        // pass.
                        lock (_lock)
                        {
                            foreach (var taskInfo in _taskInfos)
                            {
                                taskInfo.PerformTask();
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }

                    Thread.Sleep(1);
                }
            }, TaskCreationOptions.LongRunning);
        }

        public int DelayTime
        {
            get { return this._delayTime; }
            set { this._delayTime = value;  }
        }

        public void AddAction(Action action, TimeSpan intervalTime)
        {
            lock (_lock)
            {
                // Entries match by delegate equality, so adding an action already present is
                // ignored even with a different interval.
                if (!_taskInfos.Any((item) =>
                {
                    if (item.actionTask == action)
                        return true;
                    else
                        return false;
                }))
                {
                    _taskInfos.Add(new TaskInfo(intervalTime, action));
                }
            }
        }

        public void RemoveAction(Action action)
        {
            lock (_lock)
            {
                TaskInfo taskInfo = null;
                try
                {
                    // First throws when nothing matches, and the empty catch turns that into a
                    // no-op.
                    taskInfo = _taskInfos.First((item) =>
                    {
                        if (item.actionTask == action)
                            return true;
                        else
                            return false;
                    });

                    if (taskInfo != null)
                        _taskInfos.Remove(taskInfo);
                }
                catch (Exception)
                {
                }
            }
        }

        public void DestoryAll()
        {
            if (LongTask != null)
            {
                // Cancel the thread  
                token.Cancel();
                // Blocks until the current pass ends; a later call does nothing because LongTask
                // is then null.
                LongTask.Wait();
                LongTask = null;
            }
        }

        ~AlarmLongThread()
        {
            if (LongTask != null)
            {
                // Cancel the thread  
                token.Cancel();
                LongTask.Wait();
                LongTask = null;
            }
        }

        private List<TaskInfo> _taskInfos = new List<TaskInfo>();
        private int _delayTime = 100;

        /// <summary>
        /// 内部任务类
        /// </summary>
        private class TaskInfo
        {
            public TimeSpan intervalTime;
            public Action actionTask;
            private DateTime _startTime = DateTime.Now;
            private volatile bool _FinishState = true;

            public TaskInfo(TimeSpan intervalTime, Action actionTask)
            {
                this.intervalTime = intervalTime;
                this.actionTask = actionTask;
            }

            public void PerformTask()
            {
                if (_FinishState)
                {
                    // With a 500 ms interval, the first run comes just over 500 ms after the entry
                    // was created; the next is timed from this start, not from when the action
                    // ends.
                    if ((DateTime.Now - _startTime) > intervalTime)
                    {
                        _FinishState = false;
                        _startTime = DateTime.Now;

                        System.Threading.Tasks.Task.Run(() =>
                        {
                            actionTask?.Invoke();
                        }).ContinueWith((t) =>
                        {
                            // Runs whether the action succeeded or threw, so a failing action is
                            // still scheduled again.
                            _FinishState = true;
                        });
                    }
                }           
            }
        }
    }
}
