/*
 * Places tiles in a grid whose fill direction follows the tile orientation, wrapping after a set
 * count per line. Each added item takes its position from how many items the container already
 * holds. It also receives the container's hit-test flag and its press and mouse callbacks.
 * Resizing scales the step sizes from their first-seen values, then re-adds every item in order so
 * positions are recomputed from index zero.
 */
using System.Collections.Generic;
using Controls.Item;
using System.Drawing;
using ValreRen.Controls;

namespace MaJiangCommon
{
    public class MJGroupContainer : ItemContainer
    {

        protected ETileOrientation _tileDir;

        protected float _tileScale = MaJiangConfig.f_MyHandTileScale;
        /// <summary>
        /// Items per line before wrapping; it is used as a divisor, so it must not be zero.
        /// </summary>
        protected int _uWrapCount = 1;
        /// <summary>
        /// Step between neighbouring items; if it is zero when a position is computed, it is
        /// replaced by the item size.
        /// </summary>
        protected Size _szOffset = new Size(0, 0);
        /// <summary>
        /// Extra shift per item and per line, used only by the Right and Left orientations.
        /// </summary>
        protected Size _szLineOffset = new Size(0, 0);
        protected Size _szItem = new Size(0, 0);

        protected Size _OldOffset = new Size(0, 0);
        protected Size _OldLineOffset = new Size(0, 0);
        protected Size _OldItem = new Size(0, 0);

        public MJGroupContainer(ETileOrientation tileDir, int nWrapCount)
            : base()
        {
            _tileDir = tileDir;
            _uWrapCount = nWrapCount;
        }

        public void SetOffset(Size szOffset, Size szLineOffset)
        {
            _szOffset = szOffset;
            _szLineOffset = szLineOffset;
        }



        /// <summary>
        /// Callbacks are copied onto items as they are added, so a callback set after items exist
        /// reaches them only at the next Relayout.
        /// </summary>
        public void InitOnPressCallBack(DEvent_PItem DPress)
        {
            _OnPress = DPress;
        }

        public void InitOnMouseInCallBack(DEvent_PItem DMouseIn)
        {
            _OnMouseIn = DMouseIn;
        }

        public void InitOnMouseOutCallBack(DEvent_PItem DMouseOut)
        {
            _OnMouseOut = DMouseOut;
        }

        protected Point CaculatePosition(int uCurCount)
        {

            if (_szOffset.Width == 0 && _szOffset.Height == 0)
            {
                _szOffset = _szItem;
            }

            // This is how much one item overlaps the next. Subtracting it in the mirrored
            // orientations keeps the first item flush with the far edge, e.g. Up with count 0
            // gives X = width minus item width.
            Size szSubOffset = _szItem - _szOffset;

            int uLine = 0;
            int uSub = 0;

            Point oldPoint = new Point(0, 0);

            switch (_tileDir)
            {
                case (ETileOrientation.eTileOri_Down):

                    {

                        uLine = uCurCount % _uWrapCount;
                        uSub = uCurCount / _uWrapCount;

                        oldPoint.X = _szOffset.Width * uLine;
                        oldPoint.Y = _szOffset.Height * uSub;

                        break;
                    }

                case (ETileOrientation.eTileOri_Right):

                    {
                        uLine = uCurCount / _uWrapCount;


                        uSub = uCurCount % _uWrapCount;

                        oldPoint.X = _szOffset.Width * uLine;
                        // With count 0 this is the container height minus one item height minus
                        // twice the vertical line offset, so the first item sits at the bottom.
                        oldPoint.Y = _szSize.Height - _szOffset.Height * (uSub + 1) - szSubOffset.Height - 2*_szLineOffset.Height;



                        oldPoint.X += (uSub * _szLineOffset.Width);
                        oldPoint.Y += uLine*_szLineOffset.Height;


                        break;
                    }

                case (ETileOrientation.eTileOri_Up):

                    {

                        uLine = uCurCount % _uWrapCount;

                        uSub = uCurCount / _uWrapCount;

                        oldPoint.X = _szSize.Width - _szOffset.Width * (uLine + 1) - szSubOffset.Width;
                        oldPoint.Y = _szSize.Height - _szOffset.Height * (uSub + 1) - szSubOffset.Height;


                        break;
                    }

                case (ETileOrientation.eTileOri_Left):
                    {
                        uLine = uCurCount / _uWrapCount;
                        uSub = uCurCount % _uWrapCount;

                        oldPoint.X = _szSize.Width - _szOffset.Width * (uLine + 1) - szSubOffset.Width;
                        oldPoint.Y = _szOffset.Height * (uSub);


                        oldPoint.X -= (uSub * _szLineOffset.Width);
                        oldPoint.Y -= uLine * _szLineOffset.Height;



                        break;
                    }

            }

            return oldPoint;
        }

        /// <summary>
        /// Emptying the list first makes AddItem count from zero again, so each item gets the
        /// position of its list index under the current offsets. Any item that was the static
        /// watched or focused item is also cleared from that slot.
        /// </summary>
        protected void Relayout()
        {

            List<ItemBase> newItems = new List<ItemBase>();

            foreach (ItemBase iBase in _Items)
            {
                newItems.Add(iBase);
            }

            _Items.Clear();



            foreach (ItemBase iBase in newItems)
            {
                AddItem(iBase);
                
                    
                if (ItemBase.s_pWatch == iBase)
                {
                    ItemBase.s_pWatch = null;
                }


                if (ItemBase.s_pFocus == iBase)
                {
                    ItemBase.s_pFocus = null;
                }

                
                
            }

            newItems.Clear();


        }

        public override void AddItem(ItemBase iBase, bool bPushBack = true)
        {



            // The item's own hit-test flag and callbacks are overwritten with the container's.
            iBase.IsDoHitTest = _bDoHitTest;

            // This must run before base.AddItem, since the position comes from the count before
            // this item joins.
            Point pPos = UpdateLayoutForAdd();

            iBase.Position = pPos;



            iBase._OnPress = _OnPress;
            iBase._OnMouseIn = _OnMouseIn;
            iBase._OnMouseOut = _OnMouseOut;



            base.AddItem(iBase, bPushBack);
        }


        public override Point UpdateLayoutForAdd()
        {
            int uCount =_Items.Count;//add之前获取count

            return CaculatePosition(uCount);
        }




        /// <summary>
        /// Unscaled offsets and item size are captured on first call, so each scale applies to the
        /// originals and repeated calls do not compound rounding. A zero offset stays zero, since
        /// CaculatePosition has since set _szOffset to the scaled item size.
        /// </summary>
        public override void SetSize(Size sz, float scale = 1f)
        {

            if (_OldOffset.Width == 0 && _OldOffset.Height == 0 && _OldItem.Width == 0 && _OldItem.Height == 0)
            {
                _OldOffset = _szOffset;
            }


            if (_OldLineOffset.Width == 0 && _OldLineOffset.Height == 0)
            {
                _OldLineOffset = _szLineOffset;
            }


            if (_OldItem.Width == 0 && _OldItem.Height == 0)
            {
                _OldItem = _szItem;
            }




            _szOffset.Width = (int)(_OldOffset.Width * scale);
            _szOffset.Height = (int)(_OldOffset.Height * scale);



            _szLineOffset.Width = (int)(_OldLineOffset.Width * scale);
            _szLineOffset.Height = (int)(_OldLineOffset.Height * scale);



            _szItem.Width = (int)(_OldItem.Width * scale);
            _szItem.Height = (int)(_OldItem.Height * scale);





            base.SetSize(sz, scale);
            Relayout();
        }
    }


}
