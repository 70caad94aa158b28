/*
 * A progress bar control that paints the left share of ValueImage, stretched over the same share
 * of its own width, with the number drawn as centered text on top. Setting Value clamps it to
 * MaxValue and invalidates the control, which raises Paint so ImageProgress_Paint redraws it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Patch
{
    public class ImageProgress : UserControl
    {
        private System.ComponentModel.IContainer components;

        public ImageProgress()
        {
            InitializeComponent();

            MaxValue = 100;

            // Double buffering renders each repaint off screen first, so the redraw on every Value
            // change does not flicker.
            this.DoubleBuffered = true;
        }

        private int _Value;
        public int MaxValue
        {
            get;
            set;
        }

        public int Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Only the upper bound is enforced; a negative value is stored as given.
                if (value > MaxValue)
                {
                    _Value = MaxValue;
                }
                else
                {
                    _Value = value;
                }
                this.Invalidate();
            }
        }
        public Image ValueImage
        {
            get;
            set;
        }
        private void ImageProgress_Paint(object sender, PaintEventArgs e)
        {
            if (this.ValueImage != null)
            {
                StringFormat format = new StringFormat();


                // Both widths scale by Value/MaxValue, multiplying before the integer division;
                // e.g. Value 50 of 100 with a 300-pixel image on a 200-pixel control crops 150
                // source pixels and stretches them into 100.
                int valueWidth = this.ValueImage.Width * this.Value / this.MaxValue;
                int clientWidth = this.Width * this.Value / this.MaxValue;
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;


                e.Graphics.DrawImage(this.ValueImage, new Rectangle(0, 0, clientWidth, this.Height), new Rectangle(0, 0, valueWidth, this.ValueImage.Height), GraphicsUnit.Pixel);

                // Only the text is capped at 100; the stored value stays as it was set.
                int percent = this.Value > 100 ? 100 : this.Value;

                using (SolidBrush brush = new SolidBrush(Color.FromArgb(47, 124, 100)))
                {
                    e.Graphics.DrawString(percent.ToString() + "%", this.Font, brush, this.ClientRectangle, format);
                }
                format.Dispose();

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
            this.SuspendLayout();
            // 
            // ImageProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "ImageProgress";
            this.Size = new System.Drawing.Size(200, 18);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ImageProgress_Paint);
            this.ResumeLayout(false);

        }

    }
    public delegate void DDownloadProgress(int allCount, int downloadCount);
}
