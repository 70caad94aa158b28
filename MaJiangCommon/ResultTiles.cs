/*
 * Lays out a downward row of tiles at 0.47 scale, fourteen tiles wide and one tile tall, and
 * appends face-up tiles by ID.
 */
using System.Windows.Forms;
using Controls.Item;

namespace MaJiangCommon
{
	/// <summary>
	/// 自己放的牌
	/// </summary>
	public class ResultTiles : MJGroupContainer
	{
		public ResultTiles() : base( ETileOrientation.eTileOri_Down, 14 ) // init
        {
            _tileScale = 0.47f;

			// This probe tile only supplies the unit tile size for layout and is never added.
			Tile tile = new Tile(0, _tileScale, ETileOrientation.eTileOri_Down, ETileState.eTileState_Up, 1.0f, false);
			_szItem = tile.ItemSize;

			_szSize.Width = _szItem.Width * 14;
			_szSize.Height = _szItem.Height;

			_szOffset = _szItem;

		}

		public void AddTile(int tileID)
		{
			Tile tile = new Tile(tileID, _tileScale ,_tileDir, ETileState.eTileState_Up, this.m_scale, false);
			this.AddItem(tile, true);
		}
	}
} // namespace
