/*
 * Pops up a borderless window of claim choices plus a cancel button. OnLoad walks the list and
 * gives every entry other than ting, win or raid-win a row through AddChoice: a tile board and an
 * action button, stacked downward. Ting and win then get single buttons below the rows, followed
 * by cancel. Each board and button is created with its entry's list index, or -1 for cancel. All
 * of them call _OnChoiceClick, so that handler must be set before the form loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MaJiangCommon
{
    public partial class FrozenOPForm : Form
    {
        /// <summary>
        /// Copied into each control's Click during OnLoad; assigning it later does not reach
        /// controls already created.
        /// </summary>
        public EventHandler _OnChoiceClick;

        /// <summary>
        /// The constructor stores the caller's list itself, so the indices handed to controls refer
        /// to that list.
        /// </summary>
        private List<FrozenChoice> _ChoiceList = new List<FrozenChoice>();

        public FrozenOPForm(List<FrozenChoice> choiceList)
        {
            InitializeComponent();

            _ChoiceList = choiceList;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only the last ting and the last win or raid-win entry get a button, and -1 means none.
            int winIndex = -1;
            int tingIndex = -1;

            // Rows start 6 pixels in and 5 down, and each AddChoice call returns the point one
            // board height lower.
            Point ptStart = new Point(6, 5);
            for (int i = 0; i < _ChoiceList.Count; ++i)
            {
                FrozenChoice choice = _ChoiceList[i];
                if (choice.TYPE == FrozenType.FROZEN_TING)
                {
                    tingIndex = i;
                    continue;
                }
                else if (choice.TYPE == FrozenType.FROZEN_WIN || choice.TYPE == FrozenType.FROZEN_RAIDWIN)
                {
                    winIndex = i;
                    continue;
                }
                ptStart = AddChoice(choice, ptStart, i);
            }

            // After an 8-pixel gap, ting and win sit at X 50, win 80 pixels below ting when both
            // exist. Cancel sits at X 110 on the line of the last of them.
            ptStart.Y += 8;
            Size sizeTemp = new Size(0, 0);

            if (tingIndex >= 0)
            {
                ptStart.X = 50;
                FrozenOPButton btnTing = new FrozenOPButton(tingIndex);
                btnTing.Click += new EventHandler(_OnChoiceClick);
                btnTing.MergeImage = Properties.Resources.btn_ting;
                btnTing.Location = ptStart;
                btnTing.BackColor = Color.Transparent;
                sizeTemp = btnTing.MergeImage.Size;
                // The button is one third as wide as its image, so a 210-wide image gives 70.
                sizeTemp.Width = btnTing.MergeImage.Size.Width / 3;
                btnTing.Size = sizeTemp;
                Controls.Add(btnTing);
            }
            if (winIndex >= 0)
            {
                if (tingIndex >= 0)
                {
                    ptStart.Y += 80;
                }
                ptStart.X = 50;
                FrozenOPButton btnWin = new FrozenOPButton(winIndex);
                btnWin.Click += new EventHandler(_OnChoiceClick);
                btnWin.MergeImage = Properties.Resources.btn_hu;
                btnWin.Location = ptStart;
                btnWin.BackColor = Color.Transparent;
                sizeTemp = btnWin.MergeImage.Size;
                sizeTemp.Width = btnWin.MergeImage.Size.Width / 3;
                btnWin.Size = sizeTemp;
                Controls.Add(btnWin);
            }
            ptStart.X = 110;
            FrozenOPButton btnCancel = new FrozenOPButton(-1);
            btnCancel.Click += new EventHandler(_OnChoiceClick);
            btnCancel.MergeImage = Properties.Resources.btn_cancel;
            btnCancel.Location = ptStart;
            btnCancel.BackColor = Color.Transparent;
            sizeTemp = btnCancel.MergeImage.Size;
            sizeTemp.Width = btnCancel.MergeImage.Size.Width / 3;
            btnCancel.Size = sizeTemp;
            Controls.Add(btnCancel);

            // Lifts the form by its own height so its bottom edge lands where the caller placed
            // its top.
            Point ptTemp = this.Location;
            ptTemp.Y -= Size.Height;
            this.Location = ptTemp;
        }

        /// <summary>
        /// Adds one board-and-button row for the entry at index and returns the start point for the
        /// next row.
        /// </summary>
        private Point AddChoice(FrozenChoice choice, Point ptStart, int index)
        {
            int iID0 = choice.TILE1;
            int iID1 = choice.TILE2;
            int iID2 = choice.TILE3;
            int iID3 = choice.TILE4;
            // The low byte of SPECIAL is the tile to highlight; the high byte is the giver's seat.
            int iSpecial = choice.SPECIAL & 0xFF;
            // A kong shows four copies of TILE1 and highlights index 3. Every other type drops
            // TILE4 and keeps that tile index.
            if (choice.TYPE == FrozenType.FROZEN_DARKQUADRUPLET || choice.TYPE == FrozenType.FROZEN_LIGHTQUADRUPLET
                || choice.TYPE == FrozenType.FROZEN_UPQUADRUPLET)
            {
                iID1 = iID0;
                iID2 = iID0;
                iID3 = iID0;
                iSpecial = 3;
            }
            else
            {
                iID3 = -1;
            }

            // A dark kong passes -1 for the first three ids, so only the fourth slot keeps TILE1.
            if (choice.TYPE == FrozenType.FROZEN_DARKQUADRUPLET)
            {
                iID0 = -1;
                iID1 = -1;
                iID2 = -1;
            }

            FrozenOPBoard board = new FrozenOPBoard(iID0, iID1, iID2, iID3, iSpecial, index);
            Controls.Add(board);

            board.Click += new EventHandler(_OnChoiceClick);

            board.Location = ptStart;
            Point ptBtn = ptStart;
            // The action button sits 3 pixels right of the board and 25 lower, so a 150-wide board
            // at (6, 5) puts it at (159, 30).
            ptBtn.X +=board.Size.Width + 3;
            ptBtn.Y += 25;

            FrozenOPButton btn = new FrozenOPButton(index);
            switch (choice.TYPE)
            {
                case FrozenType.FROZEN_SEQUENCE:
                    btn.MergeImage = Properties.Resources.btn_chi;
                    break;
                case FrozenType.FROZEN_TRIPLET:
                    btn.MergeImage = Properties.Resources.btn_peng;
                    break;
                case FrozenType.FROZEN_UPQUADRUPLET:
                case FrozenType.FROZEN_LIGHTQUADRUPLET:
                case FrozenType.FROZEN_DARKQUADRUPLET:
                    btn.MergeImage = Properties.Resources.btn_gang;
                    break;
                default:
                    break;
            }
            btn.Location = ptBtn;
            btn.BackColor = Color.Transparent;
            Size t = btn.MergeImage.Size;
            t.Width = btn.MergeImage.Size.Width / 3;
            btn.Size = t;
            Controls.Add(btn);
            btn.Click += new EventHandler(_OnChoiceClick);

            // The next row starts one board height lower, which is 100 pixels at the designer
            // size.
            ptStart.Y += board.Size.Height;
            return ptStart;
        }
    }
}
