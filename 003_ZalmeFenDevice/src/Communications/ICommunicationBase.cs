/*
 * Disposable command channel that connects, sends a string command and can wait for a reply
 * matching a pattern, either blocking or as a Task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.Communications
{
    public interface ICommunicationBase : IDisposable
    {
        int CmdDelay { get; set; }

        bool Connect();
        bool Disconnect();
        #region Async Version
        /// <summary>
        /// The cancellable overload below has no default for timeOut, so a call with only content
        /// and pattern binds to this one.
        /// </summary>
        Task<string> SendCommandAsync(string content, string pattern,  int timeOut = -1);
        bool SendCommand(string content, string pattern, out string response,  int timeOut = -1);

        Task<string> SendCommandAsync(string content, string pattern, int timeOut, CancellationToken token = default);
        bool SendCommand(string content, string pattern, out string response, int timeOut, CancellationToken token = default);

        bool SendCommand(string content);
        #endregion
    }
}
