/*
 * Loads NLog.dll at run time through reflection, so the logging library is optional. The static
 * constructor runs Init once, which records in IsInitOk whether loading worked and compiles a
 * delegate to NLog's LogManager.GetLogger. When no config file exists and NLog has no
 * configuration, Init builds one with a single file target. GenerateInfoEvent and
 * GenerateErrorEvent then compile per-logger Action<string> delegates, which the logger wrapper
 * caches.
 */
using System;
using System.Reflection;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq.Expressions;

namespace ZalmeFen.DeviceShared.Log
{
  public static   class NlogManagerHelper
    {
        /// <summary>
        /// 初始化是否成功
        /// </summary>
        public static bool IsInitOk { get; private set; }

        /// <summary>
        /// 根据LoggerName得到Logger对象
        /// </summary>
        public static Func<string, object> GetLoggerByName { get; private set; }
        
        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <returns></returns>
        static bool Init()
        {
            try
            {
                // LoadFrom with a bare file name resolves against the current working directory,
                // and so does the config check below.
                Assembly assembly = Assembly.LoadFrom("NLog.dll");
                Type type = assembly.GetType("NLog.LogManager");
                var method = type.GetMethod("GetLogger", new[] { typeof(string) });
                var Param = Expression.Parameter(typeof(string), "loggerName");
                // A null instance makes this a static call. Compiling the expression once avoids
                // reflection on each GetLogger call.
                var body = Expression.Call(null, method, Param);
                var lambda = Expression.Lambda<Func<string, object>>(body, Param);
                GetLoggerByName = lambda.Compile();
                var configuration = type.GetProperty("Configuration").GetValue(null, null);
                // A configuration is built only when the file is absent and NLog has none loaded;
                // otherwise the existing setup is kept.
                if (!File.Exists("Nlog.Config") && configuration == null)
                {
                    object obj = assembly.CreateInstance("NLog.Config.LoggingConfiguration");
                    Type fileTargetType = assembly.GetType("NLog.Targets.FileTarget");
                    var FileTargetConstructor = fileTargetType.GetConstructor(new[] { typeof(string) });
                    // "ZalmeFenWriteto" is the name the target is given when it is created.
                    object oer = FileTargetConstructor.Invoke(new object[] { "ZalmeFenWriteto" });
                    PropertyInfo PFileName = fileTargetType.GetProperty("FileName");
                    Type simpleFilePath = assembly.GetType("NLog.Layouts.SimpleLayout");
                    // The layout puts each day in its own folder, split by logger name and level,
                    // with one file per hour.
                    var @object = Activator.CreateInstance(simpleFilePath, "D:/ValreVia/${date:format=yyyyMMdd}/${logger}/${level}/${date:format=yyyyMMddHH}.log");
                    PFileName.SetValue(oer,@object, null);
                    PropertyInfo PArchiveAboveSize = fileTargetType.GetProperty("ArchiveAboveSize");
                    // Files above 104857600 bytes (100 × 1024 × 1024, or 100 MB) are archived, and
                    // at most 100 archives are kept.
                    PArchiveAboveSize.SetValue(oer, 104857600, null);
                    PropertyInfo PArchiveNumbering = fileTargetType.GetProperty("ArchiveNumbering");
                    PArchiveNumbering.SetValue(oer, 0, null);
                    PropertyInfo PMaxArchiveFiles = fileTargetType.GetProperty("MaxArchiveFiles");
                    PMaxArchiveFiles.SetValue(oer, 100, null);
                    PropertyInfo PConcurrentWrites = fileTargetType.GetProperty("ConcurrentWrites");
                    PConcurrentWrites.SetValue(oer, true, null);
                    PropertyInfo PKeepFileOpen = fileTargetType.GetProperty("KeepFileOpen");
                    // These values are set through reflection. A property absent from the loaded
                    // NLog makes GetProperty return null, the call throws, and Init reports false.
                    PKeepFileOpen.SetValue(oer, true, null);
                    var method2 = obj.GetType().GetMethod("AddRuleForAllLevels", new[] { fileTargetType, typeof(string) });
                    // "*" matches every logger name, so all loggers at every level go to this
                    // target.
                    method2.Invoke(obj, new object[] { oer ,"*"});
                    type.GetProperty("Configuration").SetValue(null, obj, null);
                }

            }
            catch (Exception)
            {
                // After any failure IsInitOk stays false, and nothing calls Init again.
                IsInitOk = false;
                return false;
            }

            IsInitOk = true;
            return true;
        }

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static NlogManagerHelper()
        {
            Init();
        }

        /// <summary>
        /// 生成Info级别的日志委托
        /// </summary>
        /// <returns></returns>
        public static Action<string> GenerateInfoEvent(string LoggerName)
        {
            if (IsInitOk)
            {
                //生成NLog.Logger的d对象的lambda表达式树
                //调用GetLoggerByName和传入的参数LoggerName，得到一个NLog.Logger的对象
                var myLogger = GetLoggerByName(LoggerName);
                // The logger is captured as a constant, so the returned delegate always writes to
                // that one logger. Null is returned when initialization failed.
                var myLoggerConstant = Expression.Constant(myLogger);
                var method = myLogger.GetType().GetMethod("Info", new[] { typeof(string) });
                var Param = Expression.Parameter(typeof(string), "Message");
                var body = Expression.Call(myLoggerConstant, method, Param);
                var lambda = Expression.Lambda<Action<string>>(body, Param);
                var action = lambda.Compile();
                return action;
            }
            return null;
        }
        /// <summary>
        /// 生成Error级别的日志委托
        /// </summary>
        /// <returns></returns>
        public static Action<string> GenerateErrorEvent(string LoggerName)
        {
            if (IsInitOk)
            {
                //生成NLog.Logger的d对象的lambda表达式树
                //调用GetLoggerByName和传入的参数LoggerName，得到一个NLog.Logger的对象
                var myLogger = GetLoggerByName(LoggerName);
                var myLoggerConstant = Expression.Constant(myLogger);
                // Same construction as GenerateInfoEvent, bound to Error(string).
                var method = myLogger.GetType().GetMethod("Error", new[] { typeof(string) });
                var Param = Expression.Parameter(typeof(string), "Message");
                var body = Expression.Call(myLoggerConstant, method, Param);
                var lambda = Expression.Lambda<Action<string>>(body, Param);
                var action = lambda.Compile();
                return action;
            }
            return null;
        }
    }
}
