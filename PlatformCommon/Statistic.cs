/*
 * Running totals over a series of games: score, V-point, level and V-bean changes, win, draw, lose
 * and escape counts, and total play time. AddGameStatistic adds one GameStatistic at a time, Clear
 * resets the totals, and the copy constructor takes a snapshot. Write and Read carry seven Int32
 * fields in a fixed order; VScoreChange and GameTime are not in that layout, so they keep their
 * old values on the reading side.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace PlatformCommon
{
    [Serializable]
    [DataContract]
    public class Statistic
    {
        /// <summary>
        /// GameTime is not reset, so play time keeps building up across a Clear.
        /// </summary>
        public void Clear()
        {
            ScoreChanged = 0;
            VPointChanged = 0;
            LevelChanged = 0;
            TotalDraw = 0;
            TotalWin = 0;
            TotalLose = 0;
            TotalEscape = 0;
            VScoreChange = 0;
        }
        public Statistic()
        { }
        /// <summary>
        /// Copies every field, GameTime included; a null argument throws.
        /// </summary>
        public Statistic(Statistic statistic)
        {
            ScoreChanged = statistic.ScoreChanged;
            VPointChanged = statistic.VPointChanged;
            LevelChanged = statistic.LevelChanged;
            TotalDraw = statistic.TotalDraw;
            TotalWin = statistic.TotalWin;
            TotalLose = statistic.TotalLose;
            TotalEscape = statistic.TotalEscape;
            VScoreChange = statistic.VScoreChange;
            GameTime = statistic.GameTime;
        }
        [DataMember]
        public int ScoreChanged
        {
            get;
            set;
        }
        [DataMember]
        public int VPointChanged
        {
            get;
            set;
        }
        [DataMember]
        public int LevelChanged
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
        public int TotalEscape
        {
            get;
            set;
        }
        public int TotalRounds
        {
            get
            {
                // Escapes are not added because AddGameStatistic already counts each escape as a
                // loss. For example, 2 wins and 1 escape give TotalLose 1, TotalEscape 1 and
                // TotalRounds 3.
                return TotalDraw + TotalWin + TotalLose;
            }
        }
        [DataMember]
        public int VScoreChange
        {
            get;
            set;
        }
        [DataMember]
        public TimeSpan GameTime
        {
            get;
            set;
        }

        /// <summary>
        /// When needChangeScore is false, the score, V-point and V-bean changes are skipped, but
        /// the level change, the result counts and the time still add up.
        /// </summary>
        public void AddGameStatistic(GameStatistic statistic, TimeSpan gameTime, bool needChangeScore = true)
        {
            if (needChangeScore)
            {
                ScoreChanged += statistic.ScoreChanged;
                VPointChanged += statistic.VPointChanged;
                VScoreChange += statistic.VScoreChanged;
            }
            LevelChanged += statistic.LevelChanged;
            // A result other than the four listed leaves all counts unchanged.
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
                case GameResult.Escape:
                    TotalEscape += 1;
                    // An escape also counts as a loss, so it is included in TotalRounds.
                    TotalLose += 1;
                    break;
            }
            // Add returns a new TimeSpan and does not change the old one, so the result must be
            // assigned back.
            GameTime = GameTime.Add(gameTime);
        }

        /// <summary>
        /// Read must take the fields back in this same order.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(ScoreChanged);
            writer.Write(VPointChanged);
            writer.Write(LevelChanged);
            writer.Write(TotalDraw);
            writer.Write(TotalWin);
            writer.Write(TotalLose);
            writer.Write(TotalEscape);
        }
        public void Read(BinaryReader reader)
        {
            ScoreChanged = reader.ReadInt32();
            VPointChanged = reader.ReadInt32();
            LevelChanged = reader.ReadInt32();
            TotalDraw = reader.ReadInt32();
            TotalWin = reader.ReadInt32();
            TotalLose = reader.ReadInt32();
            TotalEscape = reader.ReadInt32();
        }
    }
}
