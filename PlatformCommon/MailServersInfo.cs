/*
 * Holds one mail record as a serializable data contract made only of get/set properties, with no
 * logic of its own.
 */
namespace PlatformCommon
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Mail record. The meaning of the state and readState codes is not defined in this type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MailServersInfo
    {
        #region["自增列"]
        /// <summary>
        /// Each property carries DataMember, so its name is its serialized name; renaming one
        /// changes the contract unless a Name is given.
        /// </summary>
        [DataMember] public int indexID { get; set;  }

        #endregion

        #region["玩家ID"]
        [DataMember] public long userID { get; set; }
        #endregion

        #region["标题"]
        [DataMember] public string title { get; set; }
        #endregion
        #region["日期"]
        /// <summary>
        /// A record built without setting this holds DateTime.MinValue, the default for DateTime.
        /// </summary>
        [DataMember] public DateTime dateTime { get; set; }
        #endregion
        #region["图片路径"]
        [DataMember] public string PicUrl { get; set; }
        #endregion
        #region"邮件内容"
        [DataMember] public string mailstr { get; set; }
        #endregion
        #region["附件"]
        [DataMember] public string award { get; set; }
        #endregion
        #region["是否已领取"]
        /// <summary>
        /// Kept as a plain int, so any value is accepted here.
        /// </summary>
        [DataMember] public int state { get; set; }
        #endregion
        #region["已读状态"]
        [DataMember] public int readState { get; set; }
        #endregion
        #region["按钮跳转界面"]
        [DataMember] public string btnUrl { get; set; }
        #endregion

        [DataMember]
        public string addReason { get; set; }
    }
}
