using System;

namespace ServerCommon
{
    //官运竞选的竞选者
    [Serializable]
    public class Candidate : GameAddUpInfo
    {
        //UserID
        public long UserID { get; set; }
        //用户昵称
        public string NickName { get; set; }
        //玩家简介
        public string PlayerInfo { get; set; }
    }

    //游戏统计
    [Serializable]
    public class GameAddUpInfo
    {
        //积分
        public int Score { get; set; }
        //胜局数
        public int WinCount { get; set; }
        //负局数
        public int LoseCount { get; set; }
        //平局数
        public int DrawCount { get; set; }
        //逃跑数
        public int EscapeCount { get; set; }
        //级别
        public int GameLevel { get; set; }
        //称号
        public string GameTitle { set; get; }
    }
}
