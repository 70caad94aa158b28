using System;
using System.IO;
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
            File.WriteAllText(config, "<log><level name=\"info\" value=\"true\"/><level name=\"warn\" value=\"true\"/>"
                + "<level name=\"error\" value=\"true\"/><level name=\"fatal\" value=\"true\"/><level name=\"debug\" value=\"false\"/></log>");
            string service = "svc" + Guid.NewGuid().ToString("N");

            LogThread.InitLog(config, service);
            LogThread log = LogThread.Instance;
            Assert.True(log.EnableInfo);
            Assert.False(log.EnableDebug);
            log.DebugFormat("debug {0}", 1);
            log.InfoFormat("info {0}", 2);
            log.WarnFormat("warn {0}");
            log.ErrorFormat("error {0}", 3);
            log.FatalFormat("fatal");

            DateTime now = DateTime.Now;
            string file = Path.Combine(Environment.CurrentDirectory, "Log", service + "_" + now.Year + "_" + now.Month + "_" + now.Day + ".log");
            Assert.True(Support.Until(() => Support.ReadShared(file).Contains("[Fatal]:fatal")));
            string text = Support.ReadShared(file);
            Assert.Contains("[Info]:info 2", text);
            Assert.Contains("[Warn]:warn {0}", text);
            Assert.Contains("[Error]:error 3", text);
            Assert.DoesNotContain("[Debug]", text);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FullFileRollsOverThenStops()
        {
            string folder = Support.TempFolder();
            string first = Path.Combine(folder, "svc.log");
            using (FileStream fs = File.Create(first))
            {
                fs.SetLength(1024L * 1024 * 200);
            }
            LogThread log = new LogThread();
            log.EnableInfo = true;
            Assert.True(log.Start(first, "svc"));
            log.InfoFormat("crosses the limit");
            log.InfoFormat("goes to the next file");

            DateTime now = DateTime.Now;
            string second = Path.Combine(folder, "svc_" + now.Year + "_" + now.Month + "_" + now.Day + "_2.log");
            Assert.True(Support.Until(() => Support.ReadShared(second).Contains("goes to the next file")));
            Assert.DoesNotContain("crosses", Support.ReadShared(second));
            log.Stop();
            Assert.Throws<ArgumentNullException>(() => log.InfoFormat("after stop"));
            Directory.Delete(folder, true);
        }
    }
}
