/*
 * Builds a separate log4net repository for each file name, each writing Info and above to the
 * trace output and to a rolling file under the Log folder, and returns that repository's logger. A
 * second request for the same name reuses the existing repository instead of adding appenders
 * again, so each name is configured only once.
 */
using System.IO;


using log4net;
using log4net.Appender;
using log4net.Filter;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using log4net.Config;

namespace PlatformCommon
{
    public class LogHelper
    {

        public static log4net.ILog GetLogger(string fileName)
        {
            const string pattern = "%date [%thread] - %message%newline";
            Hierarchy hierarchy;
            try
            {
                hierarchy = (Hierarchy)log4net.LogManager.CreateRepository(fileName);
            }
            catch (log4net.Core.LogException)
            {
                // 仓库已存在（同一张桌子的第二个日志对象）：沿用它和它的文件
                return log4net.LogManager.GetLogger(fileName, fileName);
            }
            TraceAppender tracer = new TraceAppender();
            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = pattern;
            patternLayout.ActivateOptions();

            tracer.Layout = patternLayout;
            tracer.ActivateOptions();
            hierarchy.Root.AddAppender(tracer);


            RollingFileAppender roller = new RollingFileAppender();
            roller.Layout = patternLayout;
            roller.AppendToFile = true;
            // Composite rolling starts a new file when the date changes and when a file passes
            // 10MB, keeping up to 10 size backups.
            roller.RollingStyle = RollingFileAppender.RollingMode.Composite;
            roller.MaxSizeRollBackups = 10;
            roller.MaximumFileSize = "10MB";
            roller.StaticLogFileName = false;
            // The path is relative to the working directory, and backslashes in the name become
            // the platform separator, so room\t1 becomes Log/room/t1 where '/' is the separator.
            roller.File = Path.Combine("Log", fileName.Replace('\\', Path.DirectorySeparatorChar));
            // Because StaticLogFileName is false, this pattern is appended to the file name,
            // giving files named like name_yyyyMMdd.txt.
            roller.DatePattern = "_yyyyMMdd'.txt'";
            roller.ActivateOptions();
            hierarchy.Root.AddAppender(roller);

            //Set Log Level
            hierarchy.Root.Level = log4net.Core.Level.Info;
            hierarchy.Configured = true;

            return log4net.LogManager.GetLogger(fileName, fileName);
        }
    }

}
