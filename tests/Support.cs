/*
 * Small helpers shared by the test classes: polling a condition with a timeout, finding a free
 * loopback port, reading a file another stream may still hold open, and making a unique temporary
 * folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// 库里有多个单例（LogThread、TimeOutManager、WindowsControl），测试依次运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValreRen.Tests
{
    internal static class Support
    {
        /// <summary>
        /// 等到条件成立，超时返回 false
        /// </summary>
        public static bool Until(Func<bool> condition, int timeoutMs = 5000)
        {
            // The condition is always evaluated at least once, so an already true condition
            // returns at once. With the default 5000 ms and 20 ms sleeps it is polled roughly 250
            // times. Once the time is past, it returns false without checking again.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }

        public static int FreePort()
        {
            // Port 0 makes the system choose an unused port. The listener is stopped before
            // returning, so the caller's own listener can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// 读一个可能仍被别人打开着写的文件
        /// </summary>
        public static string ReadShared(string path)
        {
            // A missing file reads as an empty string rather than throwing.
            if (!File.Exists(path))
            {
                return "";
            }
            // FileShare.ReadWrite lets this open succeed while another stream still has the file
            // open for writing.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(fs))
            {
                return reader.ReadToEnd();
            }
        }

        public static string TempFolder()
        {
            // The GUID in "N" format is 32 hex digits with no hyphens, so each call gets a
            // distinct folder name.
            string folder = Path.Combine(Path.GetTempPath(), "valreren-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
