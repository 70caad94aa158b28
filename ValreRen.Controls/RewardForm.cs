/*
 * A borderless, topmost popup that reveals a reward in stages. The constructor shows the closed
 * envelope and hides both labels. The first click on the image swaps in the opened picture and
 * raises EOnOk. GetRewardResult stores the outcome and starts the timer, whose tick shows the
 * result image and fills in the labels. HasOpen guards the click, and leftTime counts down the
 * ticks; the click and GetRewardResult do not depend on each other.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ValreRen.Controls.Properties;

namespace ValreRen.Controls
{
    public class RewardForm : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Only the timer tick reads Type and Count, so setting them alone changes nothing on
        /// screen.
        /// </summary>
        public RewardResult Type { get; set; }
        public int Count { get; set; }

        /// <summary>
        /// The setter is public, so outside code can reset this and let the click run again.
        /// </summary>
        public bool HasOpen { get; set; }

        public RewardForm()
        {
            InitializeComponent();
            HasOpen = false;
            TopMost = true;
            // The designer shows the result image, so the unopened envelope is set here and shown
            // first.
            ReWardImage.Image = Resources.BeforeReward;
            lableRewardResult.Visible = false;
            labelRNotice.Visible = false;
        }

        /// <summary>
        /// Stores the outcome and starts the reveal timer; the labels are filled in later by
        /// ImageShowTimer_Tick, not here.
        /// </summary>
        public void GetRewardResult(RewardResult Type,int Count)
        {
            this.Type = Type;
            this.Count = Count;
            // The timer ticks every 600 ms and leftTime starts at 1, so the result appears on the
            // first tick, about 600 ms after this call.
            ImageShowTimer.Enabled = true;
        }
        
        
        
        private void pictureBoxImage_Click(object sender, EventArgs e)
        {
            // Only the first click swaps the image and raises EOnOk; later clicks do nothing.
            if (this.HasOpen)
                return;
            // This is set before EOnOk is raised, so a handler that leads back into a click
            // returns early instead of raising the event twice.
            this.HasOpen =true ;

            ReWardImage.Image = Resources.AfterReward;

            this.Invalidate();
            if (EOnOk != null)
                EOnOk();
        }

        public void btn_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Auto Generated

        protected Label label_Caption;
        private ImageButton IB_Close;
        private PictureBox ReWardImage;
        protected Label lableRewardResult;
        protected Label labelRNotice;
        private Timer ImageShowTimer;

        /// <summary>
        /// The event is invoked with no arguments, only from the first image click.
        /// </summary>
        public event DOnOK EOnOk;

        /// <summary>
        /// Ticks left before the result shows. Each tick takes one off.
        /// </summary>
        private int leftTime = 1;
        

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // ImageShowTimer was created in components, so disposing it also stops the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ImageShowTimer_Tick(object sender, EventArgs e)
        {
            

            leftTime--;

            // The timer stays enabled and leftTime is never reset. This branch therefore runs on
            // every later tick, and a second GetRewardResult shows its new values on the next
            // tick, about 600 ms later.
            if (leftTime <= 0)
            {
                // This replaces the opened-envelope picture whether or not the image was ever
                // clicked.
                ReWardImage.Image = Resources.RewardResult;
                //display text logic
                labelRNotice.Visible = true;
                lableRewardResult.Visible = true;
                // Any Type other than NONE and Coin is shown as points. Count is shown as given,
                // with no range check.
                if (Type == RewardResult.None)
                {
                    labelRNotice.Text = "很遗憾";
                    lableRewardResult.Text = "红包已抢完";
                }
                else
                {
                    labelRNotice.Text = "恭喜您";
                    if (Type == RewardResult.Coin)
                    {
                        lableRewardResult.Text = "获得 " + Count + " 金币";
                    }
                    else
                    {
                        lableRewardResult.Text = "获得 " + Count + " 积分";
                    }
                }

                
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RewardForm));
            this.label_Caption = new System.Windows.Forms.Label();
            this.ReWardImage = new System.Windows.Forms.PictureBox();
            this.lableRewardResult = new System.Windows.Forms.Label();
            this.labelRNotice = new System.Windows.Forms.Label();
            this.IB_Close = new ImageButton();
            this.ImageShowTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ReWardImage)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Caption
            // 
            this.label_Caption.BackColor = System.Drawing.Color.Transparent;
            this.label_Caption.Font = new System.Drawing.Font("Microsoft YaHei", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Caption.ForeColor = System.Drawing.Color.White;
            this.label_Caption.Location = new System.Drawing.Point(8, 3);
            this.label_Caption.Name = "label_Caption";
            this.label_Caption.Size = new System.Drawing.Size(380, 30);
            this.label_Caption.TabIndex = 2;
            this.label_Caption.Text = "抢红包啦";
            this.label_Caption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ReWardImage
            // 
            this.ReWardImage.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ReWardImage.BackColor = System.Drawing.Color.Transparent;
            this.ReWardImage.Image = global::ValreRen.Controls.Properties.Resources.RewardResult;
            this.ReWardImage.Location = new System.Drawing.Point(76, 44);
            this.ReWardImage.Name = "ReWardImage";
            this.ReWardImage.Size = new System.Drawing.Size(253, 244);
            this.ReWardImage.TabIndex = 4;
            this.ReWardImage.TabStop = false;
            this.ReWardImage.Click += new System.EventHandler(this.pictureBoxImage_Click);
            // 
            // lableRewardResult
            // 
            this.lableRewardResult.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(63)))), ((int)(((byte)(72)))));
            this.lableRewardResult.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lableRewardResult.ForeColor = System.Drawing.Color.White;
            this.lableRewardResult.Location = new System.Drawing.Point(79, 208);
            this.lableRewardResult.Name = "lableRewardResult";
            this.lableRewardResult.Size = new System.Drawing.Size(245, 32);
            this.lableRewardResult.TabIndex = 5;
            this.lableRewardResult.Text = "获得 00000000 积分";
            this.lableRewardResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelRNotice
            // 
            this.labelRNotice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(63)))), ((int)(((byte)(72)))));
            this.labelRNotice.Font = new System.Drawing.Font("Microsoft YaHei", 13.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelRNotice.ForeColor = System.Drawing.Color.White;
            this.labelRNotice.Location = new System.Drawing.Point(79, 166);
            this.labelRNotice.Name = "labelRNotice";
            this.labelRNotice.Size = new System.Drawing.Size(245, 32);
            this.labelRNotice.TabIndex = 6;
            this.labelRNotice.Text = "恭喜您";
            this.labelRNotice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // IB_Close
            // 
            this.IB_Close.BackColor = System.Drawing.Color.Transparent;
            this.IB_Close.DrawText = null;
            this.IB_Close.ForeColor = System.Drawing.Color.Snow;
            this.IB_Close.Location = new System.Drawing.Point(370, 10);
            this.IB_Close.MergeImage = global::ValreRen.Controls.Properties.Resources.Reward_Close;
            this.IB_Close.Name = "IB_Close";
            this.IB_Close.Size = new System.Drawing.Size(21, 21);
            this.IB_Close.TabIndex = 3;
            this.IB_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // ImageShowTimer
            // 
            this.ImageShowTimer.Interval = 600;
            this.ImageShowTimer.Tick += new System.EventHandler(this.ImageShowTimer_Tick);
            // 
            // RewardForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Controls.Add(this.labelRNotice);
            this.Controls.Add(this.lableRewardResult);
            this.Controls.Add(this.ReWardImage);
            this.Controls.Add(this.IB_Close);
            this.Controls.Add(this.label_Caption);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RewardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "红包来了";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            ((System.ComponentModel.ISupportInitialize)(this.ReWardImage)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
