/*
 * Checks LogThread, which writes the enabled levels in order into a file on a background path. The
 * InitLog singleton reads its levels from an XML file and writes to a dated file under Log in the
 * working directory. A standalone instance rolls over to the next numbered file once the current
 * file is full.
 */
using System;
using System.IO;
using System.Linq;
using ValreRen.Log;
using Xunit;

namespace ValreRen.Tests
{
    public class ValreRenLogTests
    {
        [Fact]
        public void InitLogWritesEnabledLevelsIntoTheLogFolder()
        {
            string folder = Support.TempFolder();
            string config = Path.Combine(folder, "log.xml");
            // Every level except debug is switched on.
            File.WriteAllText(config, "<log><level name=\"info\" value=\"true\"/><level name=\"warn\" value=\"true\"/>"
                + "<level name=\"error\" value=\"true\"/><level name=\"fatal\" value=\"true\"/><level name=\"debug\" value=\"false\"/></log>");
            string service = "svc" + Guid.NewGuid().ToString("N");

            LogThread.InitLog(config, service);
            LogThread log = LogThread.Instance;
            Assert.True(log.EnableInfo);
            Assert.False(log.EnableDebug);
            log.DebugFormat("debug {0}", 1);
            log.InfoFormat("info {0}", 2);
            // A format string with no arguments is written as is, "{0}" included.
            log.WarnFormat("warn {0}");
            log.ErrorFormat("error {0}", 3);
            log.FatalFormat("fatal");
            for (int i = 0; i < 1000; i++)
            {
                log.InfoFormat("line {0}", i);
            }
            // Stop 紧接着写日志：之前的每一行都在文件里，按顺序
            log.Stop();
            // 库里别的代码也经这个单例写日志，停止后再写会抛出：关掉各级别
            log.EnableInfo = log.EnableWarn = log.EnableError = log.EnableFatal = false;

            DateTime now = DateTime.Now;
            // The name is service_year_month_day with unpadded numbers. A fresh service name keeps
            // separate runs apart.
            string file = Path.Combine(Environment.CurrentDirectory, "Log", service + "_" + now.Year + "_" + now.Month + "_" + now.Day + ".log");
            // Each line is cut at its first " [" to drop the time prefix.
            string[] lines = File.ReadAllLines(file).Select(l => l.Substring(l.IndexOf(" [") + 1)).ToArray();
            Assert.Equal(new[] { "[Info]:info 2", "[Warn]:warn {0}", "[Error]:error 3", "[Fatal]:fatal" }, lines.Take(4));
            Assert.Equal(Enumerable.Range(0, 1000).Select(i => "[Info]:line " + i), lines.Where(l => l.StartsWith("[Info]:line ")));
            Assert.DoesNotContain(lines, l => l.StartsWith("[Debug]"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FullFileRollsOverThenStops()
        {
            string folder = Support.TempFolder();
            string first = Path.Combine(folder, "svc.log");
            using (FileStream fs = File.Create(first))
            {
                // A 200 MB file is expected to count as already full.
                fs.SetLength(1024L * 1024 * 200);
            }
            // 同一天早先的一次运行已经写到 _2：这次滚动不覆盖它
            DateTime now = DateTime.Now;
            string earlier = Path.Combine(folder, "svc_" + now.Year + "_" + now.Month + "_" + now.Day + "_2.log");
            File.WriteAllText(earlier, "earlier run");
            LogThread log = new LogThread();
            log.EnableInfo = true;
            Assert.True(log.Start(first, "svc"));
            log.InfoFormat("crosses the limit");
            // The first line still goes to the full file. Only the next line goes to _3, the first
            // number after the existing _2.
            log.InfoFormat("goes to the next file");

            string second = Path.Combine(folder, "svc_" + now.Year + "_" + now.Month + "_" + now.Day + "_3.log");
            // Writing is asynchronous, so the test polls with a shared read while the log holds
            // the file open.
            Assert.True(Support.Until(() => Support.ReadShared(second).Contains("goes to the next file")));
            Assert.DoesNotContain("crosses", Support.ReadShared(second));
            Assert.Equal("earlier run", File.ReadAllText(earlier));
            log.Stop();
            // After Stop, writing throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => log.InfoFormat("after stop"));
            Directory.Delete(folder, true);
        }
    }
}
