/*
 * Draws a string as digit images cut from one resource strip. The constructor splits the strip
 * into equal slices. Setting StringDigital lays out one DigitalSize.X-wide cell per character, and
 * Paint draws each character's slice into its cell.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ValreRen.Controls.Properties;

namespace ValreRen.Controls
{
    public partial class Digital : UserControl
    {
        Image[] NumberImages = null;
        Rectangle[] NumberRect = null;
        private string _StringDigital;
        public Digital()
        {
            InitializeComponent();
            this.DoubleBuffered = true;

            // SplitImage derives the slice width from this array's length, so the array must exist
            // before that call.
            this.NumberImages = new Image[11];//0-9 +  -
            // Must be set before StringDigital is assigned, because CalcNumberSize reads it; later
            // changes take effect only when StringDigital is set again.
            this.DigitalSize = new Point(30, 40);
            SplitImage(Resources.Digitals);
        }

        public string StringDigital
        {
            get { return this._StringDigital; }
            set 
            { 
                // Cells are rebuilt on every assignment, and Invalidate queues a repaint with the
                // new text.
                this._StringDigital = value;
                CalcNumberSize();
                this.Invalidate(); 
            }
        }

        public Point DigitalSize { get; set; }

        /// <summary>
        /// 分割图片，左右合并，等分
        /// </summary>
        /// <param name="_MergeImage"></param>
        private void SplitImage(Image _MergeImage)
        {
            if (_MergeImage != null)
            {
                // Integer division: a 330-pixel-wide strip gives 30-pixel slices, and any leftover
                // pixels on the right are ignored.
                int w = _MergeImage.Width / this.NumberImages.Length;
                int h = _MergeImage.Height;

                for (int i = 0; i < this.NumberImages.Length; i++)
                {
                    this.NumberImages[i] = new Bitmap(w, h);

                    using (Graphics g = Graphics.FromImage(this.NumberImages[i]))
                    {
                        // Copies slice i, which starts at x = w * i in the strip, to the origin of
                        // the new bitmap.
                        g.DrawImage(
                            _MergeImage, new Rectangle(0, 0, w, h),
                            new Rectangle(w * i, 0, w, h), GraphicsUnit.Pixel);
                    }
                }
            }
        }
        /// <summary>
        /// 计算含有DigitalSize的矩形边界
        /// </summary>
        private void CalcNumberSize()
        {
            NumberRect = new Rectangle[this.StringDigital.Length];
            for (int i = 0; i < NumberRect.Length; i++)
            {
                // Cell i starts at DigitalSize.X * i and spans the control's full height, so with
                // width 30 the text "12" gets cells at x=0 and x=30.
                this.NumberRect[i] = new Rectangle(DigitalSize.X * i, 0, this.DigitalSize.X, this.Height);
            }
        }

        private void Digital_Paint(object sender, PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.StringDigital))
            {
                for (int i = 0; i < this.StringDigital.Length; i++)
                {
                    int nI = 10;
                    try
                    {
                        // A character that is not a digit, such as '-', leaves nI at 10, the
                        // strip's '-' image.
                        nI = Convert.ToInt32(this.StringDigital.Substring(i, 1));
                    }
                    catch
                    {
                    }
                    // The whole slice is scaled into the cell, so slice size and cell size need
                    // not match.
                    e.Graphics.DrawImage(
                        this.NumberImages[nI],
                        NumberRect[i],
                        new Rectangle(0, 0, this.NumberImages[nI].Width, this.NumberImages[nI].Height), GraphicsUnit.Pixel);
                }

            }
        }
    }
}
