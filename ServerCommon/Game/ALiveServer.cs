/*
 * Base for a table game that is also a Windows Forms UserControl, so it can be shown on screen
 * while acting as IGameServer. It mirrors AGameServer: Table, RoomInfo and IGameServerEvent are
 * injected, room bytes go to the subclass's protocol server, and helpers turn target sets into
 * SendDataBySessionID calls. Unlike AGameServer, its send helpers do not check for a missing event
 * sink and OnReceiveRoomData does not catch exceptions, so SetIGameServerEvent must run before any
 * send. It also makes pause, continue, table update and recover abstract, and adds empty hooks for
 * shortcut keys and replay stepping.
 */
using System;
using SocketCommon;
using log4net;
using PlatformCommon;
using System.Windows.Forms;

namespace ServerCommon.Game
{    
    //游戏服务器父类,加载游戏控件,进游戏服务器必须实现该抽象类
    public abstract class ALiveServer : UserControl,IGameServer
    {
        /// <summary>
        /// Every send helper uses this without a null check, so a null value makes them throw
        /// NullReferenceException.
        /// </summary>
        protected IGameServerEvent mGameServerEvent = null;//属性注入

        #region 抽象方法,置于 Game 文件夹下的具体类中

        protected abstract IProtocolServer GetProtocolServer();

        public abstract void StartGame();
        public abstract void OnUpdateTable();
        public abstract void OnPlayerDisConnect(GamePlayer player);
        public abstract void OnPlayerResume(GamePlayer player);
        public abstract void OnPlayerWatch(GamePlayer player);
        public abstract void OnPlayerEscape(GamePlayer player, bool isInitiative = false);

        public abstract void OnPause();
        public abstract void OnContinue();
        public abstract void OnStop();

        public abstract void OnRecover();

        #endregion

        #region 虚方法
        public virtual void SetIGameServerEvent(IGameServerEvent gameServerEvent)
        {
            mGameServerEvent = gameServerEvent;
        }
      
        /// <summary>
        /// Empty by default, and not part of IGameServer.
        /// </summary>
        public virtual void SetIGameServer(IGameServer gameServer)
        {
        }

        //房间内数据通知的接口
        public void OnReceiveRoomData(int tokenID, byte[] data)
        {
            // Exceptions from the protocol server are passed on to the caller.
            GetProtocolServer().OnReceive(tokenID, data);
        }

        #endregion

        //属性注入
        //桌子信息
        public Table Table { get; set; }

        //房间信息
        public RoomInfo RoomInfo { get; set; }

        //游戏进行了的局数
        public int Rounds { get; set; }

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
        private ILog _Log = null;
        protected void Log(string message)
        {
            if (_Log == null)
            {
                // TableID is shown 1-based: RoomName "Hall" with TableID 0 gives "Hall\Table[1]".
                string repositoryName = string.Format("{0}\\Table[{1}]", RoomInfo.RoomName, Table.TableID + 1);
                _Log = LogHelper.GetLogger(repositoryName);
            }
            _Log.Info(message);
        }
        #endregion

        #region 发送数据的方法
        /// <summary>
        /// Only seated players receive this; spectators get nothing.
        /// </summary>
        protected void SendDataToPlayers(byte[] data)
        {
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

        protected void SendDataToAll(byte[] data)
        {
            for (int i = 0; i < PlayerList.Length; i++)
            {
                GamePlayer player = PlayerList[i];
                if (player == null)
                {
                    continue;
                }
                mGameServerEvent.SendDataBySessionID(player.RoomSessionID, data);

                // Holding the spectator collection's lock keeps other code that locks it from
                // changing it during the loop.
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

        /// <summary>
        /// Null entries are skipped and spectators are not included; a null array throws.
        /// </summary>
        public void SendData(GamePlayer[] players, byte[] data)
        {
            foreach (GamePlayer player in players)
            {
                if (player == null)
                    continue;
                mGameServerEvent.SendDataBySessionID(player.RoomSessionID, data);
            }
        }
        #endregion

        public virtual void OnPlayerDisWatch(GamePlayer player)
        {
        }

        public virtual void OnPlayerLeave(GamePlayer player, int seatID)
        {
        }

        public virtual void OnPlayerJoin(GamePlayer player)
        {
        }

        public virtual void OnPlayerReady(GamePlayer player)
        {

        }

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

        public bool Paused { get; set; }//游戏是否暂停

        /// <summary>
        /// By default hotKey is ignored and tip comes back empty; as an out parameter, tip must be
        /// assigned on every path of an override.
        /// </summary>
        public virtual void OnShortCutKey(int hotKey,out string tip)
        {
            tip = string.Empty;
        }

        #region 游戏直播相关
        //载入录像数据
        public virtual void ReplayLoadData(byte[] data,int offset,int length)
        {
        }

        /// <summary>
        /// The replay stepping hooks do nothing until a game overrides them.
        /// </summary>
        public virtual void ReplayGoFirst()
        {
        }

        public virtual void ReplayGoPrevious()
        {
        }

        public virtual void ReplayGoNext()
        {
        }

        public virtual void ReplayGoLast()
        {
        }
        #endregion
    }
}
