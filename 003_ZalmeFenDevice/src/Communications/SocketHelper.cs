/*
 * Provides a TCP client form of the same command and reply pipeline. Send registers a command that
 * awaits a reply and writes its encoded text, while an asynchronous receive chain decodes each
 * chunk and hands it to HandleUnresolveResponse. That method joins chunks in a rolling buffer,
 * cuts complete replies out with the split function and queues them. A long-running task started
 * by Connect drains the queue, calls the HandleResponse hook and completes the first registered
 * command that matches. The address must be set through a constructor or SetIPAndPort before
 * Connect; Disconnect completes the queue and closes the socket, and Dispose also waits for a
 * pending receive.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.Communications
{
    /// <summary>
    /// Subclasses implement the pattern-based SendCommand and SendCommandAsync and may override the
    /// decode, split, hook and encode steps.
    /// </summary>
    public abstract class SocketHelper : ICommunicationBase, IDisposable
    {
        protected int port;

        protected IPAddress ip;

        /// <summary>
        /// 是否开启日志
        /// </summary>
        public bool EnableLog { get; private set; } = false;

        /// <summary>
        /// 解决包的方法
        /// </summary>
        Func<string, IEnumerable<string>> solveFunc;

        /// <summary>
        /// 是否连接成功
        /// </summary>
        public bool IsConnect => _socketClient != null ? _socketClient.Connected : false;

        /// <summary>
        /// 字符串包解析线程
        /// </summary>
        private Task CircleTask;

        /// <summary>
        /// The latest pending receive, kept so that Dispose can wait for its callback.
        /// </summary>
        private IAsyncResult ar_;

        /// <summary>
        /// 客户端会话
        /// </summary>
        protected Socket _socketClient = null;

        /// <summary>
        /// 接受缓存
        /// </summary>
        private byte[] recBuff = new byte[RECEIVE_SIZE];

        /// <summary>
        /// 未解析的返回值
        /// 报文解析时才能读取
        /// </summary>
        protected string unresolveResponse = "";

        /// <summary>
        /// 未解析字符串的最大保留长度
        /// 如果报文格式有问题导致无法解析时
        /// unresolveResponse长度超过此值时舍弃前半部
        /// </summary>
        public int ResponseRemainCount = 256;

        /// <summary>
        /// 设备返回报文解析结果
        /// </summary>
        protected BlockingCollection<string> responseCollection = new BlockingCollection<string>();

        /// <summary>
        /// 发送命令后的延迟
        /// </summary>
        public int CmdDelay { get; set; } = 0;

        /// <summary>
        /// Commands waiting for a reply; Send and the draining task lock the list itself because
        /// they run on different threads.
        /// </summary>
        protected List<ComCmd> unreturnedCmds = new List<ComCmd>();

        /// <summary>
        /// Leaves ip unset and port at 0, so SetIPAndPort has to be called before Connect can reach
        /// anything.
        /// </summary>
        public SocketHelper()
        {

        }

        /// <summary>
        /// IPAddress.Parse throws FormatException for text that is not an address, so a bad string
        /// fails here, not in Connect.
        /// </summary>
        public void SetIPAndPort(string ip,int port)
        {
            this.ip = IPAddress.Parse(ip);
            this.port = port;
        }

        /// <summary>
        /// 设置报文解析委托
        /// </summary>
        /// <param name="sf"></param>
        public void SetSolveFunc(Func<string, IEnumerable<string>>  sf)
        {
            // A new split function takes effect from the next received chunk.
            solveFunc = sf;
        }

        /// <summary>
        /// 创建方法
        /// </summary>
        /// <param name="ip">IP地址</param>
        /// <param name="port">端口</param>
        /// <param name="sf">解析方法</param>
        public SocketHelper(string ip, int port, Func<string, IEnumerable<string>> sf)
        {
            this.solveFunc = sf;

            this.ip = IPAddress.Parse(ip);
            this.port = port;
        }


        /// <summary>
        /// Splits at the last colon: the text before it is parsed as the address, and the text
        /// after it is trimmed and parsed as the port. The string must contain a colon, or
        /// Substring throws; a port that is not an integer becomes -1, which makes Connect return
        /// false.
        /// </summary>
        public SocketHelper(string ipAndPort, Func<string, IEnumerable<string>> sf)
        {
            this.solveFunc = sf;

            ip = IPAddress.Parse(ipAndPort.Substring(0, ipAndPort.LastIndexOf(":")));

            string port_ = ipAndPort.Substring(ipAndPort.LastIndexOf(':') + 1).Trim();

            if (port_ != null && int.TryParse(port_, out int port_int))
            {
                port = port_int;
            }
            else
            {
                port = -1;
            }
        }

        public bool Connect()
        {
            if (port < 0) { return false; }

            // A new socket is created on every call, with its send buffer set to SEND_SIZE bytes.
            _socketClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { SendBufferSize = SEND_SIZE};
            
            try
            {
                // A failed blocking connect throws; the exception is logged whatever EnableLog
                // says, and the method then returns the socket's Connected state, which stays
                // false.
                _socketClient.Connect(new IPEndPoint(ip, port));
                if (_socketClient.Connected)
                {
                    ar_ = _socketClient.BeginReceive(recBuff, 0, recBuff.Length, SocketFlags.None, ReciveMessage, _socketClient);
                    // The queue and draining task are replaced only when no draining task is
                    // running. After Disconnect the old loop ends once its completed queue is
                    // empty, so the next Connect gets a fresh queue; a reconnect while the loop
                    // still runs keeps the current queue.
                    if (CircleTask == null || !(CircleTask.Status == TaskStatus.Running))
                    {
                        responseCollection = new BlockingCollection<string>();
                        CircleTask = Task.Factory.StartNew(responseResolveCircle, TaskCreationOptions.LongRunning);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.LogInfo($"Tcp:地址{ip}，端口{port}。\n 异常：{e}");
            }

            return _socketClient.Connected;
        }

        public bool Disconnect()
        {
            try
            {
                // Completing the queue first stops HandleUnresolveResponse from adding replies,
                // because it checks IsAddingCompleted, and lets the draining task finish. Shutdown
                // and Close run only on a connected socket, and any exception makes the result
                // false.
                responseCollection?.CompleteAdding();
                if (_socketClient != null && _socketClient.Connected)
                {
                    _socketClient.Shutdown(SocketShutdown.Both);
                    _socketClient.Close();
                }
            }
            catch(Exception)
            {
                return false;
            }
            return true;
        }

        private void ReciveMessage(IAsyncResult ar)
        {
            int readCount = 0;
            try
            {
                // Any EndReceive failure, such as a socket closed by Disconnect or Dispose, ends
                // the receive chain without starting a new receive.
                readCount = _socketClient.EndReceive(ar);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch(ArgumentException)
            {
                return;
            }
            catch(Exception)
            {
                return;
            }
            // No bytes means the connection was closed, which also ends the receive chain.
            if (readCount == 0) return;
            if (readCount > 0)
            {
                byte[] dataByte = new byte[readCount];
                // Only the bytes actually read are copied out, because recBuff is reused by the
                // next receive; parsing runs on this callback thread before that receive starts.
                Array.Copy(recBuff, dataByte, readCount);

                HandleUnresolveResponse(ReadFromByte(dataByte));
            }

            // Only one receive is outstanding at a time, so recBuff is never written by two reads
            // at once. A Disconnect while the data above was handled ends the chain here.
            try
            {
                ar_ = _socketClient.BeginReceive(recBuff, 0, recBuff.Length, SocketFlags.None, ReciveMessage, _socketClient);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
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
            // Uses the platform default encoding; subclasses override this and WriteToByte for
            // other encodings or binary framing.
            return System.Text.Encoding.Default.GetString(data);
        }


        
        protected virtual IEnumerable<string> SolveResponse(string responses)
        {
            // Returns null when no split function is set; subclasses may override this instead.
            return solveFunc?.Invoke(responses);
        }

        /// <summary>
        /// Hook called by the draining task for every reply, matched or not, before command
        /// matching; the base does nothing.
        /// </summary>
        protected virtual void HandleResponse(string response)
        {

        }

        protected virtual void HandleUnresolveResponse(string responsePackage)
        {
            unresolveResponse += responsePackage;
            // Above ResponseRemainCount characters, only the newest half of that count is kept,
            // e.g. 300 buffered characters with the default 256 leave the last 128; a reply cut
            // off at its start is then lost.
            if (unresolveResponse.Length > ResponseRemainCount) unresolveResponse = unresolveResponse.Substring(unresolveResponse.Length - ResponseRemainCount / 2);

            // A null result discards the whole buffer and stops the loop. Otherwise each reply is
            // logged, queued and its first occurrence removed, leaving any partial reply for the
            // next chunk; once adding is completed, replies stay in the buffer.
            foreach(var rp in SolveResponse(unresolveResponse))
            {
                if (rp == null) {
                    unresolveResponse = "";
                    break; 
                }
                if (responseCollection != null) {
                    if (!responseCollection.IsAddingCompleted)
                    {
                        if (EnableLog) LogHelper.LogInfo("Receive: " + rp, "Net" + port.ToString());
                        responseCollection.Add(rp);
                        int indexStart = unresolveResponse.IndexOf(rp);
                        unresolveResponse = unresolveResponse.Remove(indexStart, rp.Length);
                    }
                
                }
                    
            }
            
        }

        protected virtual void responseResolveCircle()
        {
            // Blocks for the next reply and ends when the queue is completed and empty. Each reply
            // goes to the first registered command whose IsMatch accepts it, and matched commands
            // are not removed here.
            foreach (var rp in responseCollection.GetConsumingEnumerable())
            {
                HandleResponse(rp);
                lock (unreturnedCmds)
                {
                    var cmd= unreturnedCmds.FirstOrDefault(p => p.IsMatch(rp));
                    if(cmd != null)
                    {
                        cmd.Tcs.TrySetResult(rp);
                    }
                }
            }
        }

        protected virtual byte[] WriteToByte(string str)
        {
            return System.Text.Encoding.Default.GetBytes(str);
        }



        /// <summary>
        /// The command is registered before writing, so an immediate reply can be matched. When the
        /// socket is not connected, nothing is sent, but a command expecting a reply stays
        /// registered; an exception from Socket.Send is not caught here.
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
            byte[] buff = WriteToByte(cmd.Cmd);
            if (_socketClient != null && _socketClient.Connected)
            {
                if (EnableLog) LogHelper.LogInfo("Send: " + cmd.Cmd, "Net" + port.ToString());
                lock (this)
                {
                    // The send and the CmdDelay pause share the lock, so writes from different
                    // threads neither interleave nor come closer together than CmdDelay
                    // milliseconds.
                    _socketClient.Send(buff);
                    Thread.Sleep(CmdDelay); 
                }
            }
        }

        #region Common methods

        public abstract Task<string> SendCommandAsync(string content, string pattern, int timeOut = -1, CancellationToken token = default);

        public abstract bool SendCommand(string content, string pattern, out string response, int timeOut = -1, CancellationToken token = default);

        public virtual Task<string> SendCommandAsync(string content,string pattern,int timeOut)
        {
            return SendCommandAsync(content, pattern, timeOut,default);
        }

        public bool SendCommand(string content)
        {
            // Nothing waits for a reply; true only means the socket reported itself connected when
            // the check ran.
            if (!IsConnect) return false;
            
            ComCmd cmd = new ComCmd { Cmd = content };
            Send(cmd, false);

            return true;
        }

        public virtual bool SendCommand(string content, string pattern, out string response,int timeOut)
        {
            return SendCommand(content, pattern,out response, timeOut,default);
        }

        #endregion

        #region IDispose Implemention

        private bool disposedValue = false; // 要检测冗余调用

        protected virtual void Dispose(bool disposing)
        {
            // Runs once per instance; disposing and finalizing take the same path.
            if (!disposedValue)
            {
                if (disposing)
                {
                }
                // Closing first ends a pending receive even when the device sends nothing; its
                // callback completes it, and this waits until it has.
                Disconnect();
                if (ar_ != null && !ar_.IsCompleted)
                {
                    ar_.AsyncWaitHandle.WaitOne();
                }

                disposedValue = true;
            }
        }

        ~SocketHelper()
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

        /// <summary>
        /// SEND_SIZE sets the socket send buffer. RECEIVE_SIZE is the largest chunk one receive can
        /// return, so longer replies arrive over several callbacks and are joined in
        /// unresolveResponse.
        /// </summary>
        private static readonly int SEND_SIZE = 128;
        private static readonly int RECEIVE_SIZE = 256;
    }
}
