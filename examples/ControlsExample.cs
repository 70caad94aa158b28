/*
 * Runs a window whose Shown handler starts a three-second countdown. On timeout it prints, opens
 * and closes a notice, and shows a confirmation dialog that a one-second timer answers with OK. It
 * then prints that result and closes the window, which ends Application.Run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ValreRen.Controls;

namespace Examples
{
    /// <summary>
    /// 平台控件：窗口里一个 3 秒倒计时，到时弹出一条平台通知，再弹出确认框；打印它们发出的事件
    /// </summary>
    internal static class ControlsExample
    {
        public static void Run()
        {
            Form window = new Form { Text = "ValreRen.Controls", ClientSize = new Size(300, 200) };
            ImageTimer countdown = new ImageTimer { Location = new Point(115, 60) };
            window.Controls.Add(countdown);

            // The handler is attached before the window is shown, so it is in place before
            // counting starts.
            countdown.OnTimeOutEvent += () =>
            {
                Console.WriteLine("ImageTimer: time out");
                PlatformMessageForm notice = new PlatformMessageForm("欢迎来到平台", 0);
                notice.CallBackIndexEvent += slot => Console.WriteLine("PlatformMessageForm: slot {0} closed", slot);
                notice.Show();
                Console.WriteLine("PlatformMessageForm: shown at {0}", notice.Location);
                notice.Close();

                using (SimpleForm confirm = new SimpleForm())
                {
                    // 扮演玩家：一秒后按下确定
                    Timer press = new Timer { Interval = 1000 };
                    // Setting DialogResult on a modal form closes it, so ShowDialog returns OK;
                    // stopping the timer first keeps it from firing again.
                    press.Tick += (s, e) => { press.Stop(); confirm.DialogResult = DialogResult.OK; };
                    press.Start();
                    Console.WriteLine("SimpleForm: {0}", confirm.ShowDialog(window));
                }
                // Closing the main window ends the message loop, so Run returns.
                window.Close();
            };
            window.Shown += (s, e) =>
            {
                countdown.TotalSeconds = 3;
                countdown.Visible = true;
                Console.WriteLine("ImageTimer: counting down from {0}", countdown.TotalSeconds);
            };
            Application.Run(window);
        }
    }
}
