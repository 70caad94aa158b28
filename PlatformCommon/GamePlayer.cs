/*
 * A player's in-game state layered on User: table and seat, game state, win/lose/draw/escape
 * counts, spectator links and display strings for player lists. JoinTable, WatchTable, LeaveTable
 * and StandUpTable move a player between tables and keep the link between a watcher's WatchTarget
 * and the target's Spectators list, which those methods lock before they change it. CompareTo
 * orders players for display, and Clone copies another player's fields into this one. Write and
 * Read extend the base User layout with this class's fields in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;

namespace PlatformCommon
{
    [Serializable]
    [DataContract]
    public class GamePlayer : User, IComparable
    {
        /// <summary>
        /// -1 in TableID, SeatID and WatchTargetTokenID means "none"; TableInfo depends on it.
        /// Spectators and GameAddUp are created here because the lock statements and GameAddUp.Read
        /// need them to be non-null.
        /// </summary>
        public GamePlayer()
        {
            TableID = -1;
            SeatID = -1;
            GameTitle = "";
            GameState = GamePlayerState.Connecting;
            Spectators = new List<GamePlayer>();
            GameAddUp = new Statistic();
            PlayerType = PlayerType.Normal;
            relation = 0;
            WatchTargetTokenID = -1;
        }

        public string ReputationInfo
        {
            get
            {
                // Joins the reputation level and title as "level级/title".
                return string.Format("{0}级/{1}", Reputation.ToReputationLevel().ToString(), Reputation.ToReputationTitle());
            }
        }

        [DataMember]
        public int TokenID
        {
            get;
            set;
        }
        [DataMember]
        public int Delay
        {
            get;
            set;
        }
        public string DelayInfo
        {
            get
            {
                // Shows Delay in milliseconds, for example 120 gives "120毫秒".
                return string.Format("{0}毫秒", Delay);
            }
        }
        [DataMember]
        public int GameLevel
        {
            get;
            set;
        }
        [DataMember]
        public string GameTitle
        {
            get;
            set;
        }
        [DataMember]
        public int TotalWin
        {
            get;
            set;
        }
        [DataMember]
        public int TotalLose
        {
            get;
            set;
        }
        [DataMember]
        public int TotalDraw
        {
            get;
            set;
        }
        [DataMember]
        public int TotalEscape
        {
            get;
            set;
        }
        [DataMember]
        public int GameInfoScore
        {
            get;
            set;
        }
        public int TotalRounds
        {
            get
            {
                // Escapes are not added here.
                return TotalWin + TotalLose + TotalDraw;
            }
        }
        public int EscapeRate
        {
            get
            {
                // With no rounds played the rate is 0, which avoids dividing by zero.
                if (TotalRounds == 0)
                {
                    return 0;
                }
                // Integer percentage, truncated: 3 escapes over 40 rounds gives 300 / 40 = 7.
                return TotalEscape * 100 / TotalRounds;
            }
        }
        [DataMember]
        public int TableID
        {
            get;
            set;
        }
        [DataMember]
        public int SeatID
        {
            get;
            set;
        }
        [DataMember]
        public GamePlayerState GameState
        {
            get
            {
                return mGameState;
            }
            set
            {
                mGameState = value;
            }
        }
        public string TableInfo
        {
            get
            {
                // TableID is zero-based and shown one-based, so TableID 4 shows "第5桌"; a negative
                // ID shows nothing.
                if (TableID < 0)
                {
                    return "";
                }
                return string.Format("第{0}桌", TableID + 1);
            }
        }
        public bool IsPlaying()
        {
            // Disconnect counts as still playing, so a player who dropped out in the middle of a
            // game is treated as still in it.
            return (GameState == GamePlayerState.Playing) || (GameState == GamePlayerState.Disconnect);
        }
        public PlayerType PlayerType
        {
            get;
            set;
        }
        public int relation
        {
            get;
            set;
        }
        public bool DiedInGame
        {
            get;
            set;
        }
        [DataMember]
        public Statistic GameAddUp
        {
            get;
            set;
        }
        [DataMember]
        public bool AllowedWatch
        {
            get;
            set;
        }
        [DataMember]
        public List<GamePlayer> Spectators
        {
            get;
            set;
        }
        [DataMember]
        public GamePlayer WatchTarget
        {
            get;
            set;
        }
        public string Watch
        {
            get
            {
                if (WatchTarget != null)
                {
                    return WatchTarget.NickName;
                }
                return "";
            }
        }
        public int WatchTargetTokenID
        {
            get;
            set;
        }
        public System.Drawing.Image MemberIcon
        {
            get;
            set;
        }

        private GamePlayerState mGameState;

        public void JoinTable(int tableID, int seatID)
        {
            TableID = tableID;
            SeatID = seatID;
        }
        /// <summary>
        /// watchTarget must be non-null, or the AddSpectator call throws. Its TokenID is copied
        /// because Write sends WatchTargetTokenID and not WatchTarget, so after Read only the ID is
        /// known.
        /// </summary>
        public void WatchTable(GamePlayer watchTarget, int tableID, int seatID)
        {
            JoinTable(tableID, seatID);
            WatchTarget = watchTarget;
            WatchTarget.AddSpectator(this);
            WatchTargetTokenID = watchTarget.TokenID;
        }
        /// <summary>
        /// Resets the player to no table and Idle. It clears this player's own spectators and
        /// removes it from the list of the player it was watching.
        /// </summary>
        public void LeaveTable()
        {
            TableID = -1;
            SeatID = -1;
            GameState = GamePlayerState.Idle;
            lock (Spectators)
            {
                Spectators.Clear();
            }
            if (WatchTarget != null)
            {
                WatchTarget.RemoveSpectator(this);
            }
            WatchTarget = null;
            WatchTargetTokenID = -1;
            AllowedWatch = false;
        }
        /// <summary>
        /// Same as LeaveTable, except that TableID is kept and the state becomes StandUp instead of
        /// Idle.
        /// </summary>
        public void StandUpTable()
        {
            SeatID = -1;
            GameState = GamePlayerState.StandUp;
            lock (Spectators)
            {
                Spectators.Clear();
            }
            if (WatchTarget != null)
            {
                WatchTarget.RemoveSpectator(this);
            }
            WatchTarget = null;
            WatchTargetTokenID = -1;
            AllowedWatch = false;
        }

        public void AddSpectator(GamePlayer player)
        {
            // The Contains check means adding the same player twice leaves a single entry.
            lock (Spectators)
            {
                if (!Spectators.Contains(player))
                {
                    Spectators.Add(player);
                }
            }
        }
        public void RemoveSpectator(GamePlayer player)
        {
            // Removing a player who is not in the list does nothing.
            lock (Spectators)
            {
                if (Spectators.Contains(player))
                {
                    Spectators.Remove(player);
                }
            }
        }

        public override string ToString()
        {
            return NickName;
        }
        /// <summary>
        /// Copies the fields from player, except Spectators, WatchTarget and MemberIcon. PlayerType
        /// and relation are reset rather than copied, and GameAddUp is assigned by reference, so
        /// both objects then share one Statistic.
        /// </summary>
        public void Clone(GamePlayer player)
        {
            UserID = player.UserID;
            Name = player.Name;
            NickName = player.NickName;
            Male = player.Male;
            Head = player.Head;
            Score = player.Score;
            VScore = player.VScore;
            VPoint = player.VPoint;
            Reputation = player.Reputation;
            State = player.State;
            TokenID = player.TokenID;
            Delay = player.Delay;
            GameLevel = player.GameLevel;
            GameTitle = player.GameTitle;
            TotalWin = player.TotalWin;
            TotalLose = player.TotalLose;
            TotalDraw = player.TotalDraw;
            TotalEscape = player.TotalEscape;
            GameInfoScore = player.GameInfoScore;
            TableID = player.TableID;
            SeatID = player.SeatID;
            GameState = player.GameState;
            GameAddUp = player.GameAddUp;
            GameConfig = player.GameConfig;
            AllowedWatch = player.AllowedWatch;
            WatchTargetTokenID = player.WatchTargetTokenID;
            PlayerType = PlayerType.Normal;
            relation = 0;
            Role = player.Role;
            MemberLevel = player.MemberLevel;
            DiedInGame = player.DiedInGame;
        }

        #region IComparable Members
        /// <summary>
        /// Sorts by PlayerType ascending, then relation descending, then MemberLevel descending,
        /// because the argument's value is compared with this one's. For example, with relation 2
        /// against 0, 0.CompareTo(2) is -1, so the higher relation comes first. A null or
        /// non-GamePlayer argument returns -1.
        /// </summary>
        public override int CompareTo(object obj)
        {
            GamePlayer player = obj as GamePlayer;
            
            if (player == null)
            {
                return -1;
            }
            int cp = PlayerType.CompareTo(player.PlayerType);
            if (cp != 0)
                return cp;
            cp = player.relation.CompareTo(relation);
            if (cp != 0)
                return cp;
            return
                player.MemberLevel.CompareTo(MemberLevel);
        }
        #endregion

        public override void Write(BinaryWriter writer)
        {
            // The base layout comes first; Read has to call base.Read first to match.
            base.Write(writer);
            writer.Write(TokenID);
            writer.Write(Delay);
            writer.Write(GameLevel);
            // A null title is written as "", so it reads back as "".
            if (GameTitle == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(GameTitle);
            }
            writer.Write(TotalWin);
            writer.Write(TotalLose);
            writer.Write(TotalDraw);
            writer.Write(TotalEscape);
            writer.Write(GameInfoScore);
            writer.Write(TableID);
            writer.Write(SeatID);
            writer.Write((int)GameState);
            // GameAddUp must be non-null. Its own Write leaves out VScoreChange and GameTime, so
            // those do not reach the reader.
            GameAddUp.Write(writer);
            GameConfig.Write(writer);
            writer.Write(AllowedWatch);
            writer.Write(WatchTargetTokenID);
            // Role is read back with ReadInt32, so it has to be written as an Int32 here.
            writer.Write(Role);
            writer.Write(DiedInGame);
        }
        public override void Read(BinaryReader reader)
        {
            base.Read(reader);
            TokenID = reader.ReadInt32();
            Delay = reader.ReadInt32();
            GameLevel = reader.ReadInt32();
            GameTitle = reader.ReadString();
            TotalWin = reader.ReadInt32();
            TotalLose = reader.ReadInt32();
            TotalDraw = reader.ReadInt32();
            TotalEscape = reader.ReadInt32();
            GameInfoScore = reader.ReadInt32();
            TableID = reader.ReadInt32();
            SeatID = reader.ReadInt32();
            // Sets the backing field directly, which is the same as going through the GameState
            // setter.
            mGameState = (GamePlayerState)reader.ReadInt32();
            // Fills the existing GameAddUp and GameConfig objects in place instead of replacing
            // them, so both must already exist.
            GameAddUp.Read(reader);
            GameConfig.Read(reader);
            AllowedWatch = reader.ReadBoolean();
            WatchTargetTokenID = reader.ReadInt32();
          
            Role = reader.ReadInt32();
            DiedInGame = reader.ReadBoolean();
        }
    }
}
