/*
 * Describes one scrolling notice: its content, first play time, repeat interval and count. It
 * carries its own binary form, where Write puts ID, Content, StartTime, IntervalTime, Times,
 * IsDeleted and LinkUrl on the stream and Read takes them back in exactly that order. CurNumber,
 * CurStartTime and platform stay out of that stream, so after Read they keep whatever this object
 * already held.
 */
using System;
using PlatformCommon;
using System.IO;
using System.Runtime.Serialization;
namespace PlatformCommon.Beans
{
    [Serializable]
    [DataContract]
    public class Marquee
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Content { get; set; }
        /// <summary>
        /// 播放时间
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        #region 播放时间叠加
        /// <summary>
        /// 播放时间
        /// StartTime + CurNumber * IntervalTime
        /// </summary>
        public int CurNumber { get; set; }

        /// <summary>
        /// Has no DataMember and is not in the binary stream either, so it only lives in the
        /// process that sets it.
        /// </summary>
        public DateTime CurStartTime { get; set; }
        #endregion

        /// <summary>
        /// 播放间隔 秒
        /// </summary>
        [DataMember]
        public int IntervalTime { get; set; }
        /// <summary>
        /// 播放次数 -1为永久
        /// </summary>
        [DataMember]
        public int Times { get; set; }

        /// <summary>
        /// 是否已经删除
        /// </summary>
        [DataMember]
        public int IsDeleted { get; set; }

        /// <summary>
        /// 超链接
        /// </summary>
        [DataMember]
        public string LinkUrl { get; set; }

        /// <summary>
        /// 1 棋牌游戏 2休闲游戏 3大厅界面
        /// </summary>
        [DataMember]
        public int platform { get; set; }

        #region IData Members

        public virtual void Write(System.IO.BinaryWriter writer)
        {
            writer.Write(ID);
            // A null string is written as an empty one because BinaryWriter cannot write null, so
            // a round trip turns a null Content or LinkUrl into "".
            if (Content == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(Content);
            }

            // ToBinary packs the ticks and the DateTime.Kind into one long, which FromBinary in
            // Read turns back into a DateTime.
            writer.Write(StartTime.ToBinary());
            writer.Write(IntervalTime);
            writer.Write(Times);
            writer.Write(IsDeleted);

            if (LinkUrl == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(LinkUrl);
            }


        }

        public virtual void Read(System.IO.BinaryReader reader)
        {
            ID = reader.ReadInt32();
            Content = reader.ReadString();
            StartTime = DateTime.FromBinary(reader.ReadInt64());
            IntervalTime = reader.ReadInt32();
            Times = reader.ReadInt32();
            IsDeleted = reader.ReadInt32();
            LinkUrl = reader.ReadString();
        }

        #endregion
    }
}
