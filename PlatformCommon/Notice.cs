/*
 * Rolling notices and a top notice, each with data-contract attributes and also a hand-written
 * binary format. Notice.Write emits the top text, an entry count, then each CircleNotice in turn,
 * and Read consumes the same sequence. The field order in each Write must match its Read exactly.
 * Times are written with DateTime.ToBinary and the interval as raw ticks, so both come back
 * unchanged.
 */
namespace PlatformCommon
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;

    #endregion

    [Serializable]
    [DataContract]
    public class CircleNotice
    {
        #region Constructors

        /// <summary>
        /// The defaults are a greeting text, a window open from DateTime.MinValue to
        /// DateTime.MaxValue, no update yet, and a repeat interval of 60 minutes.
        /// </summary>
        public CircleNotice()
        {
            this.Notice = "星河棋牌欢迎你！";
            this.StartTime = DateTime.MinValue;
            this.EndTime = DateTime.MaxValue;
            this.LastUpdateTime = DateTime.MinValue;
            this.Interval = TimeSpan.FromMinutes(60);
        }

        #endregion

        #region Public Properties

        [DataMember]
        public string Notice { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public TimeSpan Interval { get; set; }

        /// <summary>
        /// LastUpdateTime is a plain field without DataMember, so data-contract serialization skips
        /// it, but the binary Write and Read pair carries it.
        /// </summary>
        public DateTime LastUpdateTime;

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return this.Notice;
        }

        #endregion


        #region ICULObject Members

        public virtual void Write(BinaryWriter writer)
        {
            // BinaryWriter.Write(string) rejects null, so Notice must be non-null here; the
            // constructor sets it.
            writer.Write(this.Notice);
            writer.Write(this.StartTime.ToBinary());
            writer.Write(this.EndTime.ToBinary());
            writer.Write(Interval.Ticks);
            writer.Write(this.LastUpdateTime.ToBinary());
        }

        public virtual void Read(BinaryReader reader)
        {
            this.Notice = reader.ReadString();
            this.StartTime = DateTime.FromBinary(reader.ReadInt64());
            this.EndTime = DateTime.FromBinary(reader.ReadInt64());
            Interval = TimeSpan.FromTicks(reader.ReadInt64());
            LastUpdateTime = DateTime.FromBinary(reader.ReadInt64());
        }


        #endregion
    }

    [Serializable]
    [DataContract]
    public class Notice
    {
        public Notice()
        {
            this.TopNotice = string.Empty;
            this.CircleNoticeList = new List<CircleNotice>();
        }

        [DataMember]
        public string TopNotice { get; set; }

        [DataMember]
        public List<CircleNotice> CircleNoticeList { get; set; }

        #region ICULObject Members

        public virtual void Write(BinaryWriter writer)
        {
            writer.Write(this.TopNotice);
            // The count prefix is how Read knows how many CircleNotice blocks follow.
            int count = this.CircleNoticeList.Count();
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                this.CircleNoticeList[i].Write(writer);
            }
        }

        /// <summary>
        /// Read appends to CircleNoticeList rather than replacing it, so entries already in the
        /// list stay ahead of the ones read.
        /// </summary>
        public virtual void Read(BinaryReader reader)
        {
            this.TopNotice = reader.ReadString();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Each entry starts from the default constructor and its Read then overwrites
                // every field.
                CircleNotice notice = new CircleNotice();
                notice.Read(reader);
                this.CircleNoticeList.Add(notice);
            }
        }

        #endregion
    }
}
