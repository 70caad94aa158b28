/*
 * Draws a row of three or four down-facing tiles with a marker image over one of them. The
 * constructor only stores the tile ids, the marker's tile index and ChoiceIndex. OnLoad builds the
 * item tree: tiles and marker go into a HandTiles row, and the row goes into a root container
 * sized to the control. OnPaint draws that tree from the control's origin.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Controls.Item;

namespace MaJiangCommon
{
    public partial class FrozenOPBoard : UserControl, OPControl
    {
        private ItemContainer _pRoot = new ItemContainer();
        private HandTiles _pFrozen = new HandTiles(ETileOrientation.eTileOri_Down, 3, true);
        private MJActionContainer _pSpecial = new MJActionContainer();

        private int _iID0;
        private int _iID1;
        private int _iID2;
        private int _iID3;
        private int _iSpecial;

        public int ChoiceIndex { get; set; }
        public FrozenOPBoard(int iID0 = -1, int iID1 = -1, int iID2 = -1, int iID3 = -1, int iSpecial = -1, int index = -1)
        {
            InitializeComponent();
            _iID0 = iID0;
            _iID1 = iID1;
            _iID2 = iID2;
            _iID3 = iID3;
            _iSpecial = iSpecial;
            ChoiceIndex = index;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _pFrozen.SetInitPosAlign(0, 0, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignVCenter));
            _pFrozen.AddTile(_iID0, false);
            _pFrozen.AddTile(_iID1, false);
            _pFrozen.AddTile(_iID2, false);
            // A negative fourth id keeps the row at three tiles. The first three ids are added
            // whatever their value.
            if (_iID3 >= 0)
            {
                _pFrozen.AddTile(_iID3, false);
            }
            _pFrozen.AddItem(_pSpecial, true);
            // _iSpecial indexes the row's items and must point at a tile, because the result is
            // cast to Tile.
            Tile tile = (Tile)_pFrozen.GetItemByIndex(_iSpecial);
            _pSpecial.SetImageMJID(-1, tile.TileID);
            Point pt = tile.Position;
            // The marker sits 7 pixels up and left of its tile, so a tile at (40, 0) puts it at
            // (33, -7).
            Point offset = new Point(-7, -7);
            pt.Offset(offset);
            _pSpecial.Position = pt;
            _pRoot.AddItem(_pFrozen, true);
            _pRoot.SetSize(Size, 1.0f);
            _pSpecial.Position = pt;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Point pt = new Point(0, 0);
            _pRoot.Draw(e.Graphics, pt);
        }
    }
}
