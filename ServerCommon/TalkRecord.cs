using System;

namespace ServerCommon
{
    //私聊记录
    public class TalkRecord
    {
        //用户ID
        public long UserID { get; set; }
        //对方的ID
        public long TargetUserID { get; set; }
        //说话内容
        public string Content { get; set; }
        //房间名
        public string RoomName { get; set; }
        //桌子ID
        public int TableID { get; set; }

        //发言时间
        public DateTime TalkTime { get; set; }
    }
}
