/*
 * Draws a turn arrow around an embedded ImageTimer countdown. NextTurn restarts the countdown with
 * the given seconds. It then rotates a fresh copy of the arrow image toward the seat index, works
 * out where to draw it and repaints. OnPaint draws that copy only while the show flag is set.
 * StopClock clears the flag, then disables and zeroes the timer; the arrow disappears at the next
 * repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MaJiangCommon
{
	public class ClockBoard : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private ValreRen.Controls.ImageTimer imageTimer1;
		private System.Drawing.Point _ptArrow =  new System.Drawing.Point(0, 0);
		private System.Drawing.Image _imgArrow;
		/// <summary>
		/// The rotated copy that is drawn. _imgArrow stays unrotated as the source for each turn's
		/// clone.
		/// </summary>
		private System.Drawing.Image _imgArrowRotate;
		private System.Boolean _bShowArrow = false;
		public ClockBoard()
		{
			InitializeComponent();
			_imgArrow = Properties.Resources.Arrow_Clock;
			_imgArrowRotate = (Image)_imgArrow.Clone();
		}
		public void StopClock()
		{
			this._bShowArrow = false;
			imageTimer1.Enabled = false;
			imageTimer1.TotalSeconds = 0;
		}
		public int GetSecondRemain()
		{
			return imageTimer1.LeftSeconds;
		}
		public void NextTurn(int iChair, int iTimeValue)
		{
			// Cloned again each turn so rotations from earlier turns do not add up; the last
			// turn's copy is released.
			_imgArrowRotate.Dispose();
			_imgArrowRotate = (Image)_imgArrow.Clone();
			imageTimer1.TotalSeconds = iTimeValue;
			imageTimer1.Visible=true;

			this._bShowArrow = true;
			// Seat 2 keeps the arrow unrotated and 10 pixels from the top. Seat 0 turns it 180
			// degrees and centres it at the bottom, 1 at the right and 3 at the left, each 10
			// pixels from that edge. Any other value draws the unrotated copy at the previous
			// point.
			switch (iChair)
			{
				case 0:
					_imgArrowRotate.RotateFlip(RotateFlipType.Rotate180FlipNone);
					// For example, a 150-wide board and a 30-wide arrow give X = (150 - 30) / 2 =
					// 60.
					this._ptArrow.X = ( Size.Width - this._imgArrowRotate.Width) / 2;
					this._ptArrow.Y = ( Size.Height - this._imgArrowRotate.Height) - 10;
					break;
				case 1:
					_imgArrowRotate.RotateFlip(RotateFlipType.Rotate90FlipNone);
					this._ptArrow.X = Size.Width - this._imgArrowRotate.Width - 10;
					this._ptArrow.Y = (Size.Height - this._imgArrowRotate.Height) / 2;
					break;
				case 2:
					this._ptArrow.X = (Size.Width - this._imgArrowRotate.Width) / 2;
					this._ptArrow.Y = 10;
					break;
				case 3:
					_imgArrowRotate.RotateFlip(RotateFlipType.Rotate270FlipNone);
					this._ptArrow.X = 10;
					this._ptArrow.Y = (Size.Height - this._imgArrowRotate.Height) / 2;
					break;
				default:
					break;
			}
			this.Invalidate();
		}
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
			base.OnPaint(e);
			if (this._bShowArrow)
			{
				e.Graphics.DrawImage(this._imgArrowRotate,this._ptArrow.X,this._ptArrow.Y,this._imgArrowRotate.Width,this._imgArrowRotate.Height);
			}
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClockBoard));
			this.imageTimer1 = new ValreRen.Controls.ImageTimer();
			this.SuspendLayout();
			// 
			// imageTimer1
			// 
			this.imageTimer1.BackColor = System.Drawing.Color.Transparent;
			this.imageTimer1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("imageTimer1.BackgroundImage")));
			this.imageTimer1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.imageTimer1.Location = new System.Drawing.Point(47, 41);
			this.imageTimer1.Name = "imageTimer1";
			this.imageTimer1.Size = new System.Drawing.Size(56, 68);
			this.imageTimer1.TabIndex = 0;
			this.imageTimer1.TotalSeconds = 20;
			this.imageTimer1.Visible = false;
			// 
			// ClockBoard
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.imageTimer1);
			this.Name = "ClockBoard";
			this.ResumeLayout(false);
		}
	}
}
