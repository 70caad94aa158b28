/*
 * Declares the contracts around a table's game. IGameServer is what the room host calls on the
 * game for data, lifecycle and player events. IGameServerEvent is what the game calls back on the
 * host to send bytes by session ID, report statistics and post messages, and ILiveRoomEvent
 * carries live-room notifications. ILobbyWCF_Room and IRoomWCF are WCF service contracts for calls
 * from the room server to the lobby and from the lobby to a room. DReceiveRoomData has the same
 * signature as OnReceiveRoomData, so that method can be bound to it.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using PlatformCommon;

namespace ServerCommon
{
    //房间收到来自用户的数据通知的代理方法
    public delegate void DReceiveRoomData(int tokenID, byte[] data);
   
    //游戏服务器接口
    public interface IGameServer
    {
        #region 需要在构造函数中做的动作 
        //属性注入
        void SetIGameServerEvent(IGameServerEvent gameServerEvent);
        #endregion


        //房间内数据通知的接口
        void OnReceiveRoomData(int tokenID, byte[] data);

        #region 需要在游戏控制器自己中实现的方法

        //游戏开始
        void StartGame();
        //加载游戏桌子
        void OnUpdateTable();

        //玩家掉线了
        void OnPlayerDisConnect(GamePlayer player);
        //玩家掉线重连了
        void OnPlayerResume(GamePlayer player);
        //玩家观察桌子
        void OnPlayerWatch(GamePlayer player);
        //旁观玩家退出桌子
        void OnPlayerDisWatch(GamePlayer player);
        //玩家逃跑
        void OnPlayerEscape(GamePlayer player, bool isInitiative = false);
        //玩家退出了桌子,非逃跑
        void OnPlayerLeave(GamePlayer player, int seatID);
        //玩家加入该桌子
        void OnPlayerJoin(GamePlayer player);
        //玩家准备好了
        void OnPlayerReady(GamePlayer player);
        //是否需要游戏设置
        bool HasGameSetting();
        /// <summary>
        /// In both base classes this is an empty hook, and HasGameSetting returns false.
        /// </summary>
        void SendGameSetting(GamePlayer player);
        /// <summary>
        /// Both base classes return true, so every player may ready unless a game overrides this.
        /// </summary>
        bool CanPlayerReady(GamePlayer player);
        /// <summary>
        /// Both base classes return DateTime.Now.
        /// </summary>
        DateTime GetRoundTime();
        #endregion


        //桌子信息
        Table Table { get; set; }

        //房间信息
        RoomInfo RoomInfo { get; set; }

        //局数
        int Rounds { get; set; }

        //游戏是否暂停
        bool Paused { get; set; }
        /// <summary>
        /// Paused is a plain property; in AGameServer both of these hooks are empty and leave it
        /// unchanged.
        /// </summary>
        void OnPause();
        void OnContinue();

        /// <summary>
        /// Abstract in both base classes, so every concrete game must implement it.
        /// </summary>
        void OnStop();
    }

    //游戏服务器对服务器发出的接口
    public interface IGameServerEvent
    {
        /// <summary>
        /// 发给玩家或者旁观的接口
        /// </summary>
        /// <param name="sessionid"></param>
        /// <param name="data"></param>
        void SendDataBySessionID(long sessionid, byte[] data);


        //游戏结束
        void GameOver(Table table, GameStatistic[] gameStatistic, byte[] replayData = null, bool gameOver = true);
        //游戏中途玩家状态变更了
        void ChangeGameStatistic(Table table, GameStatistic gameStatistic, int taxCount = 0);

        //弹出游戏消息（给自己）
        void SendGameMessage(int tokenID, int tableID, string content);
        void SendGameMessage(int tableID, string content);


        void SaveGameData(string file, object obj);

        /// <summary>
        /// minRate defaults to 0 when a caller leaves it out.
        /// </summary>
        void OnGameSettingOK(Table table, GamePlayer player, int minRate = 0);

        //游戏中所有玩家弃牌逃跑了 
        void DieInGame(GamePlayer player);

        //玩家取消准备
        void PlayerCancelReady(GamePlayer player);

        void SendGameMessageToRoom(int tokenID, string content);
        void SendGameMessageToRoom(string content);
    }

    //直播房间给直播服务端的接口
    public interface ILiveRoomEvent
    {
        /// <summary>
        /// The state arrives typed as object, so the implementer must cast it.
        /// </summary>
        void OnGameServerStateChanged(object paused);
        void OnGameStart();

        void OnSyncLiveConifg(string file, byte[] data, bool update);
        byte[] OnGetLiveConfig();


        /// <summary>
        /// The player is passed as object, and the receiver casts it back.
        /// </summary>
        void OnPlayerJoin(object gamePlayer);
        void OnPlayerLeave(object gamePlayer);
    }

    //收离大厅的通知接口          
    [ServiceContract]
    public interface ILobbyWCF_Room
    {
        //房间服务器通知大厅服务器对自己进行服务注册
        [OperationContract]
        void RegisterRoom(RoomInfo roomInfo);

        //房间服务器通知大厅服务器对自己取消服务注册
        [OperationContract]
        void UnRegisterRoom(string roomUri);

        //房间服务器更改了房间信息
        [OperationContract]
        void UpdateRoomInfo(RoomInfo roomInfo);

        //获取玩家信息
        [OperationContract]
        User GetLobbyUser(long userid);

        //更新玩家积分
        [OperationContract]
         void ChangeUserScore(long userid, int scorechanged);

        //更新玩家积分
        [OperationContract]
        void ChangeUserVScore(long userid, int Vscorechanged);

        [OperationContract]
        void UpdateUserVPoint(long userid, int VPointchanged);


        //玩家登陆到房间
        [OperationContract]
        string OnPlayerLoginRoom(string roomUri, long userid);

        //玩家从房间退出
        [OperationContract]
        void OnPlayerLogoutRoom(string roomUri, long userid);
        
        //玩家掉线了
        [OperationContract]
        void OnPlayerDisConnect(string roomUri, long userid);

        //玩家掉线重连了
        [OperationContract]
        void OnPlayerResume(long userid);

        //通知管理员：有玩家请求
        [OperationContract]
        void OnCallGM(GMEvent gmEvent);

        //发送全服公告
        [OperationContract]
        void OnSendWorldMessage(string content);
    }

    //大厅服务注册给房间调用的函数(其余注册函数参见UII)
    [ServiceContract]
    public interface IRoomWCF
    {
        //房间服务器注册完成了
        [OperationContract]
        void OnRegesterOK();

        /// <summary>
        /// These arguments and results cross the WCF boundary, so their types must be serializable
        /// by WCF.
        /// </summary>
        [OperationContract]
        List<TableInfo> GetTableList();
        [OperationContract]
        List<UserInfo> GetPlayerList();

        /// <summary>
        /// DismissTable, DismissAllTable, Close and KickPlayer take the acting GM's ID; the ban,
        /// score and notice calls do not.
        /// </summary>
        [OperationContract]
        void DismissTable(long gmUserID, int tableID);

        [OperationContract]
        void DismissAllTable(long gmUserID);

        [OperationContract]
        void Close(long gmUserID);

        [OperationContract]
        void UpdateAssignPeriod(List<TimePeriod> assignPeriod);
        [OperationContract]
        List<TimePeriod> GetAssignPeriod();

        /// <summary>
        /// kickoutroom and showtip are separate flags sent along with the kick.
        /// </summary>
        [OperationContract]
        void KickPlayer(long gmUserID, long userID, bool kickoutroom, bool showtip);

        [OperationContract]
        UserInfo SearchUser(long userID);

        [OperationContract]
        List<long> TablePlayers(int tableID);

        [OperationContract]
        void BanUserLogin(long userID, int reason);
        [OperationContract]
        void BanUserTalk(long userID, int reason);

        [OperationContract]
        void ChangeScore(long userID, int score, int reason);

        [OperationContract]
        void SendTempNotice(string content);
        [OperationContract]
        void SendTopNotice(string content);
        [OperationContract]
        void SendCircleNotice(List<CircleNotice> circleNoticeList);

        [OperationContract]
        Notice GetNotice();

        //定时询问房间是否存活
        [OperationContract]
        void KeepLive();
    }
}
