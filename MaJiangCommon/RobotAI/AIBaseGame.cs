namespace RobotAI
{
    /// <summary>
    /// 机器人游戏逻辑的基类：房间数据交给 OnReceiveRoomData
    /// </summary>
    public class AIBaseGame
    {
        public AIBaseGame()
        {
        }

        public virtual void OnReceiveRoomData(byte[] data)
        {
        }
    }

    /// <summary>
    /// 机器人缓存，由创建机器人的一方交给机器人
    /// </summary>
    public class CacheRobot
    {
    }
}
