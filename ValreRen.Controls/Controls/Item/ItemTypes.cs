/*
 * Declares the item callback delegates, one taking no arguments and one taking an ItemBase, plus
 * the item state enum and a layout alignment enum whose values are separate bits.
 */
using ValreRen.Controls;

namespace Controls.Item
{
    public delegate void DEvent_Void();
    public delegate void DEvent_PItem(ItemBase iBase);
    public enum EItemState
    {
        eItemStateNormal = 0,  // 空闲
        eItemStateWatch,   // 被注意
        eItemStatePress,     // 按下
        eItemStateDisable,     // 屏蔽掉的item
        /// <summary>
        /// Equals 4, the number of item states declared above it.
        /// </summary>
        eItemStateMax,
    }

    public enum ELayoutAlign
    {
        eLayoutAlignNone            = 0,
        /// <summary>
        /// Each flag is one bit, so they combine, for example HCenter | VCenter gives 3.
        /// </summary>
        eLayoutAlignHCenter         = 1 << 0,
        eLayoutAlignVCenter         = 1 << 1,
        eLayoutAlignLeft            = 1 << 2,
        eLayoutAlignTop             = 1 << 3,
        eLayoutAlignRight           = 1 << 4,
        eLayoutAlignBottom          = 1 << 5,
    }
}
