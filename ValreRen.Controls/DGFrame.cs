/*
 * Declares click, index, confirm, cancel and timeout callback delegates, plus a reward result
 * enum.
 */
namespace ValreRen.Controls
{
    public delegate void DOnClick(int i);
    public delegate void DCallBackIndex(int indexer);
    public delegate void DOnOK();
    public delegate void DOnCancel();
    public delegate void DTimeOut();

    public enum RewardResult
    {
        Coin = 1,
        Score = 2,
        /// <summary>
        /// None is 0, so it is the enum's default value.
        /// </summary>
        None = 0,
    }
}
