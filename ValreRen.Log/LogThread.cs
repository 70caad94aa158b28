/*
 * Writes timestamped log lines to a daily file and echoes them to the console, rolling over to a
 * numbered file once the size limit is passed. InitLog builds the file path, calls Start on the
 * shared instance, then sets the per-level Enable flags from an XML config. The level methods
 * (DebugFormat, InfoFormat and the rest) check their flag, prefix the text with a timestamp and
 * level tag, and pass it to AddLog. AddLog puts a LogInfo on the queue, and OnWriteLog is
 * registered as the queue's item handler, where the writing and rollover happen. Start must run
 * before AddLog, and AddLog must not be called after Stop.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;

namespace ValreRen.Log
{
    public class LogThread
    {
        /// <summary>
        /// Limit is 209,715,200. It is compared against mFileSize, which starts at the file's byte
        /// length and then grows by each line's byte count in the file's encoding.
        /// </summary>
        private const long MAX_FILE_SIZE = 1024 * 1024 * 200;//200M

        /// <summary>
        /// Holds pending entries; created in Start and set to null in Stop, and also used as the
        /// lock object in AddLog.
        /// </summary>
        private AsynQueue<LogInfo> mLogs;

        /// <summary>
        /// Current output file; null before Start, after Stop, and briefly while OnWriteLog swaps
        /// to a rollover file.
        /// </summary>
        private StreamWriter mFile;
        /// <summary>
        /// The file opened by Start carries no number, so the first rollover writes file _2, the
        /// next _3, and so on; a number that an earlier run of the same day already used is skipped.
        /// </summary>
        private int mLogNumber=1;

        /// <summary>
        /// Path of the file currently being written; replaced with each rollover name.
        /// </summary>
        private string mFileName;

        /// <summary>
        /// Together with mDirectoryName, this forms the prefix of every rollover file name.
        /// </summary>
        private string mServiceName;
        private string mDirectoryName;
        private long mFileSize;

        #region 是否输入各级别的LOG
        /// <summary>
        /// 是否是DEBUG级别
        /// </summary>
        public bool EnableDebug { get; set; }

        /// <summary>
        /// 是否输出INFO级别
        /// </summary>
        public bool EnableInfo { get; set; }

        /// <summary>
        /// 是否输出Fatal级别
        /// </summary>
        public bool EnableFatal { get; set; }

        /// <summary>
        /// 是否输出WARN级别
        /// </summary>
        public bool EnableWarn { get; set; }

        /// <summary>
        /// 是否输出ERROR级别
        /// </summary>
        public bool EnableError { get; set; }
        #endregion

        #region 开启LOG系统
        /// <summary>
        /// Opens the given path in append mode and wires OnWriteLog to the new queue. The size
        /// counter starts from the file's existing length, so a file reopened later in the same day
        /// keeps counting toward the limit. The method always returns true; any failure surfaces as
        /// an exception from StreamWriter or FileInfo instead.
        /// </summary>
        public bool Start(string strPath, string serviceName)
        {
            mFile = new StreamWriter(strPath, true);
            mLogs = new AsynQueue<LogInfo>();
            mLogs.ProcessItemFunction += this.OnWriteLog;
            mFileName = strPath;
            // The FileInfo is read after the writer has opened the file, so the file exists and
            // Length is either its previous size or 0.
            FileInfo fi = new FileInfo(strPath);
            mFileSize = fi.Length;
            mServiceName = serviceName;
            mDirectoryName=fi.DirectoryName;
            return true;
        } 
        #endregion

        #region 建立单例
        private  static LogThread _Instance;

        /// <summary>
        /// Creates the instance lazily on first access. Every static and external caller, InitLog
        /// included, goes through this one object.
        /// </summary>
        public  static LogThread Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new LogThread();
                }
                return _Instance;
            }
        } 
        #endregion

        #region 添加LOG
        public void AddLog(LogType enType, string content)
        {
            // Locking on the queue serialises concurrent enqueues. Because mLogs is null before
            // Start and after Stop, calling this at those times throws.
            lock (mLogs)
            {
                LogInfo info = new LogInfo(enType, content);

                mLogs.Enqueue(info);
          
            }
        } 
        #endregion

        #region 写LOG
        /// <summary>
        /// Runs for each dequeued entry: it sets the console colour by level, appends the line to
        /// the file, flushes it, adds its byte count to mFileSize and echoes the line to the
        /// console. Once the running size goes past the limit, it closes the file and opens the
        /// next free numbered one.
        /// </summary>
        private void OnWriteLog(LogInfo _info)
        {
            // When Stop has run or a rollover has left no writer, the entry is dropped.
            if (mFile == null)
            {
                return;
            }
            // The colour is set before Console.WriteLine below and is never reset, so it persists
            // until the next entry changes it.
            switch (_info.Type)
            {
                case LogType.LOG_DBUG: Console.ForegroundColor = ConsoleColor.Yellow;
                    break;
                case LogType.LOG_ERROR: Console.ForegroundColor = ConsoleColor.DarkRed;
                    break;
                case LogType.LOG_INFO: Console.ForegroundColor = ConsoleColor.White;
                    break;
                case LogType.LOG_FATAL: Console.ForegroundColor = ConsoleColor.Red;
                    break;
                case LogType.LOG_WARN: Console.ForegroundColor = ConsoleColor.DarkBlue;
                    break;
                default: Console.ForegroundColor = ConsoleColor.White;
                    break;
            }
            mFile.WriteLine(_info.Content);
            // Flushing after every line puts each entry on disk before the next one arrives, at
            // the cost of one write per entry.
            mFile.Flush();
            mFileSize += mFile.Encoding.GetByteCount(_info.Content);
            Console.WriteLine(_info.Content);

            if (mFileSize > MAX_FILE_SIZE)
            {
                mFile.Close();
                mFile = null;
                DateTime now = DateTime.Now;
                // For example, with service "Game" the first pass yields
                // <dir>/Game_<year>_<month>_<day>_2.log. If that file already exists, the loop
                // moves on to _3, and so on. Month and day are not zero-padded, so March gives
                // "_3_" rather than "_03_".
                do
                {
                    mLogNumber++;
                    mFileName = Path.Combine(mDirectoryName, mServiceName)+"_"
                                                        + now.Year.ToString()+"_"
                                                            +now.Month.ToString()+"_"
                                                                +now.Day.ToString()+"_"
                                                                    +mLogNumber.ToString()
                                                                        +".log";
                }
                while (File.Exists(mFileName));
                // The name was just checked to be unused, so this creates a fresh file, and the
                // counter restarts at 0.
                mFile = new StreamWriter(mFileName, false);
                mFileSize = 0;
                
            }
        } 
        #endregion

        #region 关闭LOG系统
        /// <summary>
        /// The handler is detached before the writer is closed. After this, AddLog throws and any
        /// late OnWriteLog call returns early because mFile is null.
        /// </summary>
        public void Stop()
        {
            mLogs.ProcessItemFunction -=this.OnWriteLog;
            mFile.Close();
            mLogs = null;
            mFile = null;
        }
        #endregion

        #region 输出各级别LOG
        /// <summary>
        /// 输出DEBUG
        /// </summary>
        public void DebugFormat(string format, params object[] args)
        {
            if (this.EnableDebug == true)
            {
                // Formatting uses InvariantCulture, so numbers and dates in args render the same
                // whatever the machine's culture is.
                string data = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args);
                string head = GetNowString()+" [Debug]:";
                AddLog(LogType.LOG_DBUG, head + data);
            }
        }

        /// <summary>
        /// Fields are not zero-padded. For example, 9:05:07 on the 3rd of March is written as
        /// "&lt;year&gt;-3-3 9:5:7".
        /// </summary>
        private string GetNowString()
        {
            DateTime now = DateTime.Now;
            return now.Year.ToString() + "-"
                                                    + now.Month.ToString() + "-"
                                                        + now.Day.ToString() + " "
                                                            + now.Hour.ToString() + ":"
                                                                + now.Minute.ToString() + ":"
                                                                    + now.Second.ToString();
                                                                  
        }
        /// <summary>
        /// 输出DEBUG
        /// </summary>
        public void DebugFormat(string format)
        {
            if (this.EnableDebug == true)
            {
                string head = GetNowString() + " [Debug]:";
                // This overload appends the text as is, so braces in it are not treated as format
                // placeholders and no FormatException can arise.
                AddLog(LogType.LOG_DBUG, head +  format);
            }
        }



        /// <summary>
        /// 输出Warn
        /// </summary>
        public void WarnFormat(string format, params object[] args)
        {
            if (this.EnableWarn == true)
            {
                string data = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args);
                 string head = GetNowString() + " [Warn]:";
                AddLog(LogType.LOG_WARN, head + data);
            }
        }

        /// <summary>
        /// 输出Warn
        /// </summary>
        public void WarnFormat(string format)
        {
            if (this.EnableWarn == true)
            {
                string head = GetNowString() + " [Warn]:";
                AddLog(LogType.LOG_WARN, head + format);
            }
        }

        /// <summary>
        /// 输出Fatal
        /// </summary>
        public void FatalFormat(string format, params object[] args)
        {
            if (this.EnableFatal == true)
            {
                string data = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args);
                string head = GetNowString() + " [Fatal]:";
                AddLog(LogType.LOG_FATAL, head + data);
            }
        }

        /// <summary>
        /// 输出Fatal
        /// </summary>
        public void FatalFormat(string format)
        {
            if (this.EnableFatal == true)
            {
                string head = GetNowString() + " [Fatal]:";
                AddLog(LogType.LOG_FATAL, head + format);
            }
        }

        /// <summary>
        /// 输出Info
        /// </summary>
        public void InfoFormat(string format, params object[] args)
        {
            if (this.EnableInfo == true)
            {
                string data = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args);
                string head = GetNowString() + " [Info]:";
                AddLog(LogType.LOG_INFO, head + data);
            }
        }

        /// <summary>
        /// 输出Info
        /// </summary>
        public void InfoFormat(string format)
        {
            if (this.EnableInfo == true)
            {
                string head = GetNowString() + " [Info]:";
                AddLog(LogType.LOG_INFO, head + format);
            }
        }
        
       
        /// <summary>
        /// 输出Error
        /// </summary>
        public void ErrorFormat(string format, params object[] args)
        {
            if (this.EnableError == true)
            {
                string data = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args);
                string head = GetNowString() + " [Error]:";
                AddLog(LogType.LOG_ERROR, head + data);
            }
        }

        /// <summary>
        /// 输出Error
        /// </summary>
        public void ErrorFormat(string format)
        {
            if (this.EnableError == true)
            {
                string head = GetNowString() + " [Error]:";
                AddLog(LogType.LOG_ERROR, head + format);
            }
        } 
        #endregion


        /// <summary>
        /// Loads the XML config and starts logging to &lt;current
        /// directory&gt;/Log/&lt;service&gt;_&lt;year&gt;_&lt;month&gt;_&lt;day&gt;.log. It then
        /// reads each "level" child of the root and sets the matching Enable flag. If the root is
        /// missing, nothing starts and no flag is set.
        /// </summary>
        public static void InitLog(string strConfig,string strServiceName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, external DTDs and entities named in the config are not fetched
            // while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(strConfig);
            XmlElement root = xmlDoc.DocumentElement;
            if (root != null)
            {
                string strLog= System.Environment.CurrentDirectory;

                strLog = Path.Combine(strLog, "Log") + Path.DirectorySeparatorChar;
                strLog += strServiceName;
                DateTime now = DateTime.Now;
                strLog += "_";
                strLog += now.Year.ToString();
                strLog += "_";
                strLog += now.Month.ToString();
                strLog += "_";
                strLog += now.Day.ToString();
                strLog += ".log";


                // The Log folder has to exist before Start, because StreamWriter does not create
                // missing directories.
                Directory.CreateDirectory(Path.Combine(System.Environment.CurrentDirectory, "Log"));
                LogThread.Instance.Start(strLog, strServiceName);
                // Only direct children of the root named "level" are selected. A level that is not
                // listed keeps its current flag, which is false on a new instance, so its messages
                // are dropped. If a name appears twice, the later element wins.
                XmlNodeList nodeList = root.SelectNodes("level");
                if (nodeList != null)
                {
                    for (int i = 0; i < nodeList.Count; ++i)
                    {
                        XmlNode levelNode = nodeList[i];

                        if (levelNode != null)
                        {
                            XmlAttributeCollection attributes = levelNode.Attributes;
                            if (attributes != null)
                            {

                                // Each level element needs both "name" and "value" attributes,
                                // since the indexer returns null for a missing one and .Value
                                // would then throw. Name matching is case-sensitive, so "Warn"
                                // matches nothing.
                                if (attributes["name"].Value == "warn")
                                {
                                    // Only the exact string "true" enables the level; "True", "1"
                                    // or any other value disables it.
                                    if (attributes["value"].Value == "true")
                                    {
                                        LogThread.Instance.EnableWarn = true;
                                    }
                                    else
                                    {
                                        LogThread.Instance.EnableWarn = false;
                                    }
                                }
                                if (attributes["name"].Value == "info")
                                {
                                    if (attributes["value"].Value == "true")
                                    {
                                        LogThread.Instance.EnableInfo = true;
                                    }
                                    else
                                    {
                                        LogThread.Instance.EnableInfo = false;
                                    }
                                }
                                if (attributes["name"].Value == "fatal")
                                {
                                    if (attributes["value"].Value == "true")
                                    {
                                        LogThread.Instance.EnableFatal = true;
                                    }
                                    else
                                    {
                                        LogThread.Instance.EnableFatal = false;
                                    }
                                }
                                if (attributes["name"].Value == "error")
                                {
                                    if (attributes["value"].Value == "true")
                                    {
                                        LogThread.Instance.EnableError = true;
                                    }
                                    else
                                    {
                                        LogThread.Instance.EnableError = false;
                                    }
                                }
                                if (attributes["name"].Value == "debug")
                                {
                                    if (attributes["value"].Value == "true")
                                    {
                                        LogThread.Instance.EnableDebug = true;
                                    }
                                    else
                                    {
                                        LogThread.Instance.EnableDebug = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
