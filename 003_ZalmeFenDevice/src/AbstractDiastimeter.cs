/*
 * Base class for distance-measuring devices. Concrete drivers supply connection, analog output,
 * detection window, zeroing and sampling, and this class adds periodic polling. A repeating
 * System.Timers.Timer calls GetLastSample on each tick and raises OnTimeSample with the reading,
 * so Start, Stop and SetTimeInterval control the sample stream. Optional settings are virtual
 * no-ops that a driver overrides only when its hardware supports them.
 */
using ZalmeFen.Device.Drivers;
using System;

namespace ZalmeFen.Device
{
    public abstract class AbstractDiastimeter : IDiastimeter, IDiastimeterExpand
    {
        /// <summary>
        /// 场景地址-用来作为当前操作激光测量仪的唯一标识
        /// </summary>
        public abstract UInt32 ChrHandle { get; set; }
        public abstract bool IsConnected { get; set; }

        public abstract DiastimeterPO PO { get; }

        private System.Timers.Timer timer;
        public abstract void Connect();
        public abstract void DisConnect();
        public abstract void SetAnalogOutput(int channelIndex, int signalId, float minDistance, float maxDistance);
        public abstract void GetAnalogOutput(int channelIndex, out float minVoltage, out float maxVoltage);
        public abstract void SetAnalogOutputExtended(int channelIndex, int signalId, float minDistance, float maxDistance, float minVol, float maxVol, float invalidVol);
        public abstract void GetAnalogOutputExtend(int channelIndex, out float minDistance, out float maxDistance, out float minVol, out float maxVol, out float invalidVol);
        public abstract void SetDetectionWindow(float minRange, float maxRange);
        public abstract void GetDetectionWindow(out float minRange, out float maxRange);
        public abstract void SetDetectionWindowSwitch(bool OnOff);
        public abstract void GetDetectionWindwoSwitch(out bool OnOff);
        public abstract void GetLastSample(out double distance);
        public abstract void ZeroReset();
        public abstract void SetOffset(double offset);
        public event Action<long, bool> DeviceAlarmStateChanged;
        

        public virtual bool InitAlarm()
        {
            return true;
        }

        /// <summary>
        /// The timer is created stopped with a 1000 ms period, and AutoReset keeps it firing until
        /// Stop is called.
        /// </summary>
        public AbstractDiastimeter()
        {
            timer = new System.Timers.Timer()
            {
                AutoReset = true,
                Interval = 1000
            };
            timer.Elapsed += Timer_Elapsed;
        }

        ~AbstractDiastimeter()
        {
            timer.Elapsed -= Timer_Elapsed;
        }

        /// <summary>
        /// This runs on a thread-pool thread, so OnTimeSample handlers run off the thread that
        /// called Start and need their own synchronization.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            double val;
            GetLastSample(out val);
            this.OnTimeSample?.Invoke(val);
        }

        public event Action<double> OnTimeSample;

        /// <summary>
        /// The interval is in milliseconds, and System.Timers.Timer rejects zero or negative values
        /// with an ArgumentException.
        /// </summary>
        public void SetTimeInterval(long interval)
        {
            timer.Interval = interval;
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        public virtual void SetMeasureMode(int mode)
        {
            
        }

        public virtual void SetAverageTime(int timeType)
        {
        }

        public virtual void SetMask(double value1)
        {
        }

        public virtual void SetMask(double value1, double value2)
        {
        }

        /// <summary>
        /// Drivers that cannot read a sample per task number leave this throwing
        /// NotSupportedException.
        /// </summary>
        public virtual void GetLastSample(int taskNum, out double distance)
        {
            throw new NotSupportedException();
        }
    }
}
