/*
 * One player's outcome of a finished game: the result, the score, V-point, level and V-bean
 * changes, and a GamePlayer snapshot. Statistic.AddGameStatistic folds these into running totals.
 * Write and Read carry only ScoreChanged, LevelChanged, GameResult and the player, so on a freshly
 * built instance VPointChanged and VScoreChanged stay 0 after Read.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace PlatformCommon
{
    [Serializable]
    [DataContract]
    public class GameStatistic
    {
        public GameStatistic()
        {
            // Player is created here because Read fills it in place and would fail on null.
            Player = new GamePlayer();
        }

        /// <summary>
        /// 玩家信息
        /// </summary>
        [DataMember]
        public GamePlayer Player
        {
            get;
            set;
        }
        /// <summary>
        /// 游戏结果
        /// </summary>
        [DataMember]
        public GameResult GameResult
        {
            get;
            set;
        }
        /// <summary>
        /// 积分变化
        /// </summary>
        [DataMember]
        public int ScoreChanged
        {
            get;
            set;
        }
        /// <summary>
        /// V积分变化
        /// </summary>
        [DataMember]
        public int VPointChanged
        {
            get;
            set;
        }
        /// <summary>
        /// 级别变化
        /// </summary>
        [DataMember]
        public int LevelChanged
        {
            get;
            set;
        }
        /// <summary>
        /// V豆变化
        /// </summary>
        public int VScoreChanged
        {
            get;
            set;
        }

        public void Write(BinaryWriter writer)
        {
            writer.Write(ScoreChanged);
            writer.Write(LevelChanged);
            // GameResult travels as its Int32 value and is cast back in Read without a range
            // check.
            writer.Write((int)GameResult);
            Player.Write(writer);
        }
        public void Read(BinaryReader reader)
        {
            ScoreChanged = reader.ReadInt32();
            LevelChanged = reader.ReadInt32();
            GameResult = (GameResult)reader.ReadInt32();
            Player.Read(reader);
        }

    
    }
}
