/*
 * Exercises the ValreRen UI layer: the ItemContainer tree for layout, hit-testing and hover, press
 * and disable states; digit and countdown controls, checked by sampling pixel colours after their
 * digit images are swapped for solid-colour ones; dialogs and platform notices, driven through
 * their non-public handlers with the Ui helper; the WindowsControl form queue; and ImageHelper's
 * picture lookups, one of them fetched from a local HTTP listener. The tests share static state,
 * namely ItemBase.s_pWatch, ItemBase.s_pFocus and the WindowsControl.Instance queue. Most of them
 * show a real Form and pump messages with Ui.Pump or Application.DoEvents, so that timers and
 * deferred closes actually run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Controls.Item;
using PlatformCommon;
using ValreRen.Controls;
using Xunit;

namespace ValreRen.Tests
{
    public class ValreRenControlsTests
    {
        /// <summary>
        /// Minimal concrete item backed by a blank bitmap of the given size; the layout numbers
        /// below are traced from these w and h values.
        /// </summary>
        private class Box : ItemImage
        {
            public Box(int w, int h) { SetImage(new Bitmap(w, h)); }
        }

        [Fact]
        public void ItemTreeLaysOutHitsAndTracksStates()
        {
            ItemContainer root = new ItemContainer();
            root.SetImage(new Bitmap(400, 300));
            ItemContainer panel = new ItemContainer();
            panel.SetImage(new Bitmap(100, 100));
            panel.Position = new Point(50, 50);
            Box inner = new Box(20, 20) { Name = "inner", Position = new Point(10, 10) };
            Box centred = new Box(100, 40) { Name = "centred" };
            // Placed by alignment instead of Position. After the root becomes 800x600 at scale 2,
            // the test expects it centred, (800 - 200) / 2 = 300, with its 10-pixel bottom offset
            // doubled: 600 - 20 - 80 = 500.
            centred.SetInitPosAlign(0, 10, 1 | 0x20);
            panel.AddItem(inner);
            root.AddItem(panel);
            root.AddItem(centred);
            Assert.Same(root, panel.Parent);
            Assert.Same(inner, panel.GetItem("inner"));

            // Point (65,65) is the panel origin (50,50) plus inner's offset (10,10) plus 5, so it
            // lands inside inner. Point (55,55) lies inside the panel but outside inner, and the
            // expected null shows the container is not returned for its own area.
            Assert.Same(inner, root.HitTest(new Point(65, 65), Point.Empty));
            Assert.Null(root.HitTest(new Point(55, 55), Point.Empty));
            // The global rectangle adds up the parent chain, 50 + 10 = 60 on each axis.
            Assert.Equal(new Rectangle(60, 60, 20, 20), inner.GetGlobalRect());

            // Scale 2 doubles child sizes: the panel goes from 100x100 to 200x200, and centred
            // goes from 100x40 to 200x80.
            root.SetSize(new Size(800, 600), 2.0f);
            Assert.Equal(new Size(200, 80), centred.ItemSize);
            Assert.Equal(new Point(300, 600 - 20 - 80), centred.Position);
            Assert.Equal(new Size(200, 200), panel.ItemSize);

            List<string> events = new List<string>();
            inner._OnMouseIn = i => events.Add("in " + i.Name);
            inner._OnMouseOut = i => events.Add("out " + i.Name);
            // Entering watch returns true and makes the item the shared s_pWatch. Repeating it
            // returns false and records no second mouse-in. Watching another item puts inner back
            // to normal and fires its mouse-out.
            Assert.True(inner.SetState(EItemState.eItemStateWatch));
            Assert.Same(inner, ItemBase.s_pWatch);
            Assert.False(inner.SetState(EItemState.eItemStateWatch));
            centred.SetState(EItemState.eItemStateWatch);
            Assert.Equal(EItemState.eItemStateNormal, inner.State);
            // 悬停后按下，按下的处理把它禁用：指针移到别的项上时它仍是禁用的
            inner.SetState(EItemState.eItemStateWatch);
            // Pressing makes the item the shared focus, and disabling clears that focus. Only two
            // in/out pairs end up recorded, and the disabled item no longer hit-tests.
            inner.SetState(EItemState.eItemStatePress);
            Assert.Same(inner, ItemBase.s_pFocus);
            inner.SetState(EItemState.eItemStateDisable);
            Assert.Null(ItemBase.s_pFocus);
            centred.SetState(EItemState.eItemStateWatch);
            Assert.Equal(EItemState.eItemStateDisable, inner.State);
            Assert.Null(root.HitTest(new Point(65, 65), Point.Empty));
            Assert.Equal(new[] { "in inner", "out inner", "in inner", "out inner" }, events.ToArray());

            using (Bitmap canvas = new Bitmap(800, 600))
            using (Graphics g = Graphics.FromImage(canvas))
            {
                // Drawing the whole tree onto a canvas of the scaled root's size is only checked
                // not to throw.
                root.Draw(g, Point.Empty);
            }
            // Removal reports success and leaves the panel as the only child.
            Assert.True(root.RemoveItem(centred));
            Assert.Equal(1, root.ItemCount);
        }

        /// <summary>
        /// 把控件私有的数字图换成按颜色区分的图，画出来看每格用的是哪一张
        /// </summary>
        private static void ColourDigits(Control control)
        {
            // Writing into the returned array changes the control's own images, because the array
            // is shared by reference. Slot i is cleared to Ui.Colors[i], so the colour seen on
            // screen names the image index that was drawn.
            Image[] images = (Image[])Ui.Field(control, "NumberImages");
            for (int i = 0; i < images.Length; i++)
            {
                images[i] = Ui.Strip(1, 4, 4);
                using (Graphics g = Graphics.FromImage(images[i])) g.Clear(Ui.Colors[i]);
            }
        }

        [Fact]
        public void DigitalDrawsDigitsAndTheMinusSign()
        {
            using (Digital digital = new Digital())
            {
                digital.Size = new Size(90, 40);
                ColourDigits(digital);
                // Three characters across 90 pixels give 30-pixel cells, so x = 15, 45 and 75 are
                // the centres of '7', '-' and '2'. The minus sign is expected to use image 10.
                digital.StringDigital = "7-2";
                Assert.True(Ui.Same(Ui.Colors[7], Ui.PixelAt(digital, 15, 20)));
                Assert.True(Ui.Same(Ui.Colors[10], Ui.PixelAt(digital, 45, 20)));
                Assert.True(Ui.Same(Ui.Colors[2], Ui.PixelAt(digital, 75, 20)));
            }
        }

        [Fact]
        public void CountdownsTickToTheirTimeOut()
        {
            using (Form form = new Form())
            {
                ImageTimer imageTimer = new ImageTimer();
                DigitalTimer digitalTimer = new DigitalTimer();
                form.Controls.Add(imageTimer);
                form.Controls.Add(digitalTimer);
                form.Show();
                int timeouts = 0;
                imageTimer.OnTimeOutEvent += () => timeouts++;
                digitalTimer.OnTimeOutEvent += () => timeouts++;
                imageTimer.TotalSeconds = 2;
                digitalTimer.TotalSeconds = 1;
                imageTimer.Visible = true;
                digitalTimer.Visible = true;
                // LeftSeconds is read before any tick, so it still holds the full length.
                Assert.Equal(2, imageTimer.LeftSeconds);

                // After about a second, the 1-second timer has reached zero and fired once while
                // the 2-second one shows 1. The second timeout follows roughly a second later.
                Assert.True(Ui.Pump(() => digitalTimer.LeftSeconds == 0 && imageTimer.LeftSeconds == 1, 3000));
                Assert.Equal(1, timeouts);
                Assert.True(Ui.Pump(() => timeouts == 2, 3000));
                Assert.Equal(0, imageTimer.LeftSeconds);
                // Waiting past another tick and pumping messages shows that neither timer fires
                // again after reaching zero.
                Thread.Sleep(1200);
                Application.DoEvents();
                Assert.Equal(2, timeouts);
            }

            using (TimeSpanControl span = new TimeSpanControl())
            {
                span.Size = new Size(200, 40);
                ColourDigits(span);
                // The value is shown as "01:02:03", eight cells across 200 pixels, 25 pixels each.
                // So x = 37 falls in cell 1, x = 62 in cell 2 (the ':') and x = 177 in cell 7 (the
                // last '3').
                span.LeftTime = new TimeSpan(1, 2, 3);
                Assert.True(Ui.Same(Ui.Colors[1], Ui.PixelAt(span, 37, 20)));     // "01:02:03" 的第 2 个字符
                Assert.True(Ui.Same(Ui.Colors[10], Ui.PixelAt(span, 62, 20)));    // ':'
                Assert.True(Ui.Same(Ui.Colors[3], Ui.PixelAt(span, 177, 20)));
                // 经 Width 改大小，各格也跟着重新排开
                span.Width = 400;
                // At width 400 each cell is 50 wide, so x = 360 falls in cell 7 again.
                Assert.True(Ui.Same(Ui.Colors[3], Ui.PixelAt(span, 360, 20)));
            }
        }

        [Fact]
        public void FacePanelGivesTheSelectedFace()
        {
            using (Form form = new Form())
            {
                FacePanel panel = new FacePanel();
                form.Controls.Add(panel);
                form.Show();
                Application.DoEvents();
                PictureBox[] faces = panel.Controls.OfType<PictureBox>().ToArray();
                Assert.Equal(36, faces.Length);
                Assert.All(faces, f => Assert.NotNull(f.Image));
                // A 6x6 grid with 22-pixel steps and 2-pixel margins gives 2 + 6 * 22 + 2 = 136.
                // faces[7] is then at row 1, column 1.
                Assert.Equal(new Size(136, 136), panel.Size);
                Assert.Equal(new Point(2 + 22 * 1, 2 + 22 * 1), faces[7].Location);

                string selected = null;
                panel.FaceSelectEvent += face => selected = face;
                // Clicking a face reports its index as a two-digit bracketed code, "[07]" for
                // index 7, and hides the panel.
                Ui.Call(faces[7], "OnClick", EventArgs.Empty);
                Assert.Equal("[07]", selected);
                Assert.False(panel.Visible);
            }
        }

        [Fact]
        public void DialogsAnswerTheirKeysAndButtons()
        {
            using (SimpleForm simple = new SimpleForm())
            {
                // Enter answers OK and Escape answers Cancel through ProcessDialogKey, without the
                // form being shown.
                Assert.True((bool)Ui.Call(simple, "ProcessDialogKey", Keys.Enter));
                Assert.Equal(DialogResult.OK, simple.DialogResult);
                Ui.Call(simple, "ProcessDialogKey", Keys.Escape);
                Assert.Equal(DialogResult.Cancel, simple.DialogResult);
            }

            // 模态的 MessageForm.ShowDialog 由计时器按下回车
            System.Windows.Forms.Timer enter = new System.Windows.Forms.Timer { Interval = 200 };
            string shownText = null;
            // This tick runs inside ShowDialog's modal loop. It waits until the MessageForm is
            // open, stops itself so it acts only once, records the shown text and presses Enter,
            // which ends the dialog with OK.
            enter.Tick += (s, e) =>
            {
                MessageForm open = Application.OpenForms.OfType<MessageForm>().FirstOrDefault();
                if (open != null)
                {
                    enter.Stop();
                    shownText = ((Label)Ui.Field(open, "label_Content")).Text;
                    Ui.Call(open, "ProcessDialogKey", Keys.Enter);
                }
            };
            enter.Start();
            Assert.Equal(DialogResult.OK, MessageForm.ShowDialog("提示", "请先选择"));
            Assert.Equal("请先选择", shownText);

            int ok = 0, cancel = 0;
            using (GameResultForm result = new GameResultForm("结果", "你赢了"))
            {
                result.EOKEvent += () => ok++;
                result.ECancelEvent += () => cancel++;
                result.Show();
                Assert.Contains("你赢了", ((Label)Ui.Field(result, "label_Content")).Text);
                // Pressing the OK button raises EOKEvent exactly once.
                Ui.Call(result, "btn_OK_Click", result, EventArgs.Empty);
                Assert.Equal(1, ok);
            }
            using (GameResultForm result = new GameResultForm("结果", "你输了"))
            {
                result.ECancelEvent += () => cancel++;
                result.Show();
                // With no button pressed, the form closes on its own timer, which raises
                // ECancelEvent and hides the form.
                Assert.True(Ui.Pump(() => cancel == 1, 10000));     // 8 秒后自己离开
                Assert.False(result.Visible);
            }

            using (RewardForm reward = new RewardForm())
            {
                int opened = 0;
                reward.EOnOk += () => opened++;
                reward.Show();
                // The second click is ignored once the reward has been opened, so EOnOk fires only
                // once.
                Ui.Call(reward, "pictureBoxImage_Click", reward, EventArgs.Empty);
                Ui.Call(reward, "pictureBoxImage_Click", reward, EventArgs.Empty);
                Assert.Equal(1, opened);
                Assert.True(reward.HasOpen);
                reward.GetRewardResult(RewardResult.Coin, 88);
                Label result = (Label)Ui.Field(reward, "lableRewardResult");
                // The result label does not appear at once, so the test pumps messages until it
                // shows the coin amount.
                Assert.True(Ui.Pump(() => result.Visible, 3000));
                Assert.Equal("获得 88 金币", result.Text);
            }
        }

        /// <summary>
        /// Exposes the protected CloseForm, so the test can take the same close path that a timer
        /// or button would use.
        /// </summary>
        private class Notice : PlatformMessageForm
        {
            public Notice(string content, int index) : base(content, index) { }
            public void TimedOrButtonClose() { CloseForm(); }
        }

        [Fact]
        public void PlatformNoticeStacksBySlotAndReportsItOnClose()
        {
            using (Notice notice = new Notice("新消息", 5))
            {
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                int perColumn = area.Height / notice.Height;
                // Notices stack by slot. A column fills upward from the bottom-right of the
                // working area, perColumn notices high, and then moves left by one notice width.
                // Slot 5 therefore sits in column 5 / perColumn, row 5 % perColumn.
                Assert.Equal(new Point(area.Width - notice.Width * (5 / perColumn + 1), area.Height - notice.Height * (5 % perColumn + 1)), notice.Location);
                Assert.Equal("新消息", ((Label)Ui.Field(notice, "label_Content")).Text);
            }

            List<int> reported = new List<int>();
            Notice closed = new Notice("新消息", 2);
            closed.CallBackIndexEvent += i => reported.Add(i);
            closed.Show();
            // Closing reports the slot through CallBackIndexEvent once messages have been pumped.
            closed.TimedOrButtonClose();
            Application.DoEvents();
            Assert.Equal(new[] { 2 }, reported.ToArray());

            PlatformMessageForm clicked = new PlatformMessageForm(new LobbyMessage { Text = "活动", Link = "" }, 3);
            clicked.CallBackIndexEvent += i => reported.Add(i);
            clicked.Show();
            // Clicking the content of a notice built from a LobbyMessage with an empty Link also
            // closes it and reports slot 3.
            Ui.Call(clicked, "label_Content_Click", clicked, EventArgs.Empty);
            Application.DoEvents();
            Assert.Equal(new[] { 2, 3 }, reported.ToArray());
        }

        /// <summary>
        /// A BaseForm whose Done goes through CloseForm, the path that moves the WindowsControl
        /// queue on when the form is a queue form.
        /// </summary>
        private class QueuedForm : BaseForm
        {
            public void Done() { CloseForm(); }
        }

        [Fact]
        public void QueuedFormShowsTheNextOneWhenItCloses()
        {
            // The queue is a shared singleton, so it is cleared before the test and again at the
            // end.
            WindowsControl.Instance.ClearQueue();
            QueuedForm first = new QueuedForm(), second = new QueuedForm();
            first.setIsQueueForm(true);
            second.setIsQueueForm(true);
            WindowsControl.Instance.AddFuncInQueue(() => first.Show());
            WindowsControl.Instance.AddFuncInQueue(() => second.Show());
            // setIsFinish lets the queue run its first entry. Only that form shows, and each queue
            // form's close shows the next one.
            WindowsControl.Instance.setIsFinish();
            Assert.True(first.Visible);
            Assert.False(second.Visible);

            first.Done();
            Assert.False(first.Visible);
            Assert.True(second.Visible);

            // 排队的平台通知被点了文字而关闭：报告它的位置，下一个排队的窗口照样弹出
            List<int> reported = new List<int>();
            PlatformMessageForm notice = new PlatformMessageForm(new LobbyMessage { Text = "活动", Link = "" }, 4);
            notice.setIsQueueForm(true);
            notice.CallBackIndexEvent += i => reported.Add(i);
            QueuedForm third = new QueuedForm();
            third.setIsQueueForm(true);
            WindowsControl.Instance.AddFuncInQueue(() => notice.Show());
            WindowsControl.Instance.AddFuncInQueue(() => third.Show());
            second.Done();
            Assert.True(notice.Visible);
            Ui.Call(notice, "label_Content_Click", notice, EventArgs.Empty);
            Application.DoEvents();
            Assert.Equal(new[] { 4 }, reported.ToArray());
            Assert.True(third.Visible);
            third.Done();
            // These forms were not created in using blocks, so they are disposed explicitly.
            first.Dispose();
            second.Dispose();
            third.Dispose();
            WindowsControl.Instance.ClearQueue();
        }

        [Fact]
        public void PicturesByName()
        {
            GamePlayer player = new GamePlayer { Head = 3, GameTitle = "GameTable_MJ" };
            // A known GameTitle gives the 160x120 title picture. An unknown title falls back to a
            // 52x52 head for Head 3.
            Assert.Equal(new Size(160, 120), ImageHelper.GetHead(player).Size);      // 称号图
            player.GameTitle = "no such title";
            player.GameState = GamePlayerState.Ready;
            player.MemberLevel = 2;
            Assert.Equal(new Size(52, 52), ImageHelper.GetHead(player).Size);        // user3 加准备和会员标记
            player.GameTitle = "GameTable_MJ";
            player.GameState = GamePlayerState.Disconnect;
            Assert.Equal(new Size(52, 52), ImageHelper.GetHead(player).Size);        // 掉线头像，不用称号
            Assert.Equal(new Size(160, 120), ImageHelper.GetHead(1, player).Size);
            Assert.Equal(new Size(52, 52), ImageHelper.GetHead(99, null).Size);
            Assert.Equal(new Size(52, 52), ImageHelper.GetHead(new UserInfo { Head = 2, MemberLevel = 1 }).Size);

            Assert.Equal(new Size(32, 32), ImageHelper.GetIcon("NoSuchGame").Size);
            Assert.NotNull(ImageHelper.GetGameTable("XiangQi"));
            Assert.NotNull(ImageHelper.GetGameTable("BaiDaMJ", true));
            Assert.NotNull(ImageHelper.GetGameTable("unknown"));
            Assert.NotNull(ImageHelper.GetBonusTable("ShanghaiDDZ"));
            // ShanghaiMJ has no bonus table and gives null, whereas unknown game-table names still
            // give a picture.
            Assert.Null(ImageHelper.GetBonusTable("ShanghaiMJ"));
            Assert.NotNull(ImageHelper.GetEmptyGameTable("DeZhouPoker"));
            Assert.NotNull(ImageHelper.GetEmptyGameTable("ShanghaiDDZ", true));
            Assert.Equal(new Size(20, 22), ImageHelper.GetMemberIcon(3).Size);
            // A member level with no icon gives null.
            Assert.Null(ImageHelper.GetMemberIcon(99));
            Assert.NotNull(ImageHelper.GetRelationIcon(1));

            // GetNetImage is checked against a local listener on a free port, which serves one 7x9
            // PNG from a pool thread. Because GetContext blocks until the request arrives, the
            // listener must be started before the call.
            string prefix = "http://127.0.0.1:" + Support.FreePort() + "/";
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    HttpListenerContext context = listener.GetContext();
                    using (Bitmap picture = new Bitmap(7, 9))
                    {
                        picture.Save(context.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    context.Response.Close();
                });
                Assert.Equal(new Size(7, 9), ImageHelper.GetNetImage(prefix + "head.png").Size);
            }
        }

        [Fact]
        public void ButtonsShowTheirFramesAndHoverColours()
        {
            using (Form form = new Form())
            {
                // MergeImage is a three-frame strip. The test expects frame 0 when normal, 1 on
                // hover, 2 when pressed, and frame 0 again once disabled, each sampled at the
                // button's centre.
                ImageButton button = new ImageButton { MergeImage = Ui.Strip(3, 10, 10), Size = new Size(30, 20), DrawText = "" };
                form.Controls.Add(button);
                form.Show();
                int clicks = 0;
                button.Click += (s, e) => clicks++;
                Assert.True(Ui.Same(Ui.Colors[0], Ui.PixelAt(button, 15, 10)));
                Ui.Call(button, "OnMouseEnter", EventArgs.Empty);
                Assert.True(Ui.Same(Ui.Colors[1], Ui.PixelAt(button, 15, 10)));
                Ui.Call(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.True(Ui.Same(Ui.Colors[2], Ui.PixelAt(button, 15, 10)));
                Ui.Call(button, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Ui.Call(button, "OnClick", EventArgs.Empty);
                Assert.Equal(1, clicks);
                button.Enabled = false;
                Assert.True(Ui.Same(Ui.Colors[0], Ui.PixelAt(button, 15, 10)));

                TextButton text = new TextButton { NormalColor = Color.White, HoverColor = Color.Gold };
                form.Controls.Add(text);
                Ui.Call(text, "OnMouseEnter", EventArgs.Empty);
                // ForeColor switches to HoverColor on enter and back to NormalColor on leave.
                Assert.Equal(Color.Gold, text.ForeColor);
                Ui.Call(text, "OnMouseLeave", EventArgs.Empty);
                Assert.Equal(Color.White, text.ForeColor);

                GameChatControl chat = new GameChatControl();
                form.Controls.Add(chat);
                // The chat control builds three image buttons that have frame strips.
                Assert.Equal(3, chat.Controls.OfType<ImageButton>().Count(b => b.MergeImage != null));
            }
        }
    }
}
