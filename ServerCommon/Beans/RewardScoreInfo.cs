using System;

namespace ServerCommon.Beans
{
    //官运红包
    [Serializable]
    public class RewardScoreInfo
    {
        //编号
        public int ID { get; set; }
        //房间名
        public string RoomName { get; set; }
        //截止时间
        public int RewardTime { get; set; }
        //红包类型
        public int RewardType { get; set; }
        //一个红包可含积分数
        public int ScoreCount { get; set; }
        //红包总数
        public int RewardCount { get; set; }
        //中奖几率
        public int RewardChance { get; set; }
        //是否开启通告
        public bool IsNotice { get; set; }
    }
}
