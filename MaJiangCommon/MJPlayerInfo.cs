/*
 * Fills a seat's player panel from a GamePlayer and keeps that player and its nickname for later
 * lookups. Subclasses pass their own labels and picture boxes in through the properties. The
 * flower-count setter, SetMaster and UpdatePlayerInfo then write straight to those controls.
 */
using System;
using System.Windows.Forms;
using PlatformCommon;
using ValreRen.Controls;

namespace MaJiangCommon
{
    /// <summary>
    /// 玩家信息面板（横、竖两种）的基类：子类把设计器的控件交进来，这里按玩家填写
    /// </summary>
    public class MJPlayerInfo : UserControl
    {
        /// <summary>
        /// These controls start out null. A subclass must assign each one before FlowerCount,
        /// SetMaster or UpdatePlayerInfo is used, because those members write to them without
        /// checking.
        /// </summary>
        public PictureBox Head { get; set; }
        public PictureBox Zhuang { get; set; }
        public Label Wind { get; set; }
        public Label Grade { get; set; }
        public Label ID { get; set; }
        public Label NickName { get; set; }
        public Label Score { get; set; }
        public Label AccumScore { get; set; }
        public Label Hua { get; set; }

        /// <summary>
        /// 座位上的玩家（GamePlayer），空座为 null
        /// </summary>
        public object Player { get; set; }

        public string PlayerName { get; set; }

        private int mFlowerCount;
        /// <summary>
        /// 花牌数，显示为 ×N
        /// </summary>
        public int FlowerCount
        {
            get { return mFlowerCount; }
            set
            {
                mFlowerCount = value;
                // For example, setting 3 shows "×3".
                Hua.Text = "×" + value;
            }
        }

        /// <summary>
        /// 是否庄家
        /// </summary>
        public void SetMaster(bool isMaster)
        {
            Zhuang.Visible = isMaster;
        }

        /// <summary>
        /// 按玩家填写面板；二人麻将用二人麻将的等级称呼
        /// </summary>
        public void UpdatePlayerInfo(GamePlayer player, bool bMatch, bool isTwoSite)
        {
            Player = player;
            PlayerName = player == null ? null : player.NickName;
            // An empty seat clears the head image and the name, ID, score and grade labels. Wind,
            // Hua and Zhuang keep whatever they showed before.
            if (player == null)
            {
                Head.Image = null;
                NickName.Text = ID.Text = Score.Text = AccumScore.Text = Grade.Text = "";
                return;
            }
            Head.Image = ImageHelper.GetHead(player);
            NickName.Text = player.NickName;
            ID.Text = "ID:" + player.UserID;
            Score.Text = "积分:" + player.Score;
            AccumScore.Text = "累计:" + player.GameAddUp.ScoreChanged;
            // isTwoSite chooses which level-name conversion of GameLevel is shown.
            Grade.Text = isTwoSite ? player.GameLevel.ToERMJGameLevel() : player.GameLevel.ToMJGameLevel();
        }
    }
}
