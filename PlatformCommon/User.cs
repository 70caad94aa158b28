/*
 * A user record built on UserInfo that adds session tokens, game configuration, bank, items,
 * wheel, welfare and task holders. A User is built empty or copied from a UserInfo, and
 * RefreshUserInfo later recopies the same profile fields onto an existing User. The binary form is
 * UserInfo's data followed by GameConfig's, so Write and Read must keep that order.
 */
namespace PlatformCommon
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using PlatformCommon.Beans;

    #endregion

    [Serializable]
    [DataContract]
    public class User : UserInfo
    {
        #region Constructors

        /// <summary>
        /// The three token ids start at -1. TimeStamp and LoginLobbyTime take the construction
        /// time, so IsTimeOut measures from creation until TimeStamp is set again. MyMailList and
        /// MyItemList are left null here and in the other constructor.
        /// </summary>
        public User()
        {
            this.TimeStamp = DateTime.Now;
            this.GameConfig = new GameConfig();
            this.TokenID = -1;
            this.LoginLobbyTime = DateTime.Now;
            this.CurrentRoomUrl = "";
            this.PortalServerTokenID = -1;
            this.RoomServerTokenID = -1;
            IsPlaying = false;
            MyBank = new UserBank();
            this.bThirdLogin = false;
            this.WheelInfo = new WheelInfo();
            this.WelfareInfo = new WelfareInfo();
            // TaskInfo is keyed by kTaskAreaIndex and starts empty.
            this.TaskInfo = new Dictionary<kTaskAreaIndex, TaskInfo>();
            MemberLevel = 0;
            VipLeftDays = 0;
        }

        /// <summary>
        /// Copies the profile fields from userInfo, so a null userInfo throws
        /// NullReferenceException. Session values are initialized as in the parameterless
        /// constructor, but VipLeftDays and IsPlaying are not assigned here.
        /// </summary>
        public User(UserInfo userInfo)
        {
            this.TimeStamp = DateTime.Now;
            this.LoginLobbyTime = DateTime.Now;
            this.GameConfig = new GameConfig();
            this.UserID = userInfo.UserID;
            this.Name = userInfo.Name;
            this.NickName = userInfo.NickName;
            this.Male = userInfo.Male;
            this.Head = userInfo.Head;
            this.Score = userInfo.Score;
            this.Reputation = userInfo.Reputation;
            this.State = userInfo.State;
            this.Role = userInfo.Role;
            MemberLevel = userInfo.MemberLevel;
            this.VScore = userInfo.VScore;
            this.VPoint = userInfo.VPoint;
            this.CurrentRoomUrl = "";
            this.TokenID = -1;
            this.PortalServerTokenID = -1;
            this.RoomServerTokenID = -1;
            MyBank = new UserBank();
            this.bThirdLogin = false;
            this.WheelInfo = new WheelInfo();
            this.WelfareInfo = new WelfareInfo();
            this.TaskInfo = new Dictionary<kTaskAreaIndex, TaskInfo>();
        }
        #endregion

        #region Public Properties

        [DataMember]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// 距离最近一次更新时间的数值和 TimeOutSpan 比较
        /// </summary>
        /// <param name="TimeOutSpan"></param>
        /// <returns></returns>
        public bool IsTimeOut( TimeSpan TimeOutSpan )
        {
            // The comparison is strict. E.g. with TimeStamp at 10:00 and the time now 10:31, a
            // 30-minute span gives true; at exactly 10:30 it gives false.
            return DateTime.Now - this.TimeStamp > TimeOutSpan;
        }

        [DataMember]
        public GameConfig GameConfig { get; set; }

        /// <summary>
        /// TokenID, PortalServerTokenID and RoomServerTokenID use -1 to mean no token yet. The
        /// session and token properties below TokenID carry no DataMember, so data-contract
        /// serialization leaves them out.
        /// </summary>
        [DataMember]
        public int TokenID { get; set; }


        /// <summary>
        /// LoginLobbyTime is set once at construction, and neither RefreshUserInfo nor Read changes
        /// it.
        /// </summary>
        [DataMember]
        public DateTime LoginLobbyTime { get; set; }

        //传输过来的时候生成
        public long PortalSessionID { get; set; }

        //传输过来的时候生成
        public long RoomSessionID { get; set; }

        //传输过来的时候生成
        public int PortalServerTokenID { get; set; }

        //传输过来的时候生成
        public int RoomServerTokenID { get; set; }
        
        /// <summary> 1:对方者拒绝被邀请 </summary>
        public int relation { get; set; }
        /// <summary> 验证Key </summary>
        public string VerifyKey { get; set; }

        /// <summary> 当前房间URL，用于玩家在大厅时看到自己备注玩家当前在玩的游戏</summary>
        public string CurrentRoomUrl { get; set; }

        /// <summary>
        /// 我的邮件列表
        /// </summary>
        public List<MailItem> MyMailList { get; set; }

        /// <summary> 我的装备列表 </summary>
        [DataMember]
        public List<ItemInfo> MyItemList { get; set; }

        /// <summary>
        /// 游戏登录方式(是否第三方登陆 0为非第三方)
        /// </summary>
        public bool bThirdLogin { get; set; }

        /// <summary> 银行存积 </summary>
        [DataMember]
        public UserBank MyBank { get; set; }        

        /// <summary>
        /// 玩家是否正在游戏
        /// </summary>
        public bool IsPlaying { get; set; }
        #endregion

        #region ICULObject Members

        /// <summary>
        /// GameConfig's block follows UserInfo's fields. Bank, items, tokens and the other session
        /// values are not written to the binary stream.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            this.GameConfig.Write(writer);
        }

        /// <summary>
        /// Copies the same twelve profile fields as the UserInfo constructor and leaves tokens,
        /// bank, tasks and timestamps as they are.
        /// </summary>
        public void RefreshUserInfo(UserInfo _info)
        {
            this.UserID = _info.UserID;
            this.Name = _info.Name;
            this.NickName = _info.NickName;
            this.Male = _info.Male;
            this.Head = _info.Head;
            this.Score = _info.Score;
            this.Reputation = _info.Reputation;
            this.State = _info.State;
            this.Role = _info.Role;
            MemberLevel = _info.MemberLevel;
            this.VScore = _info.VScore;
            this.VPoint = _info.VPoint;
        }

        /// <summary>
        /// Reads into the existing GameConfig, so GameConfig must already be non-null; both
        /// constructors create one.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            base.Read(reader);
            this.GameConfig.Read(reader);
        }
        #endregion
    }
}
