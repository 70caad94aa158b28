/*
 * Gives a service a named log4net logger. The Log property builds it on first read, using
 * ServiceName as the repository name and the subclass's logger and file names. GetLogger creates
 * or reuses the repository, configures it from Config/ServerLog.cfg, and points every rolling file
 * appender at a file under Log with a daily date suffix. Setting ServiceName also tries to set the
 * console title.
 */
using System;
using System.IO;
using log4net;
using log4net.Repository;
using log4net.Appender;
using PlatformCommon;
using log4net.Config;
using log4net.Core;

namespace ServerCommon
{
    public abstract class AService
    {

        protected ILog _Log = null;
        protected abstract string GetServiceLogName();
        protected abstract string GetServiceLogFileName();
        public ILog Log
        {
            get
            {
                if (_Log == null)
                {
                     _Log = GetLogger(ServiceName, GetServiceLogName(), GetServiceLogFileName());
                }
                return _Log;
            }
        }

        public static ILog GetLogger(string repositoryName, string loggerName, string logFileName)
        {
            ILoggerRepository rootRepository = null;
            try
            {
                // CreateRepository throws LogException when the name already exists, so the
                // existing repository is fetched instead; any other failure falls back to the
                // repository behind a named logger.
                rootRepository = LogManager.CreateRepository(repositoryName);
            }
            catch (LogException)
            {
                rootRepository = LogManager.GetRepository(repositoryName);
            }
            catch
            {
                rootRepository = LogManager.GetLogger(repositoryName, loggerName).Logger.Repository;
            }

            // The path is relative, so it resolves against the current working directory; the
            // configuration is reapplied on every call.
            FileInfo fi = new FileInfo(Path.Combine("Config", "ServerLog.cfg"));//配置文件的位置
            XmlConfigurator.Configure(rootRepository, fi);
            foreach (IAppender a in rootRepository.GetAppenders())
            {

                if (a is RollingFileAppender)
                {
                    RollingFileAppender fileAppender = (RollingFileAppender)a;
                    // With a non-static name, the date pattern is appended to the file, so each
                    // day's file ends in _yyyyMMdd.txt.
                    fileAppender.StaticLogFileName = false;
                    fileAppender.File = Path.Combine("Log", logFileName);                    
                    fileAppender.DatePattern = "_yyyyMMdd'.txt'";
                    // Needed for the changed File and DatePattern options to take effect.
                    fileAppender.ActivateOptions();
                }
            }
            return LogManager.GetLogger(repositoryName, loggerName);
        }

        //值不能修改（因为他用做log4net的仓库名了）
        private string _ServiceName = "UnknownService";
        public string ServiceName
        {
            get { return _ServiceName; }
            set
            {
                // A Log that was already created keeps the old repository name.
                _ServiceName = value;
                // Setting the title can fail, for example when there is no console; the failure is
                // ignored.
                try
                {
                    Console.Title = _ServiceName;
                }
                catch (Exception)
                { }
            }
        }
    }

}
