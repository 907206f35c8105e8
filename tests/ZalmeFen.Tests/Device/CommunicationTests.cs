/*
 * Runs the serial and socket helpers against real peers: a socat pseudo-terminal pair for serial
 * links and a loopback TcpListener for sockets. LineSerialLink and LineSocketLink give the helpers
 * a splitter that cuts received text into pieces ending in "\n". Their SendCommandAsync queues a
 * ComCmd and waits on its completion source with a timeout, so a command gets a reply only when a
 * received piece matches its pattern. Each test uses its own port numbers, 91/92, 93/94 and 95/96,
 * so pairs do not collide. Peer tasks stop on a cancellation token and are waited for before their
 * pair is disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ZalmeFen.Device.Communications;
using ZalmeFen.DeviceShared.Communications;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    /// <summary>
    /// A pseudo-terminal pair made by socat: the code under test opens "COM{n}" in the working
    /// directory, the peer opens "COM{n+1}".
    /// </summary>
    public sealed class PortPair : IDisposable
    {
        /// <summary>
        /// The socat process that keeps both pseudo-terminal links alive; it is killed on dispose.
        /// </summary>
        private readonly Process socat;
        public readonly int Number;

        /// <summary>
        /// Dispose(false) first removes links left behind by an earlier run, without touching
        /// socat, which is not started yet.
        /// </summary>
        public PortPair(int number)
        {
            Number = number;
            Dispose(false);
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link=COM{number} pty,raw,echo=0,link=COM{number + 1}") { UseShellExecute = false });
            // Waits up to 100 × 20 ms = 2 s for both links to appear, then goes on either way.
            for (int i = 0; i < 100 && !(File.Exists($"COM{number}") && File.Exists($"COM{number + 1}")); i++) Thread.Sleep(20);
        }

        /// <summary>
        /// The peer: answers each line it receives with what the reply function gives.
        /// </summary>
        public Task Answer(Func<string, string> reply, CancellationToken token)
        {
            return Task.Run(() =>
            {
                // The 100 ms read timeout makes ReadLine return regularly, so the loop sees
                // cancellation; NewLine "\r" ends each command at a carriage return.
                using (var peer = new SerialPort($"COM{Number + 1}") { ReadTimeout = 100, NewLine = "\r" })
                {
                    peer.Open();
                    while (!token.IsCancellationRequested)
                    {
                        // A timeout just means nothing arrived, so the loop reads again.
                        try { peer.Write(reply(peer.ReadLine())); }
                        catch (TimeoutException) { }
                    }
                }
            });
        }

        public void Dispose() => Dispose(true);

        private void Dispose(bool stop)
        {
            if (stop)
            {
                // Waiting for exit makes sure socat has stopped before its links are deleted.
                socat.Kill();
                socat.WaitForExit();
            }
            // A killed socat leaves its links behind.
            File.Delete($"COM{Number}");
            File.Delete($"COM{Number + 1}");
        }
    }

    public class CommunicationTests
    {
        /// <summary>
        /// A device link as a driver writes it: a reply is the text up to "\n".
        /// </summary>
        private sealed class LineSerialLink : SerialPortHelper
        {
            /// <summary>
            /// "[^\n]*\n" cuts "STATE=1\nPOW=12.5\n" into "STATE=1\n" and "POW=12.5\n"; any text
            /// after the last "\n" gives no piece.
            /// </summary>
            public LineSerialLink(int portNumber) : base(portNumber, 9600, s => Regex.Matches(s, "[^\n]*\n").Select(m => m.Value).ToList())
            {
                // A pseudo-terminal has no modem lines to raise.
                port.DtrEnable = false;
                port.RtsEnable = false;
            }

            public override Task<string> SendCommandAsync(string content, string pattern, int timeOut = -1, CancellationToken token = default)
            {
                // The pattern lets the base class decide which received piece completes this
                // command.
                var cmd = new ComCmd { Cmd = content, Pattern = pattern };
                Send(cmd);
                // The default -1 ms becomes an infinite wait; otherwise WaitAsync throws once the
                // timeout passes.
                return cmd.Tcs.Task.WaitAsync(TimeSpan.FromMilliseconds(timeOut), token);
            }

            public override bool SendCommand(string content, string pattern, out string response, int timeOut = -1, CancellationToken token = default)
            {
                // Result wraps a timeout or cancellation in AggregateException, which is reported
                // as false with a null response.
                try { response = SendCommandAsync(content, pattern, timeOut, token).Result; return true; }
                catch (AggregateException) { response = null; return false; }
            }
        }

        private sealed class LineSocketLink : SocketHelper
        {
            public LineSocketLink(int port) : base("127.0.0.1", port, s => Regex.Matches(s, "[^\n]*\n").Select(m => m.Value).ToList()) { }

            public override Task<string> SendCommandAsync(string content, string pattern, int timeOut = -1, CancellationToken token = default)
            {
                var cmd = new ComCmd { Cmd = content, Pattern = pattern };
                Send(cmd);
                return cmd.Tcs.Task.WaitAsync(TimeSpan.FromMilliseconds(timeOut), token);
            }

            public override bool SendCommand(string content, string pattern, out string response, int timeOut = -1, CancellationToken token = default)
            {
                try { response = SendCommandAsync(content, pattern, timeOut, token).Result; return true; }
                catch (AggregateException) { response = null; return false; }
            }

            /// <summary>
            /// When set, the link disconnects itself from inside its handler for received data.
            /// </summary>
            public bool CloseOnReceive;

            /// <summary>
            /// Base handling runs first, so the data is handled as usual before the link
            /// disconnects from within the receive path.
            /// </summary>
            protected override void HandleUnresolveResponse(string responsePackage)
            {
                base.HandleUnresolveResponse(responsePackage);
                if (CloseOnReceive) Disconnect();
            }
        }

        [Fact]
        public void ASerialCommandGetsTheReplyThatMatchesItsPattern()
        {
            using (var pair = new PortPair(91))
            using (var stop = new CancellationTokenSource())
            {
                // "POW?" gets two lines, and only the second matches "^POW=", so it is the reply;
                // any other command gets "ERR".
                var peer = pair.Answer(line => line == "POW?" ? "STATE=1\nPOW=12.5\n" : "ERR\n", stop.Token);
                var link = new LineSerialLink(91);
                Assert.True(link.Connect());

                Assert.True(link.SendCommand("POW?\r", "^POW=", out string response, 2000));
                Assert.Equal("POW=12.5\n", response);
                // "ERR" never matches, so the command times out after 300 ms and returns false.
                Assert.False(link.SendCommand("XYZ\r", "^POW=", out _, 300));

                link.Disconnect();
                stop.Cancel();
                peer.Wait();
            }
        }

        [Fact]
        public void TheSimpleSerialLinksWriteAndReadTheReply()
        {
            using (var pair = new PortPair(93))
            using (var stop = new CancellationTokenSource())
            {
                // "OFF" gets an empty reply, so nothing is written back; anything else is echoed
                // as "OK <command>\r".
                var peer = pair.Answer(line => line == "OFF" ? "" : "OK " + line + "\r", stop.Token);
                SimplePortHelper OpenSimple(int number)
                {
                    var helper = new SimplePortHelper();
                    // A pseudo-terminal has no modem lines to raise.
                    var serial = (SerialPort)typeof(SimplePortHelper).GetField("port", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(helper);
                    serial.DtrEnable = false;
                    serial.RtsEnable = false;
                    Assert.True(helper.Open(number));
                    return helper;
                }
                var simple = OpenSimple(93);
                simple.SendData(Encoding.ASCII.GetBytes("ON\r"));
                // SendData has set ResponseStr by the time it returns.
                Assert.Equal("OK ON\r", simple.ResponseStr);

                // An unanswered command has no reply, even while another helper's port receives.
                using (var otherPair = new PortPair(95))
                using (var otherPeer = new SerialPort("COM96"))
                {
                    var other = OpenSimple(95);
                    otherPeer.Open();
                    // SendData runs on a task; while it waits for a reply to "OFF", the second
                    // pair's port receives "HELLO", which must not become this helper's reply.
                    var send = Task.Run(() => simple.SendData(Encoding.ASCII.GetBytes("OFF\r")));
                    Thread.Sleep(150);
                    otherPeer.Write("HELLO");
                    send.Wait();
                    Assert.Null(simple.ResponseStr);
                    Assert.True(other.Close());
                }
                Assert.True(simple.Close());
                // A send on a closed port with no error handler attached does not throw.
                simple.SendData(Encoding.ASCII.GetBytes("ON\r"));

                var port = new MwSerialPort("COM93", 9600, 8, Parity.None, StopBits.One);
                Assert.True(port.Open());
                var answer = port.SendCommad("SET {0}\r", true, 5);
                Thread.Sleep(50);
                Assert.StartsWith("OK", Encoding.ASCII.GetString(answer));
                Assert.True(port.Close());
                // COM90 has no link in the working directory, so opening it fails.
                Assert.False(new MwSerialPort("COM90", 9600, 8, Parity.None, StopBits.One).Open());

                stop.Cancel();
                peer.Wait();
            }
        }

        [Fact]
        public void ASocketCommandGetsItsReplyFromTheListener()
        {
            // Port 0 lets the system choose a free port, which the links then use.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var server = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var buffer = new byte[64];
                    // One read takes the command, and the reply is "ACK <command>\n"; the second
                    // read waits until the link closes.
                    int n = stream.Read(buffer, 0, buffer.Length);
                    var reply = Encoding.ASCII.GetBytes("ACK " + Encoding.ASCII.GetString(buffer, 0, n) + "\n");
                    stream.Write(reply, 0, reply.Length);
                    stream.Read(buffer, 0, buffer.Length);
                }
            });

            var link = new LineSocketLink(port);
            Assert.True(link.Connect());
            Assert.True(link.SendCommand("HOME", "^ACK", out string response, 2000));
            Assert.Equal("ACK HOME\n", response);
            Assert.True(link.Disconnect());
            server.Wait(2000);

            // A link that disconnects while it handles received data ends its receive chain quietly.
            var greeting = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    // After "BYE\n" the socket stays open for 500 ms, so the disconnect has to
                    // come from the link itself.
                    stream.Read(new byte[64], 0, 64);
                    stream.Write(Encoding.ASCII.GetBytes("BYE\n"));
                    Thread.Sleep(500);
                }
            });
            var closing = new LineSocketLink(port) { CloseOnReceive = true };
            Assert.True(closing.Connect());
            Assert.True(closing.SendCommand("QUIT"));
            Assert.True(TestHost.WaitFor(() => !closing.IsConnect));
            Assert.True(greeting.Wait(2000));

            // Disposing a link whose device sends nothing does not wait for data.
            var quiet = new LineSocketLink(port);
            Assert.True(quiet.Connect());
            // Dispose runs on a task and must finish within 2 s while nothing is received.
            Assert.True(Task.Run(quiet.Dispose).Wait(2000));
            listener.Stop();

            // Once the listener has stopped, connecting to its port fails.
            Assert.False(new LineSocketLink(port).Connect());
        }
    }
}
