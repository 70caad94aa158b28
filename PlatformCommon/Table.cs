/*
 * A game-table model for a room. TableInfo holds the serializable settings and state, and Table
 * adds the seats, the list of players standing up, and the seat and state transitions. Players
 * enter through PlayerJoin or PlayerLockSeat, mark ready with PlayerReady, and leave through
 * PlayerLeave or PlayerStandUp. SetBet, GameStart and GameOver move the table through Setting,
 * Waiting, Ready and Playing. PlayerLeaveData is a plain holder for three values about a
 * departure.
 */
namespace PlatformCommon
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;

    /// <summary>
    /// 玩家离开桌子的相关数据
    /// </summary>
    public class PlayerLeaveData
    {
        public PlayerLeaveData(bool emptytable, bool masterleave, GamePlayer newmaster)
        {
            this.EmptyTable = emptytable;
            this.MasterLeave = masterleave;
            this.NewMaster = newmaster;
        }

        /// <summary> 是否清空桌子 </summary>
        public bool EmptyTable { get; set; }

        /// <summary> 是否玩家离开后桌子是否之后空的(注:玩家剩余数量在最小游戏数量之内) </summary>
        public bool MasterLeave { get; set; }

        /// <summary> 新的Master(如果MasterLeave为true时有此值,否则为null) </summary>
        public GamePlayer NewMaster { get; set; }
    }


    [Serializable]
    [DataContract]
    public class TableInfo
    {
        #region Constructors

        /// <summary>
        /// Write passes Password to BinaryWriter.Write(string), which rejects null, so it starts as
        /// an empty string.
        /// </summary>
        public TableInfo()
        {
            this.Password = string.Empty;
        }

        #endregion

        #region Public Properties

        [DataMember]
        public int TableID { get; set; }

        [DataMember]
        public int SeatCount { get; set; }

        [DataMember]
        public int MinPlayerCount { get; set; }

        /// <summary>
        /// A FixedBet of -1 marks an unfixed bet (the Table constructor sets this). With any value
        /// of 0 or more, PlayerJoin skips the Setting step and goes straight to Waiting.
        /// </summary>
        [DataMember]
        public int FixedBet { get; set; }

        [DataMember] // -1: unfixed, >=0 bet
        public int Bet { get; set; }

        [DataMember]  // 底分倍数，最小有效倍数
        public int MinBetRate { get; set; }

        [DataMember]
        public TableState State { get; set; }

        [DataMember]
        public string Password { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The label counts tables from one, so TableID 0 shows as table 1.
        /// </summary>
        public override string ToString()
        {
            return string.Format("第{0}桌" , TableID + 1);
        }

        #endregion

        #region ICULObject Members

        /// <summary>
        /// The field order here is the wire format, and Read must mirror it exactly.
        /// </summary>
        public virtual void Write(BinaryWriter writer)
        {
            writer.Write(this.TableID);
            writer.Write(this.SeatCount);
            writer.Write(this.MinPlayerCount);
            writer.Write(this.FixedBet);
            writer.Write(this.Bet);
            writer.Write(MinBetRate);
            // State travels as its underlying int value.
            writer.Write((int)this.State);
            writer.Write(this.Password);
        }

        public virtual void Read(BinaryReader reader)
        {
            this.TableID = reader.ReadInt32();
            this.SeatCount = reader.ReadInt32();
            this.MinPlayerCount = reader.ReadInt32();
            this.FixedBet = reader.ReadInt32();
            this.Bet = reader.ReadInt32();
            MinBetRate = reader.ReadInt32();
            this.State = (TableState)reader.ReadInt32();
            this.Password = reader.ReadString();
        }

        #endregion
    }


    [Serializable]
    [DataContract]
    public class Table : TableInfo
    {
        /// <summary>
        /// Callbacks are public delegate fields. Each use checks for null first, so one left unset
        /// only skips that notification.
        /// </summary>
        public OnTableStateChangedEvent OnTableStateChanged;
        public OnPlayerStateChangedEvent OnPlayerStateChanged;
        public OnTableGameOverEvent OnTableGameOver;
        /// <summary>
        /// It is called with a seat holder's RoomSessionID; true means the holder is online and
        /// keeps the seat.
        /// </summary>
        public OnPlayerIsOnline mOnPlayerIsOnline;

        public Object SyncObject = new Object();

        #region Constructors

        public Table()
        {
        }

        /// <summary>
        /// All seats start SEAT_EMPTY, the bet starts unfixed at -1, and the standing-up list
        /// starts empty. The parameterless constructor leaves PlayerList, SeatStatusList and
        /// StandUpPlayerList null, so the seat methods need this constructor.
        /// </summary>
        public Table( int tableID , int seatCount )
        {
            this.TableID = tableID;
            this.SeatCount = seatCount;
            this.FixedBet = -1;
            // Bet copies FixedBet after FixedBet is set, so Bet also starts at -1.
            this.Bet = FixedBet;
            this.PlayerList = new GamePlayer[seatCount];
            this.SeatStatusList = new ESeatStatus[seatCount];
            for (int i = 0; i < seatCount; i++)
            {
                this.SeatStatusList[i] = ESeatStatus.SEAT_EMPTY;
            }
            StandUpPlayerList = new List<GamePlayer>();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public GamePlayer[] PlayerList { get; set; }

        /// <summary>
        /// SeatStatusList and StandUpPlayerList carry no DataMember, so of the seating data only
        /// PlayerList goes through data-contract serialization.
        /// </summary>
        public ESeatStatus[] SeatStatusList { get; set; }

        public List<GamePlayer> StandUpPlayerList { get; set; }

        [DataMember]
        public DateTime GameStartTime { get; set; }

        /// <summary>
        /// MasterID becomes -1 when the table empties. It is set when the first joiner of an
        /// unfixed-bet table takes a seat, and passes on when the master leaves.
        /// </summary>
        [DataMember]
        public long MasterID { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Out-of-range seats are refused. A seat held by another user who is online is refused. If
        /// that user is offline and no game is running, the user is removed through PlayerLeave,
        /// which marks the seat SEAT_EMPTY. After that, any occupied seat is refused unless it is
        /// SEAT_LOCKED, and that includes a seat the same user already holds. E.g. seat 2 held by
        /// an offline user while the table is Waiting gets cleared, and the method returns true.
        /// With mOnPlayerIsOnline unset, the online check is skipped.
        /// </summary>
        public bool IsSeatCanUsed(int seatID, long userid)
        {
            if (seatID < 0 || seatID >= SeatCount)
            {
                return false;
            }
            if (PlayerList[seatID] != null && PlayerList[seatID].UserID != userid && mOnPlayerIsOnline != null)
            {
                if (mOnPlayerIsOnline(PlayerList[seatID].RoomSessionID))
                {
                    return false;
                }
                else
                {
                    if (State != TableState.Playing)
                    {
                        // The offline player leaves as by PlayerLeave: the seat is emptied, the
                        // master passes on, and a table left with no one seated goes back to Empty.
                        PlayerLeave(PlayerList[seatID], seatID);
                    }
                }
            }
            if (PlayerList[seatID] != null && SeatStatusList[seatID] != ESeatStatus.SEAT_LOCKED)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The callback runs before State is assigned. A handler gets the new state as its
        /// argument, but reading State it still sees the old value.
        /// </summary>
        public void SetState(TableState enState)
        {
            if (OnTableStateChanged != null)
            {
                OnTableStateChanged(this.TableID, enState);
            }
            State = enState;
        }

        /// <summary>
        /// Scans under a lock on the table object and returns the first seat whose occupant has
        /// userid, or -1 if there is none.
        /// </summary>
        public int GetSeatIDByUserID( long userid )
        {
            int seatId = -1;
            lock (this)
            {
                for (int i = 0; i < this.SeatCount; i++)
                {
                    if (PlayerList[i] != null && PlayerList[i].UserID == userid)
                    {
                        seatId = i;
                        break;
                    }
                }
            }
            return seatId;
        }

        /// <summary>
        /// Seats the player with no checks, so an out-of-range seatID throws
        /// IndexOutOfRangeException and any occupant is overwritten. Only the first joiner of an
        /// Empty table changes the table state. With a fixed bet the table goes to Waiting and the
        /// password is dropped. With an unfixed bet the table goes to Setting, the joiner becomes
        /// master, and the given password is kept.
        /// </summary>
        public void PlayerJoin( GamePlayer GamePlayer , int seatID ,String password )
        {
            PlayerList[seatID] = GamePlayer;
            SeatStatusList[seatID] = ESeatStatus.SEAT_NORMAL;
            GamePlayer.JoinTable( this.TableID , seatID );  
            if (State == TableState.Empty)
            {
                Password = password;
                if (FixedBet >= 0)
                {
                    SetState(TableState.Waiting);
                    Password = string.Empty;
                }
                else
                {
                    SetState(TableState.Setting);
                    MasterID = GamePlayer.UserID;  
                }                
            }
        }

        /// <summary>
        /// Reserves a seat by storing the player with SEAT_LOCKED status. It does not call
        /// JoinTable or change State. On an Empty table it records the password and the master.
        /// IsSeatCanUsed still treats a locked seat as usable.
        /// </summary>
        public void PlayerLockSeat(GamePlayer GamePlayer, int seatID, String password)
        {
            PlayerList[seatID] = GamePlayer;
            SeatStatusList[seatID] = ESeatStatus.SEAT_LOCKED;
            if (State == TableState.Empty)
            {
                Password = password;                    
                MasterID = GamePlayer.UserID;           
            }
        }

        /// <summary>
        /// Counts non-null seats under the same lock as GetSeatIDByUserID. Locked reservations are
        /// counted, and online state is not consulted.
        /// </summary>
        public int GetOnlineCount()
        {
            int count = 0;
            lock (this)
            {
                for (int i = 0; i < this.SeatCount; i++)
                {
                    if (PlayerList[i] != null) count++;
                }                
            }
            return count;
        }

        /// <summary>
        /// 玩家离开桌子
        /// </summary>
        /// <param name="GamePlayer"></param>
        /// <param name="seatID"></param>
        /// <returns>玩家离开桌子后其他玩家的相关数据</returns>
        public GamePlayer PlayerLeave( GamePlayer GamePlayer , int seatID )
        {
            // The seat is freed and the player detached and cleared before the rescan, so the scan
            // sees only those who remain.
            PlayerList[seatID] = null;
            SeatStatusList[seatID] = ESeatStatus.SEAT_EMPTY;
            GamePlayer.LeaveTable();
            GamePlayer.GameAddUp.Clear();
            bool empty = true;
            bool allReady = true;
            GamePlayer Master = null;
            int readynum = 0;
            // The scan finds whether anyone remains, how many are Ready, whether all of them are,
            // and which remaining player has the lowest seat; that player becomes the master
            // candidate.
            for( int i = 0; i < this.SeatCount; i++ )
            {
                GamePlayer player = this.PlayerList[i];
                if( player != null )
                {
                    if (player.GameState == GamePlayerState.Ready) readynum++;
                    else allReady = false;

                    if( Master == null )
                    {
                        Master = player;
                    }
                    // There is more than one
                    empty = false;

                    // Every remaining player's game totals are cleared as well, not just the
                    // leaver's.
                    player.GameAddUp.Clear();
                    // The leaver's seat is already null, so this matches only if the same player
                    // object also sits in another seat.
                    if( player == GamePlayer )
                    {
                        this.PlayerList[i] = null;
                    }
                }
            }
            // During a game, listeners hear about the departing user before any state change
            // below.
            if (State == TableState.Playing && this.OnPlayerStateChanged != null)
            {
                this.OnPlayerStateChanged(this.TableID, GamePlayer.UserID);
            }
            // With nobody left, the table resets: MasterID goes to -1, the bet goes back to
            // FixedBet, the state becomes Empty and the password is cleared.
            if (empty)
            {
                this.MasterID = -1;
                this.Bet = this.FixedBet;
                this.SetState(TableState.Empty);
                Password = string.Empty;
            }
            else 
            {
                // E.g. two players remain, both Ready, with MinPlayerCount 2: the table becomes
                // Ready. If one of them is not Ready, a table already in Ready drops to Waiting,
                // and other states are left as they are.
                if( allReady && readynum >= MinPlayerCount ) SetState( TableState.Ready );
                else if( this.State == TableState.Ready ) SetState( TableState.Waiting );
            }
            // The new master is returned only when the leaver was master and the table is not
            // Empty; in every other case the return is null. Master is non-null here because the
            // table did not empty.
            if( GamePlayer.UserID == this.MasterID && this.State!=TableState.Empty)
            {
                this.MasterID = Master.UserID;
                return Master;
            }
            return null;
        }

        /// <summary>
        /// 玩家离开桌子
        /// </summary>
        /// <param name="GamePlayer"></param>
        /// <param name="seatID"></param>
        /// <returns>玩家离开桌子后其他玩家的相关数据</returns>
        public GamePlayer PlayerStandUp(GamePlayer GamePlayer, int seatID)
        {
            PlayerList[seatID] = null;
            StandUpPlayerList.Add(GamePlayer);
            SeatStatusList[seatID] = ESeatStatus.SEAT_EMPTY;
            GamePlayer.StandUpTable();
            GamePlayer.GameAddUp.Clear();
            bool empty = true;
            bool allReady = true;
            GamePlayer Master = null;
            int readynum = 0;
            for (int i = 0; i < this.SeatCount; i++)
            {
                GamePlayer player = this.PlayerList[i];
                if (player != null)
                {
                    if (player.GameState == GamePlayerState.Ready) readynum++;
                    else allReady = false;

                    if (Master == null)
                    {
                        Master = player;
                    }
                    // There is more than one
                    empty = false;

                    player.GameAddUp.Clear();
                    if (player == GamePlayer)
                    {
                        this.PlayerList[i] = null;
                    }
                }
            }
            if (State == TableState.Playing && this.OnPlayerStateChanged != null)
            {
                this.OnPlayerStateChanged(this.TableID, GamePlayer.UserID);
            }
            if (empty)
            {
                this.MasterID = -1;
                this.Bet = this.FixedBet;
                this.SetState(TableState.Empty);
                Password = string.Empty;
            }
            else 
            {
                if (allReady && readynum >= MinPlayerCount)  SetState(TableState.Ready);
                else if (this.State == TableState.Ready) SetState(TableState.Waiting); 
            }
            if (GamePlayer.UserID == this.MasterID && this.State != TableState.Empty)
            {
                this.MasterID = Master.UserID;
                return Master;
            }
            return null;
        }

        /// <summary>
        /// The player is marked Ready in any table state, but only a Waiting table can advance. The
        /// scan returns at the first seated player who is not Ready. Otherwise the table becomes
        /// Ready once at least MinPlayerCount players are seated. E.g. with MinPlayerCount 2, a
        /// lone ready player leaves the table Waiting.
        /// </summary>
        public void PlayerReady( GamePlayer GamePlayer , int seatID )
        {
            GamePlayer.GameState = GamePlayerState.Ready;
            if (State != TableState.Waiting)
                return;
            int readynum = 0;
            for( int i = 0; i < this.SeatCount; i++ )
            {
                GamePlayer player = PlayerList[i];
                if( player!=null )
                {
                    if (player.GameState == GamePlayerState.Ready)
                        readynum++;
                    else
                        return;
                }
            }
            if( readynum>= this.MinPlayerCount ) this.SetState( TableState.Ready );
        }

        /// <summary>
        /// Attaches the spectator to the player in seatID and returns false if the spectator is
        /// null or the seat is empty. The table's seat lists and state are not changed.
        /// </summary>
        public bool PlayerWatch(GamePlayer spectator ,  int seatID )
        {
            if( spectator == null ) return false;
            GamePlayer player = PlayerList[seatID];
            if( player==null ) return false;
            spectator.WatchTable( player , TableID , seatID );
            spectator.GameState = GamePlayerState.Watching;
            return true;
        }

        //检测此玩家是否在列表里,防止多次站起/坐下的倍数计算
        public bool AddStandUpList(GamePlayer player)
        {
            // Only checks and never adds: true when player is non-null and no entry in
            // StandUpPlayerList has the same UserID.
            if (player == null) return false;
            for (int i = 0; i < StandUpPlayerList.Count; i++)
            {
                if (StandUpPlayerList[i].UserID == player.UserID)
                {
                    return false;
                }
            }
           
            return true;
        }

        /// <summary>
        /// Removes the first entry with the player's UserID and reports whether one was found; the
        /// match is by UserID, not by object reference.
        /// </summary>
        public bool RemoveStandUpList(GamePlayer player)
        {

            if (player == null) return false;
            for (int i = 0; i < StandUpPlayerList.Count; i++)
            {
                if (StandUpPlayerList[i].UserID == player.UserID)
                {
                    StandUpPlayerList.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Uses the same UserID match as RemoveStandUpList but leaves the list unchanged.
        /// </summary>
        public bool PlayerIsStandUpList(GamePlayer player)
        {
            if (player == null) return false;
            for (int i = 0; i < StandUpPlayerList.Count; i++)
            {
                if (StandUpPlayerList[i].UserID == player.UserID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Completes the Setting step: the master counts as Ready, the bet is stored and the table
        /// moves to Waiting, where PlayerReady calls can lift it to Ready.
        /// </summary>
        public void SetBet( GamePlayer Master , int bet )
        {
            Master.GameState = GamePlayerState.Ready;
            this.Bet = bet;
            this.SetState( TableState.Waiting );
        }

        /// <summary>
        /// Only seated players who are already Ready switch to Playing, and the rest keep their
        /// state. The table then becomes Playing, and GameStartTime takes the local time.
        /// </summary>
        public void GameStart()
        {
            for( int i = 0; i < this.SeatCount; i++ )
            {
                GamePlayer player = PlayerList[i];
                if( player != null )
                {
                    if( player.GameState == GamePlayerState.Ready)
                    {
                        player.GameState = GamePlayerState.Playing;
                    }
                }
            }

            this.GameStartTime = DateTime.Now;
            this.SetState( TableState.Playing );            
        }

        /// <summary>
        /// The game-over callback fires before players are reset. Then Playing players go Idle,
        /// every seated player's DiedInGame flag is cleared, and the table returns to Waiting. A
        /// new round therefore needs fresh PlayerReady calls.
        /// </summary>
        public void GameOver()
        {
            if (this.OnTableGameOver != null)
            {
                this.OnTableGameOver(this.TableID);
            }
            for ( int i = 0 ; i < this.SeatCount ; i++)
            {
                GamePlayer player = this.PlayerList[i];
                if (player != null)
                {
                    if (player.GameState == GamePlayerState.Playing)
                    {
                        player.GameState = GamePlayerState.Idle;
                    }
                    player.DiedInGame = false;
                }
            }
            this.SetState(TableState.Waiting);
        }

        /// <summary>
        /// Returns a display label for Setting, Waiting and Ready; any other state, Empty and
        /// Playing included, gets an empty string.
        /// </summary>
        static public string GetTableStateString( TableState state )
        {
            switch( state )
            {
                case TableState.Setting:
                    return "设置中";
                case TableState.Waiting:
                    return "等待中";
                case TableState.Ready:
                    return "准备中";
            }
            return "";
        }

        #endregion

        #region ICULObject Members

        /// <summary>
        /// Adds nothing to TableInfo's format, so seats, players and MasterID are not in the binary
        /// stream.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);
        }

        public override void Read(BinaryReader reader)
        {
            base.Read(reader);
        }

        #endregion

        #region base function

        /// <summary>
        /// Returns the first seat that is either empty or held by userid, whichever comes first;
        /// e.g. seats holding [another user, nobody, userid] give 1, not 2. It returns -1 when
        /// other users hold every seat.
        /// </summary>
        public int GetSeatID( long userid )
        {
            for (int i = 0; i < SeatCount; i++)
            {
                if (PlayerList[i] == null) 
                {
                    return i;
                }
                if (PlayerList[i].UserID == userid)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads SeatStatusList rather than PlayerList, so a locked seat does not count as free.
        /// Returns -1 when no seat is SEAT_EMPTY.
        /// </summary>
        public int GetEmptySeatID()
        {
            int seatid = -1;
            for (int i = 0; i < SeatCount; i++)
            {
                if (SeatStatusList[i] == ESeatStatus.SEAT_EMPTY)
                {
                    seatid = i;
                    break;
                }
            }
            return seatid;
        }
        #endregion
    }
}
