using RobotAI;

namespace MaJiangCommon
{
    ///存放通用的方法
    public class AIBaseCommon : AIBaseGame
    {
        /// <summary>
        /// 机器人缓存
        /// </summary>
        protected CacheRobot _cacheInstance;

        /// <summary>
        /// Keeps the shared robot cache for derived players to use.
        /// </summary>
        public AIBaseCommon(CacheRobot cache)
        {
            _cacheInstance = cache;
        }

        public override void OnReceiveRoomData(byte[] data)
        {
        }

        /// <summary>
        /// Always returns 0 whatever tile id it receives.
        /// </summary>
        protected int ConvertTile(int tile)
        {
            return 0;
        }
    }
}
