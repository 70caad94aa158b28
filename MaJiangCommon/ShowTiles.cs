/*
 * Lays out a hand in a single row or column, using the own-hand scale for Down and the other-hand
 * scale for every other orientation. UpdateLayoutForAdd picks the slot index for each new tile. It
 * leaves a gap after the wrap count and shifts tiles by three slots for each FrozenTimes.
 */
using System.Drawing;
using System.Windows.Forms;
using Controls.Item;

namespace MaJiangCommon
{
    public class ShowTiles : MJGroupContainer
    {
        public int FrozenTimes { get; set; }
        public ShowTiles( ETileOrientation tileDir, int nWrapCount )
            : base( tileDir, nWrapCount ) // init
        {
            if( tileDir == ETileOrientation.eTileOri_Down )
                _tileScale = MaJiangConfig.f_MyHandTileScale;
            else
                _tileScale = MaJiangConfig.f_OtherHandTileScale;

            // Unlike RiverTiles, only Right reverses drawing here.
            if( tileDir == ETileOrientation.eTileOri_Right )
                _bReverseDraw = true;

            Tile tile = new Tile( 0, _tileScale, tileDir, ETileState.eTileState_Up, 1.0f, false );
            _szItem = tile.ItemSize;

            int offsetY = (int)( MaJiangConfig.n_TileOffsetY * _tileScale );

            _szOffset.Height = _szItem.Height - offsetY;
            _szOffset.Width = _szItem.Width;

            switch( tileDir )
            {
                case ETileOrientation.eTileOri_Down:
                case ETileOrientation.eTileOri_Up:
                    _szSize.Width = nWrapCount * _szItem.Width;
                    // One line tall: a single step plus offsetY restores a full tile height.
                    _szSize.Height = _szOffset.Height + offsetY;
                    break;
                case ETileOrientation.eTileOri_Right:
                case ETileOrientation.eTileOri_Left:
                    _szSize.Width = _szItem.Width;
                    _szSize.Height = nWrapCount * _szOffset.Height + offsetY;
                    break;
            }
        }

        public void AddTile( int tileID )
        {
            Tile tile = new Tile( tileID, _tileScale, _tileDir, ETileState.eTileState_Up, this.m_scale, false );
            this.AddItem( tile, true );
        }

        public override Point UpdateLayoutForAdd()
        {
            // Once the count reaches the wrap count, one slot is skipped.
            int iIndex = this._Items.Count;
            if( iIndex >= this._uWrapCount )
                iIndex++;

            // Example: wrap count 13, 13 items and FrozenTimes 2 give 13, then 14, then 20.
            iIndex += FrozenTimes * 3;

            return CaculatePosition( iIndex );
        }
    }
} // namespace
