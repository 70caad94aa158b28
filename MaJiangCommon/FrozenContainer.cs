/*
 * Lays out exposed meld groups in a row (Up/Down) or a column (Left/Right), one FrozenTile per
 * group. The constructor measures a throwaway FrozenTile to size each slot. AddFrozen turns each
 * FrozenChoice into a new group, ignores win and ready-hand choices, and merges an added-kong
 * choice into a pung already shown instead of opening a new slot.
 */
using Controls.Item;

namespace MaJiangCommon
{
    /// <summary>
    /// 解锁扑克放置容器
    /// </summary>
    public class FrozenContainer : MJGroupContainer
    {
        public FrozenContainer(ETileOrientation tileDir)
            : base(tileDir, 4)
        {
            // 创建一个临时的解锁扑克
            var choice = new FrozenChoice();
            var frozenTile = new FrozenTile(tileDir, choice);
            // 获得解锁扑克大小
            _szItem = frozenTile.ItemSize;
            switch (tileDir)
            {
                case ETileOrientation.eTileOri_Up:
                case ETileOrientation.eTileOri_Down:
                    // The 5-pixel pad lies along the axis the groups run on, so a 100-wide group
                    // gets a 105-wide slot and the container is 420 wide for its four slots.
                    _szItem.Width += 5;     // 为了GAP
                    _szSize.Width = 4 * _szItem.Width;
                    _szSize.Height = _szItem.Height;
                    break;
                case ETileOrientation.eTileOri_Left:
                case ETileOrientation.eTileOri_Right:
                    _szItem.Height += 5;     // 为了GAP
                    _szSize.Width = _szItem.Width;
                    _szSize.Height = 4 * _szItem.Height;
                    break;
            }
            // 计算位置偏移
            _szOffset = _szItem;
        }

        /// <summary>
        /// 添加解锁扑克
        /// </summary>
        /// <param name="choice">选择</param>
        /// <param name="iArrowID">反扣箭头序号</param>
        public void AddFrozen(FrozenChoice choice, int iArrowID)
        {
            if (choice.TYPE == FrozenType.FROZEN_RAIDWIN || choice.TYPE == FrozenType.FROZEN_WIN || choice.TYPE == FrozenType.FROZEN_TING)
                return;

            if (choice.TYPE == FrozenType.FROZEN_UPQUADRUPLET)
            {
                //如果这里的碰的牌已经被封起来，加到那个里并修改类型
                foreach (FrozenTile fTile in _Items)
                {
                    // Triplets are matched by tile id / 4, so any copy of the same face matches.
                    // Every matching triplet is upgraded, and if none matches the choice adds
                    // nothing.
                    if (fTile.Choice.TYPE == FrozenType.FROZEN_TRIPLET && (fTile.Choice.TILE1 / 4 == choice.TILE1 / 4))
                    {
                        fTile.AddTile(choice.TILE1);//add其实只能该牌
                        fTile.Choice.TYPE = FrozenType.FROZEN_UPQUADRUPLET;
                    }

                }
                return;
            }
            var frozenTile = new FrozenTile(_tileDir, choice, iArrowID, m_scale);
            AddItem(frozenTile);
        }
    }
}
