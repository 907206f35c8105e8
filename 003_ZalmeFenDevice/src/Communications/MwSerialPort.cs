/*
 * Wraps a System.IO.Ports.SerialPort built from settings stored at construction. Open creates and
 * opens the port, Close closes and disposes it, and SendCommad formats and writes a command under
 * a lock, optionally polling for a reply. Exceptions are swallowed: Open and Close report false,
 * and SendCommad returns null.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace ZalmeFen.Device.Communications
{
    public class MwSerialPort
    {
        private string _comPort;
        private int _baudrate;
        private int _dataBits;
        private Parity _parity;
        private StopBits _sBits;
        public bool IsOpen { get { return (_serialPort != null && _serialPort.IsOpen); } }

        private SerialPort _serialPort = null;
        /// <summary>
        /// Serializes SendCommad calls so that one caller's write and reply read cannot interleave
        /// with another caller's.
        /// </summary>
        private Object LockObject = new Object();

        public MwSerialPort(string port, int baudrate, int dataBits, Parity parity, StopBits sbits)
        {
            _comPort = port;
            _baudrate = baudrate;
            _dataBits = dataBits;
            _parity = parity;
            _sBits = sbits;
        }

        public bool Open()
        {
            // Calling Open on a port that is already open returns true without creating a new
            // SerialPort.
            if (IsOpen) return true;

            bool ret = false;

            try
            {
                _serialPort = new SerialPort(_comPort, _baudrate, _parity, _dataBits, _sBits);
                _serialPort.Open();
                if (_serialPort.IsOpen)
                {
                    ret = true;
                }
            }
            catch { }

            // If the constructor or Open throws, ret stays false.
            return ret;
        }

        /// <summary>
        /// close this com
        /// </summary>
        public bool Close()
        {
            try
            {
                // Close returns true only when this call closed an open port, and false when there
                // is nothing to close.
                if (_serialPort != null && _serialPort.IsOpen)
                {
                    _serialPort.Close();
                    _serialPort.Dispose();
                    // Clearing the field makes IsOpen false and lets Open build a fresh port.
                    _serialPort = null;
                    return true;
                }
                else { return false; }

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// SendCommand to machine
        /// </summary>
        /// <param name="cmd">cmd string</param>
        /// <param name="isAck">true: return datarecived</param>
        /// <returns></returns>
        public byte[] SendCommad(string cmd, bool isAck, params object[] values)
        {
            try
            {
                lock (LockObject)
                {
                    // Placeholders are filled from values; for example, "MOV {0}" with 5 gives
                    // "MOV 5". A bad format string throws, is caught, and ends in null.
                    string sCmd = string.Format(cmd, values);
                    if (_serialPort != null && _serialPort.IsOpen)
                    {
                        _serialPort.Write(sCmd.ToCharArray(), 0, sCmd.Length);
                        if (isAck)
                        {
                            // Polls up to 60 times with 5 ms sleeps, about 300 ms in total, before
                            // giving up.
                            for (int i = 0; i < 60; i++)
                            {
                                int bytes = _serialPort.BytesToRead;
                                if (bytes > 0)
                                {
                                    byte[] data = new byte[bytes];
                                    // Returns only the bytes present at the first poll that finds
                                    // any, and DiscardInBuffer drops whatever is left in the
                                    // buffer after the read.
                                    _serialPort.Read(data, 0, bytes);
                                    _serialPort.DiscardInBuffer();
                                    return data;
                                }
                                Thread.Sleep(5);
                            }
                        }
                    }
                }
            }
            catch { }
            // The result is null when no reply was requested, the port is closed, the wait times
            // out, or an exception occurs.
            return null;
        }
    }
}
