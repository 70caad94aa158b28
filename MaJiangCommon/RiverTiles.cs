/*
 * Lays out tiles in a grid two lines deep at the configured river scale for one orientation. The
 * constructor measures a probe tile and derives a step that overlaps tiles lengthwise. It then
 * sizes the container, and AddTile appends face-up tiles.
 */
using System.Windows.Forms;
using Controls.Item;

namespace MaJiangCommon
{
    public class RiverTiles : MJGroupContainer
    {
        public RiverTiles( ETileOrientation tileDir, int nWrapCount )
            : base( tileDir, nWrapCount ) // init
        {
            _tileScale = MaJiangConfig.f_RiverTileScale;

            // Right and Up both reverse the drawing order.
            if( tileDir == ETileOrientation.eTileOri_Right || tileDir == ETileOrientation.eTileOri_Up )
                _bReverseDraw = true;

            Tile tile = new Tile( 0, _tileScale, tileDir, ETileState.eTileState_Up, 1.0f, false );
            _szItem = tile.ItemSize;

            int offsetY = (int)( MaJiangConfig.n_TileOffsetY * _tileScale );

            // Each vertical step is the tile height minus offsetY, so neighbouring tiles overlap
            // by offsetY. Horizontal steps are a full tile width.
            _szOffset.Height = _szItem.Height - offsetY;
            _szOffset.Width = _szItem.Width;

            // Any other orientation leaves _szSize unset.
            switch( tileDir )
            {
                case ETileOrientation.eTileOri_Down:
                case ETileOrientation.eTileOri_Up:
                    _szSize.Width = nWrapCount * _szItem.Width;
                    // Example: tile height 60 and offsetY 10 give 50 * 2 + 10 = 110.
                    _szSize.Height = _szOffset.Height * 2 + offsetY;
                    break;
                case ETileOrientation.eTileOri_Right:
                case ETileOrientation.eTileOri_Left:
                    _szSize.Width = _szItem.Width * 2;
                    // Two tiles wide, with nWrapCount overlapping steps plus the last tile's
                    // overlap.
                    _szSize.Height = nWrapCount * _szOffset.Height + offsetY;
                    break;
            }
        }

        public void AddTile( int tileID )
        {
            Tile tile = new Tile( tileID, _tileScale, _tileDir, ETileState.eTileState_Up, this.m_scale, false );
            this.AddItem( tile, true );
        }
    }
} // namespace
