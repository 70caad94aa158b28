/*
 * Shared platform definitions: two WCF service contracts (lobby portal and file transfer), enums
 * for game, player, login, room, table, user, role, mail, match, seat and login-type states, a few
 * callback delegates, and the IActivity interface. The WCF contracts fix what callers send and
 * receive, so changing a signature or Action string changes the wire contract for every party.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace PlatformCommon
{
    /// <summary>
    /// Lobby portal operations: login and logout against a token id, keep-alive, room list, voting,
    /// lobby messages and three user score adjustments.
    /// </summary>
    [ServiceContract]
    public interface ILobbyWCF_Portal
    {
        [OperationContract]
        LoginReturnInfo Login(UserInfo userInfo, int nTokenID, string strAddress);

        [OperationContract]
        void Logout(long userID, int nTokenID);

        [OperationContract]
        void KeepLive(long userID);

        [OperationContract]
        List<RoomInfo> GetRoomList();

        [OperationContract]
        void Hello();

        // 新增投票功能
        [OperationContract(IsOneWay = false)]
        Vote AddVoteRecord(long userID, int voteID, int choice, int voteunits, string rank);

        /// <summary>
        /// 获取rank=0的投票列表
        /// </summary>
        /// <param name="update">是否更新，第一次获取为false 然后为true</param>
        /// <returns>投票列表</returns>
        [OperationContract(IsOneWay = false)]
        List<Vote> GetVoteList(bool update);

        [OperationContract]
        List<LobbyMessage> GetLobbyMessageList(bool update);

        [OperationContract]
        void ChangeUserScore(long userid, int scorechanged);

        [OperationContract]
        void ChangeUserVScore(long userid, int Vscorechanged);

        [OperationContract]
        void ChangeUserVPoint(long userid, int VPointchanged);
    }

    /// <summary>
    /// The explicit Action strings set the SOAP action names, so callers must use "UploadFile",
    /// "SaveReplay" and "Hello"; TransferFile in particular is exposed as UploadFile, not under its
    /// method name.
    /// </summary>
    [ServiceContract]
    public interface IFileTransferWCF
    {
        [OperationContract(Action = "UploadFile")]
        void TransferFile(FileTransferMessage request);

        [OperationContract(Action = "SaveReplay")]
        void SaveReplay(String fileName, byte[] data);

        [OperationContract(Action = "Hello")]
        void Hello(string from);
    }

    /// <summary>
    /// None = 0 is what default(GameResult) yields, so an unassigned result reads as None rather
    /// than as any outcome.
    /// </summary>
    public enum GameResult
    {
        None = 0,
        Draw = 1,
        Win = 2,
        Lose = 3,
        Escape = 4
    }

    /// <summary>
    /// Connecting = 0 is the default value of a new state field.
    /// </summary>
    public enum GamePlayerState
    {
        Connecting = 0,
        Idle = 1,
        Ready = 2,
        CancelReady = 3,
        Playing = 4,
        Watching = 5,
        LeaveTableIfReady = 6,
        Disconnect = 7,
        StandUp = 8
    }

    public enum IPLimitType
    {
        NoLimit = 0,
        NoSameIP = 1,
        NoSimilarIP = 2
    }

    /// <summary>
    /// Callback signatures keyed by session id, table id and user id.
    /// </summary>
    public delegate bool OnPlayerIsOnline(Int64 sessionid);
    public delegate void OnPlayerStateChangedEvent(Int32 tableID, Int64 userid);
    public delegate void OnTableGameOverEvent(Int32 tableID);
    public delegate void OnTableStateChangedEvent(Int32 tableID, TableState enState);

    /// <summary>
    /// No explicit values: Success is 0 and each later member is one more, so inserting a member in
    /// the middle renumbers every member after it wherever the numeric value is stored or sent.
    /// </summary>
    public enum LoginResult
    {
        Success,
        InfoError,
        Loggedin,
        BannLogin,
        PlayerFull,
        NonMemberFull,
        Resume,
        VersionError,
        Timeout,
        InRoom,
        Unknown,
        RepeatLogin
    }

    public enum PlayerType
    {
        Me = 0,
        Friend = 1,
        Black = 2,
        Normal = 3
    }

    /// <summary>
    /// Values are implicit, Normal = 0 through Audition = 5, so member order decides the numbers.
    /// </summary>
    public enum RoomType
    {
        Normal, // 普通房
        Match, // 高手房
        Live, // 新手房
        Friend,// 约战房
        Closed,// 封闭房
        Audition// 海选赛
    }

    /// <summary>
    /// Implicit values from Empty = 0, so a default TableState is Empty.
    /// </summary>
    public enum TableState
    {
        Empty,
        Setting,
        Waiting,
        Ready,
        Playing
    }

    public enum UserState
    {
        Active,
        BanLogin,
        BanTalk
    }

    /// <summary>
    /// No member is 0, so default(RoleDef) is not a named role.
    /// </summary>
    public enum RoleDef
    {
        Role_SUPERGM = 1,
        Role_ADMIN = 2,
    }

    /// <summary>
    /// 邮件状态
    /// </summary>
    public enum MailReceiveState
    {
        /// <summary>
        /// 没有任何客户端操作
        /// </summary>
        eMailReceiveState_None = 0,
        /// <summary>
        /// 查看了邮件内容
        /// </summary>
        eMailReceiveState_Read = 1,
        /// <summary>
        /// 领取了邮件附件
        /// </summary>
        eMailReceiveState_Get = 2,
        /// <summary>
        /// 删除了邮件
        /// </summary>
        eMailReceiveState_Delete = 3,
        /// <summary>
        /// 领取了附件并且删除邮件
        /// </summary>
        eMailReceiveState_GetAndDelete = 4,
        /// <summary>
        /// 删除了所有未领取附件的邮件
        /// </summary>
        eMailReceiveState_DeleteAll = 5
    }

    /// <summary>
    /// Vote-related calls: sending a vote with choice, units and rank, getting the current user,
    /// requesting vote records by a time string, and reading the server clock.
    /// </summary>
    public interface IActivity
    {
        void SendVote(Vote vote, int choice, int voteunits, string rank);

        User GetUserInfo();

        void RequestVoteRecordList(string votetime);

        DateTime GetServerTime();
    }

    public delegate void WindowsViewCallBack();
    public delegate void hourMatchCallBack();

    /// <summary>
    /// none = 0 is the default, so an unset match level reads as none.
    /// </summary>
    public enum kMatch
    {
        none=0,
        primary = 1,
        mid = 2,
        high = 3
    }
    public enum ESeatStatus
    {
        SEAT_EMPTY = 0,
        SEAT_NORMAL = 1,
        SEAT_LOCKED = 2
    }
    /// <summary>
    /// Members start at 1, so default(enLoginType), which is 0, is not a named login type.
    /// </summary>
    public enum enLoginType
    {
        /// <summary>
        /// 普通登录
        /// </summary>
        enLoginType_Normal=1,
        /// <summary>
        /// QQ登陆
        /// </summary>
        enLoginType_QQ=2,
        /// <summary>
        /// 微信登陆
        /// </summary>
        enLoginType_WeiXin=3
    }
}
