/*
 * Tests the game and live server base classes by hosting minimal games on a two-seat table and
 * capturing outgoing traffic through a Recorder of IGameServerEvent. Send counts the
 * SendDataBySessionID calls, feeds one command byte to the game, and returns the session ids of
 * only the new calls. This way each send helper's audience can be checked separately. Other tests
 * cover per-table and per-service log files, server id conversion both ways, and random strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PlatformCommon;
using ServerCommon;
using ServerCommon.Game;
using ServerCommon.Helper;
using SocketCommon;
using Xunit;

namespace ValreRen.Tests
{
    public class ServerCommonTests
    {
        /// <summary>
        /// 最小的游戏：它的协议服务器把收到的命令字节交给对应的发送方法，空包则抛出
        /// </summary>
        private class SmallGame : AGameServer, IProtocolServer
        {
            /// <summary>
            /// Holds the token id of every OnReceive call, in order.
            /// </summary>
            public readonly List<int> Tokens = new List<int>();

            protected override IProtocolServer GetProtocolServer() { return this; }

            public void OnReceive(int tokenID, byte[] data)
            {
                Tokens.Add(tokenID);
                // The first byte chooses the send helper. An empty array throws
                // IndexOutOfRangeException here, which a later test expects to find in the log.
                switch (data[0])
                {
                    case 1: SendData(PlayerList[0], data); break;
                    case 2: SendDataToNormalPlayers(PlayerList[0], data); break;
                    case 3: SendDataToManagers(data); break;
                    case 4: SendDataToPlayers(data); break;
                    case 5: SendDataToAll(data); break;
                    // The array holds the seat 1 player and a null entry, and only session 11 is
                    // expected to be reached.
                    case 6: SendData(new[] { PlayerList[1], null }, data); break;
                }
                Log("command " + data[0]);
            }

            public override void StartGame() { }
            public override void OnPlayerDisConnect(GamePlayer player) { }
            public override void OnPlayerResume(GamePlayer player) { }
            public override void OnPlayerWatch(GamePlayer player) { }
            public override void OnPlayerEscape(GamePlayer player, bool isInitiative = false) { }
            public override void OnStop() { }
        }

        private class SmallLiveGame : ALiveServer, IProtocolServer
        {
            protected override IProtocolServer GetProtocolServer() { return this; }

            public void OnReceive(int tokenID, byte[] data)
            {
                // Command 5 goes to everyone at the table; any other command goes only to seated
                // players.
                if (data[0] == 5) SendDataToAll(data); else SendDataToPlayers(data);
                Log("live command " + data[0]);
            }

            public override void StartGame() { }
            public override void OnUpdateTable() { }
            public override void OnPlayerDisConnect(GamePlayer player) { }
            public override void OnPlayerResume(GamePlayer player) { }
            public override void OnPlayerWatch(GamePlayer player) { }
            public override void OnPlayerEscape(GamePlayer player, bool isInitiative = false) { }
            public override void OnPause() { }
            public override void OnContinue() { }
            public override void OnStop() { }
            public override void OnRecover() { }
        }

        private class Service : AService
        {
            protected override string GetServiceLogName() { return "service"; }
            /// <summary>
            /// The service's log file is named after ServiceName, which is how the log test finds
            /// it.
            /// </summary>
            protected override string GetServiceLogFileName() { return ServiceName; }
        }

        /// <summary>
        /// 一张桌子：座位 0、1 各一名玩家（会话 10、11），一名普通旁观者（20）和一名 GM 旁观者（30）看 0 号
        /// </summary>
        private static T Host<T>(T game, Recorder<IGameServerEvent> events, string roomName) where T : IGameServer
        {
            Table table = new Table(0, 2);
            GamePlayer[] players = { new GamePlayer { UserID = 1, RoomSessionID = 10 }, new GamePlayer { UserID = 2, RoomSessionID = 11 } };
            table.PlayerJoin(players[0], 0, "");
            table.PlayerJoin(players[1], 1, "");
            table.PlayerWatch(new GamePlayer { UserID = 3, RoomSessionID = 20 }, 0);
            // The watcher with Role_SUPERGM is the manager; session 20 is the ordinary watcher.
            table.PlayerWatch(new GamePlayer { UserID = 4, RoomSessionID = 30, Role = (int)RoleDef.Role_SUPERGM }, 0);
            game.Table = table;
            game.RoomInfo = new RoomInfo { RoomName = roomName };
            game.SetIGameServerEvent(events.Receiver);
            return game;
        }

        /// <summary>
        /// 把命令交给游戏，返回这一次 SendDataBySessionID 到达的会话
        /// </summary>
        private static long[] Send(IGameServer game, Recorder<IGameServerEvent> events, byte command)
        {
            int before = events.Calls("SendDataBySessionID").Count;
            // Token 7 is expected in every entry of Tokens.
            game.OnReceiveRoomData(7, new byte[] { command });
            // Skipping the earlier calls isolates the sessions reached by this one command.
            return events.Calls("SendDataBySessionID").Skip(before).Select(args => (long)args[0]).ToArray();
        }

        private static string RoomName()
        {
            // A random room name gives each test its own log folder.
            return "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// 日志文件夹 Log/&lt;folder&gt; 里名字合 pattern 的文件的全部内容；桌子的日志在 Log/&lt;房间&gt;/ 里
        /// </summary>
        private static string LogText(string folder, string pattern = "Table[1]_*")
        {
            return string.Concat(Directory.GetFiles(Path.Combine(Environment.CurrentDirectory, "Log", folder), pattern).Select(Support.ReadShared));
        }

        [Fact]
        public void GameServerSendHelpersReachTheRightPeople()
        {
            Recorder<IGameServerEvent> events = new Recorder<IGameServerEvent>();
            string roomName = RoomName();
            SmallGame game = Host(new SmallGame(), events, roomName);

            // Results for each command: 1 reaches player 0 plus both watchers (10, 20, 30); 2
            // drops the GM (10, 20); 3 reaches only the GM (30); 4 reaches only seated players
            // (10, 11); 5 reaches everyone, seat 0's group before seat 1; 6 reaches only 11.
            Assert.Equal(new long[] { 10, 20, 30 }, Send(game, events, 1));
            Assert.Equal(new long[] { 10, 20 }, Send(game, events, 2));
            Assert.Equal(new long[] { 30 }, Send(game, events, 3));
            Assert.Equal(new long[] { 10, 11 }, Send(game, events, 4));
            Assert.Equal(new long[] { 10, 20, 30, 11 }, Send(game, events, 5));
            Assert.Equal(new long[] { 11 }, Send(game, events, 6));
            Assert.Equal(Enumerable.Repeat(7, 6), game.Tokens);
            Assert.Contains("command 6", LogText(roomName));
        }

        [Fact]
        public void SecondGameForTheSameTableLogsWithoutAnException()
        {
            string roomName = RoomName();
            SmallGame first = Host(new SmallGame(), new Recorder<IGameServerEvent>(), roomName);
            // Both games share the room and table, so they log into the same folder, and creating
            // the second must not fail.
            SmallGame second = Host(new SmallGame(), new Recorder<IGameServerEvent>(), roomName);
            first.Log("first game");
            second.Log("second game");
            second.OnReceiveRoomData(1, new byte[0]);     // 协议抛出的异常记进日志
            string text = LogText(roomName);
            Assert.Contains("first game", text);
            Assert.Contains("second game", text);
            Assert.Contains("IndexOutOfRangeException", text);
        }

        [Fact]
        public void LiveServerHostedInAForm()
        {
            Recorder<IGameServerEvent> events = new Recorder<IGameServerEvent>();
            string roomName = RoomName();
            using (Form form = new Form())
            {
                SmallLiveGame game = Host(new SmallLiveGame(), events, roomName);
                // The live server is a control, so it is docked in a form and shown. DoEvents lets
                // it be created before data is sent.
                game.Dock = DockStyle.Fill;
                form.Controls.Add(game);
                form.Show();
                Application.DoEvents();
                Assert.True(game.Created);

                Assert.Equal(new long[] { 10, 20, 30, 11 }, Send(game, events, 5));
                Assert.Equal(new long[] { 10, 11 }, Send(game, events, 4));
                // SendData called from outside the game still goes out as SendDataBySessionID,
                // here to session 10.
                game.SendData(new[] { game.Table.PlayerList[0] }, new byte[] { 9 });
                Assert.Equal(10L, events.Calls("SendDataBySessionID").Last()[0]);
                Assert.Contains("live command 4", LogText(roomName));
            }
        }

        [Fact]
        public void ServiceLogUsesTheConfigFile()
        {
            Directory.CreateDirectory("Config");
            // The config names the file "x", yet the test looks for ServiceName_* under Log, so
            // the file name comes from the service. The pattern "%level %message" makes the line
            // read "INFO service started".
            File.WriteAllText(Path.Combine("Config", "ServerLog.cfg"), "<log4net><appender name=\"file\" type=\"log4net.Appender.RollingFileAppender\">"
                + "<file value=\"x\"/><layout type=\"log4net.Layout.PatternLayout\"><conversionPattern value=\"%level %message%newline\"/></layout></appender>"
                + "<root><level value=\"INFO\"/><appender-ref ref=\"file\"/></root></log4net>");
            Service service = new Service { ServiceName = "Svc" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            service.Log.Info("service started");
            service.Log.Debug("below the level");
            // Log must return the same logger instance every time.
            Assert.Same(service.Log, service.Log);
            Assert.NotNull(AService.GetLogger(service.ServiceName, "again", service.ServiceName));

            string text = LogText("", service.ServiceName + "_*");
            Assert.Contains("INFO service started", text);
            Assert.DoesNotContain("below the level", text);
        }

        [Fact]
        public void ServerIdsAndRandomStrings()
        {
            // The packed number and the dashed string convert into each other. A string without
            // dashes gives 0, and both overloads of GetServerType give 2.
            Assert.Equal("1-2-3-10", ServerID.SDServerIDUtoa(167969281));
            Assert.Equal(167969281u, ServerID.SDServerIDAtou("1-2-3-10"));
            Assert.Equal(0u, ServerID.SDServerIDAtou("7"));
            Assert.Equal(2, ServerID.GetServerType(167969281));
            Assert.Equal(2u, ServerID.GetServerType("1-2-3-10"));

            string random = StringHelper.GetRandomString(12);
            Assert.Equal(12, random.Length);
            // Every character must be a lowercase letter; a length of 0 gives an empty string.
            Assert.All(random, c => Assert.InRange(c, 'a', 'z'));
            Assert.Equal("", StringHelper.GetRandomString(0));
        }
    }
}
