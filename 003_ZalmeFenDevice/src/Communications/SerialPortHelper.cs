/*
 * Wraps a serial port as a command and reply channel. Send writes an encoded command and, when a
 * reply is expected, first registers the command in unreturnedCmds. Incoming bytes arrive on the
 * DataReceived event, are decoded and added to a rolling text buffer, and the split function cuts
 * complete replies out of it into a blocking queue. A long-running task started by Connect drains
 * that queue and completes the first registered command whose IsMatch accepts each reply. Connect
 * must run before any reply can be matched, and Disconnect or a second Connect ends the old
 * draining loop by completing its queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.Communications
{
    /// <summary>
    /// Subclasses supply the pattern-based SendCommand and SendCommandAsync; this base owns the
    /// port, the reply pipeline and the list of pending commands.
    /// </summary>
    public abstract class SerialPortHelper : ICommunicationBase, IDisposable
    {
        /// <summary>
        /// Milliseconds slept after each write while the port lock is still held, so the next write
        /// from any thread starts at least this long after the previous one; 0 adds no delay.
        /// </summary>
        public int CmdDelay { get; set; } = 0;

        /// <summary>
        /// Cap on the unparsed text buffer: once it grows past this many characters, only the last
        /// half of this count is kept, e.g. 130 buffered characters with the default 100 are cut to
        /// the last 50.
        /// </summary>
        public int ResponseRemainCount = 100;

        protected SerialPort port = new SerialPort();

        /// <summary>
        /// 是否开启日志
        /// </summary>
        public bool EnableLog { get; private set; } = false;

        private Task CircleTask;

        /// <summary>
        /// 未解析的返回值
        /// </summary>
        private string unresolveResponse = "";

        /// <summary>
        /// 串口返回报文解析结果
        /// </summary>
        private BlockingCollection<string> responseCollection = new BlockingCollection<string>();

        /// <summary>
        /// 解决包的方法
        /// </summary>
        Func<string, IEnumerable<string>> solveFunc;

        /// <summary>
        /// Commands waiting for a reply; Send and the draining task lock the list itself because
        /// they run on different threads.
        /// </summary>
        protected List<ComCmd> unreturnedCmds = new List<ComCmd>();

        /// <summary>
        /// Serial settings are fixed to one stop bit with DTR and RTS raised, and portNumber
        /// becomes the name COM plus the number, e.g. 3 gives COM3. The handler is attached before
        /// the port is opened, so it is in place for the first data.
        /// </summary>
        public SerialPortHelper(int portNumber, int baudRate, Func<string, IEnumerable<string>> solveFunc_ = null, int databits = 8, Parity parity = Parity.None)
        {
            this.solveFunc = solveFunc_;
            port.DataBits = databits;
            port.StopBits = StopBits.One;
            port.Parity = parity;
            port.BaudRate = baudRate;
            port.DataReceived += Port_DataReceived;
            port.PortName = $"COM{portNumber}";
            port.DtrEnable = true;
            port.RtsEnable = true;
        }

        protected bool IsConnect => port.IsOpen;

        public bool Connect()
        {
            // The lock on this instance keeps open and close from overlapping with reads in
            // Port_DataReceived and writes in Send. An already open port is closed first, so
            // Connect also serves as a reconnect; if opening fails, it returns false without
            // starting a new draining task.
            lock (this)
            {
                if (port.IsOpen)
                {
                    port.Close();
                }

                try
                {
                    port.Open();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            // Completing the old queue lets the previous draining loop finish once that queue is
            // empty. The field is replaced before the new task starts, so the new task consumes
            // only the new queue.
            if (CircleTask != null)
            {
                responseCollection.CompleteAdding();
            }
            responseCollection = new BlockingCollection<string>();
            CircleTask = Task.Factory.StartNew(responseResolveCircle, TaskCreationOptions.LongRunning);
            return port.IsOpen;
        }

        public bool Disconnect()
        {
            // Completing the queue first lets the draining task finish after it handles what is
            // already queued.
            responseCollection?.CompleteAdding();
            lock (this)
            {
                if (port.IsOpen) port.Close();
            }

            return !port.IsOpen;
        }

        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // Reads exactly the bytes available at this moment; a reply split across several
                // events is joined in unresolveResponse.
                int n = port.BytesToRead;
                byte[] buf = new byte[n];
                lock (this)
                { port.Read(buf, 0, n); }
                string str = ReadFromByte(buf);
                if (EnableLog) LogHelper.LogInfo("Receive: " + str, port.PortName);


                unresolveResponse += str;
                // Trimming drops the oldest text, so a reply whose start is cut away can no longer
                // be recognised.
                if (unresolveResponse.Length > ResponseRemainCount) unresolveResponse = unresolveResponse.Substring(unresolveResponse.Length - ResponseRemainCount / 2);

                // Each reply found is queued, and its first occurrence is removed from the buffer,
                // leaving any partial reply for the next event; null results stay in the buffer.
                foreach (var rp in SolveResponse(unresolveResponse))
                {
                    if (rp != null)
                    {
                        if (responseCollection != null)
                        {
                            if (!responseCollection.IsCompleted)
                            {
                                responseCollection.Add(rp);
                                int indexStart = unresolveResponse.IndexOf(rp);
                                unresolveResponse = unresolveResponse.Remove(indexStart, rp.Length);
                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure in this handler, including one from the split function, is caught
                // here and only logged when logging is on, so the handler does not throw back into
                // the port.
                if (EnableLog) LogHelper.LogInfo("Exception: " + ex.ToString(), port.PortName);
            }
            finally
            {

            }
        }

        /// <summary>
        /// 将收到的数据转为字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected virtual string ReadFromByte(byte[] data)
        {
            // Uses the platform default encoding; subclasses override this and WriteToByte when
            // the device needs another encoding or binary framing.
            return System.Text.Encoding.Default.GetString(data);
        }


        protected virtual IEnumerable<string> SolveResponse(string responses)
        {
            // Returns null when no split function was given; subclasses may override this instead
            // of passing one.
            return solveFunc?.Invoke(responses);
        }

        private void responseResolveCircle()
        {
            // Blocks until a reply is queued and ends only when the queue is completed and empty.
            // A reply goes to the first registered command whose IsMatch accepts it; commands are
            // not removed here, and TrySetResult leaves an already completed command unchanged.
            foreach (var rp in responseCollection.GetConsumingEnumerable())
            {
                lock (unreturnedCmds)
                {
                    var cmd = unreturnedCmds.FirstOrDefault(p => p.IsMatch(rp));
                    if (cmd != null)
                    {
                        cmd.Tcs.TrySetResult(rp);
                    }
                }
            }
        }

        public void ClearUnresolveResponse()
        {
            // Drops any partial reply text, so the next received data is parsed from a fresh
            // start.
            unresolveResponse = "";
        }

        protected virtual byte[] WriteToByte(string str)
        {
            return System.Text.Encoding.Default.GetBytes(str);
        }


        /// <summary>
        /// The command is registered before it is written, so a reply that arrives at once can
        /// already be matched. A write error is only logged, and the command stays registered.
        /// </summary>
        protected void Send(ComCmd cmd,bool hasResponse=true)
        {
            if (hasResponse)
            {
                lock (unreturnedCmds)
                {
                    unreturnedCmds.Add(cmd);
                }
            }
            if (EnableLog) LogHelper.LogInfo("Send: " + cmd.Cmd, port.PortName);
            var buff = WriteToByte(cmd.Cmd);
            try
            {
                lock (this)
                {
                    // The write and the CmdDelay pause happen under the same lock, so concurrent
                    // senders are spaced out and cannot interleave their bytes.
                    port.Write(buff, 0, buff.Length);
                    Thread.Sleep(CmdDelay);
                }
            }
            catch(Exception ex)
            {
                if (EnableLog) LogHelper.LogInfo("Send Error: " + ex.Message, port.PortName);
            }
        }

        #region Common methods

        public abstract Task<string> SendCommandAsync(string content, string pattern, int timeOut = -1, CancellationToken token = default);

        public abstract bool SendCommand(string content, string pattern, out string response, int timeOut = -1, CancellationToken token = default);

        public virtual Task<string> SendCommandAsync(string content, string pattern, int timeOut)
        {
            return SendCommandAsync(content, pattern, timeOut, default);
        }

        public virtual bool SendCommand(string content, string pattern, out string response, int timeOut )
        {
            return SendCommand(content, pattern, out response, timeOut, default);
        }

        public virtual bool SendCommand(string content)
        {
            // Nothing is registered for a reply; true only means the port was open, since write
            // errors are caught inside Send.
            if (!IsConnect) return false;
            
            ComCmd cmd = new ComCmd { Cmd = content };
            Send(cmd, false);

            return true;
        }

        #endregion

        #region IDispose Implemention

        private bool disposedValue = false; // 要检测冗余调用

        protected virtual void Dispose(bool disposing)
        {
            // Runs once per instance; both Dispose and the finalizer close the port and drop the
            // task reference, and the draining task ends on its own once Disconnect has completed
            // its queue.
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                Disconnect();

                CircleTask = null;

                disposedValue = true;
            }
        }

        ~SerialPortHelper()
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

        public void SetEnableLog(bool enableLog)
        {
            this.EnableLog = enableLog;
        }
    }
}
