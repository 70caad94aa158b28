/*
 * These tests run the voting panel inside a real form with a fake host that records every request
 * and reports a fixed server time. They set or update votes, then read labels, bar widths and
 * enabled states through reflection. Card clicks and button clicks are made by calling the private
 * handlers directly, and the message loop is pumped where the panel reacts to timers. Together
 * they cover display, preview of a pick, voting, earlier votes, closing time and results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PlatformCommon;
using ValreRen.Activity;
using ValreRen.Controls;
using Xunit;

namespace ValreRen.Tests
{
    /// <summary>
    /// 投票面板的照片来自 http://www.images.example/Game/Head/ ：测试机器上由 hosts 指向 127.0.0.1，
    /// 那里的 HTTP 服务器提供 stubs/images 下的占位图（见 README 与 .ci/run）
    /// </summary>
    public class ValreRenActivityTests
    {
        /// <summary>
        /// 面板的宿主：记下面板的请求
        /// </summary>
        private class Host : IActivity
        {
            /// <summary>
            /// The server time is fixed at noon today. Time1 in the Vote helper is two seconds
            /// later, so a panel set up with it closes voting shortly after the test starts.
            /// </summary>
            public DateTime Now = DateTime.Today.AddHours(12);
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// The format records vote id, choice, units and rank, so a test can compare a whole
            /// request as one string.
            /// </summary>
            public void SendVote(Vote vote, int choice, int voteunits, string rank) { Calls.Add(string.Format("SendVote {0} {1} {2} [{3}]", vote.VoteID, choice, voteunits, rank)); }
            public User GetUserInfo() { return new User(); }
            public void RequestVoteRecordList(string votetime) { Calls.Add("RequestVoteRecordList " + votetime); }
            public DateTime GetServerTime() { return Now; }
        }

        private static Vote Vote(int state, string choices, params int[] units)
        {
            // Choices is a comma-separated list with one entry per contestant card, and VoteUnits
            // gives each card's count in the same order.
            Vote vote = new Vote { VoteID = 9, Name = "谁是冠军", Choices = choices, State = state, Time1 = "12:00:02" };
            vote.VoteUnits.AddRange(units);
            return vote;
        }

        private const string Four = "甲 张三 60,乙 李四 40,丙 王五 30,丁 赵六 20";

        private static T Get<T>(UC_VoteFly panel, string name)
        {
            return (T)Ui.Field(panel, name);
        }

        private static void Click(UC_VoteFly panel, int card)
        {
            // The card number is spliced into the handler name, so cards are numbered from 1 here.
            Ui.Call(panel, "panel_contestant" + card + "_Click", panel, EventArgs.Empty);
        }

        /// <summary>
        /// 面板放进窗体显示（载入照片），宿主从构造函数交入
        /// </summary>
        private static UC_VoteFly Show(Form form, Host host)
        {
            UC_VoteFly panel = new UC_VoteFly(host);
            // The form's client area is sized to the panel so the whole panel is laid out and
            // visible.
            form.ClientSize = panel.Size;
            form.Controls.Add(panel);
            form.Show();
            // One DoEvents lets the panel finish loading, so the photos are set by the time the
            // test reads them.
            Application.DoEvents();
            return panel;
        }

        [Fact]
        public void ShowsAVoteAndCountsDownToItsClose()
        {
            Host host = new Host();
            using (Form form = new Form())
            {
                UC_VoteFly panel = Show(form, host);
                Assert.NotNull(Get<PictureBox>(panel, "pbx1_photo").Image);
                Assert.NotNull(Get<PictureBox>(panel, "pbx4_photo").Image);

                Vote vote = Vote(1, Four, 3, 1, 0, 0);
                vote.Winners.Add(new VoteWinner { NickName = "老王", Choice = 1 });
                // A winner with Choice -1 is left out of the winners text, which lists only the
                // first winner.
                vote.Winners.Add(new VoteWinner { NickName = "不算", Choice = -1 });
                panel.SetVote(vote, host.Now.ToString());

                Assert.Equal("谁是冠军", Get<Label>(panel, "lab_name").Text);
                Assert.Equal("乙", Get<Label>(panel, "label2_Nick").Text);
                Assert.Equal("李四", Get<Label>(panel, "label2_Name").Text);
                Assert.Equal("40%", Get<Label>(panel, "label2_Rate").Text);
                Assert.Equal("3", Get<Label>(panel, "label1_Count").Text);
                // The counts 3 and 1 make 75% and 25%. Bars of 105 and 35 pixels show the full bar
                // is 140 pixels wide.
                Assert.Equal(105, Get<PictureBox>(panel, "pbx1_inbar").Width);
                Assert.Equal(35, Get<PictureBox>(panel, "pbx2_inbar").Width);
                Assert.Equal("老王 获得 20 金币\r\n", Get<Label>(panel, "label_Winners").Text);
                Assert.Equal(DateTime.Now.AddDays(-1).ToShortDateString(), Get<Label>(panel, "lab_date").Text);
                // SetVote made exactly one host request, for today's record list, while the date
                // label shows yesterday.
                Assert.Equal("RequestVoteRecordList " + DateTime.Now.ToShortDateString(), host.Calls.Single());
                Assert.True(Get<ImageButton>(panel, "imageBtn_Vote").Enabled);

                // 到 Time1 时截止投票
                Assert.True(Ui.Pump(() => vote.State == (int)VoteState.Votting, 4000));
                Assert.False(Get<ImageButton>(panel, "imageBtn_Vote").Enabled);
                Assert.False(Get<PictureBox>(panel, "pbx1_photo").Enabled);

                vote.VoteUnits[3] = 4;
                panel.UpdateVote(vote);
                Assert.Equal("4", Get<Label>(panel, "label4_Count").Text);
                // A second host call has been recorded by the time this update is processed.
                Assert.Equal(2, host.Calls.Count);

                int closed = 0;
                panel._FOnClose += () => closed++;
                Ui.Call(panel, "imageBtn_close_Click", panel, EventArgs.Empty);
                Assert.Equal(1, closed);
            }
        }

        [Fact]
        public void PickPreviewAndVote()
        {
            Host host = new Host();
            using (Form form = new Form())
            {
                UC_VoteFly panel = Show(form, host);
                Vote vote = Vote(1, Four, 3, 1, 0, 0);
                vote.Time1 = "23:59:59";
                panel.SetVote(vote, host.Now.ToString());

                // Picking a card previews one extra unit on it: card 1 keeps 3 and card 2 shows 2
                // of 5. The bars become 60% and 40% of 140, which is 84 and 56.
                Click(panel, 2);
                Assert.Equal("乙", Get<Label>(panel, "lab_player").Text);
                Assert.Equal("2", Get<Label>(panel, "label2_Count").Text);
                Assert.Equal(84, Get<PictureBox>(panel, "pbx1_inbar").Width);
                Assert.Equal(56, Get<PictureBox>(panel, "pbx2_inbar").Width);
                // Clicking the picked card again clears the pick.
                Click(panel, 2);
                Assert.Equal("", Get<Label>(panel, "lab_player").Text);
                Click(panel, 4);

                Ui.Call(panel, "imageBtn_Vote_Click", panel, EventArgs.Empty);
                // Card 4 is sent as choice 3, so choices are zero-based, and one unit is sent with
                // an empty rank.
                Assert.Equal("SendVote 9 3 1 []", host.Calls.Last());
                Assert.False(Get<ImageButton>(panel, "imageBtn_Vote").Enabled);
                // After voting, clicking another card leaves the pick on card 4.
                Click(panel, 1);
                Assert.Equal("丁", Get<Label>(panel, "lab_player").Text);
            }
        }

        [Fact]
        public void VotingWithNoPickShowsAMessage()
        {
            Host host = new Host();
            using (Form form = new Form())
            {
                UC_VoteFly panel = Show(form, host);
                Vote vote = Vote(1, Four, 0, 0, 0, 0);
                vote.Time1 = "23:59:59";
                panel.SetVote(vote, host.Now.ToString());

                string shown = null;
                // The click handler shows a modal message and does not return until it closes.
                // This Forms timer ticks inside that modal loop, reads the caption and content,
                // and sends Enter to dismiss it.
                Timer close = new Timer { Interval = 200 };
                close.Tick += (s, e) =>
                {
                    MessageForm message = Application.OpenForms.OfType<MessageForm>().FirstOrDefault();
                    if (message != null)
                    {
                        close.Stop();
                        shown = ((Label)Ui.Field(message, "label_Caption")).Text + ":" + ((Label)Ui.Field(message, "label_Content")).Text;
                        Ui.Call(message, "ProcessDialogKey", Keys.Enter);
                    }
                };
                close.Start();
                Ui.Call(panel, "imageBtn_Vote_Click", panel, EventArgs.Empty);
                Assert.Equal("提示:请选择要投票的选手！", shown);
                Assert.DoesNotContain(host.Calls, c => c.StartsWith("SendVote"));
                Assert.True(Get<ImageButton>(panel, "imageBtn_Vote").Enabled);
            }
        }

        [Fact]
        public void EarlierVoteLocksTheButtonAndShowsThePick()
        {
            using (Form form = new Form())
            {
                UC_VoteFly panel = Show(form, new Host());
                Vote vote = Vote(1, Four, 1, 1, 1, 1);
                vote.Time1 = "23:59:59";
                panel.SetVote(vote, DateTime.Today.AddHours(12).ToString());
                // A record with Choice 2 marks the third card as this user's earlier vote, so the
                // pick is shown and voting stays locked.
                panel.SetVoteRecordList(new List<VoteWinner>(), new List<VoteWinner> { new VoteWinner { Choice = 2 } });
                Assert.False(Get<ImageButton>(panel, "imageBtn_Vote").Enabled);
                Assert.Equal("丙", Get<Label>(panel, "lab_player").Text);
            }
        }

        [Fact]
        public void SetVoteStartsFromTheServersTime()
        {
            Host host = new Host();
            using (Form form = new Form())
            {
                UC_VoteFly panel = Show(form, host);
                // Without a time argument the panel asks the host for server time. The span to
                // Time1 is 12:00:02 minus noon, which is 2 seconds.
                panel.SetVote(Vote(1, Four, 0, 0, 0, 0));
                Assert.Equal(host.Now, (DateTime)Ui.Field(panel, "ServerTime"));
                Assert.Equal(TimeSpan.FromSeconds(2), (TimeSpan)Ui.Field(panel, "TimingSpan"));
                Assert.Equal("谁是冠军", Get<Label>(panel, "lab_name").Text);
            }
        }

        [Fact]
        public void ResultShowsOneWinnerAndHiddenCardsComeBack()
        {
            using (Form form = new Form())
            {
                UC_VoteFly panel = Show(form, new Host());
                Vote vote = Vote(3, "甲,乙,丙", 1, 1, 1);
                vote.Result = 1;
                // A result with three choices hides the fourth card.
                panel.UpdateVote(vote);
                Assert.False(Get<Label>(panel, "label4_Nick").Visible);

                vote = Vote(3, Four, 1, 1, 1, 1);
                vote.Result = 2;
                // A later result with four choices brings the fourth card back.
                panel.UpdateVote(vote);
                Assert.True(Get<Label>(panel, "label4_Nick").Visible);
                Assert.Equal("丁", Get<Label>(panel, "label4_Nick").Text);

                // Result 2 is zero-based and puts the marker on the third card. Find returning one
                // control after two updates shows the marker is moved, not duplicated.
                Control[] markers = panel.Controls.Find("pbx_Win", true);
                Assert.Single(markers);
                Assert.Same(Get<Panel>(panel, "panel_contestant3"), markers[0].Parent);
                Assert.Equal(DateTime.Now.ToShortDateString(), Get<Label>(panel, "lab_date").Text);
            }
        }
    }
}
