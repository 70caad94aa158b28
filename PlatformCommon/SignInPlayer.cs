/*
 * Data shapes for daily sign-in. SignInItem describes one day's reward and state, and has its own
 * binary Write and Read in the order day, award, state. SignServer is a data-contract record of
 * one user's sign-in progress and has no binary form.
 */
namespace PlatformCommon
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Runtime.Serialization;

    #endregion

    [Serializable]
    [DataContract]
    public class SignInItem
    {
        /// <summary>
        /// 天数
        /// </summary>
        [DataMember]
        public int day { get; set; }

        /// <summary>
        /// 奖励说明
        /// </summary>
        [DataMember]
        public string award { get; set; }
        [DataMember]
        public int state { get; set; }

        #region ICULObject Members
        /// <summary>
        /// Read must take the fields in exactly this order. BinaryWriter length-prefixes the award
        /// string and rejects a null award.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(day);
            writer.Write(award);
            writer.Write(state);
        }
        /// <summary>
        /// Each call reads exactly one item, so the caller must know how many items the stream
        /// holds.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            day = reader.ReadInt32();
            award = reader.ReadString();
            state = reader.ReadInt32();
        }
        #endregion
    }

    [Serializable]
    [DataContract]
    public class SignServer
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        [DataMember]
        public long UserID { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        [DataMember]
        public DateTime Recentsing { get; set; }
        /// <summary>
        /// 奖励
        /// </summary>
        [DataMember]
        public string Award { get; set; }
        /// <summary>
        /// 是否已签到
        /// </summary>
        [DataMember]
        public int State { get; set; }
        /// <summary>
        /// 第几天
        /// </summary>
        [DataMember]
        public int ContinueDay { get; set; }
    }
}
