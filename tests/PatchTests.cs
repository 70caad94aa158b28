/*
 * Runs the patch updater end to end against a PatchService host opened on a local net.tcp port.
 * ServerFolder builds a server-side tree and a matching local tree under the game folder, so the
 * diff must hold exactly one stale file and one missing file. The first test drives
 * PatchManager.Instance step by step: ping, server list, diff, then download, checking the
 * progress callbacks. The other two run PatchForm through RunUpdater with a list of server
 * addresses and wait for the game-start marker. Because the manager is a shared instance, each
 * test undoes what it set and deletes both trees in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using MD5Tool;
using Patch;
using PatchServer;
using Xunit;

namespace ValreRen.Tests
{
    public class PatchTests
    {
        private static readonly string GameFolder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// RunUpdater deletes this file before every run and then waits for it to contain
        /// "ValreRenGame started", so text left from an earlier run cannot satisfy the wait.
        /// </summary>
        private static readonly string StartedFile = Path.Combine(GameFolder, "ValreRenGame.started.txt");

        /// <summary>
        /// 更新服务器替代品上的文件夹：sub/same.txt（与本地相同）、sub/stale.txt（本地已过时）、sub/data/new.bin（本地没有，200 KB）
        /// </summary>
        private static string ServerFolder(out string sub, out byte[] newBytes)
        {
            string folder = Support.TempFolder();
            // A new GUID subfolder keeps runs apart inside the shared game folder and lets finally
            // delete only this test's files.
            sub = "patch_" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(folder, sub, "data"));
            File.WriteAllText(Path.Combine(folder, sub, "same.txt"), "same");
            File.WriteAllText(Path.Combine(folder, sub, "stale.txt"), "server copy");
            // 200 * 1024 = 204800 bytes; the "204800/..." progress entries in the first test
            // depend on this size, and seed 5 makes the content the same on every run.
            newBytes = new byte[200 * 1024];
            new Random(5).NextBytes(newBytes);
            File.WriteAllBytes(Path.Combine(folder, sub, "data", "new.bin"), newBytes);

            // On the local side, same.txt matches and stays out of the diff, stale.txt differs,
            // and data/new.bin is absent.
            Directory.CreateDirectory(Path.Combine(GameFolder, sub));
            File.WriteAllText(Path.Combine(GameFolder, sub, "same.txt"), "same");
            File.WriteAllText(Path.Combine(GameFolder, sub, "stale.txt"), "old copy");
            return folder;
        }

        private static string Address()
        {
            // Every call takes a new free port, so an address that was never opened by
            // PatchService has no listener and cannot be reached.
            return "net.tcp://127.0.0.1:" + Support.FreePort() + "/PatchWCF";
        }

        [Fact]
        public void PatchManagerDownloadsStaleAndMissingFilesOnly()
        {
            string sub;
            byte[] newBytes;
            string folder = ServerFolder(out sub, out newBytes);
            string address = Address();
            ServiceHost host = PatchService.Open(folder, address);
            PatchManager manager = PatchManager.Instance;
            List<string> all = new List<string>(), current = new List<string>();
            // Each handler records "count/done" strings so the exact order of progress calls can
            // be compared afterwards.
            DDownloadProgress onAll = (count, done) => all.Add(count + "/" + done);
            DDownloadProgress onCurrent = (count, done) => current.Add(count + "/" + done);
            try
            {
                Assert.True(manager.Ping(address));
                manager.PatchURL = address;
                // The server list must be fetched before GetDiffFileList compares it with local
                // files; the names are forward-slash relative paths and are sorted here because
                // list order is not asserted.
                manager.GetServerFileList();
                List<MD5FileInfo> diff = manager.GetDiffFileList();
                Assert.Equal(new[] { sub + "/data/new.bin", sub + "/stale.txt" }, diff.Select(f => f.FileName).OrderBy(f => f).ToArray());

                manager.DownloadAllEvent += onAll;
                manager.DownloadCurrentEvent += onCurrent;
                manager.DownLoadDiffFileList(diff);
                Assert.Equal("server copy", File.ReadAllText(Path.Combine(GameFolder, sub, "stale.txt")));
                Assert.Equal(newBytes, File.ReadAllBytes(Path.Combine(GameFolder, sub, "data", "new.bin")));
                Assert.Equal(new[] { "2/1", "2/2" }, all.ToArray());
                // For new.bin the first chunk reports 65536 of 204800 bytes and the last reports
                // the full size; "11/11" is stale.txt, whose "server copy" text is 11 bytes.
                Assert.Contains("204800/65536", current);
                Assert.Contains("204800/204800", current);
                Assert.Contains("11/11", current);
                // An empty second diff shows that the local files now match the server list.
                Assert.Empty(manager.GetDiffFileList());
                manager.Stop();
                // The repeated Stop checks that stopping an already stopped manager does not
                // throw.
                manager.Stop();
            }
            finally
            {
                // The manager instance outlives this test, so its handlers would otherwise keep
                // adding to these lists during later tests.
                manager.DownloadAllEvent -= onAll;
                manager.DownloadCurrentEvent -= onCurrent;
                host.Abort();
                Directory.Delete(folder, true);
                Directory.Delete(Path.Combine(GameFolder, sub), true);
            }
        }

        /// <summary>
        /// 以给定的服务器列表运行更新窗口，直到它启动游戏并关闭；返回窗口最后显示的消息
        /// </summary>
        private static string RunUpdater(params string[] servers)
        {
            File.WriteAllText(Path.Combine(Environment.CurrentDirectory, "PatchConfig.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><PatchConfig><PatchList>"
                + string.Concat(servers.Select(s => "<string>" + s + "</string>")) + "</PatchList></PatchConfig>");
            File.Delete(StartedFile);
            // Clears the URL that an earlier test left on the singleton, so the form has to pick a
            // server from the config itself.
            PatchManager.Instance.PatchURL = null;
            string message = null;
            using (PatchForm form = new PatchForm())
            {
                Label label = (Label)Ui.Field(form, "label_Message");
                // Every text change is captured, so the value returned is the last message shown
                // before the form closed.
                label.TextChanged += (s, e) => message = label.Text;
                form.Show();
                // 不按键的鼠标移动不拖动窗口（拖动调用 user32，Mono 下没有）
                Ui.Call(form, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
                // Pumps the message loop for up to 20 seconds until the form disposes itself after
                // its countdown.
                Assert.True(Ui.Pump(() => form.IsDisposed, 20000));
            }
            // Closing the form is not enough: the started marker must also appear within 10
            // seconds.
            Assert.True(Support.Until(() => Support.ReadShared(StartedFile).Contains("ValreRenGame started"), 10000));
            return message;
        }

        [Fact]
        public void UpdaterStartsTheGameWhenNoServerAnswers()
        {
            // The only listed address has no listener, so the updater reports that it could not
            // connect and still launches the game.
            Assert.Equal("连接更新服务器失败，0秒后自动启动游戏", RunUpdater(Address()));
        }

        [Fact]
        public void UpdaterSkipsAWrongAddressAndUpdates()
        {
            string sub;
            byte[] newBytes;
            string folder = ServerFolder(out sub, out newBytes);
            string address = Address();
            ServiceHost host = PatchService.Open(folder, address);
            try
            {
                // The first address is dead and the second is live; the finished-update message
                // and the refreshed files show that the updater moved on to the working server.
                Assert.Equal("更新程序完毕，0秒后自动启动游戏", RunUpdater(Address(), address));
                Assert.Equal("server copy", File.ReadAllText(Path.Combine(GameFolder, sub, "stale.txt")));
                Assert.Equal(newBytes, File.ReadAllBytes(Path.Combine(GameFolder, sub, "data", "new.bin")));
            }
            finally
            {
                host.Abort();
                Directory.Delete(folder, true);
                Directory.Delete(Path.Combine(GameFolder, sub), true);
            }
        }
    }
}
