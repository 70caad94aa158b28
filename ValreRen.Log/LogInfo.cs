/*
 * Defines the log levels from debug up to fatal, and a record that pairs one level with its
 * message text, both set once by the constructor.
 */
namespace ValreRen.Log
{
    /// <summary>
    /// LOG级别
    /// </summary>
    public enum LogType
    {
        LOG_DBUG,
        LOG_INFO,
        LOG_WARN,
        LOG_ERROR,
        LOG_FATAL,
    }

    /// <summary>
    /// 一条待写入的LOG
    /// </summary>
    public class LogInfo
    {
        public LogInfo(LogType type, string content)
        {
            Type = type;
            Content = content;
        }

        public LogType Type { get; private set; }

        public string Content { get; private set; }
    }
}
