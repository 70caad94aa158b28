/*
 * Shows the vote panel inside a real form, with a host IActivity that only prints the requests it
 * receives. Once the form is shown, the code acts as a player. It loads a four-choice vote, prints
 * the title label, clicks a nickname to pick a choice, clicks vote and then closes the form.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using PlatformCommon;
using ValreRen.Activity;

namespace Examples
{
    /// <summary>
    /// 投票面板：放进窗体，交给它一个打印请求的 IActivity；显示四名选手的投票，选第二名并投票。
    /// 照片来自 www.images.example（见 README：hosts 指向 127.0.0.1，并在那里提供 stubs/images）
    /// </summary>
    internal static class VoteExample
    {
        /// <summary>
        /// Returns a fresh User and the local clock as server time, so the panel runs with no
        /// server behind it.
        /// </summary>
        private class Host : IActivity
        {
            public void SendVote(Vote vote, int choice, int voteunits, string rank)
            {
                Console.WriteLine("IActivity.SendVote(vote {0}, choice {1}, units {2}, rank \"{3}\")", vote.VoteID, choice, voteunits, rank);
            }

            public User GetUserInfo()
            {
                return new User();
            }

            public void RequestVoteRecordList(string votetime)
            {
                Console.WriteLine("IActivity.RequestVoteRecordList({0})", votetime);
            }

            public DateTime GetServerTime()
            {
                return DateTime.Now;
            }
        }

        // 扮演玩家点击
        private static void Click(Control owner, string name)
        {
            // Find also searches nested controls. Indexing [0] throws if no control has that name.
            Control control = owner.Controls.Find(name, true)[0];
            // OnClick is protected on Control, so it is invoked through reflection to raise Click
            // as a real click would, without moving the mouse.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            Console.WriteLine("clicked {0}", name);
        }

        public static void Run()
        {
            Vote vote = new Vote { VoteID = 1, Name = "今晚谁是冠军", State = 1, Time1 = "23:59:59", Choices = "甲 张三 60,乙 李四 40,丙 王五 30,丁 赵六 20" };
            vote.VoteUnits.AddRange(new[] { 3, 1, 0, 2 });

            Form window = new Form { Text = "ValreRen.Activity" };
            UC_VoteFly panel = new UC_VoteFly(new Host());
            window.ClientSize = panel.Size;
            window.Controls.Add(panel);
            // The script runs in Shown so the panel's handles exist inside Application.Run's
            // message loop. Closing the form at the end makes Run return.
            window.Shown += (s, e) =>
            {
                panel.SetVote(vote);
                Console.WriteLine("shown: {0}", panel.Controls.Find("lab_name", true)[0].Text);
                Click(panel, "label2_Nick");
                Console.WriteLine("picked: {0}, supporters now {1}", panel.Controls.Find("lab_player", true)[0].Text, panel.Controls.Find("label2_Count", true)[0].Text);
                Click(panel, "imageBtn_Vote");
                window.Close();
            };
            Application.Run(window);
        }
    }
}
