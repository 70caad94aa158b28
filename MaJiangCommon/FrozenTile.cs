/*
 * Builds and draws one exposed meld as a small container of three or four Tile items, plus an
 * arrow image marking one tile. The constructor sizes the group from a sample tile and the
 * orientation, then adds the tiles from the FrozenChoice. It rotates the arrow and centres it on
 * the tile picked by the low byte of SPECIAL, or on the fourth tile of a kong. AddItem and
 * UpdateLayoutForAdd place the fourth tile, Draw paints the tiles and then the arrow, and SetSize
 * re-centres the arrow after a resize.
 */
using System.Drawing;

namespace MaJiangCommon
{
    public class FrozenTile : MJGroupContainer
    {
        public FrozenChoice Choice { get; set; }

        private bool _bDrawArrow = true;                                                            // 是否绘制反扣箭头
        private Image _imgArrow = MaJiangCommon.Properties.Resources.Arrow;     // 反扣箭头
        private Point _ptArrow = new Point(0, 0);                                                   // 反扣箭头位置
        /// <param name="choice">选择</param>
        /// <param name="iArrowID">反面方向，0-4</param>
        public FrozenTile(ETileOrientation tileDir, FrozenChoice choice, int iArrowID = 0, float scale = 1.0f)
            : base(tileDir, 3)
        {
            Choice = choice;
            if (tileDir == ETileOrientation.eTileOri_Up)
            {
                // Melds in the Up orientation use one configured tile scale; every other
                // orientation uses another.
                _tileScale = MaJiangConfig.f_MyFrozenTileScale;
            }
            else
            {
                _tileScale = MaJiangConfig.f_OtherFrozenTileScale;
            }
 
            if (tileDir == ETileOrientation.eTileOri_Right)
            {
                // Right-side groups draw in reverse until a fourth tile arrives, at which point
                // AddItem switches the order back.
                _bReverseDraw = true;
            }
            // Tile id 0 is only a sample for reading ItemSize and is never added.
            var tile = new Tile(0, _tileScale, tileDir, ETileState.eTileState_Up,1.0f,false);
            _szItem = tile.ItemSize;
            int iOffset = (int)(MaJiangConfig.n_TileOffsetY * _tileScale);
            // 计算位置偏移
            switch (tileDir)
            {
                case ETileOrientation.eTileOri_Down:
                    _szOffset.Width = _szItem.Width;
                    _szOffset.Height = -iOffset;
                    _szSize.Width = _uWrapCount * _szItem.Width;
                    _szSize.Height = _szItem.Height;
                    break;
                case ETileOrientation.eTileOri_Up:
                    _szOffset.Width = _szItem.Width;
                    _szOffset.Height = iOffset;
                    _szSize.Width = _uWrapCount * _szItem.Width;
                    _szSize.Height = _szItem.Height;
                    break;
                case ETileOrientation.eTileOri_Right:
                    _szOffset.Width = 0;
                    // Side groups stack vertically, each tile overlapping the one before it by
                    // iOffset. With an 80-high tile, an iOffset of 10 and a wrap count of 3, the
                    // group is 3 * 70 + 10 = 220 high.
                    _szOffset.Height = _szItem.Height - iOffset;
                    _szLineOffset.Height = -iOffset;
                    _szSize.Width = _szItem.Width;
                    _szSize.Height = _uWrapCount * _szOffset.Height + iOffset;
                    break;
                case ETileOrientation.eTileOri_Left:
                    _szOffset.Width = 0;
                    _szOffset.Height = _szItem.Height - iOffset;
                    _szLineOffset.Height = iOffset;
                    _szSize.Width = _szItem.Width;
                    _szSize.Height = _uWrapCount * _szOffset.Height + iOffset;
                    break;
            }
            // _oldSize keeps the unscaled size. base.SetSize is called directly, bypassing this
            // class's override, because the arrow is placed only after the tiles are added.
            _oldSize = _szSize;
            if (scale != 1.0f)
            {
                Size szTemp=new Size(0,0);
                szTemp.Width = (int)(_szSize.Width * scale);
                szTemp.Height = (int)(_szSize.Height * scale);
                base.SetSize(szTemp,scale);
            }

            var tile1 = choice.TILE1;
            var tile2 = choice.TILE2;
            var tile3 = choice.TILE3;
            var tile4 = choice.TILE4;
            var index = choice.SPECIAL & 0xFF;

            if (choice.TYPE == FrozenType.FROZEN_DARKQUADRUPLET)
            {
                //扣4个的情况，不显示扑克0-9999
                tile1 = -1;
                tile2 = -1;
                tile3 = -1;
            }
            

            // Only kong types keep a fourth tile, and their arrow always sits on it, whatever
            // SPECIAL holds.
            if (IsKong(choice.TYPE))
                index = 3;
            else
                tile4 = -1;

            AddTile(tile1);
            AddTile(tile2);
            AddTile(tile3);
            if (tile4 >= 0)
                AddTile(tile4);

            // RotateFlip turns the image in place. An iArrowID of 1, or any value other than 0, 2
            // and 3, leaves the arrow unrotated, and a negative id also turns drawing off below.
            switch (iArrowID)
            {
                case 0:
                    _imgArrow.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    break;
                case 2:
                    _imgArrow.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    break;
                case 3:
                    _imgArrow.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    break;
            }
            _ptArrow = GetItemByIndex(index).Position;
            Point ptTemp=new Point(0,0);
            // Centres the scaled arrow on the tile: with a 60-wide tile, a 20-wide arrow and both
            // scales at 1, the arrow sits (60 - 20) / 2 = 20 pixels in.
            ptTemp.X = (_szItem.Width-(int)( _imgArrow.Width * _tileScale * scale))/2;
            ptTemp.Y = (_szItem.Height -(int)( _imgArrow.Height *_tileScale * scale))/2;
            _ptArrow.Offset(ptTemp);
            if (iArrowID < 0)
                _bDrawArrow = false;
        }

        private static bool IsKong(FrozenType type)
        {
            return type == FrozenType.FROZEN_LIGHTQUADRUPLET
                || type == FrozenType.FROZEN_DARKQUADRUPLET
                || type == FrozenType.FROZEN_UPQUADRUPLET;
        }

        public void AddTile(int tileID)
        {
            var tile = new Tile(tileID, _tileScale, _tileDir, ETileState.eTileState_Up,m_scale,false);
            AddItem(tile);
        }

        public override void AddItem(Controls.Item.ItemBase iBase, bool bPushBack = true)
        {
            base.AddItem(iBase, bPushBack);
            // Once the fourth tile of a right-side group lands, the reverse draw order is dropped
            // and the first and third tiles trade positions.
            if (ItemCount == 4 && _tileDir == ETileOrientation.eTileOri_Right)
            {
                _bReverseDraw = false;  // 恢复绘画顺序
                var pt = _Items[0].Position;
                _Items[0].Position = _Items[2].Position;
                _Items[2].Position = pt;
            }
        }

        public override Point UpdateLayoutForAdd()
        {
            int count = _Items.Count;
            // When the wrap count is reached, one slot is skipped, so with a wrap count of 3 the
            // fourth tile goes to slot 4 rather than slot 3.
            if (count >= _uWrapCount)
                count++;
            return CaculatePosition(count);
        }



        public override void Draw(Graphics g, Point ptParentOffset)
        {
            base.Draw(g, ptParentOffset);
            Point ptTotal = _ptPos;
            ptTotal.Offset(ptParentOffset);
            ptTotal.Offset(_ptArrow);
            // The arrow is drawn at the group position plus the parent offset plus _ptArrow, and
            // its size is scaled by both the tile scale and m_scale.
            if (_bDrawArrow && _imgArrow != null && Choice.TYPE != FrozenType.FROZEN_DARKQUADRUPLET)
                //其他类型都要画箭头,四扣箭头不绘制
                g.DrawImage(_imgArrow, ptTotal.X, ptTotal.Y, _imgArrow.Width * _tileScale*m_scale, _imgArrow.Height * _tileScale*m_scale);
        }

        public override void SetSize(Size sz, float scale = 1)
        {
            base.SetSize(sz, scale);
            // 更新反扣箭头位置
            if (_Items.Count < 3)
                return;
            // Same rule as the constructor: a kong's arrow stays on the fourth tile.
            int index = IsKong(Choice.TYPE) ? 3 : Choice.SPECIAL & 0xFF;
            _ptArrow = GetItemByIndex(index).Position;
            Point ptTemp = new Point(0, 0);
            ptTemp.X = (_szItem.Width - (int)(_imgArrow.Width * _tileScale * scale)) / 2;
            ptTemp.Y = (_szItem.Height - (int)(_imgArrow.Height * _tileScale * scale)) / 2;
            _ptArrow.Offset(ptTemp);
        }
    }
}
