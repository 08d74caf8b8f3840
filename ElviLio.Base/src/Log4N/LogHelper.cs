/*
 * Writes trace and error lines through two named log4net loggers, set up once in the static
 * constructor. When nothing has configured log4net yet, the constructor sends all logging to one
 * file appender whose minimal lock opens the file only around each write; otherwise the host's own
 * setup is left as it is.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Log4N
{
    /// <summary>
    /// The program's log over log4net: trace lines and error lines, to log\SView.log beside the
    /// program unless the host configured log4net itself.
    /// </summary>
    public static class LogHelper
    {
        private static readonly ILog InfoLog;
        private static readonly ILog ErrorLog;

        static LogHelper()
        {
            // Configured is false until something has configured the default repository, so a
            // host's own setup is never joined by a second appender.
            if (!LogManager.GetRepository().Configured)
            {
                PatternLayout layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
                layout.ActivateOptions();
                FileAppender appender = new FileAppender
                {
                    File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "SView.log"),
                    AppendToFile = true,
                    LockingModel = new FileAppender.MinimalLock(),
                    Layout = layout
                };
                // log4net applies the properties set above only in ActivateOptions, so it must run
                // before Configure.
                appender.ActivateOptions();
                BasicConfigurator.Configure(appender);
            }
            InfoLog = LogManager.GetLogger("loginfo");
            ErrorLog = LogManager.GetLogger("logerror");
        }

        public static void WriteLog(string info)
        {
            InfoLog.Info(info);
        }

        public static void WriteErrorLog(string info)
        {
            ErrorLog.Error(info);
        }
    }
}
