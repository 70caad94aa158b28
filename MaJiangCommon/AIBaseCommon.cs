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
        /// The tile's face from its id, as Tile numbers its face images: id / 4 for the 34
        /// ordinary faces, then 34 to 41 for the eight flowers (ids 136 to 143).
        /// </summary>
        protected int ConvertTile(int tile)
        {
            return tile < 136 ? tile / 4 : tile - 136 + 34;
        }
    }
}
