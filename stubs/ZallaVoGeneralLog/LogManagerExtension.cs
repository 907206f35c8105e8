// Stand-in for the maker's general log library: writes a message under a category through NLog to
// Logs/<yyyy-MM-dd>/<category>.log beside the program.
using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace ZallaVoGeneralLog.Extension
{
    public static class LogManagerExtension
    {
        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Logs");

        private static readonly Lazy<LogFactory> factory = new Lazy<LogFactory>(() =>
        {
            var configuration = new LoggingConfiguration();
            var file = new FileTarget("file")
            {
                FileName = Path.Combine(Folder, "${date:format=yyyy-MM-dd}", "${logger}.log"),
                Layout = "${date:format=yyyy-MM-dd HH\\:mm\\:ss.fff}|${level:uppercase=true}|${message}",
            };
            configuration.AddRuleForAllLevels(file);
            return new LogFactory { Configuration = configuration };
        });

        public static void LogErrorWrite(this string message, string category) => factory.Value.GetLogger(category).Error(message);

        public static void LogWarnWrite(this string message, string category) => factory.Value.GetLogger(category).Warn(message);

        public static void LogInfoWrite(this string message, string category) => factory.Value.GetLogger(category).Info(message);
    }
}
