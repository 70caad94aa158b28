/*
 * Runs the shared platform services against real local resources and checks what they do. These
 * are the timer singleton, a timer manager keyed by id, a Redis cache client talking to a
 * throwaway redis-server process, the hot-update client pulling assets from an in-process HTTP
 * listener, and per-table log files. The hot-update tests share one chain of helpers. HotUpdate
 * writes a client manifest and starts Serve, which answers manifest and asset requests and records
 * every path asked for. HotFix then runs the base class steps in their required order. Waits go
 * through Support.Until with a timeout, except where a test must show that something did not
 * happen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PlatformCommon;
using PlatformCommon.Common;
using Xunit;

namespace ValreRen.Tests
{
    public class PlatformServicesTests
    {
        [Fact]
        public void GameTimersFireKillPauseAndProlong()
        {
            // TimeOutManager is a process-wide instance, so timers left alive would keep running
            // into later tests; that is why the killed and prolonged timers are removed
            // explicitly.
            TimeOutManager timers = TimeOutManager.Instance;
            List<string> exceptions = new List<string>();
            int fired = 0, killedFired = 0;

            int once = timers.AddTimer((times, elapsed, id) => fired++, 100, 1);
            int killed = timers.AddTimer((times, elapsed, id) => killedFired++, 1000);
            // The total is read before anything fires: a timer created with 100 and 1 is expected
            // to report 1000.
            Assert.Equal(1000, timers.GetTotalTime(once));
            timers.KillTimer(killed);
            int prolonged = timers.AddTimer((times, elapsed, id) => { }, 1000, 1);
            // The check accepts any value from 5000 to 6000 rather than an exact number. The
            // prolonged timer is pushed well past the test's waits, so it never fires here.
            Assert.InRange(timers.ProlongTimer(prolonged, 5000), 5000, 6000);

            // Schedule is called inside the wait so that due callbacks get run. Any exception a
            // callback throws is collected into the list that is passed in.
            Assert.True(Support.Until(() => { timers.Schedule(exceptions); return fired == 1; }, 3000));
            timers.Pause();
            int paused = timers.AddTimer((times, elapsed, id) => fired++, 1000, 1);
            // The sleep is 200 ms longer than the new timer's 1000, so the timer would be due if
            // pausing did not hold it back; fired must stay at 1.
            Thread.Sleep(1200);
            timers.Schedule(exceptions);
            Assert.Equal(1, fired);
            // After Continue, the timer added while paused fires and brings fired to 2.
            timers.Continue();
            Assert.True(Support.Until(() => { timers.Schedule(exceptions); return fired == 2; }, 3000));
            Assert.Equal(0, killedFired);
            Assert.Empty(exceptions);
            timers.KillTimer(prolonged);

            // TimerManager timers are addressed by the ids 7 and 8 given here. Their callbacks may
            // run on other threads, hence Interlocked.
            TimerManager manager = new TimerManager();
            int elapsedCount = 0;
            manager.StartTimer(50, 1, 7, 1, (s, e) => Interlocked.Increment(ref elapsedCount));
            manager.StartTimer(50, 1, 8, 1, (s, e) => Interlocked.Add(ref elapsedCount, 100));
            // Timer 8 is stopped before its first tick; had it fired, elapsedCount would jump by
            // 100.
            manager.StopTimer(8);
            Assert.True(Support.Until(() => elapsedCount > 0));
            // The extra wait after the first tick shows timer 7 ran only once and timer 8 never
            // ran: a result of 2 or 101 fails.
            Thread.Sleep(100);
            Assert.Equal(1, elapsedCount);
        }

        [Fact]
        public void RedisCacheOnThisMachine()
        {
            // A free port keeps this server apart from any other instance. Passing --save with an
            // empty value and --appendonly no keeps its data in memory only.
            int port = Support.FreePort();
            using (Process redis = Process.Start(new ProcessStartInfo("redis-server", "--port " + port + " --bind 127.0.0.1 --save \"\" --appendonly no") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    // Process.Start returns before the server listens, so the test waits until a
                    // TCP connect to the port succeeds.
                    Assert.True(Support.Until(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } }));
                    ClientAccessRedis cache = new ClientAccessRedis("127.0.0.1", port);

                    Assert.True(cache.CreateKey("room:t1:count", 5));
                    Assert.True(cache.CheckKeyExists("room:t1:count"));
                    long value = 0;
                    // IncrKey writes the new value into the ref argument: 5 becomes 6.
                    Assert.True(cache.IncrKey("room:t1:count", ref value));
                    Assert.Equal(6, value);
                    // AddKey adds to the stored number rather than replacing it: 6 + 10 = 16, and
                    // the next IncrKey gives 17.
                    Assert.True(cache.AddKey("room:t1:count", 10));
                    cache.IncrKey("room:t1:count", ref value);
                    Assert.Equal(17, value);

                    // A non-ASCII value must come back unchanged, which checks the text encoding
                    // both ways.
                    Assert.True(cache.SetUserHashInfo("room:t1:user", "nick", "玩家"));
                    string nick = null;
                    Assert.True(cache.GetUserHashInfo("room:t1:user", "nick", ref nick));
                    Assert.Equal("玩家", nick);

                    cache.CreateKey("short", 1);
                    // The key expires after 1 second; once it is gone, setting an expiry on it
                    // returns false.
                    Assert.True(cache.SetKeyExpireTime("short", 1));
                    Assert.True(Support.Until(() => !cache.CheckKeyExists("short"), 4000));
                    Assert.False(cache.SetKeyExpireTime("short", 1));

                    // Clearing room "t1" removes both room:t1 keys.
                    cache.ClearRedisCache("t1");
                    Assert.False(cache.CheckKeyExists("room:t1:count"));
                    Assert.False(cache.CheckKeyExists("room:t1:user"));
                    // 删除在返回前完成：紧接着的应答对得上
                    for (int round = 0; round < 150; round++)
                    {
                        cache.CreateKey("room:t2:count", round);
                        // "kept" lies outside the room's key pattern and must survive every clear.
                        cache.CreateKey("kept", 1);
                        cache.ClearRedisCache("t2");
                        Assert.False(cache.CheckKeyExists("room:t2:count"));
                        Assert.True(cache.CheckKeyExists("kept"));
                    }
                    // A pattern that matches nothing still reports success.
                    Assert.True(cache.DelKeysWithPattern("room:none*"));

                    // After ReInit to the same server, the client must still be able to create and
                    // delete keys.
                    cache.ReInit("127.0.0.1", port);
                    cache.CreateKey("again", 1);
                    Assert.True(cache.DelKey("again"));
                }
                finally
                {
                    // The server is killed in finally, so it never outlives a failing test.
                    redis.Kill();
                }
            }
        }

        private static string Md5(string text)
        {
            // Produces lowercase hex, two digits per byte (32 characters in all), in the same form
            // as the md5 fields in the manifests.
            return string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// 游戏客户端一方：按 HotFixBase 的顺序读本地清单、取服务器清单、比较、下载
        /// </summary>
        private class HotFix : HotFixBase
        {
            /// <summary>
            /// Each step relies on the one before: the local manifest is read, the server list is
            /// fetched, the two are compared, then only the selected files are downloaded.
            /// </summary>
            public void Update(string manifestName)
            {
                Assert.True(checkNeedStartMobileGame(manifestName));
                getServerAssetsList();
                compareAssetsList();
                downloadFileByList();
            }
        }

        /// <summary>
        /// 在 127.0.0.1 上提供清单和资源文件，记录被请求的路径
        /// </summary>
        private static HttpListener Serve(Dictionary<string, string> files, List<string> requested, out string prefix)
        {
            // A free port gives each call its own listener. Every request path is recorded so the
            // test can see which files were fetched.
            prefix = "http://127.0.0.1:" + Support.FreePort() + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is stopped, and returning then ends the
                    // worker.
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    // The leading slash is trimmed so the path matches the keys in files, for
                    // example "hotfix_x/res/a.txt".
                    string path = context.Request.Url.AbsolutePath.TrimStart('/');
                    lock (requested) { requested.Add(path); }
                    string body;
                    // An unknown path, such as version.json, gets 404 with an empty body, because
                    // body stays null and is replaced by an empty string.
                    context.Response.StatusCode = files.TryGetValue(path, out body) ? 200 : 404;
                    byte[] data = Encoding.UTF8.GetBytes(body ?? "");
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        private static string Manifest(IEnumerable<KeyValuePair<string, string>> assets, string extra)
        {
            // Builds {"assets":{...}} with one {"md5":...} entry per asset. Any non-empty extra
            // must start with a comma. For one asset x with hash h and an empty extra, the result
            // is {"assets":{"x":{"md5":"h"}}}.
            return "{\"assets\":{" + string.Join(",", assets.Select(a => "\"" + a.Key + "\":{\"md5\":\"" + a.Value + "\"}")) + "}" + extra + "}";
        }

        /// <summary>
        /// 服务器上有 a（未变）、b（已变）、c（新增）；返回下载后的本地文件夹和被请求的路径
        /// </summary>
        private static List<string> HotUpdate(Dictionary<string, string> client, out string folder)
        {
            // A fresh folder per run keeps downloads from different runs apart. The trailing slash
            // lets dir + name form each asset path.
            string dir = "hotfix_" + Guid.NewGuid().ToString("N") + "/res/";
            Dictionary<string, string> files = new Dictionary<string, string> { { dir + "a.txt", "aaa" }, { dir + "b.txt", "new b" }, { dir + "c.txt", "ccc" } };
            Dictionary<string, string> served = new Dictionary<string, string>(files);
            // The server manifest lists every file with the hash of the content actually served.
            served["project.manifest"] = Manifest(files.Select(f => new KeyValuePair<string, string>(f.Key, Md5(f.Value))), "");
            List<string> requested = new List<string>();
            string prefix;
            HttpListener listener = Serve(served, requested, out prefix);

            string manifestName = "hotfix_" + Guid.NewGuid().ToString("N") + ".json";
            // The client manifest is placed under the startup path's Release/res/version, and the
            // HotFix receives only its file name.
            string manifestPath = Path.Combine(Application.StartupPath, "Release", "res", "version", manifestName);
            Directory.CreateDirectory(Path.GetDirectoryName(manifestPath));
            // Client keys get the same dir prefix as the server paths. The extra fields point the
            // package and manifest URLs at the local listener.
            File.WriteAllText(manifestPath, Manifest(client.Select(c => new KeyValuePair<string, string>(dir + c.Key, c.Value)),
                ",\"engineVersion\":\"1\",\"packageUrl\":\"" + prefix + "\",\"remoteManifestUrl\":\"" + prefix + "project.manifest\",\"remoteVersionUrl\":\"" + prefix + "version.json\",\"version\":\"1\""));
            try
            {
                new HotFix().Update(manifestName);
            }
            finally
            {
                // Stopping the listener ends its worker loop; the manifest file is removed even if
                // Update throws.
                listener.Stop();
                File.Delete(manifestPath);
            }
            folder = Path.Combine(Application.StartupPath, dir);
            // The manifest request is dropped, the dir prefix is stripped and the rest is sorted,
            // so the result does not depend on download order.
            return requested.Where(r => r != "project.manifest").Select(r => r.Substring(dir.Length)).OrderBy(r => r).ToList();
        }

        [Fact]
        public void HotUpdateDownloadsChangedAndNewAssets()
        {
            string folder;
            // a.txt has a matching hash and b.txt a stale one, so only b.txt and the new c.txt
            // should be fetched, and a.txt is never written locally.
            List<string> requested = HotUpdate(new Dictionary<string, string> { { "a.txt", Md5("aaa") }, { "b.txt", Md5("old b") } }, out folder);
            Assert.Equal(new[] { "b.txt", "c.txt" }, requested.ToArray());
            Assert.Equal("new b", File.ReadAllText(Path.Combine(folder, "b.txt")));
            Assert.Equal("ccc", File.ReadAllText(Path.Combine(folder, "c.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "a.txt")));
            // folder ends in "hotfix_x/res/". The first GetDirectoryName drops the trailing slash
            // and the second yields the hotfix_x folder, which is deleted whole.
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(folder)), true);
        }

        [Fact]
        public void HotUpdateWithNoClientAssetsDownloadsThemAll()
        {
            string folder;
            // With no client assets, every server asset counts as new and all three are fetched.
            List<string> requested = HotUpdate(new Dictionary<string, string>(), out folder);
            Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, requested.ToArray());
            Assert.Equal("aaa", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(folder)), true);
        }

        [Fact]
        public void PerTableLogFile()
        {
            string room = "room_" + Guid.NewGuid().ToString("N");
            // The backslash in the logger name selects a folder: the file appears as
            // Log/<room>/Table[1]_*.
            log4net.ILog log = LogHelper.GetLogger(room + "\\Table[1]");
            log.Info("开局");
            // This Debug line is expected to be missing from the file, below the logger's level.
            log.Debug("below the level");
            string file = Directory.GetFiles(Path.Combine(Environment.CurrentDirectory, "Log", room), "Table[1]_*").Single();
            string text = Support.ReadShared(file);
            Assert.Contains("开局", text);
            Assert.DoesNotContain("below the level", text);
        }
    }
}
