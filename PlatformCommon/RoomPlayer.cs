/*
 * A GamePlayer in a room that keeps per-room totals beside the inherited per-game totals.
 * AddGameStatistic folds one game's result into both totals, the player's scores, level and result
 * counters. NeedToRecord then reports from the room totals whether the player had any activity
 * worth saving.
 */
namespace PlatformCommon
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;

    #endregion

    [Serializable]
    [DataContract]
    public class RoomPlayer : GamePlayer
    {
        #region Constructors

        public RoomPlayer()
        {
            this.RoomAddUp = new Statistic();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public Statistic RoomAddUp { get; set; }

        [DataMember]
        public string IPAddress { get; set; }        

        [DataMember]
        public DateTime LoginRoomTime { get; set; }

        public bool IsOnline { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The game totals always take the score changes because their flag is forced to true. The
        /// room totals and the player's own Score, VScore and VPoint take them only when
        /// needChangeScore is set. VPoint wraps by modulo, e.g. 95 plus 10 with a vpointMaxValue of
        /// 100 gives 5.
        /// </summary>
        public void AddGameStatistic( GameStatistic statistic, TimeSpan gameTime, int vpointMaxValue, bool needChangeScore = true )
        {
            GameAddUp.AddGameStatistic( statistic, gameTime, true );
            RoomAddUp.AddGameStatistic( statistic, gameTime, needChangeScore );
            if (needChangeScore)
            {
                Score += statistic.ScoreChanged;
                VScore += statistic.VScoreChanged;
                VPoint += statistic.VPointChanged;
                VPoint %= vpointMaxValue;
            }
            // The level change is applied whatever needChangeScore says.
            GameLevel += statistic.LevelChanged;        
            switch (statistic.GameResult)
            {
                case GameResult.Draw:
                    TotalDraw += 1;
                    break;
                case GameResult.Win:
                    TotalWin += 1;
                    break;
                case GameResult.Lose:
                    TotalLose += 1;
                    break;
                // An escape counts both as an escape and as a loss.
                case GameResult.Escape:
                    TotalEscape += 1;
                    TotalLose += 1;
                    break;
            }
        }

        
        /// <summary>
        /// GM players are never recorded. Others are recorded once the room totals hold at least
        /// one win, loss or draw, or any nonzero score change.
        /// </summary>
        public bool NeedToRecord()
        {
            if (IsGM())
            {
                return false;
            }
            if (RoomAddUp.TotalWin + RoomAddUp.TotalLose + RoomAddUp.TotalDraw > 0 ||
                RoomAddUp.ScoreChanged != 0)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
