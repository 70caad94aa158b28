namespace ValreRen.Activity
{
    /// <summary>
    /// Vote.State 的取值（见 PlatformCommon.Vote.State 的说明）
    /// </summary>
    public enum VoteState
    {
        /// <summary> 可以投票 </summary>
        Openning = 1,
        /// <summary> 投票截止 </summary>
        Votting = 2,
    }
}
