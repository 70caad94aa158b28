/*
 * A RoomPlayer that also keeps counts of final-round wins and losses; the constructor sets both
 * counts to zero and sets the user id.
 */
namespace PlatformCommon
{
    #region Using Directives


    #endregion

    /// <summary> 临时类,用于排序 </summary>
    public class BilliardsFinalPlayer : RoomPlayer
    {        
        /// <summary> 玩家对战胜利场数 </summary>
        public int BilliardsFinalWinCount { get; set; }

        /// <summary> 玩家对战失败场数 </summary>
        public int BilliardsFinalLoseCount { get; set; }

        public BilliardsFinalPlayer(long userID)
        {
            BilliardsFinalWinCount = 0;
            BilliardsFinalLoseCount = 0;

            UserID = userID;
        }
    }
}
