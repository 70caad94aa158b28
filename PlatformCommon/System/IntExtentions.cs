/*
 * Integer extension methods that turn a score into a display title, a numeric level or the next
 * threshold. The reputation methods share one ladder of twelve thresholds from 4200 to 2088000,
 * and each game-level method maps a level value to a per-game title through its own if-chain,
 * checked in order so the first matching branch wins.
 */
namespace System
{
    public static class IntExtentions
    {
        /// <summary>
        /// Thresholds are tested from highest to lowest, so the first one r reaches decides the
        /// title; for example 50000 fails every test down to 36000 and returns "小有名气". Anything
        /// below 4200, negatives included, gets "平民百姓".
        /// </summary>
        public static string ToReputationTitle(this int r)
        {
            if (r >= 2088000) return "天下无敌";//- 6860000  积分
            if (r >= 1287000) return "笑傲江湖";//- 6860000  积分
            if (r >= 792000) return "盖世英雄";//- 2088000
            if (r >= 486000) return "武林盟主";//- 1287000
            if (r >= 297000) return "一代宗师";//- 792000
            if (r >= 180000) return "傲视群雄";//- 486000
            if (r >= 108000) return "威震四方";//- 297000
            if (r >= 63000) return "江湖小虾";//- 180000
            if (r >= 36000) return "小有名气";//- 108000
            if (r >= 18000) return "初显锋芒";//- 63000
            if (r >= 9000) return "无名小辈";//- 36030
            if (r >= 4200) return "初出江湖";//- 18000
            return "平民百姓";//- 9000
        }
        /// <summary>
        /// Returns the lowest threshold above r's band: 50000 sits in the 36000 band and returns
        /// 63000. In the top band (2088000 and up) it returns 2088000 itself, so there is no higher
        /// target; below 4200 it returns 4200.
        /// </summary>
        public static int UpGradeReputation(this int r)
        {
            if (r >= 2088000) return 2088000;//- 6860000 
            if (r >= 1287000) return 2088000;//- 6860000 
            if (r >= 792000) return 1287000;//- 2088000
            if (r >= 486000) return 792000;//- 1287000
            if (r >= 297000) return 486000;//- 792000
            if (r >= 180000) return 297000;//- 486000
            if (r >= 108000) return 180000;//- 297000
            if (r >= 63000) return 108000;//- 180000
            if (r >= 36000) return 63000;//- 108000
            if (r >= 18000) return 36000;//- 63000
            if (r >= 9000) return 18000;//- 36030
            if (r >= 4200) return 9000;//- 18000
            return 4200;//- 9000
        }
        /// <summary>
        /// Uses the same thresholds as ToReputationTitle, giving 0 to 12; for example 50000 gives
        /// 4. Below level 12, UpGradeReputation(r) is the lower bound of level ToReputationLevel(r)
        /// + 1.
        /// </summary>
        public static int ToReputationLevel(this int r)
        {//等级积分
            if (r >= 2088000) return 12;//- 6860000 
            if (r >= 1287000) return 11;//- 2088000
            if (r >= 792000) return 10;//- 1287000
            if (r >= 486000) return 9;//- 792000
            if (r >= 297000) return 8;//- 486000
            if (r >= 180000) return 7;//- 297000
            if (r >= 108000) return 6;//- 180000
            if (r >= 63000) return 5;//- 108000
            if (r >= 36000) return 4;//- 63000
            if (r >= 18000) return 3;//- 36030
            if (r >= 9000) return 2;//- 18000
            if (r >= 4200) return 1;//- 9000
            return 0;
        }

        /// <summary>
        /// Upper bounds are inclusive: 150 gives "佃户" and 151 gives "贫农". Negatives take the first
        /// branch, 0 to 10 the second, and anything above 22650 gets "巨富".
        /// </summary>
        public static string ToShanghaiDDZGameLevel(this int gamelevel)
        {//斗地主等级称呼
            if (gamelevel < 0) return "赤贫";//1
            if (gamelevel <= 10) return "长工";//2
            if (gamelevel <= 150) return "佃户";//3
            if (gamelevel <= 925) return "贫农";  //4
            if (gamelevel <= 2270) return "中农";//5
            if (gamelevel <= 3990) return "富农";//6
            if (gamelevel <= 6530) return "地主"; //7
            if (gamelevel <= 10320) return "老财"; //8  
            if (gamelevel <= 15610) return "土豪";//9 
            if (gamelevel <= 22650) return "乡绅";//10
            return "巨富";
        }
        /// <summary>
        /// Same thresholds and titles as ToShanghaiDDZGameLevel and ToDaGuaiLuZiGameLevel.
        /// </summary>
        public static string ToSanRenDDZGameLevel(this int gamelevel)
        {//斗地主等级称呼
            if (gamelevel < 0) return "赤贫";//1
            if (gamelevel <= 10) return "长工";//2
            if (gamelevel <= 150) return "佃户";//3
            if (gamelevel <= 925) return "贫农";  //4
            if (gamelevel <= 2270) return "中农";//5
            if (gamelevel <= 3990) return "富农";//6
            if (gamelevel <= 6530) return "地主"; //7
            if (gamelevel <= 10320) return "老财"; //8  
            if (gamelevel <= 15610) return "土豪";//9 
            if (gamelevel <= 22650) return "乡绅";//10
            return "巨富";
        }
        /// <summary>
        /// Lower bounds are exclusive and tested from the top: 0 and any negative give "白丁", 1 to
        /// 10 give "书童", 11 gives "书生".
        /// </summary>
        public static string ToMJGameLevel(this int gamelevel)
        {//麻将等级
            if (gamelevel > 22650) return "大学士";
            if (gamelevel > 15610) return "状元"; //3
            if (gamelevel > 10320) return "榜眼"; //3
            if (gamelevel > 6530) return "探花"; //4
            if (gamelevel > 3990) return "进士"; //5
            if (gamelevel > 2270) return "贡士"; //6
            if (gamelevel > 920) return "举人"; //7
            if (gamelevel > 150) return "秀才"; //8
            if (gamelevel > 10) return "书生";  //9
            if (gamelevel > 0) return "书童";  //10
            return "白丁";
        }
        /// <summary>
        /// Matches ToMJGameLevel except that "举人" starts above 925 rather than above 920, so levels
        /// 921 to 925 give "秀才" here and "举人" in ToMJGameLevel.
        /// </summary>
        public static string ToERMJGameLevel(this int gamelevel)
        {//二人麻将等级
            if (gamelevel > 22650) return "大学士";
            if (gamelevel > 15610) return "状元"; //3
            if (gamelevel > 10320) return "榜眼"; //3
            if (gamelevel > 6530) return "探花"; //4
            if (gamelevel > 3990) return "进士"; //5
            if (gamelevel > 2270) return "贡士"; //6
            if (gamelevel > 925) return "举人"; //7
            if (gamelevel > 150) return "秀才"; //8
            if (gamelevel > 10) return "书生";  //9
            if (gamelevel > 0) return "书童";  //10
            return "白丁";
        }
        /// <summary>
        /// Same thresholds and titles as ToMJGameLevel, including the boundary above 920.
        /// </summary>
        public static string ToXiangQiGameLevel(this int gamelevel)
        {//象棋等级
            if (gamelevel > 22650) return "大学士";
            if (gamelevel > 15610) return "状元"; //3
            if (gamelevel > 10320) return "榜眼"; //3
            if (gamelevel > 6530) return "探花"; //4
            if (gamelevel > 3990) return "进士"; //5
            if (gamelevel > 2270) return "贡士"; //6
            if (gamelevel > 920) return "举人"; //7
            if (gamelevel > 150) return "秀才"; //8
            if (gamelevel > 10) return "书生";  //9
            if (gamelevel > 0) return "书童";  //10
            return "白丁";
        }


        public static string ToDaGuaiLuZiGameLevel(this int gamelevel)
        {//大怪路子等级称呼
            if (gamelevel < 0) return "赤贫";//1
            if (gamelevel <= 10) return "长工";//2
            if (gamelevel <= 150) return "佃户";//3
            if (gamelevel <= 925) return "贫农";  //4
            if (gamelevel <= 2270) return "中农";//5
            if (gamelevel <= 3990) return "富农";//6
            if (gamelevel <= 6530) return "地主"; //7
            if (gamelevel <= 10320) return "老财"; //8  
            if (gamelevel <= 15610) return "土豪";//9 
            if (gamelevel <= 22650) return "乡绅";//10
            return "巨富";
        }

        /// <summary>
        /// Returns an empty string for any level, as do the three methods below.
        /// </summary>
        public static string ToShaGuanGameLevel(this int gamelevel)
        {//晒关等级
            return "";
        }
        public static string ToDeZhouPokerGameLevel(this int gamelevel)
        {//德州扑克等级
            return "";
        }
        public static string ToWeiQiGameLevel(this int gamelevel)
        {//围棋等级
            return "";
        }
        public static string ToWuZiQiGameLevel(this int gamelevel)
        {//五子棋等级
            return "";
        }
    }
}
