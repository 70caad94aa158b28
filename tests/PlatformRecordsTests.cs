/*
 * Checks the platform records' paired binary Write and Read methods, plus a few records left at
 * their defaults. Filled walks public properties by reflection and gives each one a distinct value
 * from a shared counter, recursing into PlatformCommon records and single-item lists down to depth
 * 2. Bytes and Read call each record's Write(BinaryWriter) and Read(BinaryReader) with UTF-8, and
 * Read requires that the whole buffer is consumed. RoundTrip writes, reads back and writes again,
 * requiring byte-identical output. PlatformRulesTests also builds its filled records through
 * Filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using PlatformCommon;
using PlatformCommon.Beans;
using Xunit;

namespace ValreRen.Tests
{
    public class PlatformRecordsTests
    {
        /// <summary>
        /// Shared by every Fill call and never reset, so values differ across properties and
        /// records, but the exact numbers depend on which tests ran first; tests therefore compare
        /// copies with originals, not with fixed values.
        /// </summary>
        private static int seed;

        /// <summary>
        /// 给记录的每个可写属性一个互不相同的值（嵌套记录和列表各填一项）
        /// </summary>
        internal static T Filled<T>() where T : new()
        {
            T record = new T();
            Fill(record, 0);
            return record;
        }

        private static void Fill(object record, int depth)
        {
            foreach (PropertyInfo p in record.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers and write-only properties are skipped; read-only properties are still
                // visited so that the nested objects and lists they return can be filled in place.
                if (p.GetIndexParameters().Length > 0 || !p.CanRead)
                {
                    continue;
                }
                Type t = p.PropertyType;
                // The counter advances even for properties that end up with no value, so numbering
                // follows property order.
                int n = ++seed;
                object value = Value(t, n);
                // A nested PlatformCommon class is filled in place when the getter already returns
                // one, otherwise it is created; the depth limit of 2 keeps records that refer to
                // each other from recursing without end.
                if (value == null && depth < 2 && t.IsClass && !t.IsArray && t.Namespace != null && t.Namespace.StartsWith("PlatformCommon"))
                {
                    value = p.GetValue(record) ?? Activator.CreateInstance(t);
                    Fill(value, depth + 1);
                }
                else if (value == null && depth < 2 && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    // Each List<T> gets exactly one element: a simple value from Value, or a new
                    // filled record when the item type has a parameterless constructor. Other item
                    // types leave the list empty, and the Single assertions in the tests rely on
                    // this.
                    Type item = t.GetGenericArguments()[0];
                    IList list = (IList)(p.GetValue(record) ?? Activator.CreateInstance(t));
                    object element = Value(item, n);
                    if (element == null && item.Namespace != null && item.Namespace.StartsWith("PlatformCommon") && item.GetConstructor(Type.EmptyTypes) != null)
                    {
                        element = Activator.CreateInstance(item);
                        Fill(element, depth + 1);
                    }
                    if (element != null)
                    {
                        list.Add(element);
                    }
                    value = list;
                }
                // Values are only assigned through a public setter; for getter-only objects and
                // lists, the in-place filling above has already taken effect.
                if (value != null && p.GetSetMethod() != null)
                {
                    p.SetValue(record, value);
                }
            }
        }

        private static object Value(Type t, int n)
        {
            if (t == typeof(int)) return n;
            // Once n passes 2147 the value no longer fits in an int: 2147 * 1000003 = 2147006441
            // does, but 2148 * 1000003 = 2148006444 does not.
            if (t == typeof(long)) return n * 1000003L;
            if (t == typeof(uint)) return (uint)n;
            if (t == typeof(string)) return "值" + n;
            // Booleans alternate with the counter, so neighbouring flags usually differ.
            if (t == typeof(bool)) return n % 2 == 0;
            if (t == typeof(DateTime)) return new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Local).AddMinutes(n);
            if (t == typeof(TimeSpan)) return TimeSpan.FromMinutes(n);
            if (t.IsEnum)
            {
                Array values = Enum.GetValues(t);
                // Index 0 is never chosen: the index is 1 + n % (Length - 1), for example 1 + 5 %
                // 3 = 3 for a four-value enum and n = 5. At least two declared values are needed,
                // since Length - 1 is the divisor.
                return values.GetValue(1 + n % (values.Length - 1));
            }
            return null;
        }

        internal static byte[] Bytes(object record)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            // Looks up Write(BinaryWriter) by reflection, so any record with that public signature
            // can be used without a common interface.
            record.GetType().GetMethod("Write", new[] { typeof(BinaryWriter) }).Invoke(record, new object[] { writer });
            return ms.ToArray();
        }

        internal static T Read<T>(byte[] data) where T : new()
        {
            T record = new T();
            MemoryStream ms = new MemoryStream(data);
            typeof(T).GetMethod("Read", new[] { typeof(BinaryReader) }).Invoke(record, new object[] { new BinaryReader(ms, Encoding.UTF8) });
            // If Read consumes fewer or more bytes than Write produced, the test fails here, even
            // when every field it did read matches.
            Assert.Equal(data.Length, ms.Position);
            return record;
        }

        /// <summary>
        /// 写出、读回、再写出：读回的记录必须写出同样的字节
        /// </summary>
        private static T RoundTrip<T>() where T : new()
        {
            T record = Filled<T>();
            byte[] data = Bytes(record);
            T copy = Read<T>(data);
            // Writing the copy again must give the same bytes, which catches fields that Read
            // skips or stores in the wrong property.
            Assert.Equal(data, Bytes(copy));
            return copy;
        }

        [Fact]
        public void GamePlayerReadsBackEveryField()
        {
            GamePlayer player = Filled<GamePlayer>();
            // Each property is compared on its own, including members of the nested GameConfig and
            // GameAddUp, so a field that is written but left at its default on read shows up by
            // name in the failure.
            GamePlayer copy = Read<GamePlayer>(Bytes(player));

            Assert.Equal(player.UserID, copy.UserID);
            Assert.Equal(player.Name, copy.Name);
            Assert.Equal(player.NickName, copy.NickName);
            Assert.Equal(player.Male, copy.Male);
            Assert.Equal(player.Head, copy.Head);
            Assert.Equal(player.Score, copy.Score);
            Assert.Equal(player.Reputation, copy.Reputation);
            Assert.Equal(player.State, copy.State);
            Assert.Equal(player.Role, copy.Role);
            Assert.Equal(player.MemberLevel, copy.MemberLevel);
            Assert.Equal(player.VScore, copy.VScore);
            Assert.Equal(player.VPoint, copy.VPoint);
            Assert.Equal(player.GameConfig.EscapeLimit, copy.GameConfig.EscapeLimit);
            Assert.Equal(player.GameConfig.IPLimit, copy.GameConfig.IPLimit);
            Assert.Equal(player.TokenID, copy.TokenID);
            Assert.Equal(player.Delay, copy.Delay);
            Assert.Equal(player.GameLevel, copy.GameLevel);
            Assert.Equal(player.GameTitle, copy.GameTitle);
            Assert.Equal(player.TotalWin, copy.TotalWin);
            Assert.Equal(player.TotalLose, copy.TotalLose);
            Assert.Equal(player.TotalDraw, copy.TotalDraw);
            Assert.Equal(player.TotalEscape, copy.TotalEscape);
            Assert.Equal(player.GameInfoScore, copy.GameInfoScore);
            Assert.Equal(player.TableID, copy.TableID);
            Assert.Equal(player.SeatID, copy.SeatID);
            Assert.Equal(player.GameState, copy.GameState);
            Assert.Equal(player.GameAddUp.ScoreChanged, copy.GameAddUp.ScoreChanged);
            Assert.Equal(player.GameAddUp.TotalEscape, copy.GameAddUp.TotalEscape);
            Assert.Equal(player.AllowedWatch, copy.AllowedWatch);
            Assert.Equal(player.WatchTargetTokenID, copy.WatchTargetTokenID);
            Assert.Equal(player.DiedInGame, copy.DiedInGame);
        }

        [Fact]
        public void RoomInfoReadsBackEveryField()
        {
            RoomInfo room = Filled<RoomInfo>();
            RoomInfo copy = Read<RoomInfo>(Bytes(room));

            Assert.Equal(room.TableName, copy.TableName);
            Assert.Equal(room.RoomType, copy.RoomType);
            Assert.Equal(room.GameType, copy.GameType);
            Assert.Equal(room.RoomName, copy.RoomName);
            Assert.Equal(room.IPAddress, copy.IPAddress);
            Assert.Equal(room.Port, copy.Port);
            Assert.Equal(room.TableCount, copy.TableCount);
            Assert.Equal(room.SeatCount, copy.SeatCount);
            Assert.Equal(room.MinPlayerCount, copy.MinPlayerCount);
            Assert.Equal(room.MinBet, copy.MinBet);
            Assert.Equal(room.MaxBet, copy.MaxBet);
            Assert.Equal(room.MinBetRate, copy.MinBetRate);
            Assert.Equal(room.UserCount, copy.UserCount);
            Assert.Equal(room.Group, copy.Group);
            Assert.Equal(room.VirtualScore, copy.VirtualScore);
        }

        [Fact]
        public void OtherRecordsRoundTrip()
        {
            RoundTrip<UserInfo>();
            RoundTrip<User>();
            RoundTrip<RoomPlayer>();
            RoundTrip<TableInfo>();
            RoundTrip<Table>();
            RoundTrip<GameConfig>();
            RoundTrip<Statistic>();
            RoundTrip<GameStatistic>();
            RoundTrip<UserBank>();
            RoundTrip<ItemInfo>();
            RoundTrip<GMEvent>();
            RoundTrip<LobbyMessage>();
            RoundTrip<SignInItem>();
            RoundTrip<TimePeriod>();
            RoundTrip<Marquee>();
            RoundTrip<VoteRecord>();
            RoundTrip<ScoreChangeNotice>();
            RoundTrip<UserStateInfo>();
            RoundTrip<CircleNotice>();

            // These records hold lists; Single confirms that the one element Filled put in each
            // list came back neither dropped nor duplicated.
            LoginReturnInfo login = RoundTrip<LoginReturnInfo>();
            Assert.Single(login.MyItemList);
            Vote vote = RoundTrip<Vote>();
            Assert.Single(vote.VoteUnits);
            Assert.Single(vote.Winners);
            RoundTrip<VoteWinner>();
            Notice notice = RoundTrip<Notice>();
            Assert.Single(notice.CircleNoticeList);
        }

        [Fact]
        public void RecordsLeftAtTheirDefaults()
        {
            // 没设昵称的用户也能排序
            List<UserInfo> users = new List<UserInfo> { new UserInfo { NickName = "乙" }, new UserInfo(), new UserInfo { NickName = "甲" } };
            // Sorting uses UserInfo's own ordering; the null nickname ending up first shows that
            // an unset nickname sorts ahead of set ones without throwing.
            users.Sort();
            Assert.Null(users[0].NickName);
            // 没设 Rank 的投票记录照样写出、读回
            Assert.Equal("", Read<VoteRecord>(Bytes(new VoteRecord())).Rank);
            // 登录信息经数据契约传过去，各项都在
            LoginInfo login = Filled<LoginInfo>();
            // LoginInfo is checked through the data contract serializer instead of Write/Read, so
            // each of its contract members, including LoginType, must survive that path.
            System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(LoginInfo));
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, login);
            ms.Position = 0;
            LoginInfo copy = (LoginInfo)serializer.ReadObject(ms);
            Assert.Equal(new[] { login.Server, login.Name, login.Password, login.TokenStr }, new[] { copy.Server, copy.Name, copy.Password, copy.TokenStr });
            Assert.Equal(login.LoginType, copy.LoginType);
        }

        [Fact]
        public void MailItemReadsWhatWriteWrote()
        {
            // RoundTrip checks the bytes; a second filled mail then checks sendtime, goldCoin and
            // award by value, and creatime must be non-null after reading.
            MailItem mail = RoundTrip<MailItem>();
            MailItem original = Filled<MailItem>();
            MailItem copy = Read<MailItem>(Bytes(original));
            Assert.Equal(original.sendtime, copy.sendtime);
            Assert.Equal(original.goldCoin, copy.goldCoin);
            Assert.Equal(original.award, copy.award);
            Assert.NotNull(mail.creatime);
        }
    }
}
