/*
 * Shows a borderless, topmost 329x209 notice that either displays text in a label or loads a web
 * page in an embedded browser, placed by slot index in columns that stack up and leftward from the
 * bottom-right of the primary screen. After the form loads, a separate thread waits on an
 * AutoResetEvent and, each time a ten-minute wait ends without a signal, queues a close on the UI
 * thread. Closing raises CallBackIndexEvent with the slot index. Dispose sets the event, which
 * ends the waiting thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PlatformCommon;
using ValreRen.Controls.Properties;

namespace ValreRen.Controls
{

    /// <summary>
    /// 显示平台消息窗口
    /// </summary>
    public class PlatformMessageForm : BaseForm
    {
        /// <summary>
        /// Set only in Dispose. The auto-close thread waits on it, so setting it ends that thread's
        /// loop.
        /// </summary>
        private AutoResetEvent mAutoClose = new AutoResetEvent(false);
        private IContainer components;
        protected Label label_Caption;
        private Label label_Content;
        private int mIndex;
        private string mLink = string.Empty;
        private ImageButton btn_Close;
        private WebBrowser mWebBrowser;


        /// <summary>
        /// Raised from FormClosing with mIndex, so the subscriber learns which slot this form held.
        /// </summary>
        public event DCallBackIndex CallBackIndexEvent;

        //新文本提醒
        public PlatformMessageForm(string content, int index)
        {
            InitializeComponent();
            mIndex = index;
            SetLocation(index);
            // The check only tests the prefix, so both http and https addresses match, as does any
            // text beginning with those four letters.
            if (content.StartsWith("http"))
            {
                this.mLink = content;
                SetMode(true);
            }
            else
            {
                this.label_Content.Text = content;
                SetMode(false);
            }
        }

        //新平台消息提醒
        public PlatformMessageForm(LobbyMessage message, int index)
        {
            InitializeComponent();
            mIndex = index;
            // The label is clickable here, and a click opens mLink.
            this.label_Content.Text = message.Text;
            this.label_Content.Cursor = Cursors.Hand;
            this.label_Content.Click += new EventHandler(label_Content_Click);
            mLink = message.Link;
            SetLocation(index);
            // The browser is shown only when the text is null or empty. mLink must then hold an
            // absolute URI, because SetMode passes it to the Uri constructor.
            if (string.IsNullOrEmpty(message.Text))
            {
                SetMode(true);
            }
            else
            {
                SetMode(false);
            }
        }

        /// <summary>
        /// 根据消息类型，设置窗体显示方式
        /// </summary>
        private void SetMode(bool linkLobbyMessage)
        {
            if (linkLobbyMessage)
            {
                this.mWebBrowser.Visible = true;
                this.label_Content.Visible = false;
                // Setting Url starts the navigation; the browser fills the same area below the
                // caption that the label would.
                this.mWebBrowser.Url = new Uri(this.mLink);
            }
            else
            {
                this.mWebBrowser.Visible = false;
                this.label_Content.Visible = true;
            }
        }

        /// <summary>
        /// 设置窗体位置
        /// </summary>
        /// <param name="index">消息序号</param>
        private void SetLocation(int index)
        {
            // perColumn is how many notices fit in one column of the working area. With the
            // 329x209 form and a 1040-pixel-high area, that is 4. Slot 5 then sits in column 5/4+1
            // = 2 (x = width - 658) and row 5%4+1 = 2 (y = height - 418). This relies on Height
            // already being set by InitializeComponent.
            int perColumn = Screen.PrimaryScreen.WorkingArea.Height / this.Height;
            int xLocal = Screen.PrimaryScreen.WorkingArea.Width - this.Width * (index / perColumn + 1);
            int yLocal = Screen.PrimaryScreen.WorkingArea.Height - this.Height * (index % perColumn + 1);
            this.Location = new Point(xLocal, yLocal);
        }

        private void btn_Close_MouseClick(object sender, MouseEventArgs e)
        {
            CloseForm();
        }

        /// <summary>
        /// The close button, the timed close and a click on the text come here: the form is hidden as
        /// any BaseForm is, then closed, so FormClosing reports the slot.
        /// </summary>
        protected override void CloseForm()
        {
            base.CloseForm();
            Close();
        }

        private void PlatformMessageForm_Load(object sender, EventArgs e)
        {
            // A new Thread is a foreground thread by default. It keeps running until Dispose sets
            // mAutoClose.
            Thread thr = new Thread(new ThreadStart(AutoCloseForm));
            thr.Start();
        }

        private void AutoCloseForm()
        {
            // WaitOne returns false after 600,000 ms (ten minutes) with no signal, so each timeout
            // queues a close. It returns true once Dispose sets the event, which exits the loop.
            while (!this.mAutoClose.WaitOne(600000))
            {
                // BeginInvoke on a disposed form throws, so no close is queued once the form is
                // gone, nor when the user closes it between the check and the call.
                if (!IsDisposed)
                {
                    try
                    {
                        BeginInvoke(new ThreadStart(CloseForm));
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
        }

        private void label_Content_Click(object sender, EventArgs e)
        {
            try
            {
                Uri linkUri;
                // Only absolute http or https addresses are handed to the shell. An empty or
                // malformed mLink is skipped, and any error from Process.Start is swallowed.
                if (Uri.TryCreate(this.mLink, UriKind.Absolute, out linkUri)
                    && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(linkUri.AbsoluteUri);
                }
            }
            catch
            {
                //ignore
            }
            // Runs whether or not a link was opened, so a click always dismisses the notice.
            CloseForm();
        }

        private void PlatformMessageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.CallBackIndexEvent != null)
            {
                CallBackIndexEvent(mIndex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Signalled before disposal so the waiting thread stops instead of waking later for a
            // form that no longer exists.
            this.mAutoClose.Set();
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixes the client, minimum and maximum size at 329x209, which SetLocation relies on. The
        /// caption takes the top 43 pixels. The label and browser share the 166-pixel area below
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PlatformMessageForm));
            this.label_Caption = new Label();
            this.label_Content = new Label();
            this.btn_Close = new ImageButton();
            this.mWebBrowser = new WebBrowser();
            base.SuspendLayout();
            this.label_Caption.BackColor = Color.Transparent;
            this.label_Caption.Font = new Font("Microsoft YaHei", 24f, FontStyle.Bold, GraphicsUnit.World);
            this.label_Caption.ForeColor = Color.White;
            this.label_Caption.Location = new Point(1, 0);
            this.label_Caption.Name = "label_Caption";
            this.label_Caption.Size = new Size(329, 43);
            this.label_Caption.TabIndex = 2;
            this.label_Caption.Text = "星海棋牌平台提示";
            this.label_Caption.TextAlign = ContentAlignment.MiddleCenter;
            this.label_Content.BackColor = Color.Transparent;
            this.label_Content.Dock = DockStyle.Bottom;
            this.label_Content.Font = new Font("Microsoft YaHei", 16f, FontStyle.Regular, GraphicsUnit.World, 134);
            this.label_Content.Location = new Point(0, 43);
            this.label_Content.Name = "label_Content";
            this.label_Content.Size = new Size(329, 166);
            this.label_Content.TabIndex = 3;
            this.label_Content.TextAlign = ContentAlignment.MiddleCenter;
            this.btn_Close.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btn_Close.BackColor = Color.Transparent;
            this.btn_Close.DrawText = "";
            this.btn_Close.Location = new Point(288, 2);
            this.btn_Close.MergeImage = (Image)resources.GetObject("btn_Close.MergeImage");
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new Size(33, 21);
            this.btn_Close.TabIndex = 8;
            btn_Close.MouseClick += new MouseEventHandler(btn_Close_MouseClick);
            this.mWebBrowser.Location = new Point(0, 43);
            this.mWebBrowser.MinimumSize = new Size(20, 20);
            this.mWebBrowser.Name = "mWebBrowser";
            this.mWebBrowser.ScrollBarsEnabled = false;
            this.mWebBrowser.Size = new Size(329, 166);
            this.mWebBrowser.TabIndex = 9;
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = Resources.MessageBox_BG;
            base.ClientSize = new Size(329, 209);
            base.Controls.Add(this.btn_Close);
            base.Controls.Add(this.label_Content);
            base.Controls.Add(this.label_Caption);
            base.Controls.Add(this.mWebBrowser);
            base.DoubleBuffered = true;
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MaximumSize = new Size(329, 209);
            base.MinimizeBox = false;
            base.MinimumSize = new Size(329, 209);
            base.Name = "PlatformMessageForm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.Manual;
            this.Text = "SubMessageForm";
            base.TopMost = true;
            base.TransparencyKey = Color.Fuchsia;
            base.FormClosing += new FormClosingEventHandler(this.PlatformMessageForm_FormClosing);
            base.Load += new EventHandler(this.PlatformMessageForm_Load);
            base.ResumeLayout(false);
        }
    }

}
