/*
 * Builds one side of the tile wall as a container of face-down tiles, choosing the tile scale and
 * draw order by side. The constructor measures one face-down tile and derives per-tile offsets and
 * the container size from it. AddTile appends tiles at the current display scale, and UpdateShow
 * adjusts which tile of each pair is visible.
 */
using Controls.Item;

namespace MaJiangCommon
{
    public class WallTiles : MJGroupContainer
    {
        public WallTiles(ETileOrientation tileDir, int nWrapCount)
            : base(tileDir, nWrapCount)
        {
            if (tileDir == ETileOrientation.eTileOri_Up || tileDir == ETileOrientation.eTileOri_Down)
            {
                _tileScale = MaJiangConfig.f_MyWallTileScale;
            }
            else
            {
                _tileScale = MaJiangConfig.f_OtherWallTileScale;
            }

            if (tileDir == ETileOrientation.eTileOri_Right || tileDir == ETileOrientation.eTileOri_Up)
            {
                _bReverseDraw = true;
            }
            Tile tmpTile = new Tile(0, _tileScale, tileDir, ETileState.ETileState_Down);
            _szItem = tmpTile.ItemSize;

            int tileOffsetY1 = (int)(MaJiangConfig.n_TileOffsetY * _tileScale);
            int tileOffsetY2 = (int)(MaJiangConfig.n_TileOffsetY_2 * _tileScale);
            switch (tileDir)
            {
                case ETileOrientation.eTileOri_Down:
                case ETileOrientation.eTileOri_Up:
                    {
                        _szOffset.Width = _szItem.Width;
                        // On the top and bottom walls the per-item offset is one tile width across
                        // and minus the first scaled offset vertically, and the container is that
                        // offset taller than one tile.
                        _szOffset.Height = -tileOffsetY1;
                        _szSize.Width = nWrapCount * _szItem.Width;
                        _szSize.Height = _szItem.Height + tileOffsetY1;
                    }

                    break;
                case ETileOrientation.eTileOri_Right:
                case ETileOrientation.eTileOri_Left:
                    {
                        _szOffset.Width = 0;
                        // Side walls overlap tiles vertically by the second scaled offset, so
                        // nWrapCount tiles take nWrapCount times the reduced height plus both
                        // offsets.
                        _szOffset.Height = _szItem.Height - tileOffsetY2;
                        _szLineOffset.Height = tileOffsetY1;
                        _szSize.Width = _szItem.Width;
                        _szSize.Height = nWrapCount * _szOffset.Height + tileOffsetY1 + tileOffsetY2;
                    }

                    break;
            }
        }

        public void AddTile(int tileID)
        {
            Tile wallTile = new Tile(tileID, _tileScale, _tileDir, ETileState.ETileState_Down, m_scale);
            AddItem(wallTile);
        }


        public void UpdateShow()
        {
            // Pairs index i with i+18, swapped when drawn in reverse, and stops at the first
            // missing tile; e.g. i=0 pairs items 0 and 18.
            for (int i = 0; i < _uWrapCount; i++)
            {
                Tile t1;
                Tile t2;
                if (_bReverseDraw)
                {
                    t1 = (Tile)GetItemByIndex(i + 18);
                    t2 = (Tile)GetItemByIndex(i);
                }
                else
                {
                    t1 = (Tile)GetItemByIndex(i);
                    t2 = (Tile)GetItemByIndex(i + 18);
                }

                if (t1 == null || t2 == null)
                    break;

                // When the first tile of a pair is hidden but the second is still shown,
                // visibility moves to the first.
                if (!t1.IsShow && t2.IsShow)
                {
                    t2.SetShow(false);
                    t1.SetShow(true);
                }
            }
        }
    }
}
