/*
 * Holds sign-in wheel progress: signs made so far, signs in the whole set, and whether the wheel
 * is finished.
 */
using System;
using System.Runtime.Serialization;

namespace PlatformCommon.Beans
{
    [Serializable]
    [DataContractAttribute]
    public class WheelInfo
    {
        /// <summary>
        /// 已签次数
        /// </summary>
        public int signCount { get; set; }
        /// <summary>
        /// 整套签次数
        /// </summary>
        public int wholeCount { get; set; }
        /// <summary>
        /// 转盘是否完成
        /// </summary>
        public bool isWheelFinished { get; set; }
        public WheelInfo()
        {
            // Both counts start at -1, not 0, so a new instance can be told apart from one that
            // has recorded zero signs.
            signCount = -1;
            wholeCount = -1;
            isWheelFinished = false;
        }
    }
}
