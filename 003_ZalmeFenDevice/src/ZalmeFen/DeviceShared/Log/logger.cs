/*
 * Named log writer that turns messages into bracketed text and passes them to NLog at Info or
 * Error level. Each level's delegate is fetched from NlogManagerHelper on first use and cached per
 * instance.
 */
using System;
using System.ComponentModel.Composition;

namespace ZalmeFen.DeviceShared.Log
{
    public class logger
    {
        /// <summary>
        /// 编写Info日志事件
        /// </summary>
        Action<string> InfoWrite;
        /// <summary>
        /// 编写Error日志事件
        /// </summary>
        Action<string> ErrorWrite;

        /// <summary>
        /// The name passed to NLog's GetLogger, which selects the logger subfolder in the default
        /// file layout.
        /// </summary>
        string LoggerName;

        public logger(string LoggerName)
        {
            this.LoggerName = LoggerName;
        }

        /// <summary>
        /// 记录Info级别的日志信息
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="LineNo">行号</param>
        /// <param name="MethodName">方法名</param>
        /// <param name="Message">消息</param>
        public void InfoCaller(string FileName, string LineNo, string MethodName, string Message)
        {
            if (InfoWrite == null)
            {
                // If initialization failed, the result is null, the write is skipped, and the next
                // call tries again.
                InfoWrite = NlogManagerHelper.GenerateInfoEvent(LoggerName);
            }
            InfoWrite?.Invoke("【FileName:" + FileName + "】【LineNo:" + LineNo + "】【MethodName:" + MethodName + "】【Message:" + Message + "】");
        }

        /// <summary>
        /// 记录Info级别的日志信息
        /// </summary>
        /// <param name="Message">消息</param>
        public void Info(string Message)
        {
            if (InfoWrite == null)
            {
                InfoWrite = NlogManagerHelper.GenerateInfoEvent(LoggerName);
            }
            // Plain messages carry only the message part, so "hi" becomes 【Message:hi】.
            InfoWrite?.Invoke("【Message:" + Message + "】");
        }

        /// <summary>
        /// 记录Error级别的日志信息
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="LineNo">行号</param>
        /// <param name="MethodName">方法名</param>
        /// <param name="Message">消息</param>
        public void ErrorCaller(string FileName, string LineNo, string MethodName, string Message)
        {
            // The Error delegate is cached separately from the Info one, so each level is
            // generated on its own first use.
            if (ErrorWrite == null)
            {
                ErrorWrite = NlogManagerHelper.GenerateErrorEvent(LoggerName);
            }
            ErrorWrite?.Invoke("【FileName:" + FileName + "】【LineNo:" + LineNo + "】【MethodName:" + MethodName + "】【Message:" + Message + "】");
        }

        /// <summary>
        /// 记录Error级别的日志信息
        /// </summary>
        /// <param name="Message">消息</param>
        public void Error(string Message)
        {
            if (ErrorWrite == null)
            {
                ErrorWrite = NlogManagerHelper.GenerateErrorEvent(LoggerName);
            }
            ErrorWrite?.Invoke("【Message:" + Message + "】");
        }


    }
}
