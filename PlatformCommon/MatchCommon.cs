/*
 * Maps hour-match table names to kMatch values, and holds a plain record of one sign-up session's
 * times, count, cost and sign-up flag.
 */
namespace PlatformCommon
{
    using System;
    using System.Collections.Generic;
    using PlatformCommon.Beans;

    public class MatchCommon
    {
        public readonly static int macthConfigDiff = 20;
        /// <summary>
        /// The position of a name in this list is used as the numeric kMatch value, so entries must
        /// stay in enum order.
        /// </summary>
        public readonly static List<string> hourMatchTableNameList = new List<string> { "", "shddz_GameHourLow", "shddz_GameHourMid", "shddz_GameHourHigh" };
        public static kMatch getMatchTypeByTableName(string tableName)
        {
            foreach (string name in hourMatchTableNameList)
            {
                if (name == tableName)
                    return (kMatch)Enum.Parse(typeof(kMatch), Enum.GetName(typeof(kMatch), hourMatchTableNameList.IndexOf(name)));
            }
            // A name not in the list, null included, ends here.
            return kMatch.none;
        }
    }

    /// <summary>
    /// 场次报名结构
    /// </summary>
    public class CHourMatch
    {
        public string StartTime;
        public string EndTime;
        public int SignCount;
        public int SignCost;
        public bool IsSignUp;
        public CHourMatch(string startTime, string endTime, int signCount, int signCost, bool isSignUp)
        {
            StartTime = startTime;
            EndTime = endTime;
            SignCount = signCount;
            SignCost = signCost;
            IsSignUp = isSignUp;
        }
    }
}
