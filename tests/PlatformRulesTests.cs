/*
 * Tests game-table rules, result statistics, title lookups, room helpers and several
 * PlatformCommon utilities. Player makes an idle GamePlayer with a given ID. The Table tests then
 * move players through join, bet, ready, start, over, watch, stand-up and leave, checking table
 * state, master, seat and player state after each step. Later tests cover RoomPlayer result
 * accounting, the score-to-title extension methods, RoomHelper lookups, the text encode/decode
 * round trip, the XMLHelper serializers and the WindowsControl popup queue. WindowsControl is a
 * shared instance, so its queue is cleared before and after use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PlatformCommon;
using PlatformCommon.Beans;
using PlatformCommon.Helper;
using Xunit;

namespace ValreRen.Tests
{
    public class PlatformRulesTests
    {
        private static GamePlayer Player(long id)
        {
            GamePlayer player = new GamePlayer();
            player.UserID = id;
            player.NickName = "p" + id;
            player.GameState = GamePlayerState.Idle;
            return player;
        }

        [Fact]
        public void TableGoesThroughAGameAndPassesTheMasterOn()
        {
            // The asserts show that 3 becomes each seated player's TableID and 2 is the seat
            // count, so seat 2 is out of range.
            Table table = new Table(3, 2);
            table.MinPlayerCount = 2;
            List<TableState> states = new List<TableState>();
            table.OnTableStateChanged = (id, state) => states.Add(state);
            GamePlayer a = Player(1), b = Player(2);

            Assert.True(table.IsSeatCanUsed(0, a.UserID));
            table.PlayerJoin(a, 0, "pw");
            // The first player to join becomes master, and the table moves from Empty to Setting.
            Assert.Equal(TableState.Setting, table.State);
            Assert.Equal(a.UserID, table.MasterID);
            Assert.Equal(3, a.TableID);
            Assert.Equal(0, a.SeatID);
            Assert.False(table.IsSeatCanUsed(0, b.UserID));
            // Seat 0 is already taken and seat 2 lies beyond the two seats, so both are refused
            // for b.
            Assert.False(table.IsSeatCanUsed(2, b.UserID));

            // When the master sets a bet, the table moves to Waiting and the master is marked
            // Ready.
            table.SetBet(a, 50);
            Assert.Equal(TableState.Waiting, table.State);
            Assert.Equal(GamePlayerState.Ready, a.GameState);
            table.PlayerJoin(b, table.GetEmptySeatID(), "");
            Assert.Equal(1, table.GetSeatIDByUserID(b.UserID));
            table.PlayerReady(b, 1);
            // With MinPlayerCount 2 and both players ready, the table reaches Ready and can start.
            Assert.Equal(TableState.Ready, table.State);

            table.GameStart();
            Assert.Equal(GamePlayerState.Playing, b.GameState);
            table.GameOver();
            Assert.Equal(TableState.Waiting, table.State);
            Assert.Equal(GamePlayerState.Idle, a.GameState);
            // OnTableStateChanged fires once per transition, which gives exactly this sequence for
            // one full game.
            Assert.Equal(new[] { TableState.Setting, TableState.Waiting, TableState.Ready, TableState.Playing, TableState.Waiting }, states.ToArray());

            // When the master leaves, the next seated player becomes master and is returned; a's
            // TableID goes back to -1 and seat 0 is free again.
            GamePlayer newMaster = table.PlayerLeave(a, 0);
            Assert.Same(b, newMaster);
            Assert.Equal(b.UserID, table.MasterID);
            Assert.Equal(-1, a.TableID);
            Assert.Equal(0, table.GetEmptySeatID());

            table.PlayerLeave(b, 1);
            Assert.Equal(TableState.Empty, table.State);
            // When the last player leaves, the table is Empty and MasterID becomes -1.
            Assert.Equal(-1, table.MasterID);
        }

        [Fact]
        public void LockedSeatsWatchersAndStandingUp()
        {
            Table table = new Table(0, 3);
            table.FixedBet = 10;
            GamePlayer a = Player(1), b = Player(2), c = Player(3);

            // Locking a seat makes a the master but leaves the table Empty; the locked seat 0
            // still counts as usable for b, while GetEmptySeatID skips it and returns 1.
            table.PlayerLockSeat(a, 0, "");
            Assert.Equal(TableState.Empty, table.State);
            Assert.Equal(a.UserID, table.MasterID);
            Assert.True(table.IsSeatCanUsed(0, b.UserID));
            Assert.Equal(1, table.GetEmptySeatID());

            // With FixedBet set, this first real join goes straight to Waiting instead of Setting,
            // and the password b passes is not stored on the table.
            table.PlayerJoin(b, 1, "secret");
            Assert.Equal(TableState.Waiting, table.State);
            Assert.Equal("", table.Password);

            // Watching an empty seat fails; watching the occupied seat 1 makes c a spectator of b.
            Assert.False(table.PlayerWatch(c, 2));
            Assert.True(table.PlayerWatch(c, 1));
            Assert.Equal(GamePlayerState.Watching, c.GameState);
            Assert.Same(b, c.WatchTarget);
            Assert.Contains(c, b.Spectators);

            // Standing up keeps b's TableID at this table's ID 0, drops its spectators and puts it
            // on the stand-up list; adding it again returns false as a duplicate, and removing it
            // returns true.
            table.PlayerStandUp(b, 1);
            Assert.Equal(GamePlayerState.StandUp, b.GameState);
            Assert.Equal(0, b.TableID);
            Assert.Empty(b.Spectators);
            Assert.True(table.PlayerIsStandUpList(b));
            Assert.False(table.AddStandUpList(b));
            Assert.True(table.RemoveStandUpList(b));

            // A watcher that leaves loses its watch target and gets TableID -1.
            c.LeaveTable();
            Assert.Null(c.WatchTarget);
            Assert.Equal(-1, c.TableID);
        }

        [Fact]
        public void SeatOfAnOfflinePlayerIsFreedWithItsStatusAndMaster()
        {
            Table table = new Table(0, 3);
            GamePlayer a = Player(1), b = Player(2);
            table.PlayerJoin(a, 0, "");
            table.PlayerJoin(b, 1, "");
            // The callback now reports every session as offline. Checking seat 0 then frees it as
            // a side effect: the seat is emptied, the master role passes to b, and a's TableID is
            // reset.
            table.mOnPlayerIsOnline = session => false;

            Assert.True(table.IsSeatCanUsed(0, 9));
            Assert.Null(table.PlayerList[0]);
            Assert.Equal(0, table.GetEmptySeatID());
            Assert.Equal(b.UserID, table.MasterID);
            Assert.Equal(-1, a.TableID);
        }

        [Fact]
        public void ResultStatistics()
        {
            RoomPlayer player = new RoomPlayer();
            player.VPoint = 95;
            // A new player with VPoint 95 and no games needs no record, and its escape rate is 0.
            Assert.False(player.NeedToRecord());
            Assert.Equal(0, player.EscapeRate);

            GameStatistic win = new GameStatistic { GameResult = GameResult.Win, ScoreChanged = 30, VPointChanged = 10, LevelChanged = 2 };
            // Score rises by 30, VPoint ends at 5 from 95 with a change of 10 and 100 as the third
            // argument, the level becomes 2 and one win is counted, after which the player needs
            // recording.
            player.AddGameStatistic(win, TimeSpan.FromMinutes(5), 100);
            Assert.Equal(30, player.Score);
            Assert.Equal(5, player.VPoint);
            Assert.Equal(2, player.GameLevel);
            Assert.Equal(1, player.TotalWin);
            Assert.True(player.NeedToRecord());

            GameStatistic escape = new GameStatistic { GameResult = GameResult.Escape, ScoreChanged = -40 };
            // With false as the last argument the escape leaves Score at 30, while GameAddUp
            // becomes 30 - 40 = -10 and RoomAddUp stays 30. The escape also counts as a loss. The
            // totals become two rounds and 5 + 1 = 6 minutes, and the escape rate is 1 of 2 = 50.
            player.AddGameStatistic(escape, TimeSpan.FromMinutes(1), 100, false);
            Assert.Equal(30, player.Score);
            Assert.Equal(-10, player.GameAddUp.ScoreChanged);
            Assert.Equal(30, player.RoomAddUp.ScoreChanged);
            Assert.Equal(1, player.TotalEscape);
            Assert.Equal(1, player.TotalLose);
            Assert.Equal(2, player.RoomAddUp.TotalRounds);
            Assert.Equal(TimeSpan.FromMinutes(6), player.RoomAddUp.GameTime);
            Assert.Equal(50, player.EscapeRate);

            // The admin role counts as GM but not as super GM, and GM players are not recorded.
            player.Role = (int)RoleDef.Role_ADMIN;
            Assert.True(player.IsGM());
            Assert.False(player.IsSuperGM());
            Assert.False(player.NeedToRecord());
        }

        [Fact]
        public void RankAndLevelTitles()
        {
            Assert.Equal("小有名气", 50000.ToReputationTitle());
            // Reputation 50000 gives level 4 and an upgrade value of 63000, and a negative
            // reputation falls back to the lowest title; ReputationInfo joins the level and the
            // title with a slash.
            Assert.Equal(4, 50000.ToReputationLevel());
            Assert.Equal(63000, 50000.UpGradeReputation());
            Assert.Equal("平民百姓", (-5).ToReputationTitle());
            Assert.Equal(2088000, 3000000.UpGradeReputation());
            Assert.Equal("长工", 10.ToShanghaiDDZGameLevel());
            Assert.Equal("佃户", 11.ToSanRenDDZGameLevel());
            Assert.Equal("秀才", 921.ToERMJGameLevel());
            Assert.Equal("举人", 921.ToMJGameLevel());
            Assert.Equal("白丁", 0.ToXiangQiGameLevel());
            Assert.Equal("巨富", 22651.ToDaGuaiLuZiGameLevel());
            // WeiQi level 5 has no title, so an empty string comes back.
            Assert.Equal("", 5.ToWeiQiGameLevel());
            Assert.Equal("4级/小有名气", new GamePlayer { Reputation = 50000 }.ReputationInfo);
        }

        [Fact]
        public void RoomAndMatchHelpers()
        {
            // Game names without a display entry come back unchanged; GetGameImageIndex takes the
            // lowercase name and returns 1000 for unknown games, and GetPureIP drops the ":port"
            // suffix.
            Assert.Equal("国际跳棋", RoomHelper.GetDisplayGameType("TiaoQi"));
            Assert.Equal("Unknown", RoomHelper.GetDisplayGameType("Unknown"));
            Assert.Equal(9, RoomHelper.GetGameImageIndex("tiaoqi"));
            Assert.Equal(1000, RoomHelper.GetGameImageIndex("none"));
            Assert.True(RoomHelper.HasFixedScale("WeiQi"));
            Assert.True(RoomHelper.HasFitScale("BaiDaMJ"));
            Assert.True(RoomHelper.NeedComputerResolution("fishing"));
            Assert.False(RoomHelper.CanSetZeroBet("shanghaiddz"));
            Assert.Equal("10.0.0.1", RoomHelper.GetPureIP("10.0.0.1:1234"));

            RoomInfo room = new RoomInfo { GameType = "TiaoQi", RoomType = RoomType.Normal };
            // Normal rooms add the room type to the table name, Live rooms use only the game type,
            // and a set TableName overrides both and marks an hour match.
            Assert.Equal("Game_TiaoQi_Normal", room.GetDBTable());
            room.RoomType = RoomType.Live;
            Assert.Equal("Game_TiaoQi", room.GetDBTable());
            room.TableName = "shddz_GameHourLow";
            Assert.Equal("shddz_GameHourLow", room.GetDBTable());
            Assert.True(room.IsHourMatch());
            Assert.Equal(kMatch.primary, MatchCommon.getMatchTypeByTableName(room.TableName));
            Assert.Equal(kMatch.none, MatchCommon.getMatchTypeByTableName("other"));
            // With IPAddress and Port left unset, RoomWCF comes out as this loopback address.
            Assert.Equal("net.tcp://127.0.0.1:19011/RoomWCF", room.RoomWCF);

            // With no audition windows, every hour counts as audition time. A window for the next
            // hour, wrapped by % 24 so that 23 becomes 0, excludes now, and adding one that starts
            // at the current hour includes it again.
            Assert.True(room.isAuditionTime());
            int hour = DateTime.Now.Hour;
            room.AuditionConfig = new List<AuditionTime> { new AuditionTime { Start = (hour + 1) % 24, End = (hour + 2) % 24 } };
            Assert.False(room.isAuditionTime());
            room.AuditionConfig.Add(new AuditionTime { Start = hour, End = hour + 1 });
            Assert.True(room.isAuditionTime());
        }

        [Fact]
        public void CaseHelpersChangeOnlyTheOtherCase()
        {
            // Only letter case changes; the digit stays as it is.
            Assert.Equal("abc1", G_StringTo.toLower("AbC1"));
            Assert.Equal("ABC1", G_StringTo.toUpper("AbC1"));
        }

        [Fact]
        public void TextEncodingRoundTrips()
        {
            EncryptInstance crypt = EncryptInstance.Instance;
            // Init is called and checked first. Decode returns text that is not base64 unchanged,
            // and EncodeEx produces output different from Encode.
            Assert.True(crypt.Init());

            string encoded = crypt.Encode("玩家 hello");
            Assert.NotEqual("玩家 hello", encoded);
            Assert.Equal("玩家 hello", crypt.Decode(encoded));
            Assert.Equal("not base64!", crypt.Decode("not base64!"));

            string encodedEx = crypt.EncodeEx("hello");
            Assert.NotEqual(encoded, encodedEx);
            Assert.Equal("hello", crypt.DecodeEx(encodedEx));
        }

        [Fact]
        public void SerializationHelpers()
        {
            Vote vote = PlatformRecordsTests.Filled<Vote>();
            byte[] binary = XMLHelper.GetByte(vote);
            // The binary round trip keeps the nested Winners list; bytes holding a different type
            // make GetObject throw a SerializationException instead of building a Vote.
            Vote copy = XMLHelper.GetObject<Vote>(binary, 0, binary.Length);
            Assert.Equal(vote.Name, copy.Name);
            Assert.Equal(vote.Winners[0].NickName, copy.Winners[0].NickName);
            // 字节里不是投票记录所需的类型：不建出来
            byte[] other = XMLHelper.GetByte(new System.Text.StringBuilder("x"));
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => XMLHelper.GetObject<Vote>(other, 0, other.Length));

            UserBank bank = new UserBank { BankScore = 77, BankPassword = "pw", DueDate = new DateTime(2030, 1, 2) };
            byte[] data = XMLHelper.GetByteFromObject(bank);
            UserBank bankCopy = XMLHelper.GetObjectFromByte<UserBank>(data, 0, data.Length);
            Assert.Equal(77, bankCopy.BankScore);
            Assert.Equal(bank.DueDate, bankCopy.DueDate);

            string folder = Support.TempFolder();
            string xml = Path.Combine(folder, "room.xml");
            XMLHelper.XMLSerialize(xml, new RoomInfo { RoomName = "跳棋房", Port = 3000 });
            RoomInfo room = XMLHelper.XMLDeSerialize<RoomInfo>(xml);
            Assert.Equal("跳棋房", room.RoomName);
            Assert.Equal(3000, room.Port);

            string file = Path.Combine(folder, "vote.bin");
            XMLHelper.BinarySerialize(file, vote);
            Assert.Equal(vote.Name, XMLHelper.BinaryDeSerialize<Vote>(file).Name);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void QueuedPopupsShowOneAfterAnother()
        {
            WindowsControl queue = WindowsControl.Instance;
            // Cleared first because the singleton may still hold entries from earlier use.
            queue.ClearQueue();
            List<string> shown = new List<string>();

            queue.AddFuncInQueue(() => shown.Add("a"));
            queue.AddFuncInQueue(() => shown.Add("b"));
            // Queued calls do not run when added; setIsFinish runs exactly one of them, the
            // oldest.
            Assert.Empty(shown);
            queue.setIsFinish();
            Assert.Equal(new[] { "a" }, shown.ToArray());

            // After the view flag is cleared, ViewFormInQueue runs the next queued call.
            queue.setIsViewForm(false);
            queue.ViewFormInQueue();
            Assert.Equal(new[] { "a", "b" }, shown.ToArray());
            // Passing true runs the call at once, so "top" appears immediately as the third entry.
            queue.AddFuncInQueue(() => shown.Add("top"), true);
            Assert.Equal("top", shown[2]);
            queue.ClearQueue();
        }
    }
}
