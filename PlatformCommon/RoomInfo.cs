/*
 * Describes game rooms and matches. RoomInfo holds one room's configuration with defaults for a
 * two-seat room. It sorts rooms, derives the database table name, checks audition hours against
 * the local clock, and writes a subset of its fields to a binary stream that Read takes back in
 * the same order. MatchInfo holds match settings, MatchPlayerInfo one ranking row with its own
 * binary form, and AuditionTime one opening window in whole hours.
 */
using PlatformCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace PlatformCommon
{
    [Serializable]
    [DataContract]
    public class RoomInfo : IComparable
    {
        /// <summary>
        /// Defaults describe a FiveChess room on the loopback address, with Participants, FixedBet
        /// and FirstTableBet at -1. Every string is set non-null so Write does not fail on them.
        /// Properties not set here, such as RoomType, MinPlayerCount, Tax and AuditionConfig, start
        /// at 0 or null.
        /// </summary>
        public RoomInfo()
        {
            GameType = "FiveChess";
            RoomName = "五子棋房间";
            IPAddress = "127.0.0.1";
            TableName = "";
            DetailTableName = "";
            Group = "";
            Port = 19010;
            TableCount = 100;
            MaxConnection = 500;
            Participants = -1;
            SeatCount = 2;
            MinBet = 0;
            MaxBet = 100000;
            MinBetRate = 1;
            FixedBet = -1;//no fixed bet
            FirstTableBet = -1;
            TimeOut = 60000;
            NameSpace = "GameServer.GameServer";
            Assembly = "Game.FiveChessServer.dll";
            IsEightBallFinal = false;
        }
        /// <summary>
        /// The WCF endpoint uses the port after the room's own, so the default Port 19010 gives a
        /// net.tcp endpoint on 19011. Being get-only with no DataMember, it is neither serialized
        /// nor written.
        /// </summary>
        public string RoomWCF 
        { 
            get 
            {
                return string.Format("net.tcp://{0}:{1}/RoomWCF", this.IPAddress, this.Port + 1);
            }
        }
        [DataMember]
        public string NameSpace { get; set; }
        [DataMember]
        public string Assembly { get; set; }
        [DataMember]
        public string TableName { get; set; }//User Table Name,could be custom defined
        [DataMember]
        public string DetailTableName { get; set; }
        [DataMember]
        public RoomType RoomType { get; set; }
        [DataMember]
        public string GameType { get; set; }
        [DataMember]
        public string RoomName { get; set; }
        [DataMember]
        public string IPAddress { get; set; }
        [DataMember]
        public int Port { get; set; }
        /// <summary>
        /// 房间桌子数量
        /// </summary>
        [DataMember]
        public int TableCount { get; set; }
        /// <summary>
        /// 每桌位置数量
        /// </summary>
        [DataMember]
        public int SeatCount { get; set; }
        [DataMember]
        public int MinPlayerCount { get; set; }
        /// <summary>
        /// 最大连接数
        /// </summary>
        [DataMember]
        public int MaxConnection { get; set; }
        /// <summary>
        /// 房间参与人数
        /// </summary>
        [DataMember]
        public int Participants { get; set; }
        [DataMember]
        public int MinBet { get; set; }
        [DataMember]
        public int MaxBet { get; set; }
        [DataMember]
        public int MinBetRate { get; set; }
        [DataMember]
        public int TimeOut { get; set; }
        [DataMember]
        public int UserCount { get; set; }

        [DataMember]
        public int FixedBet { get; set; }
        [DataMember]
        public int FirstTableBet { get; set; }
        /// <summary>
        /// 台费
        /// </summary>
        [DataMember]
        public int Tax { get; set; }
        /// <summary>
        /// 最小积分进入
        /// </summary>
        [DataMember]
        public int MinScore { get; set; }
        [DataMember]
        public int MaxScore { get; set; }
        [DataMember]
        public int VirtualScore { get; set; }

        [DataMember]
        public int Index { get; set; }
        [DataMember]
        public string Group { get; set; }
        /// <summary>
        /// 允许最大下注，用于最大下注限制
        /// 限分场游戏时会使用
        /// 比下注额大
        /// -1为不限制
        /// </summary>
        [DataMember]
        public int MaxLimitBet { get; set; }

        [DataMember]
        public List<AuditionTime> AuditionConfig { get; set; }
        /// <summary>
        /// IsEightBallFinal, WholeEtc and WholePlayers carry no DataMember, so data-contract
        /// serialization leaves them at their defaults on the receiving side.
        /// </summary>
        public bool IsEightBallFinal { get; set; }

        /// <summary>
        /// 全服等级, 是否大于等于这个等级的玩家可以进入该房间，
        /// 该字段为最小的等级
        /// 当为-1时，该房间对全体玩家开放
        /// 否则需要大于等于此等级的玩家才可以进入
        /// </summary>
        public int WholeEtc { get; set; }
        /// <summary>
        /// 全服最低玩家数，当该字段不为-1时
        /// 选择游戏的界面显示的是残局那些房间
        /// </summary>
        public int WholePlayers { get; set; }
        #region IComparable 成员

        /// <summary>
        /// Anything that is not a RoomInfo, including null, returns -1, so this room sorts before
        /// it. Ties fall through Index, then RoomHelper.GetGameImageIndex of each GameType, then
        /// RoomType's enum order, then RoomName. For example, two rooms with Index 1, the same game
        /// and type, named "A" and "B", give -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            RoomInfo info = obj as RoomInfo;
            if (info == null)
            {
                return -1;
            }

            int iRetCode = 0;
            if ((iRetCode = (this.Index.CompareTo(info.Index))) != 0)
            {
                return iRetCode;
            }

            if ((iRetCode = RoomHelper.GetGameImageIndex(this.GameType).CompareTo(RoomHelper.GetGameImageIndex(info.GameType))) != 0)
            {
                return iRetCode;
            }

            if ((iRetCode = this.RoomType.CompareTo(info.RoomType)) != 0)
            {
                return iRetCode;
            }

            // String.CompareTo orders by the current culture, and a null RoomName on this side
            // throws.
            return this.RoomName.CompareTo(info.RoomName);
        }

        #endregion

        /// <summary>
        /// An explicit TableName wins. Otherwise Live, Friend, Audition and Closed rooms share one
        /// table per game, e.g. "Game_FiveChess", and every other room type gets "Game_FiveChess_"
        /// followed by its RoomType name.
        /// </summary>
        public string GetDBTable()
        {
            if (!string.IsNullOrEmpty(TableName))
            {
                return TableName;
            }
            if (RoomType == RoomType.Live || RoomType == RoomType.Friend || RoomType == RoomType.Audition || RoomType.Closed == RoomType)
            {
                return "Game_" + GameType;
            }
            return "Game_" + GameType + "_" + RoomType.ToString();
        }


        /// <summary>
        /// 判断是否是比赛场-小时赛
        /// </summary>
        /// <returns></returns>
        public bool IsHourMatch()
        {
            // ToLower makes the test case-insensitive, so a TableName like "Game_Hour_1" counts as
            // an hour match.
            if (TableName.ToLower().Contains("hour"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否是海选场时间-现在开放
        /// </summary>
        /// <returns></returns>
        public bool isAuditionTime()
        {
            // The final flag and a null AuditionConfig both mean always open. An empty list,
            // though, matches no hour and returns false.
            if (IsEightBallFinal)
            {
                return true;
            }

            if (AuditionConfig == null)
            {
                return true;
            }

            // Uses the local clock's hour, with Start inclusive and End exclusive. A window of 20
            // to 22 is open from 20:00 to 21:59 and shut at 22:00. A window whose End is not above
            // Start, such as 22 to 2, matches no hour.
            int hour = DateTime.Now.Hour;
            foreach (var t in AuditionConfig)
            {
                if (hour >= t.Start && hour < t.End)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike isAuditionTime, which checks only the flag, this also requires RoomType to be
        /// Audition.
        /// </summary>
        public bool isEightBallFinal()
        {
            return this.RoomType == PlatformCommon.RoomType.Audition && this.IsEightBallFinal;
        }

     



        /// <summary>
        /// Read must take these fields in the same order. BinaryWriter throws on a null string, so
        /// TableName, GameType, RoomName, IPAddress and Group must be non-null here.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(TableName);
            writer.Write((int)RoomType);
            writer.Write(GameType);
            writer.Write(RoomName);
            writer.Write(IPAddress);
            writer.Write(Port);
            writer.Write(TableCount);
            writer.Write(SeatCount);
            writer.Write(MinPlayerCount);
            writer.Write(MinBet);
            writer.Write(MaxBet);
            writer.Write(MinBetRate);
            writer.Write(UserCount);
            writer.Write(Group);
            writer.Write(VirtualScore);
        }

        /// <summary>
        /// Fields outside the stream, such as NameSpace, Assembly, TimeOut, FixedBet and Tax, keep
        /// the values this object already had.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            TableName = reader.ReadString();
            RoomType = (RoomType)reader.ReadInt32();
            GameType = reader.ReadString();
            RoomName = reader.ReadString();
            IPAddress = reader.ReadString();
            Port = reader.ReadInt32();
            TableCount = reader.ReadInt32();
            SeatCount = reader.ReadInt32();
            MinPlayerCount = reader.ReadInt32();
            MinBet = reader.ReadInt32();
            MaxBet = reader.ReadInt32();
            MinBetRate = reader.ReadInt32();
            UserCount = reader.ReadInt32();
            Group = reader.ReadString();
            VirtualScore = reader.ReadInt32();
        }
    }

    [Serializable]
    public class MatchInfo
    {
        /// <summary>
        /// 报名后多少时触发比赛开始，0表示立即开始
        /// </summary>
        [DataMember]
        public int AssignTrigger { get; set; }
        /// <summary>
        /// 相邻开启比赛的间隔时间
        /// </summary>
        [DataMember]
        public int AssignInterval { get; set; }
        /// <summary>
        /// 桌子比赛时全场局数
        /// </summary>
        [DataMember]
        public int MaxMatchRounds { get; set; }
        /// <summary>
        /// 单局比赛局数
        /// </summary>
        [DataMember]
        public int MaxTableRounds { get; set; }
        /// <summary>
        /// 最大逃跑局数，达到则禁止参赛
        /// </summary>
        [DataMember]
        public int MaxEscapeRounds { get; set; }
        /// <summary>
        /// 参赛玩家是否允许随机到相同IP
        /// </summary>
        [DataMember]
        public bool AllowSameIP { get; set; }
        /// <summary>
        /// 报名费类型，0:金币 1:房卡
        /// </summary>
        [DataMember]
        public int ItemType { get; set; }
        /// <summary>
        /// 报名费，需求数量
        /// </summary>
        [DataMember]
        public int NeedScore { get; set; }


        /// <summary>
        /// 该场次的描述
        /// </summary>
        [DataMember]
        public string Notice { get; set; }

    }
    [Serializable]
    [DataContract]
    public class MatchPlayerInfo
    {
        [DataMember]
        public int OrderIndex { get; set; }
        [DataMember]
        public string NickName { get; set; }
        [DataMember]
        public int Score { get; set; }
        [DataMember]
        public int CurrentCount { get; set; }
        /// <summary>
        /// Writes in the order Read expects. NickName must be non-null, since nothing here gives it
        /// a default.
        /// </summary>
        public virtual void Write(BinaryWriter writer)
        {
            writer.Write(OrderIndex);
            writer.Write(NickName);
            writer.Write(Score);
            writer.Write(CurrentCount);
        }

        public virtual void Read(BinaryReader reader)
        {
            OrderIndex = reader.ReadInt32();
            NickName = reader.ReadString();
            Score = reader.ReadInt32();
            CurrentCount = reader.ReadInt32();
        }
    }
    /// <summary>
    /// Start and End are whole hours compared with DateTime.Now.Hour in isAuditionTime, so useful
    /// values lie in 0 to 24, with End exclusive.
    /// </summary>
    public class AuditionTime
    {
        [DataMember]
        public int Start { get; set; }

        [DataMember]
        public int End { get; set; }
    }
}
