/*
 * A two-digit countdown control that draws the remaining seconds with digit images cut from one
 * strip resource. Assigning Visible resets the count to TotalSeconds and switches a one-second
 * timer on or off. Each tick decrements the count and plays a clock sound in the last ten seconds.
 * At zero it stops the timer, shows 00 and raises OnTimeOutEvent. The paint handler draws the two
 * characters of StringTimeLeft into the control's left and right halves, which are recalculated
 * whenever Size is set through this type.
 */
using ValreRen.Controls.Properties;
using System;
using System.Windows.Forms;
using System.Drawing;
using ClientCommon.Helper;

namespace ValreRen.Controls
{
    public class DigitalTimer : UserControl 
    {
        /// <summary>
        /// Eleven equal-width frames; the paint handler uses a digit's value directly as the index.
        /// </summary>
        private Image[] NumberImages;
        private int mTotalSeconds;
        private int mLeftSeconds;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer mTimer;

        /// <summary>
        /// Formatted with at least two digits, but only the first two characters are drawn: 5 shows
        /// as 05, and 120 would show as 12.
        /// </summary>
        private string StringTimeLeft = "";
        /// <summary>
        /// Filled only by CalcNumberSize, which runs when Size is assigned through this type;
        /// InitializeComponent does this with 46×30, which gives two 23×30 halves.
        /// </summary>
        private Rectangle[] NumberRect = new Rectangle[2];

        public event DTimeOut OnTimeOutEvent;
        
        public DigitalTimer()
        {
            InitializeComponent();
            DoubleBuffered = true;

            NumberImages = new Image[11];
            SplitImage(Resources.Digitals);

            TotalSeconds = 20;//default

            mTimer = new System.Windows.Forms.Timer();
            mTimer.Interval = 1000;
            mTimer.Tick += new EventHandler(mTimer_Tick);
            // This goes through the hiding Visible setter, so the timer also stays off until the
            // control is shown.
            this.Visible = false;
        }
        //------------------公有接口--------------------
        //总时间
        public int TotalSeconds
        {
            set
            {
                mTotalSeconds = value;
                mLeftSeconds = mTotalSeconds;
                StringTimeLeft = String.Format("{0:00}", mLeftSeconds);
                Invalidate();
            }
            get
            {
                return mTotalSeconds;
            }

        }
        //剩余时间
        public int LeftSeconds
        {
            get
            {
                return mLeftSeconds;
            }
        }
        //--------------------------------------------

        private void SplitImage(Image _MergeImage)
        {
            if (_MergeImage != null)
            {
                // For a strip W pixels wide each frame is W / 11 pixels wide; any remainder
                // columns on the right are dropped.
                int width = _MergeImage.Width / NumberImages.Length;
                int height = _MergeImage.Height;
                for (int i = 0; i < NumberImages.Length; i++)
                {
                    NumberImages[i] = new Bitmap(width, height);
                    using (Graphics g = Graphics.FromImage(NumberImages[i]))
                    {
                        g.DrawImage(_MergeImage, new Rectangle(0, 0, width, height), new Rectangle(width * i, 0, width, height), GraphicsUnit.Pixel);
                    }
                }
            }
        }
        private void CalcNumberSize()
        {
            NumberRect[0] = new Rectangle(0,0 ,this.Width/2 , this.Height);
            NumberRect[1] = new Rectangle(this.Width/2, 0, this.Width / 2, this.Height);
        }

        public new bool Visible {
            get
            {
                return base.Visible;
            }
            set
            {
                // Every assignment, including hiding, resets the count, so showing the control
                // again restarts from TotalSeconds instead of resuming.
                mLeftSeconds = mTotalSeconds;
                StringTimeLeft = string.Format("{0:00}", mLeftSeconds);
                base.Visible = value;
                mTimer.Enabled = value;
            }
        }
        /// <summary>
        /// Disabling the control also stops ticking; the tick handler relies on this to halt at
        /// zero.
        /// </summary>
        public new bool Enabled {  get { return base.Enabled; } set { base.Enabled = value; mTimer.Enabled = value; } }

        void mTimer_Tick(object sender, EventArgs e)
        {
            mLeftSeconds--;
            // Example: with TotalSeconds 3 the ticks leave 2, 1 and then 0, which raises the event
            // about three seconds after showing; each value from 10 down to 1 plays the sound
            // first.
            if (mLeftSeconds <= 0)//时间到了
            {
                // The timer stops before the event is raised, so a handler that opens a dialog
                // receives no further ticks.
                this.Enabled = false;
                StringTimeLeft = "00";
                this.Invalidate();
                if (null != OnTimeOutEvent)
                {
                    OnTimeOutEvent();
                }
                return;
            }
            else if (mLeftSeconds <= 10)//时间快到了，倒数10秒
            {               
                Media.PlaySound(Resources.时钟);
            }
            StringTimeLeft = string.Format("{0:00}", mLeftSeconds);
            this.Invalidate();
        }

        void ImageTimer_Paint(object sender, PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(StringTimeLeft))
            {
                // Takes the tens and ones characters; an empty string skips drawing entirely.
                int j = Convert.ToInt32(StringTimeLeft.Substring(0, 1));
                int k =    Convert.ToInt32(StringTimeLeft.Substring(1, 1));
                e.Graphics.DrawImage(NumberImages[j], NumberRect[0], new Rectangle(0, 0, NumberImages[j].Width, NumberImages[j].Height), GraphicsUnit.Pixel);
                e.Graphics.DrawImage(NumberImages[k], NumberRect[1], new Rectangle(0, 0, NumberImages[k].Width, NumberImages[k].Height), GraphicsUnit.Pixel);
            }
        }

        public new Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
                CalcNumberSize();
            }
        }

        /// <summary>
        /// 释放所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Stops the timer through the Enabled setter before the components are released.
            Enabled = false;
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
            this.components = new System.ComponentModel.Container();
            this.mTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // ImageTimer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.DoubleBuffered = true;
            this.Name = "DigitalTimer";
            this.Size = new System.Drawing.Size(46, 30);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ImageTimer_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
