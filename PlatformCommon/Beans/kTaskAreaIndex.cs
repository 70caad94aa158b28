namespace PlatformCommon.Beans
{
    /// <summary>
    /// Values start at 1, so 0 is not a valid area; 1 to 4 are room tiers and 5 to 8 are specific
    /// tasks.
    /// </summary>
    public enum kTaskAreaIndex
    {
        /// <summary>
        /// 初级场
        /// </summary>
        junior = 1,
        /// <summary>
        /// 中级场
        /// </summary>
        normal = 2,
        /// <summary>
        /// 高级场
        /// </summary>
        senior = 3,
        /// <summary>
        /// 大师场
        /// </summary>
        master = 4,
        /// <summary>
        /// 上海斗地主任务
        /// </summary>
        shddz =5,
        /// <summary>
        /// 上海麻将任务
        /// </summary>
        shmj = 6,
        /// <summary>
        /// 分享任务
        /// </summary>
        share=7,
        /// <summary>
        /// 绑定手机任务
        /// </summary>
        bindPhone=8
    }
}
