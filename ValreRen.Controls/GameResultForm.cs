/*
 * Shows a message dialog whose OK and Cancel buttons are relabeled for continuing or leaving the
 * game, with an eight-second countdown line appended to the message. A one-second WinForms timer,
 * which ticks on the UI thread, decrements the count and rewrites the label. At zero it runs the
 * cancel handler, so waiting it out acts like leaving. Both button handlers stop the timer, close
 * the form and then raise their event if it has subscribers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ValreRen.Controls
{
    public class GameResultForm : MessageForm
    {
        public event DOnOK EOKEvent;
        public event DOnCancel ECancelEvent;
        //剩余时间定时器
        private Timer mTimer;
        private int mLeftSeconds;
        /// <summary>
        /// {0} is filled with the remaining seconds on each format.
        /// </summary>
        string contentModel = Environment.NewLine + "请在 {0}秒 内完成设置";

        public GameResultForm(String caption, String content)
            : base(caption, content, false, "确定")
        {
            mLeftSeconds = 8;
            // The caller's content comes first, then the countdown line.
            contentModel = content + contentModel;
            label_Content.Text = String.Format(contentModel, mLeftSeconds.ToString());
            this.btn_OK.DrawText = "继续游戏";
            this.btn_Cancel.DrawText = "离开游戏";

            mTimer = new Timer();
            mTimer.Interval = 1000;
            mTimer.Tick += new EventHandler(mTimer_Tick);
            mTimer.Enabled = true;
        }
        protected override void btn_OK_Click(Object sender, EventArgs e)
        {
            // The timer is stopped before closing so no further tick can fire afterwards.
            this.mTimer.Enabled = false;
            this.Close();
            if (null != EOKEvent)
            {
                EOKEvent();
            }
        }
        protected override void btn_Cancel_Click(Object sender, EventArgs e)
        {
            this.mTimer.Enabled = false;
            this.Close();
            if (null != ECancelEvent)
            {
                ECancelEvent();
            }
        }
        /// <summary>
        /// After the eighth tick the count reaches 0, so the label is not rewritten and the cancel
        /// path runs.
        /// </summary>
        void mTimer_Tick(object sender, EventArgs e)
        {
            mLeftSeconds--;
            if (mLeftSeconds <= 0)
            {
                this.btn_Cancel_Click(null, null);
                return;
            }
            label_Content.Text = String.Format(contentModel, mLeftSeconds.ToString());
        }

        /// <summary>
        /// Sets the client size, a bold 9-point font and the form name inside a suspended layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GameResultForm
            // 
            this.ClientSize = new System.Drawing.Size(329, 209);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold);
            this.Name = "GameResultForm";
            this.ResumeLayout(false);
        }
    }
}
