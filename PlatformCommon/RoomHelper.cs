/*
 * Looks up presentation facts about a room's game type, matching it case-insensitively by
 * lowercasing the key. The facts are the display name, the image index, how the game image scales,
 * and whether a zero bet is allowed. The lookups are independent switches, so a type added to one
 * is unknown to the others, and each has its own fallback for unknown types. GetPureIP is an
 * unrelated string helper that drops a port suffix.
 */
using System;


namespace PlatformCommon
{
    public class RoomHelper
    {
        /// <summary>
        /// Unknown types return the argument exactly as passed, not lowercased, so the caller still
        /// gets a printable label. A null gameType throws NullReferenceException at ToLower.
        /// fivechess and wuziqi share one display name.
        /// </summary>
        public static string GetDisplayGameType(string gameType)
        {
            switch (gameType.ToLower())
            {
                case "doudizhu":   
                    return "你赢积分，我送金币";
                    
                case "majiang":
                    return "麻将挑战赛";
                case "friend":
                    return "好友房";
                case "chess":
                    return "示例俱乐部";
                case "baosteel":
                    return "示例企业职工运动会";
                case "match":
                    return "五星大师赛";
                case "shanghaiddz":
                    return "上海斗地主";
                case "shanghaimj":
                    return "上海麻将";
                case "baidamj":
                    return "百搭麻将";
                case "lajihumj":
                    return "垃圾胡麻将";
                case "daguailuzi":
                    return "大怪路子";
                case "shaguan":
                    return "杀关";
                case "upgrade":
                    return "80分";
                case "fivechess":
                    return "五子棋";
                case "dezhoupoker":
                    return "德州扑克";
                case "xiangqi":
                    return "中国象棋";
                case "guojixiangqi":
                    return "国际象棋";
                case "tiaoqi":
                    return "国际跳棋";
                case "weiqi":
                    return "围棋";
                case "wuziqi":
                    return "五子棋";
                case "sanrenddz":
                    return "三人斗地主";
                case "shqiaoma":
                    return "上海敲麻";
                case "zhajinhua":
                    return "赢三张";
                case "feixingqi":
                    return "飞行棋";
                case "tiaoqimp":
                    return "跳棋";
                case "errenmj":
                    return "二人麻将";
                case "tongyongspring":
                    return "示例企业新春赛";
                case "xlch":
                    return "血流成河";
                default:
                    return gameType;
            }
        }

		/// <summary>
		/// Several types share an index: doudizhu, friend, match, shanghaiddz, sanrenddz and
		/// tongyongspring all give 0, and weiqi and wuziqi both give 10; "WeiQi" is lowered to
		/// "weiqi" and returns 10. Types with a display name but no case here, such as fivechess,
		/// fall through to 1000, so callers must treat 1000 as no image rather than index with it.
		/// zhuanzhuanle has an index but no display name.
		/// </summary>
		public static int GetGameImageIndex(string gameType)
        {
            switch (gameType.ToLower())
            {
                case "doudizhu":
                    return 0;
                case "majiang":
                    return 1;
                case "friend":
                    return 0;
                case "match":
                    return 0;
                case "shanghaiddz":
                    return 0;
                case "shanghaimj":
                    return 1;
                case "baidamj":
                    return 2;
                case "daguailuzi":
                    return 3;
                case "lajihumj":
                    return 4;
                case "shaguan":
                    return 5;
                case "dezhoupoker":
                    return 6;
                case "xiangqi":
                    return 7;
                case "guojixiangqi":
                    return 8;
                case "tiaoqi":
                    return 9;
                case "weiqi":
                    return 10;
                case "wuziqi":
                    return 10;
                case "chess":
                    return 11;
                case "shqiaoma":
                    return 12;
                case "sanrenddz":
                    return 0;
                case "zhajinhua":
                    return 14;
                case "feixingqi":
                    return 15;
                case "tiaoqimp":
                    return 16;
                case "errenmj":
                    return 17;
                case "zhuanzhuanle":
                    return 18;
                case "baosteel":
                    return 19;
                case "tongyongspring":
                    return 0;
                case "xlch":
                    return 2;
                default:
                    return 1000;
            }
        }


        /// <summary>
        /// 根据游戏类型判断图片是否要按比例显示。象棋，跳棋，围棋，五子棋，德州扑克，炸金花，飞行棋，就是固定比例的，飞鱼是指按最佳比例的
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static bool HasFixedScale(string gameType)
        {
            // The two fishing types answer true here; none of these types appears in HasFitScale,
            // so the two scale checks never both return true for the same type.
            switch (gameType.ToLower())
            {
                case "xiangqi":
                case "guojixiangqi":
                case "tiaoqi":
                case "weiqi":
                case "wuziqi":
                case "dezhoupoker":
                case "zhajinhua":
                case "feixingqi":
                case "tiaoqimp":
                case "fishing":
                case "fishingnew":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 根据游戏类型判断图片是否要充满窗口
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static bool HasFitScale(string gameType)
        {
            switch (gameType.ToLower())    // 麻将选择充满窗口
            {
                case "shanghaimj":
                case "baidamj":
                case "lajihumj":
                case "shqiaoma":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 飞鱼的横纵比是根据电脑的分辨率决定的
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static bool NeedComputerResolution(string gameType)
        {
            // Both names also return true from HasFixedScale; this check is what separates them
            // from the other fixed-ratio games.
            switch (gameType.ToLower())
            {
                case "fishing":
                case "fishingnew":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 是否可以有零注
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static bool CanSetZeroBet(string gameType)
        {
            // Covers the board games plus daguailuzi; every other type, including unknown ones,
            // forbids a zero bet.
            switch (gameType.ToLower())
            {
                case "daguailuzi":
                case "xiangqi":
                case "guojixiangqi":
                case "tiaoqi":
                case "weiqi":
                case "wuziqi":
                    return true;
                default:
                    return false;
            }
        }

        public static string GetPureIP(string ip)
        {
            string pureIP = ip;
            // Cuts at the first colon, so "gamehost:8080" gives "gamehost". A colon at position 0,
            // or no colon, returns the input unchanged, and a string with several colons keeps
            // only the text before the first one.
            int nPos = pureIP.IndexOf(":");
            if (nPos > 0)
            {
                ip = pureIP.Substring(0, nPos);
            }
            return ip;
        }

    }
}
