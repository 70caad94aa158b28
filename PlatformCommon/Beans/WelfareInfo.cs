/*
 * Holds two welfare flags: whether the user shared today and whether a phone is bound. The
 * constructor sets both to false, so a new instance reports neither done.
 */
using System;
using System.Runtime.Serialization;

namespace PlatformCommon.Beans
{
    [Serializable]
    [DataContractAttribute]
    public class WelfareInfo
    {
        /// <summary>
        /// 今天是否分享
        /// </summary>
        public bool isShare { get; set; }
        /// <summary>
        /// 是否绑定手机
        /// </summary>
        public bool isBindPhone { get; set; }
        public WelfareInfo()
        {
            isShare = false;
            isBindPhone = false;
        }
    }
}
