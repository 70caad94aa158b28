/*
 * Lays out one player's hand as a container of standing Tile items, sized and spaced by the side
 * of the table it faces. The constructor fixes the tile scale, item size, container size and the
 * extra gap for a freshly drawn tile. AddTile and AddNewTile append tiles, and UpdateLayoutForAdd
 * picks each tile's slot from the tile count, the wrap count and the number of frozen groups.
 * Every add or remove made through the overrides calls _FOnUpdate. HasNewTile records whether the
 * last tile is a drawn one shifted aside.
 */
using System;
using System.Collections.Generic;
using Controls.Item;
using System.Drawing;

namespace MaJiangCommon
{
    public class HandTiles : MJGroupContainer
    {

        public bool HasNewTile { get; set; }

        /// <summary>
        /// A throwaway tile with ID 0 is built only to measure one standing tile at this scale; the
        /// new-tile gap stays zero when nWrapCount is 3 or less.
        /// </summary>
        public HandTiles(ETileOrientation tileDir, int nWrapCount, bool bFrozen = false) : base(tileDir, nWrapCount)
        {
            HasNewTile = false;
            _bFrozen = bFrozen;

            if (tileDir == ETileOrientation.eTileOri_Down)
            {
                _tileScale = MaJiangConfig.f_MyHandTileScale;

            }
            else
            {
                _tileScale = MaJiangConfig.f_OtherHandTileScale;
            }

            Tile tmpTile = new Tile(0, _tileScale, tileDir, ETileState.eTileState_Stand);
            _szItem = tmpTile.ItemSize;

            if (nWrapCount > 3)
            {
                _nNewTileOffset = (int)(MaJiangConfig.n_NewTileOffset * _tileScale);
            }

            switch (tileDir)
            {
                case ETileOrientation.eTileOri_Down:
                    {
                        _szSize.Width = nWrapCount * _szItem.Width + _nNewTileOffset;
                        _szSize.Height = _szItem.Height;
                        _szOffset = _szItem;
                        //手牌初始化状态下正常偏移量
                        _szOffset.Height = 15;
                    }

                    break;
                case ETileOrientation.eTileOri_Right:
                    {
                        _bReverseDraw = true;
                        // Side hands overlap tiles by half their height, so nWrapCount tiles need
                        // nWrapCount+1 half-heights plus the gap; e.g. 13 tiles of height 40 give
                        // 14*20 = 280 plus the gap.
                        _szOffset.Height = (int)(_szItem.Height * 0.5f);
                        _szSize.Width = _szItem.Width;
                        _szSize.Height = (nWrapCount + 1) * _szOffset.Height + _nNewTileOffset;
                    }

                    break;
                case ETileOrientation.eTileOri_Up:
                    {
                        _szSize.Width = nWrapCount * _szItem.Width + _nNewTileOffset;
                        _szSize.Height = _szItem.Height;
                        _szOffset = _szItem;
                    }
                    break;
                case ETileOrientation.eTileOri_Left:
                    {
                        _szOffset.Height = (int)(_szItem.Height * 0.5f);
                        _szSize.Width = _szItem.Width;
                        _szSize.Height = (nWrapCount + 1) * _szOffset.Height + _nNewTileOffset;
                    }
                    break;
            }

        }

        public void ClearTiles()
        {
            RemoveAll();
        }

        //摸牌
        public void AddNewTile(int tileID, bool bBaida = false)
        {
            AddTile(tileID, bBaida);

            // AddTile appends, so the drawn tile is the last item; it is pushed away from the rest
            // by the gap: toward +X on the bottom, -Y on the right, -X on top and +Y on the left.
            Tile addTile = (Tile)_Items[_Items.Count - 1];
            Point ptOffset = new Point(0, 0);
            switch (_tileDir)
            {
                case ETileOrientation.eTileOri_Down:
                    ptOffset.X = _nNewTileOffset;
                    break;
                case ETileOrientation.eTileOri_Right:
                    ptOffset.Y = -_nNewTileOffset;
                    break;
                case ETileOrientation.eTileOri_Up:
                    ptOffset.X = -_nNewTileOffset;
                    break;
                case ETileOrientation.eTileOri_Left:
                    ptOffset.Y = _nNewTileOffset;
                    break;
            }

            Point pt = addTile.Position;
            pt.Offset(ptOffset);
            addTile.Position = pt;

            HasNewTile = true;
        }

        //出牌
        //出牌只解决手牌中的，桌面上的不管
        public void RemoveNewTile()
        {
            if (_Items.Count > 0)
            {
                ItemBase newTile = _Items[_Items.Count - 1];
                RemoveItem(newTile);
            }
            // The flag is cleared even when the hand was already empty.
            HasNewTile = false;
        }

        /// <summary>
        /// 手里是否有这张牌（同一个牌号）
        /// </summary>
        public bool FindTile(Tile tile)
        {
            foreach (ItemBase item in _Items)
            {
                // Matches the exact ID only, so IDs 40 and 41, which SetTileDef both maps to
                // bamboo 2, do not match each other.
                if (((Tile)item).TileID == tile.TileID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 出牌时间到时打出的牌号：刚摸的牌，没有则手里最后一张（新牌总在最后）；空手为 TileDef.InvalidTileID
        /// </summary>
        public int AutoDiscard()
        {
            if (_Items.Count == 0)
            {
                return TileDef.InvalidTileID;
            }
            return ((Tile)_Items[_Items.Count - 1]).TileID;
        }

        public void ReLayout()
        {
            ItemBase[] arrItem = new ItemBase[_Items.Count];
            _Items.CopyTo(arrItem);
            // The list is cleared directly rather than through RemoveItem, so no callbacks fire
            // for the removal; each tile is then re-added in its old order through AddItem, which
            // calls _FOnUpdate once per tile.
            _Items.Clear();

            foreach (var item in arrItem)
            {
                AddItem(item);
            }
        }

        public void AddTile(int tileID, bool bBaida = false)
        {
            // A frozen hand that already holds at least the wrap count grows to one item height
            // plus 15.
            if (_Items.Count >= _uWrapCount && _bFrozen)
            {
                _szSize.Height = _szItem.Height + 15;
            }

            Tile addTile = new Tile(tileID, _tileScale, _tileDir, ETileState.eTileState_Stand, m_scale, bBaida);
            AddItem(addTile);
        }

        public override Point UpdateLayoutForAdd()
        {
            int addPos = _Items.Count;
            // One slot is skipped once the wrap count is reached, and each frozen group shifts the
            // tile by three slots; e.g. wrap 13, 13 tiles held and one frozen group give slot 13 +
            // 1 + 3 = 17.
            if (addPos >= _uWrapCount)
                addPos++;
            addPos += _iFrozenTimes * 3;

            return CaculatePosition(addPos);
        }

        public override void AddItem(ItemBase iBase, bool bPushBack = true)
        {
            base.AddItem(iBase, bPushBack);
            if (_FOnUpdate != null)
                _FOnUpdate();
        }
        public override bool RemoveItem(ItemBase iBase)
        {
            bool result = base.RemoveItem(iBase);
            if (_FOnUpdate != null)
                _FOnUpdate();
            return result;
        }
        public override bool RemoveItemByIndex(int iIndex)
        {
            bool result = base.RemoveItemByIndex(iIndex);

            if (_FOnUpdate != null)
                _FOnUpdate();
            return result;
        }
        int _iFrozenTimes;
        public int FrozenTimes
        {
            get { return _iFrozenTimes; }
            set { _iFrozenTimes = value; }
        }

        public override void SetSize(Size sz, float scale = 1)
        {
            base.SetSize(sz, scale);
            // A count with remainder 2 (e.g. 14 or 11) is treated as holding a drawn tile, so the
            // new-tile gap is reapplied to the last tile after base.SetSize has run, in the same
            // directions as AddNewTile.
            if (_Items.Count % 3 == 2 && !_bFrozen)
            {
                Tile addTile = (Tile)_Items[_Items.Count - 1];
                Point ptOffset = new Point(0, 0);
                switch (_tileDir)
                {
                    case ETileOrientation.eTileOri_Down:
                        ptOffset.X = _nNewTileOffset;
                        break;
                    case ETileOrientation.eTileOri_Right:
                        ptOffset.Y = -_nNewTileOffset;
                        break;
                    case ETileOrientation.eTileOri_Up:
                        ptOffset.X = -_nNewTileOffset;
                        break;
                    case ETileOrientation.eTileOri_Left:
                        ptOffset.Y = _nNewTileOffset;
                        break;
                }

                Point pt = addTile.Position;
                pt.Offset(ptOffset);
                addTile.Position = pt;
            }
        }

        int _nNewTileOffset;
        /// <summary>
        /// Called with no arguments after every add or remove made through this class's overrides;
        /// null means no listener.
        /// </summary>
        public DEvent_Void _FOnUpdate;

        /// <summary>
        /// Set only by the constructor; it enables the height growth in AddTile and disables the
        /// re-shift in SetSize.
        /// </summary>
        bool _bFrozen;
    }

}
