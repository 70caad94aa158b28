/*
 * Plain serializable holders with no logic: a VIP level with its remaining days, and a VIP reward
 * described by count, type and days left, where count is kept as a string.
 */
using System;
using System.Runtime.Serialization;

using PlatformCommon;
using PlatformCommon.Beans;

namespace PlatformCommon
{
    [Serializable]
    public class VipInfo
    {
        [DataMember]
        public int vipLevel { get; set; }
        [DataMember]
        public int leftDays { get; set; }

        public VipInfo() { }
    }


    [Serializable]
    public class rewardVip
    {

        [DataMember]
        public string count { get; set; }
        [DataMember]
        public int type { get; set; }
        [DataMember]
        public int leftDays { get; set; }

        public rewardVip() { }
    }
}
