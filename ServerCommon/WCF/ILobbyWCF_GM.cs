/*
 * WCF service contract that the lobby exposes to GM tools, covering login, bans, kicks, search,
 * votes, GM events, lobby messages and a KeepLive probe. Every method is a WCF operation, so its
 * arguments and results must be serializable.
 */
using System.Collections.Generic;
using System.ServiceModel;
using PlatformCommon;

namespace ServerCommon.WCF
{
    //大厅服务注册给GM调用的函数
    [ServiceContract]
    public interface ILobbyWCF_GM
    {
        //GM玩家登陆大厅
        [OperationContract]
        UserInfo LoginGM(string username, string password);

        //封号玩家
        [OperationContract]
        void BanUserLogin(long gmUserID, long userID, int reason);

        /// <summary>
        /// Same shape as BanUserLogin: the acting GM, the target user and a bare int reason code.
        /// </summary>
        [OperationContract]
        void BanUserTalk(long gmUserID, long userID, int reason);

        //自由玩家
        [OperationContract]
        void FreeUser(long gmUserID, long userID);

        //搜索玩家
        [OperationContract]
        string Search(long userID);

        /// <summary>
        /// gmUserID defaults to 0 for C# callers that leave it out; nTokenID is sent along with
        /// userID.
        /// </summary>
        [OperationContract]
        void KickOffUser(long userID, int nTokenID, long gmUserID = 0);

        //更新投票
        [OperationContract]
        void UpdateVoteList(List<Vote> voteList);

        //统计投票
        [OperationContract]
        void CalcVote(int voteID);

        //创建投票
        [OperationContract]
        void CreateVote();

        //定时询问大厅是否存活
        [OperationContract]
        void KeepLive();

        //获取GM事件列表
        [OperationContract]
        List<GMEvent> GetGMEventList();

        //处理GM事件
        [OperationContract]
        void HandleGMEvent(long gmUserID, int gmEventID);

        //大厅消息
        [OperationContract]
        void UpdateLobbyMessageList(List<LobbyMessage> lobbyMessageList);

        //创建大厅消息
        [OperationContract]
        void CreateLobbyMessage();
    }
}
