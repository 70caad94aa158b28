/*
 * Shows a borderless updater window that reads a server list from PatchConfig.xml, then on a
 * worker thread picks a reachable server at random, asks PatchManager which files differ,
 * downloads them and reports progress back to the form. Once the worker runs, success, finding no
 * reachable server, or an error while the form is open each end in PatchOver, which counts down on
 * another thread and then launches the game and closes the form. Worker threads reach controls
 * only through the Invoke/BeginInvoke helpers, which do nothing once the form is disposed. Closing
 * the form signals mTimerAutoReset so a pending countdown stops without starting the game, aborts
 * the worker and calls PatchManager.Stop.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.ServiceModel.Channels;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Patch
{
    public class PatchForm : Form
    {
        /// <summary>
        /// Win32 values for the drag in PatchForm_MouseMove: WM_SYSCOMMAND with SC_MOVE + HTCAPTION
        /// (0xF012) makes Windows move the window as if its caption were dragged, which a
        /// FormBorderStyle.None form has no caption for.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;

        private PatchConfig mPatchConfig;
        private Thread patchThread;
        /// <summary>
        /// Written by PatchOver on a worker thread and read by UpdateMessage on the UI thread; the
        /// text travels through this field because UpdateMessage is marshalled as a parameterless
        /// ThreadStart.
        /// </summary>
        private string message = "";

        private IContainer components;
        private Label label_Message;
        private ImageProgress mProgressBarAll;

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Starts unsignaled; PatchForm_FormClosing sets it, which both ends the countdown wait in
        /// PatchOver early and tells it not to start the game.
        /// </summary>
        private System.Threading.AutoResetEvent mTimerAutoReset = new AutoResetEvent(false);

        public PatchForm()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        private void PatchForm_Load(object sender, EventArgs e)
        {
            try
            {

                // Any failure here, such as a missing or unreadable config, lands in the catch
                // below, which still starts the game.
                mPatchConfig = PlatformCommon.XMLHelper.XMLDeSerialize<PatchConfig>("PatchConfig.xml");

                mProgressBarAll.MaxValue = 110;
                mProgressBarAll.Value = 0;

                // With no servers configured the game starts at once, without a countdown;
                // otherwise the network work runs off the UI thread so the window keeps painting.
                if (mPatchConfig.PatchList.Count > 0)
                {
                    patchThread = new Thread(new ThreadStart(StartPatch));
                    patchThread.Start();
                }
                else
                {
                    MessageBox.Show("没有可用的更新服务器!", "错误");
                    StartApp();
                }
            }
            catch
            {
                MessageBox.Show("游戏更新失败!", "错误");
                StartApp();
            }
        }

        private void StartPatch()
        {
            try
            {
                #region 随机获取服务器地址

                // Works on a copy so servers that fail Ping can be removed without changing the
                // loaded config.
                List<string> patchURLList = new List<string>(mPatchConfig.PatchList);

                // Tries servers in random order until one answers Ping; each failing one is
                // removed, so the loop makes at most one attempt per configured entry. If none
                // answers, PatchURL is not assigned here.
                while (patchURLList.Count > 0)
                {
                    Random random = new Random();
                    int index = random.Next(0, patchURLList.Count);
                    string patchURL = patchURLList[index];
                    if (PatchManager.Instance.Ping(patchURL))
                    {
                        PatchManager.Instance.PatchURL = patchURL;
                        break;
                    }
                    patchURLList.RemoveAt(index);
                }

                #endregion


                if (string.IsNullOrEmpty(PatchManager.Instance.PatchURL))
                {
                    Thread patchoverThread = new Thread(PatchOver);
                    patchoverThread.Start("连接更新服务器失败，{0}秒后自动启动游戏");
                }
                else
                {
                    PatchManager.Instance.GetServerFileList(); //获取远程服务器MD5数据列表
                    this.UpdateProgressBarAll(5);

                    List<MD5Tool.MD5FileInfo> diffFileList = PatchManager.Instance.GetDiffFileList(); //获取差异列表
                    this.UpdateProgressBarAll(5);

                    // 检验差异文件列表(如果列表为空,检查更新完毕,否则开始下载)
                    if (diffFileList.Count > 0)
                    {
                        // Handlers are attached only when there is something to download; they run
                        // on whatever thread PatchManager raises them on, so they go through the
                        // marshalling helpers.
                        PatchManager.Instance.DownloadAllEvent += OnDownloadAllProgress;
                        PatchManager.Instance.DownloadCurrentEvent += OnDownloadCurrentProgress;
                        PatchManager.Instance.DownLoadDiffFileList(diffFileList);
                    }

                    this.UpdateProgressBarCurrent(100);

                    // The countdown runs on its own thread, so StartPatch returns without waiting
                    // for it.
                    Thread patchoverThread = new Thread(PatchOver);
                    patchoverThread.Start("更新程序完毕，{0}秒后自动启动游戏");
                }
            }
            catch
            {
                if (!this.IsDisposed)
                {
                    Thread patchoverThread = new Thread(PatchOver);
                    patchoverThread.Start("更新程序出错，{0}秒后自动启动游戏");
                }
            }
        }

        /// <summary>
        /// 更新完毕
        /// </summary>
        private void PatchOver(object patchmessage)
        {
            // Trace: with leftSeconds 1 the message shows 1 and the wait lasts up to one second;
            // if not signaled it shows 0, leftSeconds becomes -1 and the condition stops before a
            // second wait, so the game starts after about one second. A Set from FormClosing makes
            // WaitOne return true, recorded in closed.
            int leftSeconds = 1;
            bool closed = false;

            do
            {
                message = string.Format(patchmessage.ToString(), leftSeconds);
                UpdateMessage();

                leftSeconds--;
            } while (leftSeconds >= 0 && !(closed = mTimerAutoReset.WaitOne(1000)));

            // After an early exit caused by closing, the game is not started.
            if (!closed && !this.IsDisposed)
            {
                StartApp();
            }
        }

        private void OnDownloadAllProgress(int allCount, int downloadCount)
        {
            // Keeps a finished download below the full count, e.g. allCount 4 and downloadCount 4
            // becomes 3, so the bar is set to 75 rather than 100 by integer division.
            if (downloadCount >= allCount)
            {
                downloadCount -= 1;
            }
            this.UpdateProgressBarAll(100 * downloadCount / allCount);
        }

        private void OnDownloadCurrentProgress(int allCount, int downloadCount)
        {
            this.UpdateProgressBarCurrent(100 * downloadCount / allCount);
        }

        private void UpdateMessage()
        {
            // Re-posts itself to the UI thread with BeginInvoke, so the worker does not wait for
            // the label; the disposed check avoids posting to a form that is gone.
            if (this.InvokeRequired)
            {
                if (!this.IsDisposed)
                {
                    this.BeginInvoke(new ThreadStart(UpdateMessage), null);
                }
            }
            else
            {
                label_Message.Visible = true;
                label_Message.Text = message;
            }
        }

        private void StartApp()
        {
            if (this.InvokeRequired)
            {
                if (!this.IsDisposed)
                {
                    this.BeginInvoke(new ThreadStart(StartApp), null);
                }
            }
            else
            {
                try
                {
                    Process p = new Process();
                    // Launches the game from the updater's own base directory, with that directory
                    // as working directory; any failure to start is swallowed and leaves the
                    // updater open.
                    p.StartInfo.FileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ValreRenGame.exe");
                    p.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    p.Start();
                    this.Close();//关闭主窗体
                }
                catch
                {

                }
            }
        }

        private void UpdateProgressBarAll(object value)
        {
            if (this.InvokeRequired)
            {
                if (!this.IsDisposed)
                {
                    // Unlike the message and start helpers this uses blocking Invoke, so the
                    // worker waits until the bar is set; value must box an int because of the cast
                    // below.
                    this.Invoke(new ParameterizedThreadStart(UpdateProgressBarAll), value);
                }
            }
            else
            {
                mProgressBarAll.Value = (int)value;
            }
        }

        private void UpdateProgressBarCurrent(object value)
        {
            if (this.InvokeRequired)
            {
                if (!this.IsDisposed)
                {
                    this.Invoke(new ParameterizedThreadStart(UpdateProgressBarCurrent), value);
                }
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            StartApp();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void PatchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Signal first so a running countdown ends without launching the game, then abort the
            // worker thread and call PatchManager.Stop.
            this.mTimerAutoReset.Set();
            if (patchThread != null)
            {
                patchThread.Abort();
            }
            PatchManager.Instance.Stop();
        }

        private void PatchForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Drops the mouse capture the form took on the button press so the system move can
                // take over the drag.
                ReleaseCapture();
                SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed 421x219 borderless, centered window whose Magenta pixels are transparent,
        /// holding the message label and the image progress bar, and wires the Load, FormClosing
        /// and MouseMove handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatchForm));
            this.label_Message = new System.Windows.Forms.Label();
            this.mProgressBarAll = new Patch.ImageProgress();
            this.SuspendLayout();
            // 
            // label_Message
            // 
            this.label_Message.BackColor = System.Drawing.Color.Transparent;
            this.label_Message.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Message.ForeColor = System.Drawing.Color.White;
            this.label_Message.Location = new System.Drawing.Point(44, 195);
            this.label_Message.Name = "label_Message";
            this.label_Message.Size = new System.Drawing.Size(332, 20);
            this.label_Message.TabIndex = 3;
            this.label_Message.Text = "更新程序中，请耐心等待...";
            this.label_Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mProgressBarAll
            // 
            this.mProgressBarAll.BackColor = System.Drawing.Color.Transparent;
            this.mProgressBarAll.BackgroundImage = global::Patch.Properties.Resources.Progress_BG;
            this.mProgressBarAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.mProgressBarAll.Location = new System.Drawing.Point(45, 152);
            this.mProgressBarAll.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.mProgressBarAll.MaxValue = 110;
            this.mProgressBarAll.Name = "mProgressBarAll";
            this.mProgressBarAll.Size = new System.Drawing.Size(325, 15);
            this.mProgressBarAll.TabIndex = 6;
            this.mProgressBarAll.Value = 0;
            this.mProgressBarAll.ValueImage = global::Patch.Properties.Resources.Progress_Value;
            // 
            // PatchForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(421, 219);
            this.Controls.Add(this.mProgressBarAll);
            this.Controls.Add(this.label_Message);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximumSize = new System.Drawing.Size(421, 219);
            this.MinimumSize = new System.Drawing.Size(421, 219);
            this.Name = "PatchForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "自动更新";
            this.TransparencyKey = System.Drawing.Color.Magenta;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PatchForm_FormClosing);
            this.Load += new System.EventHandler(this.PatchForm_Load);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PatchForm_MouseMove);
            this.ResumeLayout(false);

        }
    }
}
