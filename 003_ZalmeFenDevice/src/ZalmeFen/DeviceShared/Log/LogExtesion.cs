/*
 * String extension methods that write a message to a named NLog logger. Each LogType name gets one
 * logger wrapper, created on first use and kept in a shared concurrent dictionary. Every method
 * does nothing when NlogManagerHelper failed to initialize.
 */
using System.Collections.Concurrent;
using System.Diagnostics;

namespace ZalmeFen.DeviceShared.Log
{
    public static class LogExtesion
    {
        /// <summary>
        /// 并发存储日志对象
        /// </summary>
        public static ConcurrentDictionary<string, logger> LogManagerDics = new ConcurrentDictionary<string, logger>();
        /// <summary>
        /// 写Info日志的扩展方法(带行号和方法名)
        /// </summary>
        public static void InfoLogStackTrace(this string Message, string LogType)
        {
            if (NlogManagerHelper.IsInitOk)
            {
                //尝试从字典中添加一个logger对象
                if (!LogManagerDics.ContainsKey(LogType))
                {
                    // If two threads add the same name at once, TryAdd keeps the first and the
                    // indexer below returns it, so each name maps to one wrapper.
                    LogManagerDics.TryAdd(LogType, new logger(LogType));
                }
                var logger = LogManagerDics[LogType];
                // Passing true asks for file and line data. Without debug symbols, GetFileName
                // returns null and GetFileLineNumber returns 0.
                StackTrace frame = new StackTrace(true);
                //获取当前栈帧
                var m = frame.GetFrame(1);//GetFrame(1)为上一级栈帧，即调用这个扩展方法的那一帧
                var method = m.GetMethod();//调用这个扩展方法的方法名的MethodInfo对象，有方法名和所属类等信息
                string file = m.GetFileName();//调用这个扩展方法的文件路径名称
                int line = m.GetFileLineNumber();//调用这个扩展方法的行数
                string methodName = method.Name;//方法名
                logger.InfoCaller(file, line.ToString(), methodName, Message);
            }
        }
        /// <summary>
        /// 写Info级别日志
        /// </summary>
        public static void InfoLog(this string Message, string LogType)
        {
            if (NlogManagerHelper.IsInitOk)
            {
                //尝试从字典中添加一个logger对象
                if (!LogManagerDics.ContainsKey(LogType))
                {
                    LogManagerDics.TryAdd(LogType, new logger(LogType));
                }
                var logger = LogManagerDics[LogType];
                logger.Info(Message);
            }
        }
        /// <summary>
        /// 写Error级别日志
        /// </summary>
        public static void ErrorLog(this string Message, string LogType)
        {
            if (NlogManagerHelper.IsInitOk)
            {
                //尝试从字典中添加一个logger对象
                if (!LogManagerDics.ContainsKey(LogType))
                {
                    LogManagerDics.TryAdd(LogType, new logger(LogType));
                }
                var logger = LogManagerDics[LogType];
                // Same lookup as InfoLog, but written at Error level.
                logger.Error(Message);
            }
        }
    }
}
