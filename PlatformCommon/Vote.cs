/*
 * Holds the records for a betting-style vote: the vote definition with its options, pool and
 * state, one user's entry, a winner line, a score-change notice and a password-change counter.
 * Every class pairs a Write method with a Read method that must take the same fields in the same
 * order through BinaryWriter and BinaryReader, because the binary form has no field names or tags.
 * Vote nests the others: it writes its VoteUnits and Winners lists with a count prefix and hands
 * each winner to VoteWinner.Write. The Description and Category attributes only label properties
 * for tools that display them and play no part in the binary layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;
using System.ComponentModel;

namespace PlatformCommon
{
    [Serializable]
    [DataContract]
    public class Vote
    {
        /// <summary>
        /// A new vote has no choice and no result yet, marked -1. The two time points default to
        /// these strings.
        /// </summary>
        public Vote()
        {
            // Write reads Count from both lists and Read calls Add on them, so neither list may be
            // null. A Vote made through this constructor always has both.
            VoteUnits = new List<int>();
            Winners = new List<VoteWinner>();
            MyChoice = -1;
            Result = -1;
            Time1 = "18:00:00";
            Time2 = "18:15:00";
        }

        [Description("竞猜ID, 请不要修改它。")]
        [Category("无需配置")]
        [DataMember]
        public int VoteID
        {
            get;
            set;
        }
        [Description("竞猜活动的名称。")]
        [Category("需要配置")]
        [DataMember]
        public string Name
        {
            get;
            set;
        }
        [Description("竞猜活动的类型，例如：弈棋耍大牌的竞猜，请填写\"ShanghaiDDZ\"")]
        [Category("需要配置")]
        [DataMember]
        public string Type
        {
            get;
            set;
        }
        [Description("竞猜活动的各个选项，请用逗号分隔各个选项，用空格分隔每个选项的属性。")]
        [Category("需要配置")]
        [DataMember]
        public string Choices
        {
            get;
            set;
        }
        /// <summary>
        /// Result is a zero-based index into Choices, so 0 means the first option.
        /// </summary>
        [Description("竞猜活动的结果，0代表选项1, 1代表选项2。结算前必须要有结果。")]
        [Category("需要配置")]
        [DataMember]
        public int Result
        {
            get;
            set;
        }
        /// <summary>
        /// Commas separate places and spaces separate ties. In "2,3,1 0" the last place holds
        /// options 1 and 0 together.
        /// </summary>
        [Description("活动的结果排名：“，”分隔名次“ ”分隔并列排名，例如：2,3,1 0, 1 0代表 1号选手和2号选手并列第3。")]
        [Category("需要配置")]
        [DataMember]
        public string Rank
        {
            get;
            set;
        }
        [Description("竞猜活动的奖池")]
        [Category("无需配置")]
        [DataMember]
        public long BetPool
        {
            get;
            set;
        }
        [Description("竞猜活动的投票单位")]
        [Category("需要配置")]
        [DataMember]
        public int Bet
        {
            get;
            set;
        }
        [Description("投票上线")]
        [Category("需要配置")]
        [DataMember]
        public int Max
        {
            get;
            set;
        }
        [Description("时间节点控制1，默认为18:00:00")]
        [Category("需要配置")]
        [DataMember]
        public string Time1
        {
            get;
            set;
        }
        [Description("时间节点控制2，默认为18:15:00")]
        [Category("需要配置")]
        [DataMember]
        public string Time2
        {
            get;
            set;
        }
        [Description("竞猜活动的税收，例如10%就填\"10\"")]
        [Category("需要配置")]
        [DataMember]
        public int Tax
        {
            get;
            set;
        }
        [Description("竞猜活动的人数，暂时没用到")]
        [Category("无需配置")]
        [DataMember]
        public int Players
        {
            get;
            set;
        }
        [Description("竞猜的状态。0：未开始；1：可以投票；2：投票截止；3：竞猜结果；4：活动结束")]
        [Category("需要配置")]
        [DataMember]
        public int State
        {
            get;
            set;
        }
        [Description("总之请不要修改它。")]
        [Category("无需配置")]
        [DataMember]
        public int MyChoice
        {
            get;
            set;
        }
        [Description("竞猜的活动链接")]
        [Category("需要配置")]
        [DataMember]
        public string Link
        {
            get;
            set;
        }
        [Description("竞猜的获胜提示。")]
        [Category("需要配置")]
        [DataMember]
        public int ReasonID
        {
            get;
            set;
        }
        [Description("选手分配率, 请不要修改它。")]
        [Category("无需配置")]
        [DataMember]
        public List<int> VoteUnits
        {
            get;
            set;
        }
        [Description("获奖者, 请不要修改它。")]
        [Category("无需配置")]
        [DataMember]
        public List<VoteWinner> Winners
        {
            get;
            set;
        }
        /// <summary>
        /// A State outside 0 to 4 gives an empty state label after the dash.
        /// </summary>
        public override string ToString()
        {
            string stateInfo = string.Empty;
            // The state number picks the label, so a Vote named "A" with State 2 prints "A -
            // 投票截止".
            switch (this.State)
            {
                case 0: stateInfo = "未开始"; break;
                case 1: stateInfo = "投票中"; break;
                case 2: stateInfo = "投票截止"; break;
                case 3: stateInfo = "竞猜结果"; break;
                case 4: stateInfo = "活动结束"; break;
            }
            return string.Format("{0} - {1}", Name, stateInfo);
        }

        public void Write(BinaryWriter writer)
        {
            // VoteID goes first as a 32-bit int, so Read must begin with ReadInt32.
            writer.Write(VoteID);
            // Null strings go out as empty strings, so a round trip turns null into "".
            if (Name == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(Name);
            }
            if (Type == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(Type);
            }
            if (Choices == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(Choices);
            }
            // Result is written as a plain int between the strings, so -1 survives a round trip to
            // mean that no result has been set.
            writer.Write(Result);
            if (Rank == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(Rank);
            }
            // BetPool is a long and the only 64-bit value in the layout. Read takes it with
            // ReadInt64 at exactly this position.
            writer.Write(BetPool);
            // The write order here is Bet, Tax, State, Max, which differs from the order the
            // properties are declared in. Read follows this write order, so any change must be
            // made in both methods.
            writer.Write(Bet);
            writer.Write(Tax);
            writer.Write(State);
            writer.Write(Max);
            // Time1 and Time2 get no null-to-empty substitution like the strings above, and
            // BinaryWriter throws on a null string. They rely on the constructor defaults or on
            // values set later not being null.
            writer.Write(Time1);
            writer.Write(Time2);
            // MyChoice travels as an int, so the -1 set by the constructor for "no choice" comes
            // back as -1.
            writer.Write(MyChoice);
            if (Link == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(Link);
            }
            // Each list is written as a 32-bit count followed by that many items. Read depends on
            // this prefix.
            writer.Write(VoteUnits.Count);
            // For VoteUnits [5, 3] the stream gets the count 2 and then 5 and 3, which is three
            // 32-bit ints. An empty list writes only the count 0.
            foreach (int unit in VoteUnits)
            {
                writer.Write(unit);
            }
            writer.Write(Winners.Count);
            foreach (VoteWinner winner in Winners)
            {
                // Each winner writes its eight fields inline with no separator or length. The
                // reader can find the next winner only if VoteWinner.Read consumes exactly what
                // VoteWinner.Write produced.
                winner.Write(writer);
            }
        }
        /// <summary>
        /// The field order must match Write exactly.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            VoteID = reader.ReadInt32();
            Name = reader.ReadString();
            Type = reader.ReadString();
            Choices = reader.ReadString();
            Result = reader.ReadInt32();
            Rank = reader.ReadString();
            BetPool = reader.ReadInt64();
            Bet = reader.ReadInt32();
            Tax = reader.ReadInt32();
            State = reader.ReadInt32();
            Max = reader.ReadInt32();
            Time1 = reader.ReadString();
            Time2 = reader.ReadString();
            MyChoice = reader.ReadInt32();
            Link = reader.ReadString();
            // Items are appended to the existing lists rather than replacing them, so reading into
            // a used Vote keeps its old entries.
            Int32 unitCount = reader.ReadInt32();
            // A count of zero or less skips the loop and adds nothing to the list.
            for (int i = 0; i < unitCount; i++)
            {
                VoteUnits.Add(reader.ReadInt32());
            }
            Int32 winnerCount = reader.ReadInt32();
            for (int i = 0; i < winnerCount; i++)
            {
                // A fresh VoteWinner is made for each entry, and its constructor fills the string
                // fields. Its vote property is left null because the binary form does not carry
                // the link back to the Vote.
                VoteWinner winner = new VoteWinner();
                winner.Read(reader);
                Winners.Add(winner);
            }
        }
    }

    /// <summary>
    /// Records one user's entry in a vote. The record links a UserID and a VoteID to the chosen
    /// option index and to a single integer VoteUnits amount, unlike the per-option list of the
    /// same name on Vote.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VoteRecord
    {
        [DataMember]
        public int ID
        {
            get;
            set;
        }
        [DataMember]
        public long UserID
        {
            get;
            set;
        }
        [DataMember]
        public int VoteID
        {
            get;
            set;
        }
        [DataMember]
        public int Choice
        {
            get;
            set;
        }
        [DataMember]
        public int VoteUnits
        {
            get;
            set;
        }
        [DataMember]
        public string Rank
        {
            get;
            set;
        }

        /// <summary>
        /// Rank is written as a length-prefixed string (empty when it was never set), and Read
        /// expects the same field order.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(ID);
            writer.Write(UserID);
            writer.Write(VoteID);
            writer.Write(Choice);
            // VoteUnits is a single int here and goes out through the 32-bit overload, so Read
            // uses ReadInt32 at this position.
            writer.Write(VoteUnits);
            writer.Write(Rank ?? string.Empty);
        }
        public void Read(BinaryReader reader)
        {
            ID = reader.ReadInt32();
            // UserID is a long on both sides, so it takes eight bytes and is read with ReadInt64
            // to stay aligned with the fields that follow.
            UserID = reader.ReadInt64();
            VoteID = reader.ReadInt32();
            Choice = reader.ReadInt32();
            VoteUnits = reader.ReadInt32();
            Rank = reader.ReadString();
        }
    }

    /// <summary>
    /// Pairs a score delta with the text that explains it. A null Reason is written as an empty
    /// string, so after a round trip Reason is "" rather than null.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScoreChangeNotice
    {
        [DataMember]
        public int ScoreChanged
        {
            get;
            set;
        }

        [DataMember]
        public string Reason
        {
            get;
            set;
        }

        public void Write(BinaryWriter writer)
        {
            // ScoreChanged is a signed int, so a deduction round-trips as a negative number.
            writer.Write(ScoreChanged);
            writer.Write(Reason ?? string.Empty);
        }
        public void Read(BinaryReader reader)
        {
            ScoreChanged = reader.ReadInt32();
            Reason = reader.ReadString();
        }
    }

    /// <summary>
    /// String fields start as empty strings so Write can emit them before anything is assigned.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VoteWinner
    {
        public VoteWinner()
        {
            Choices = string.Empty;
            ResultRank = string.Empty;
            NickName = string.Empty;
            VoteRank = string.Empty;
        }

        [DataMember]
        public string Choices
        {
            get;
            set;
        }
        [DataMember]
        public string ResultRank
        {
            get;
            set;
        }
        [DataMember]
        public int Result
        {
            get;
            set;
        }
        /// <summary>
        /// The linked vote is not written or read in the binary form.
        /// </summary>
        [DataMember]
        public Vote vote
        {
            get;
            set;
        }
        [DataMember]
        public string NickName
        {
            get;
            set;
        }
        [DataMember]
        public int VoteUnits
        {
            get;
            set;
        }
        [DataMember]
        public int Choice
        {
            get;
            set;
        }
        [DataMember]
        public string VoteRank
        {
            get;
            set;
        }
        [DataMember]
        public int AllotRate
        {
            get;
            set;
        }

        public void Write(BinaryWriter writer)
        {
            // Write does not replace null with an empty string. If any of the four string
            // properties is set to null after construction, BinaryWriter throws when it reaches
            // that field.
            writer.Write(Choices);
            writer.Write(ResultRank);
            // Result sits between the two rank strings and the nickname. Read takes it at the same
            // point with ReadInt32.
            writer.Write(Result);
            writer.Write(NickName);
            writer.Write(VoteUnits);
            writer.Write(Choice);
            writer.Write(VoteRank);
            // AllotRate is the last field written. Vote.Read depends on it being the last one
            // VoteWinner.Read consumes before the next winner or the end of the list.
            writer.Write(AllotRate);
        }
        public void Read(BinaryReader reader)
        {
            Choices = reader.ReadString();
            ResultRank = reader.ReadString();
            Result = reader.ReadInt32();
            NickName = reader.ReadString();
            VoteUnits = reader.ReadInt32();
            Choice = reader.ReadInt32();
            VoteRank = reader.ReadString();
            AllotRate = reader.ReadInt32();
        }
    }
    [Serializable]
    [DataContract]
    public class UserStateInfo
    {
        /// <summary>
        /// 改密码计数
        /// </summary>
        [DataMember]
        public uint ChangePwdCount { get; set; }
        /// <summary>
        /// ChangePwdCount is a uint and goes out through the unsigned overload as four bytes. Read
        /// takes it back with ReadUInt32 so that values above Int32.MaxValue keep their meaning.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(ChangePwdCount);
        }
        public void Read(BinaryReader reader)
        {
            ChangePwdCount = reader.ReadUInt32();
        }
    }
}
