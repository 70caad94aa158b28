/*
 * Draws a time span as eight bitmap glyphs cut from one strip image. The constructor slices the
 * strip into eleven equal images, and size changes recompute eight slot rectangles. The paint
 * handler maps each of the first eight characters of the stored string to a slice: a digit picks
 * slices 0 to 9, and any other character, or a position past the end of the string, picks slice
 * 10.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ValreRen.Controls.Properties;
using System.ComponentModel;

namespace ValreRen.Controls
{
    public class TimeSpanControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        public TimeSpanControl()
        {
            InitializeComponent();
            DoubleBuffered = true;
            NumberImages = new Image[11];
            SplitImage(Resources.Digitals);
        }

        public TimeSpan LeftTime
        {
            // Only the first eight characters are drawn, so a span with days such as "1.02:03:04"
            // shows "1.02:03:".
            set { StringTimeLeft = value.ToString(); Invalidate(); }
        }

        private void SplitImage(Image _MergeImage)
        {
            if (_MergeImage != null)
            {
                // Integer width per slice: a 113-pixel-wide strip gives w = 10, and the 3 spare
                // pixels on the right are never copied.
                int w = _MergeImage.Width / NumberImages.Length;
                int h = _MergeImage.Height;
                for (int i = 0; i < NumberImages.Length; i++)
                {
                    NumberImages[i] = new Bitmap(w, h);
                    using (Graphics g = Graphics.FromImage(NumberImages[i]))
                    {
                        g.DrawImage(_MergeImage, new Rectangle(0, 0, w, h), new Rectangle(w * i, 0, w, h), GraphicsUnit.Pixel);
                    }
                }
            }
        }

        private Image[] NumberImages;

        private Rectangle[] NumberRect = new Rectangle[8];

        private string StringTimeLeft = "00:00:00";

        private void CalcNumberSize()
        {
            // Each slot is Width/8 wide, and from the fourth slot on it is pulled left 5 px for
            // each full group of three: at Width 200 the x positions are 0, 25, 50, 70, 95, 120,
            // 140, 165.
            for (int i = 0; i < 8; i++) NumberRect[i] = new Rectangle(Width * i / 8 - (i / 3 * 5), 0, Width / 8, Height);
        }

        private void TimeSpan_Paint(object sender, PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(StringTimeLeft))
            {
                for (int i = 0; i < 8; i++)
                {
                    // Stays 10 when the character is not a digit, e.g. ':' or '-', or when
                    // Substring runs past the end of a short string; both cases throw and are
                    // caught.
                    int d = 10;
                    try
                    {
                        d = Convert.ToInt32(StringTimeLeft.Substring(i, 1));
                    }
                    catch { }
                    e.Graphics.DrawImage(NumberImages[d], NumberRect[i], new Rectangle(0, 0, NumberImages[d].Width, NumberImages[d].Height), GraphicsUnit.Pixel);
                }
            }
        }
        /// <summary>
        /// Slot positions are recalculated on every resize, through this property, Width, Height,
        /// docking or a base-typed reference.
        /// </summary>
        public new Size Size
        {
            get { return base.Size; }
            set { base.Size = value; CalcNumberSize(); }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            CalcNumberSize();
            base.OnSizeChanged(e);
        }
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TimeSpanControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "TimeSpanControl";
            this.Size = new Size(200, 40);
            this.Paint += new PaintEventHandler(this.TimeSpan_Paint);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
