/*
 * Base class for one table's game logic. The host injects Table, RoomInfo and an IGameServerEvent.
 * Incoming room bytes go to the subclass's protocol server, and the send helpers turn a target set
 * into SendDataBySessionID calls: one player, the seated players, players plus spectators, or GM
 * spectators only. Every send helper returns quietly while no IGameServerEvent is set, and each
 * walk over a player's spectators holds that collection's lock. Log and PlayerList read Table and
 * RoomInfo, so both must be set before either runs. Most lifecycle hooks are empty virtuals or
 * abstract members that the concrete game fills in.
 */
using System;
using SocketCommon;
using PlatformCommon;
using log4net;

namespace ServerCommon
{
    //游戏服务器
    public abstract class AGameServer : IGameServer
    {
        /// <summary>
        /// Set by SetIGameServerEvent; while it is null every send helper returns without sending
        /// anything.
        /// </summary>
        protected IGameServerEvent mGameServerEvent = null;//属性注入

        #region 抽象方法,置于 Game 文件夹下的具体类中

        /// <summary>
        /// OnReceiveRoomData asks for this handler again on every call and passes it the raw bytes.
        /// </summary>
        protected abstract  IProtocolServer GetProtocolServer();

        //开始游戏
        public abstract void StartGame();
        public abstract void OnPlayerDisConnect(GamePlayer player);
        public abstract void OnPlayerResume(GamePlayer player);
        public abstract void OnPlayerWatch(GamePlayer player);
        public abstract void OnPlayerEscape(GamePlayer player, bool isInitiative = false);
        public abstract void OnStop();
        #endregion


        #region 虚方法
        public virtual void SetIGameServerEvent(IGameServerEvent gameServerEvent)
        {
            mGameServerEvent = gameServerEvent;
        }
     

        //房间内数据通知的接口
        public virtual void OnReceiveRoomData(int tokenID, byte[] data)
        {
            // Exceptions are logged through Log and swallowed, so a failing packet does not reach
            // the room caller; Log itself needs Table and RoomInfo to be set.
            try
            {
                GetProtocolServer().OnReceive(tokenID, data);
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
            }
        }    

        #endregion

        //属性注入
        //桌子信息
        public Table Table { get; set; }

        //房间信息
        public RoomInfo RoomInfo { get; set; }

        //玩家列表的捷径
        protected GamePlayer[] PlayerList
        {
            get
            {
                // Throws NullReferenceException if Table has not been set.
                return Table.PlayerList;
            }
        }


        #region 日志
        ILog _Log = null;
        public void Log(string message)
        {
            if(_Log==null)
            {
                // TableID is shown 1-based: RoomName "Hall" with TableID 0 gives the repository
                // name "Hall\Table[1]".
                string repositoryName = string.Format("{0}\\Table[{1}]", RoomInfo.RoomName, Table.TableID + 1);
                _Log = LogHelper.GetLogger(repositoryName);
            }
            _Log.Info(message);
       
        }
        #endregion


        #region 发送数据的方法

        //一般使用这个方法发送数据 sessionid是用户在房间内的唯一值，不是户ID
        protected void SendDataBySessionID(long sessionid, byte[] data)
        {
            if(mGameServerEvent==null)
            {
                return;
            }
            mGameServerEvent.SendDataBySessionID(sessionid, data);
        }


        /// <summary>
        /// Sends to the player, then to every non-null spectator, GMs included; a null player sends
        /// nothing at all.
        /// </summary>
        public void SendData(GamePlayer player, byte[] data)
        {
            if(mGameServerEvent==null)
            {
                return;
            }

            if(player==null)
            {
                return;
            }
            mGameServerEvent.SendDataBySessionID(player.RoomSessionID, data);

            // The spectator collection stays locked during the loop, so code that locks it
            // elsewhere cannot change it mid-iteration.
            lock (player.Spectators)
            {
                foreach (var s in player.Spectators)
                {
                    if (s == null)
                    {
                        continue;
                    }
                    mGameServerEvent.SendDataBySessionID(s.RoomSessionID, data);

                }
            }
        }

        //发送数据到 参战玩家 及其 参战玩家的旁观玩家（非管理员）
        public void SendDataToNormalPlayers(GamePlayer player, byte[] data)
        {
            if(mGameServerEvent==null)
            {
                return;
            }
            if(player==null)
            {
                return;
            }

            mGameServerEvent.SendDataBySessionID(player.RoomSessionID, data);//发送给玩家本人

            lock (player.Spectators)
            {
                foreach (var s in player.Spectators)
                {
                    if (s == null)
                    {
                        continue;
                    }

                    // GM spectators are skipped; this is the only difference from SendData.
                    if(s.IsGM())
                    {
                        continue;
                    }
                    mGameServerEvent.SendDataBySessionID(s.RoomSessionID, data);

                }
            }
        }

        //发送数据到 管理员 玩家给数据给GM
        public void SendDataToManagers(byte[] data)
        {
            if(mGameServerEvent==null)
            {
                return;
            }
            // Seated players receive nothing here; only their GM spectators do.
            for (int i = 0; i < PlayerList.Length; i++)
            {
                GamePlayer player = PlayerList[i];
                if (player == null)
                {
                    continue;
                }

                lock(player.Spectators)
                {
                    foreach(var s in player.Spectators)
                    {
                        if(s==null)
                        {
                            continue;
                        }
                        //管理员
                         if (s.IsGM())
                         {
                             mGameServerEvent.SendDataBySessionID(s.RoomSessionID, data);
                         }
                    }
                }                                
            }          
        }

        //全都发(包括管理员) 服务端给数据给玩家
        protected void SendDataToPlayers(byte[] data)
        {
            if(mGameServerEvent==null)
            {
                return;
            }
            // Only seated players receive this; no spectators do.
            for (int i = 0; i < PlayerList.Length; i++)
            {
                GamePlayer player = PlayerList[i];
                if (player == null)
                {
                    continue;
                }
                mGameServerEvent.SendDataBySessionID(player.RoomSessionID, data);
            }
        }

        //发给玩家 和 其旁观(无基类方法)
        protected void SendDataToAll(byte[] data)
        {
            if(mGameServerEvent==null)
            {
                return;
            }
            // Each seated player receives the data, followed by that player's own spectators.
            for (int i = 0; i < PlayerList.Length; i++)
            {
                GamePlayer player = PlayerList[i];
                if (player == null)
                {
                    continue;
                }
                mGameServerEvent.SendDataBySessionID(player.RoomSessionID, data);

                lock (player.Spectators)
                {
                    foreach (var s in player.Spectators)
                    {
                        if (s == null)
                        {
                            continue;
                        }
                        mGameServerEvent.SendDataBySessionID(s.RoomSessionID, data);
                    }
                }
            }
        }

        //（无基类方法）
        public void SendData(GamePlayer[] players, byte[] data)
        {
            if(mGameServerEvent==null)
            {
                return;
            }
            // Null entries are skipped and no spectators are reached; a null array throws.
            foreach (GamePlayer player in players)
            {
                if (player == null)
                    continue;
                mGameServerEvent.SendDataBySessionID(player.RoomSessionID, data);
            }
        }


        //加载游戏数据
        public virtual void OnUpdateTable()
        {

        }

        //玩家退出了桌子
        public virtual void OnPlayerDisWatch(GamePlayer player)
        {

        }

        public virtual void OnPlayerLeave(GamePlayer player, int seatID)
        {
        }

        public virtual void OnPlayerJoin(GamePlayer player)
        {
        }

        //玩家已经对游戏做好准备
        public virtual void OnPlayerReady(GamePlayer player)
        {

        }

        #region 暂停其游戏处理方法
        //进行过的局数
        public int Rounds { get; set; }

        //游戏是否暂停
        public bool Paused { get; set; }

        /// <summary>
        /// Both pause hooks are empty and not virtual here, and neither one changes Paused.
        /// </summary>
        public void OnPause()
        {

        }

        public void OnContinue()
        {
        }
        #endregion

        /// <summary>
        /// Defaults: there is no game setting, every player may ready, and the round time is the
        /// current local time.
        /// </summary>
        public virtual bool HasGameSetting()
        {
            return false;
        }

        public virtual bool CanPlayerReady(GamePlayer player)
        {
            return true;
        }

        public virtual DateTime GetRoundTime()
        {
            return DateTime.Now;
        }

        public virtual void SendGameSetting(GamePlayer player)
        {

        }
        #endregion
    }
}
