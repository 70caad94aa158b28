/*
 * A countdown clock control that paints the remaining seconds as two digit images over a stretched
 * clock background. The digit images are cut from a single strip at construction, and the two
 * target boxes are recomputed whenever Size is set through this class. Showing the control resets
 * the count to TotalSeconds and starts a one-second timer. Each tick decrements the count, plays a
 * sound over the last ten seconds and, on reaching zero, stops the timer and raises
 * OnTimeOutEvent. The count is kept as a two-character string that the paint handler reads digit
 * by digit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.CodeDom.Compiler;
using System.ComponentModel;
using ValreRen.Controls.Properties;

namespace ValreRen.Controls
{
    public class ImageTimer : UserControl
    {
        /// <summary>
        /// Ten digit images, where the index equals the digit, cut by SplitImage.
        /// </summary>
        private Image[] NumberImages;
        /// <summary>
        /// Set with the {0:00} format or to "00", so counts from 0 to 99 give exactly two
        /// characters; for example, 7 becomes "07".
        /// </summary>
        private string StringTimeLeft = "";
        /// <summary>
        /// Tens and units target boxes. They stay empty until this class's Size setter runs, which
        /// InitializeComponent does with 70 by 68.
        /// </summary>
        private Rectangle[] NumberRect = new Rectangle[2];
        

        public event DTimeOut OnTimeOutEvent;
        private int mTotalSeconds;
         private int mLeftSeconds;


        public ImageTimer()
        {
            InitializeComponent();
            
            this.DoubleBuffered = true;
            NumberImages = new Image[10];
            SplitImage(Resources.Timer_Numbers);
            TotalSeconds = 20;

            mTimer = new System.Windows.Forms.Timer();
            mTimer.Interval = 1000;

            mTimer.Tick += new EventHandler(mTimer_Tick);
            // Goes through the hiding Visible setter, which touches mTimer, so the timer must
            // exist before this line. It also resets the count and leaves the timer stopped.
            Visible = false;
        }

        /// <summary>
        /// Setting it restarts the count from the new total and repaints, but does not start or
        /// stop the timer.
        /// </summary>
        public int TotalSeconds
        {
            get
            {
                return mTotalSeconds;
            }
            set
            {
                mTotalSeconds = value;
                mLeftSeconds = mTotalSeconds;
                StringTimeLeft = string.Format("{0:00}", mLeftSeconds); 
                this.Invalidate();
                
            }
        }

        public int LeftSeconds
        {
            get
            {
                return mLeftSeconds;
            }
        }

        private void SplitImage(Image _MergeImage)
        {
            if (_MergeImage != null)
            {
                // The strip is split into ten equal columns by integer division, so a 205-pixel
                // strip gives 20-pixel digits and the last 5 columns are ignored.
                int NumberWidth = _MergeImage.Width / NumberImages.Length;
                int NumberHeight = _MergeImage.Height;
                for (int i = 0; i < NumberImages.Length; i++)
                {
                    NumberImages[i] = new Bitmap(NumberWidth, NumberHeight);
                    // The source box starts 6 pixels above the strip and is 6 pixels taller, so
                    // each digit is squeezed into its cell with a blank band at the top.
                    Graphics.FromImage(NumberImages[i]).DrawImage(_MergeImage,
                        new Rectangle(0, 0, NumberWidth, NumberHeight),
                        new Rectangle(NumberWidth * i, -6, NumberWidth, NumberHeight + 6),
                        GraphicsUnit.Pixel);
                }
            }
        }

        private void CalcNumberSize()
        {
            // Positions are fractions of the control size. With the default 70 by 68, the boxes
            // are 18 by 25, at x 18 and x 35, both at y 20; integer division drops the fractions.
            int node_width = 15 * this.Width / 56;
            int node_height = 25 * this.Height / 68;

            NumberRect[0] = new Rectangle(15 * this.Width/56, 20*this.Height/68, node_width, node_height);

            NumberRect[1] = new Rectangle(28 * this.Width/56, 20*this.Height/68, node_width, node_height);
        }

        /// <summary>
        /// Every set, showing or hiding, resets the count to TotalSeconds and turns the timer on or
        /// off along with visibility.
        /// </summary>
        new public bool Visible
        {
            get { return base.Visible; }
            set 
            {
                mLeftSeconds = mTotalSeconds;
                StringTimeLeft = string.Format("{0:00}", mLeftSeconds);
                base.Visible = value;
                mTimer.Enabled = value;
            }
        }

        /// <summary>
        /// Disabling the control also stops the countdown; mTimer_Tick and Dispose use this setter
        /// to halt the timer.
        /// </summary>
        new public bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                mTimer.Enabled = value;
            }
        }

        private void mTimer_Tick(object sender, EventArgs e)
        {
            // With TotalSeconds 20, ticks count down from 19. The sound plays on each tick from 10
            // to 1. The tick that reaches 0 stops the timer, shows "00" and raises the event,
            // about 20 seconds after the control was shown.
            mLeftSeconds--;
            if (mLeftSeconds <= 0 )
            {
                Enabled = false;
                StringTimeLeft = "00";
                this.Invalidate();
                if (OnTimeOutEvent != null)
                {
                    OnTimeOutEvent();
                   
                }                
            }
            else
            {
                if (mLeftSeconds <= 10)
                    ClientCommon.Helper.Media.PlaySound(Resources.时钟);
                StringTimeLeft = string.Format("{0:00}", mLeftSeconds);
                this.Invalidate();
                
                
            }
        }

        private void ImageTimer_Paint(object sender, PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(StringTimeLeft))
            {
                // Only the first two characters are read, so a count of 125 would show "12"; for
                // "07", tens is 0 and units is 7.
                int tens = Convert.ToInt32(StringTimeLeft.Substring(0, 1));
                int units = Convert.ToInt32(StringTimeLeft.Substring(1, 1));
                e.Graphics.DrawImage(NumberImages[tens],
                    NumberRect[0],
                    new Rectangle(0, 0, NumberImages[tens].Width, NumberImages[tens].Height),
                    GraphicsUnit.Pixel
                    );
                e.Graphics.DrawImage(NumberImages[units],
                    NumberRect[1],
                    new Rectangle(0, 0, NumberImages[units].Width, NumberImages[units].Height),
                    GraphicsUnit.Pixel
                    );
            }
        }

        /// <summary>
        /// Only sets made through this property recompute the digit boxes; a size set through a
        /// Control reference goes to base.Size alone.
        /// </summary>
        new public Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                CalcNumberSize();
            }
        }
        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Stops the timer through the Enabled setter before the components are released.
            Enabled = false;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        private System.Windows.Forms.Timer mTimer;
        private IContainer components;
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // mTimer
            // 
            this.mTimer.Tick += new System.EventHandler(this.mTimer_Tick);
            // 
            // ImageTimer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::ValreRen.Controls.Properties.Resources.clock;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.DoubleBuffered = true;
            this.Name = "ImageTimer";
            this.Size = new System.Drawing.Size(70, 68);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ImageTimer_Paint);
            this.ResumeLayout(false);

        }

        #endregion

          
            
    }
}
