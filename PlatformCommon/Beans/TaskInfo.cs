/*
 * Holds per-area task counters (total matches, wins and reward coins) plus the area they belong
 * to; every field starts at zero.
 */
using System;
using System.Runtime.Serialization;

namespace PlatformCommon.Beans
{
    [Serializable]
    [DataContractAttribute]
    public class TaskInfo
    {
        /// <summary>
        /// 时间内总场数
        /// </summary>
        public int wholeCount { get; set; }
        /// <summary>
        /// 胜利总次数
        /// </summary>
        public int winCount { get; set; }
        /// <summary>
        /// 领取金币总数
        /// </summary>
        public int rewardCount { get; set; }

        public kTaskAreaIndex area { get; set; }

        public TaskInfo()
        {
            wholeCount = 0;
            winCount = 0;
            rewardCount = 0;
            // Zero matches no kTaskAreaIndex member, since the lowest is junior = 1, so a new
            // instance names no area until one is set.
            area = 0;
        }
    }
}
