/*
 * Writes a temporary XML config that enables info and warn but not debug, initialises the log from
 * it and writes three lines. It then stops the log and prints that day's file from the Log folder
 * under the working directory.
 */
using System;
using System.IO;
using ValreRen.Log;

namespace Examples
{
    /// <summary>
    /// LOG系统：按配置打开各级别，写几行，打印写出的文件
    /// </summary>
    internal static class LogExample
    {
        public static void Run()
        {
            string config = Path.Combine(Path.GetTempPath(), "example-log.xml");
            File.WriteAllText(config, "<log><level name=\"info\" value=\"true\"/><level name=\"warn\" value=\"true\"/><level name=\"debug\" value=\"false\"/></log>");
            LogThread.InitLog(config, "example");

            LogThread.Instance.InfoFormat("room {0} opened", 1);
            LogThread.Instance.WarnFormat("table {0} is full", 7);
            LogThread.Instance.DebugFormat("not written: debug is off");
            // The file is read only after Stop has returned.
            LogThread.Instance.Stop();

            DateTime now = DateTime.Now;
            // Month and day are appended without zero padding, so single-digit values give
            // one-digit parts in the file name.
            string file = Path.Combine(Environment.CurrentDirectory, "Log", "example_" + now.Year + "_" + now.Month + "_" + now.Day + ".log");
            Console.WriteLine("--- " + file);
            Console.Write(File.ReadAllText(file));
        }
    }
}
