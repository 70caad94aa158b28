/*
 * Groups child items under a parent that draws its own background image first and then its
 * children, offset by the container's position. Drawing runs in passes of ascending ZOrder. Hit
 * testing walks the child list backwards and descends recursively, returning the deepest child
 * that was hit rather than the container. Resizing pushes the container's size and scale to each
 * child's OnParentSizeChange, and removing or hiding children clears the shared focus and watch
 * slots when they point at a direct child.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Controls.Item
{
    public class ItemContainer : ItemImage
    {
        /// <summary>
        /// The live list: adding through it skips AddItem, so Parent stays unset.
        /// </summary>
        public List<ItemBase> Items
        { 
            get { return _Items; }
        }
        protected List<ItemBase> _Items = new List<ItemBase>();
        /// <summary>
        /// One flag shared by every container, not kept per instance.
        /// </summary>
        protected static bool s_bIsDirty;
        public static bool IsDirty
        {
            set { s_bIsDirty = value; }
            get { return s_bIsDirty; }
        }
        public int ItemCount
        {
            get { return _Items.Count; }
        }
        /// <summary>
        /// When set, items with the same ZOrder are drawn from the end of the list to the start.
        /// </summary>
        protected bool _bReverseDraw;

        public ItemContainer() { }
        /// <summary>
        /// Returns the first direct child whose Name matches by string equality, or null; nested
        /// containers are not searched.
        /// </summary>
        public ItemBase GetItem(string strName)
        {
            foreach (ItemBase iBase in _Items)
            {
                if (iBase.Name == strName)
                {
                    return iBase;
                }
            }
            return null;
        }
        public ItemBase GetItemByIndex(int iIndex)
        {
            if (iIndex < 0 || iIndex >= _Items.Count)
            {
                return null;
            }
            return _Items[iIndex];
        }

        /// <summary>
        /// Only direct children are compared with the slots, and the slots are cleared before the
        /// list is emptied.
        /// </summary>
        public void RemoveAll()
        {
            foreach (ItemBase iBase in _Items)
            {
                if(iBase == ItemBase.s_pWatch)
                {
                    ItemBase.s_pWatch = null;
                }
                if(iBase == ItemBase.s_pFocus)
                {
                    ItemBase.s_pFocus = null;
                }
            }
            _Items.Clear();
        }

        //!virtual function
        public override void SetShow(bool bShow)
        {
            base.SetShow(bShow);
            if (!bShow)
            {
                foreach (ItemBase iBase in _Items)
                {
                    if (ItemBase.s_pFocus == iBase)
                    {
                        ItemBase.s_pFocus = null;
                    }
                    if (ItemBase.s_pWatch == iBase)
                    {
                        ItemBase.s_pWatch = null;
                    }
                }
            }
        }

        public override void Draw(System.Drawing.Graphics g, System.Drawing.Point ptParentOffset)
        {
            base.Draw(g, ptParentOffset);
            System.Drawing.Point ptOffset = _ptPos;
            ptOffset.Offset(ptParentOffset);
            // Each pass draws the children whose ZOrder equals iZIdx and counts them, hidden ones
            // included, until all are counted. ZOrders 0, 2, 0 take three passes: two items, none,
            // then one.
            int iDrawIdx = 0, iZIdx = 0, iTotalCount = this._Items.Count;
            if (_bReverseDraw)
            {
                while (iDrawIdx < iTotalCount)
                {
                    for (int i = this._Items.Count - 1; i >= 0; i--)
                    {
                        ItemBase iBase = _Items[i];
                        if (iBase.ZOrder != iZIdx)
                            continue;

                        iDrawIdx++;
                        if (iBase.IsShow)
                            iBase.Draw(g, ptOffset);
                    }
                    iZIdx++;
                }
                return;
            }

            while (iDrawIdx < iTotalCount)
            {
                foreach (ItemBase iBase in _Items)
                {
                    if (iBase.ZOrder != iZIdx)
                        continue;

                    iDrawIdx++;
                    if (iBase.IsShow)
                        iBase.Draw(g, ptOffset);
                }
                iZIdx++;
            }
        }
        /// <summary>
        /// Hidden or disabled children are skipped unless they set IsForceUpdate.
        /// </summary>
        public override void Update(ulong dwDelTick)
        {
            foreach (ItemBase iBase in _Items)
            {
                if (iBase.IsForceUpdate || (iBase.IsShow && (iBase.State != EItemState.eItemStateDisable)))
                {
                    iBase.Update(dwDelTick);
                }
            }
        }

        /// <summary>
        /// The container's own rectangle must be hit first; a point inside it that hits no child
        /// still returns null.
        /// </summary>
        public override ItemBase HitTest(System.Drawing.Point ptLogic, System.Drawing.Point ptParentOffset)
        {
            if (base.HitTest(ptLogic, ptParentOffset) == null)
            {
                return null;
            }
            return this.PostHitTest(ptLogic, ptParentOffset);
        }
        /// <summary>
        /// Children are tested by list index from last to first, ignoring ZOrder. The first child
        /// hit has its PostHitTest returned, so nested containers descend to their deepest hit.
        /// </summary>
        public override ItemBase PostHitTest(System.Drawing.Point ptLogic, System.Drawing.Point ptParentOffset)
        {
            System.Drawing.Point pGlobal = _ptPos;
            pGlobal.Offset(ptParentOffset);
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                ItemBase iSon = _Items[i];
                if (iSon.HitTest(ptLogic, pGlobal) != null)
                {
                    return iSon.PostHitTest(ptLogic, pGlobal);
                }
            }
            return null;
        }
        public override void SetSize(Size sz, float scale = 1.0f)
        {
            base.SetSize(sz, scale);
            // Each child rescales against the container's new size; a child container's SetSize
            // then recurses into its own children.
            for (int i = _Items.Count - 1; i >= 0; i--)
            {
                _Items[i].OnParentSizeChange(sz, scale);
            }
        }

        public virtual System.Drawing.Point UpdateLayoutForAdd()
        {
            return new System.Drawing.Point(0, 0);
        }
        /// <summary>
        /// Sets Parent so GetGlobalRect can walk upward. Inserting at the front draws the item
        /// first within its ZOrder and hit-tests it last.
        /// </summary>
        public virtual void AddItem(ItemBase iBase, bool bPushBack = true)
        {
            iBase.Parent = this;
            if (bPushBack)
            {
                _Items.Add(iBase);
            }
            else {
                _Items.Insert(0, iBase);
            }
        }
        /// <summary>
        /// Matches by reference and returns right after Remove, so the enumeration does not
        /// continue over the changed list.
        /// </summary>
        public virtual bool RemoveItem(ItemBase iBase)
        {
            foreach (ItemBase iB in _Items)
            {
                if (iB == iBase)
                {
                    if (iB == ItemBase.s_pWatch)
                    {
                        ItemBase.s_pWatch = null;
                    }
                    if (iB == ItemBase.s_pFocus)
                    {
                        ItemBase.s_pFocus = null;
                    }
                    _Items.Remove(iBase);
                    return true;
                }
            }
            return false;
        }
        //!suggest RemoveItem
        public virtual bool RemoveItemByIndex(int iIndex)
        {
            if (iIndex >= _Items.Count || iIndex < 0)
            {
                return false;
            }
            if (_Items[iIndex] == ItemBase.s_pWatch)
            {
                ItemBase.s_pWatch = null;
            }
            if (_Items[iIndex] == ItemBase.s_pFocus)
            {
                ItemBase.s_pFocus = null;
            }
            _Items.RemoveAt(iIndex);
            return true;
        }
    }
}
