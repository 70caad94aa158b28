/*
 * A self-painted button whose image holds three state frames side by side. Mouse enter, leave,
 * down and up update the hover and pressed flags and repaint. OnPaint picks a frame by checking
 * Enabled first, then pressed, then hover, stretches that frame over the whole control, and draws
 * the optional text on top, greyed when the button is disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValreRen.Controls
{
    /// <summary>
    /// 图片按钮：MergeImage 横向等分三帧（普通、悬停、按下），DrawText 画在帧上，TxtCenter 时居中
    /// </summary>
    public class ImageButton : Control
    {
        private Image mMergeImage;
        private string mDrawText;
        private bool mTxtCenter;
        private bool mHover;
        private bool mPressed;

        public ImageButton()
        {
            // With UserPaint, AllPaintingInWmPaint and double buffering, OnPaint draws everything
            // itself; ResizeRedraw repaints the stretched frame on every resize.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Image MergeImage
        {
            get { return mMergeImage; }
            set { mMergeImage = value; Invalidate(); }
        }

        public string DrawText
        {
            get { return mDrawText; }
            set { mDrawText = value; Invalidate(); }
        }

        public bool TxtCenter
        {
            get { return mTxtCenter; }
            set { mTxtCenter = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            mHover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mHover = false;
            // Leaving clears pressed, so dragging off while holding shows the normal frame, and
            // coming back shows only hover even with the button still held.
            mPressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button shows the pressed frame, while releasing any button clears it.
            if (e.Button == MouseButtons.Left)
            {
                mPressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            mPressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (mMergeImage != null)
            {
                // 不可用时画普通帧
                int frame = !Enabled ? 0 : (mPressed ? 2 : (mHover ? 1 : 0));
                // Example: a 90×30 image gives 30-pixel frames; hover reads x 30–59 and pressed
                // reads x 60–89, each stretched to Width×Height.
                int frameWidth = mMergeImage.Width / 3;
                e.Graphics.DrawImage(mMergeImage, new Rectangle(0, 0, Width, Height),
                    new Rectangle(frameWidth * frame, 0, frameWidth, mMergeImage.Height), GraphicsUnit.Pixel);
            }
            if (!string.IsNullOrEmpty(mDrawText))
            {
                // The text is always centred vertically; TxtCenter only switches the horizontal
                // alignment between centre and left.
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | (mTxtCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
                TextRenderer.DrawText(e.Graphics, mDrawText, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, flags);
            }
            // Calling the base last lets Paint subscribers draw over the image and text.
            base.OnPaint(e);
        }
    }
}
