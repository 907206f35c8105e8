/*
 * Serial request/reply channel. SendData writes a command and then blocks until the DataReceived
 * handler has captured the reply or WaitTime milliseconds pass, and the caller then reads
 * ResponseBytes or ResponseStr. The handler and SendData meet through a ManualResetEvent that the
 * handler sets and SendData resets. A static lock serializes every send across all helper
 * instances, so one exchange finishes before another starts. Open must succeed before SendData,
 * and write failures are reported through ErrorEvent rather than thrown.
 */
using System;
using System.IO.Ports;
using System.Threading;
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Model;
using ZalmeFen.DeviceShared.Log;

namespace ZalmeFen.DeviceShared.Communications
{
    public class SimplePortHelper : IComHelper
    {
        /// <summary>
        /// One port for each helper; the lock below is static and is shared by every instance, the
        /// reply signal is each helper's own.
        /// </summary>
        private SerialPort port = new SerialPort();

        private static object writeReadLocker = new object(); //发与读的锁
        /// <summary>
        /// Reply timeout in milliseconds used by SendData.
        /// </summary>
        public int WaitTime { get; set; } = 300;

        private AsyncLogService logService;//异步去打日志的类

        /// <summary>
        /// Set by the receive handler and waited on by SendData.
        /// </summary>
        private ManualResetEvent resetEvent = new ManualResetEvent(false);//读到才继续的锁

        /// <summary>
        /// The defaults are 9600 baud, 8 data bits, one stop bit and no parity, and Open overwrites
        /// them. Removing the handlers before adding them keeps each one subscribed once.
        /// </summary>
        public SimplePortHelper()
        {
                port.DataBits = 8;

                port.StopBits = StopBits.One;
                port.Parity = Parity.None;
                port.BaudRate = 9600;
                port.ErrorReceived -= new SerialErrorReceivedEventHandler(Port_ErrorReceived);
                port.DataReceived -= new SerialDataReceivedEventHandler(Port_DataReceived);
                port.ErrorReceived += new SerialErrorReceivedEventHandler(Port_ErrorReceived);
                port.DataReceived += new SerialDataReceivedEventHandler(Port_DataReceived);
                port.DtrEnable = true;
                port.RtsEnable = true;
                logService = new AsyncLogService();
        }

        /// <summary>
        /// 指定端口号、波特率、数据位、停止位、校验位进行打开串口操作
        /// </summary>
        /// <param name="portNum"></param>
        /// <param name="baud"></param>
        public bool Open(int portNum, int baud = 9600, int dataBits = 8, StopBits stopBits = StopBits.One, Parity parity = Parity.None)
        {
            // The number becomes a Windows port name, so 3 gives "COM3". Any exception while
            // opening returns false instead of propagating.
            port.PortName = "COM" + portNum.ToString();
            port.BaudRate = baud;
            port.DataBits = dataBits;
            port.StopBits = stopBits;
            port.Parity = parity;
            try
            {
                port.Open();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        // 关闭端口操作
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            try
            {
                port.Close();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 端口返回错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            
        }
        private byte[] responseBytes;

        public byte[] ResponseBytes
        {
            get { return responseBytes; }
            private set { responseBytes = value; }
        }

        /// <summary>
        /// Null when no reply was captured; otherwise the bytes decoded by ReadFromByte, which
        /// subclasses can override to use another encoding.
        /// </summary>
        public string ResponseStr => responseBytes == null ? null : ReadFromByte(responseBytes);
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data"></param>
        public void SendData(byte[] data)
        {
            // Pauses 100 ms before every send, outside the lock, so back-to-back calls are spaced
            // apart.
            Thread.Sleep(100);

            lock (writeReadLocker)
            {
                try
                {
                    port.Write(data, 0, data.Length);
                    // Resetting after either outcome leaves the event unsignaled for the next
                    // exchange. On timeout the previous reply is cleared, so callers see null
                    // rather than stale data.
                    if (resetEvent.WaitOne(WaitTime))
                    {
                        resetEvent.Reset();
                    }
                    else
                    {
                        ResponseBytes = null;
                        resetEvent.Reset();
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from Write or the wait are reported here with the port name and
                    // stack trace and are not rethrown.
                    ErrorEvent?.Invoke((new ZalmeFen.Device.Model.DeviceErrorEventArgs()
                    {
                        CurrentDateTime = DateTime.Now,
                        CurrentError = ex.Message,
                        CurrentDevice = port.PortName,
                        CurrentProcess = ex.StackTrace
                    }));
                }
            }
        }

        /// <summary>
        /// 收到端口数据处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Not under writeReadLocker: SendData holds it while it waits for this handler.
            {
                // The 100 ms pause lets more of a reply reach the buffer before it is read.
                // BytesToRead is then taken once, so the buffer size and read length agree.
                Thread.Sleep(100);
                int n = port.BytesToRead; //先记录下来，防止线程冲突 

                if (n > 0)
                {
                    try
                    {
                        byte[] buf = new byte[n];
                        port.Read(buf, 0, n);
                        ResponseBytes = buf;
                        resetEvent.Set();
                        return;
                    }
                    catch (Exception)
                    {
                        resetEvent?.Set();
                    }
                }

                // Reached when no bytes were waiting or the read threw. The reply becomes null and
                // SendData is still released.
                ResponseBytes = null;
                resetEvent.Set();
            }
        }

        protected virtual string ReadFromByte(byte[] data)
        {
            // Encoding.Default is the system ANSI code page, so the result depends on the
            // machine's regional setting.
            return System.Text.Encoding.Default.GetString(data);
        }

        protected virtual byte[] WriteToByte(string str)
        {
            return System.Text.Encoding.Default.GetBytes(str);
        }

        public DeviceMessageEvent MessageEvent { get; set; }

        public DeviceTimeoutEvent TimeoutEvent { get; set; }

        public DeviceErrorEvent ErrorEvent { get; set; }

        public Action ClearError { get; set;}

        public void InvokeError(string v)
        {
        }

        public void InvokeNoError()
        {
        }
    }
}
