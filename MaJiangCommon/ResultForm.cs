/*
 * Shows the end-of-round result: four player rows (name, score, grade), up to six win-type labels,
 * a draw or escape marker, the winning tiles and a countdown. A caller should run Reset, then fill
 * the form with SetPlayerResult, SetWintype, SetWinnerTiles or SetDraw/SetEscape, and then
 * StartTimer. OnPaint reads mMeIndex and _resultTile, so the row highlight and the tiles are drawn
 * only when the form repaints. Continue, leave or the countdown running out each stop the timer,
 * hide the form and raise EOKEvent or ECancelEvent. Because the form is hidden and not closed, the
 * same instance can be shown again for the next round.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using MaJiangCommon.Properties;
using ValreRen.Controls;
namespace MaJiangCommon
{
    public class ResultForm : Form
    {
        /// <summary>
        /// Raised with no arguments after continue is clicked, once the form is already hidden.
        /// </summary>
        public event DOnOK EOKEvent;
        /// <summary>
        /// Raised when leave is clicked and also when the countdown reaches zero, so handlers
        /// cannot tell the two cases apart.
        /// </summary>
        public event DOnCancel ECancelEvent;
        private Label[] _PlayerName = new Label[4];
        private Label[] _Score = new Label[4];
        private Label[] _Grade = new Label[4];
        /// <summary>
        /// The six labels form a grid of two columns (x 284 and 335) and three rows (y 13, 32 and
        /// 52), filled in index order by SetWintype.
        /// </summary>
        private Label[] _WinType = new Label[6];
        /// <summary>
        /// Refers to the same control as pictureBox1. SetDraw and SetEscape show it, while Reset
        /// and SetWinnerTiles hide it.
        /// </summary>
        private PictureBox _Result;
        /// <summary>
        /// A value of -1 means no row is highlighted. Values 0 to 3 select the row that OnPaint
        /// bands.
        /// </summary>
        private int mMeIndex = -1;
        /// <summary>
        /// Seconds still to count down. Set by StartTimer and decremented once per timer tick.
        /// </summary>
        private int mSecondLeft;

        /// <summary>
        /// Holds the tile list drawn in OnPaint. It is not a control, so it appears only through
        /// painting.
        /// </summary>
        private ResultTiles _resultTile;

        /// <summary>
        /// Owns timerSecond, so disposing components in Dispose also disposes the timer.
        /// </summary>
        private IContainer components;
        private Label labelWinType_1;
        private Label labelWinType_2;
        private Label labelWinType_3;
        private Label labelWinType_4;
        private Label labelWinType_5;
        private Label labelWinType_6;
        private Label labelName_1;
        private Label labelScore_1;
        private Label labelGrade_1;
        private Label labelName_2;
        private Label labelScore_2;
        private Label labelGrade_2;
        private Label labelName_3;
        private Label labelScore_3;
        private Label labelGrade_3;
        private Label labelName_4;
        private Label labelScore_4;
        private Label labelGrade_4;
        private Label labelTimer;
        private ImageButton btn_continue;
        private ImageButton btn_leave;
        private Timer timerSecond;
        private PictureBox pictureBox1;

        public ResultForm()
        {
            InitializeComponent();
            // The array index is the row number; row 0 is the top row at y = 112.
            _PlayerName[0] = labelName_1;
            _PlayerName[1] = labelName_2;
            _PlayerName[2] = labelName_3;
            _PlayerName[3] = labelName_4;

            _Score[0] = labelScore_1;
            _Score[1] = labelScore_2;
            _Score[2] = labelScore_3;
            _Score[3] = labelScore_4;

            _Grade[0] = labelGrade_1;
            _Grade[1] = labelGrade_2;
            _Grade[2] = labelGrade_3;
            _Grade[3] = labelGrade_4;

            _WinType[0] = labelWinType_1;
            _WinType[1] = labelWinType_2;
            _WinType[2] = labelWinType_3;
            _WinType[3] = labelWinType_4;
            _WinType[4] = labelWinType_5;
            _WinType[5] = labelWinType_6;

            _Result = pictureBox1;

            _resultTile = new ResultTiles();
            // At y = 195 the tiles sit below the last player row (y 172, height 15) and above the
            // buttons at y 257.
            _resultTile.Position = new Point(10, 195);
        }

        /// <summary>
        /// This clears every row, the win types, the highlight, the tiles and the marker, and stops
        /// the countdown, so the next round starts empty.
        /// </summary>
        public void Reset()
        {
            // The bound of 6 matches the length of _WinType. The loop below uses 4 to match the
            // three row arrays.
            for (int i = 0; i < 6; i++)
            {
                _WinType[i].Text = null;
            }

            for (int i = 0; i < 4; i++)
            {
                _PlayerName[i].Text = null;
                _Score[i].Text = null;
                _Grade[i].Text = null;
            }
            // Cleared so that an old count is not shown before the first tick of the next
            // StartTimer.
            labelTimer.Text = null;
            mMeIndex = -1;
            // Without this, SetDraw or SetEscape alone would leave the previous round's tiles
            // painted.
            _resultTile.RemoveAll();

            _Result.BackgroundImage = null;
            _Result.Hide();

            // Stopping the timer here keeps a countdown from the last round from raising
            // ECancelEvent during the next one.
            timerSecond.Enabled = false;
        }

        /// <summary>
        /// Only the marker image is swapped. Rows, win types and tiles keep whatever was set
        /// before.
        /// </summary>
        public void SetDraw()
        {
            _Result.BackgroundImage = Resources.Result_Draw; 
            _Result.Show();
        }

        public void SetEscape()
        {
            _Result.BackgroundImage = Resources.Result_Escape; 
            _Result.Show();
        }

        /// <summary>
        /// This hides the draw or escape marker. Melds are listed first, three tiles each, then the
        /// shown hand tiles. Null slots are skipped.
        /// </summary>
        public void SetWinnerTiles(ShowTiles showTiles, FrozenContainer frozenTiles)
        {
            _Result.Hide();
            _resultTile.RemoveAll();

            // Each non-null meld adds exactly three tile IDs, read from TILE1, TILE2 and TILE3 of
            // its Choice.
            foreach (FrozenTile tile in frozenTiles.Items)
            {
                if (tile != null)
                {
                    _resultTile.AddTile(tile.Choice.TILE1);
                    _resultTile.AddTile(tile.Choice.TILE2);
                    _resultTile.AddTile(tile.Choice.TILE3);
                }
            }

            foreach (Tile tile in showTiles.Items)
            {
                if (tile != null)
                {
                    _resultTile.AddTile(tile.TileID);
                }
            }
        }

        /// <summary>
        /// The index must be 0 to 3 and chooses the row. Passing isMe as false does not clear an
        /// earlier highlight; only Reset does that.
        /// </summary>
        public void SetPlayerResult(int index, string name, int score, int grade, bool isMe)
        {
            // An index outside 0 to 3 throws IndexOutOfRangeException from the array access before
            // any label changes.
            _PlayerName[index].Text = name;
            _Score[index].Text = score.ToString();
            _Grade[index].Text = grade.ToString();
            if (isMe)
            {
                // Only the field is set. The band appears when OnPaint next runs.
                mMeIndex = index;
            }
        }

        /// <summary>
        /// The timer label is not written here; it changes only on the first tick, one second
        /// later.
        /// </summary>
        public void StartTimer(int second)
        {
            // A second call while the timer runs just replaces the remaining count.
            timerSecond.Enabled = true;
            mSecondLeft = second;
        }

        /// <summary>
        /// Only the first six entries are shown. Labels past winTypes.Count keep their old text, so
        /// Reset should run first.
        /// </summary>
        public void SetWintype(List<string> winTypes)
        {
            // Both bounds are needed: a shorter list stops at Count, and a longer one stops at the
            // six labels.
            for (int i = 0; i < winTypes.Count && i < 6; i++)
            {
                _WinType[i].Text = winTypes[i];
            }
        }

        #region Event

        private void btn_continue_Click(object sender, EventArgs e)
        {
            // The timer is stopped first so a tick still pending cannot also trigger leave after
            // continue was chosen.
            timerSecond.Enabled = false;
            Hide();
            if (EOKEvent != null)
            {
                EOKEvent();
            }
        }

        /// <summary>
        /// Mirrors continue: the timer stops first, then the form hides, then ECancelEvent is
        /// raised.
        /// </summary>
        private void btn_leave_Click(object sender, EventArgs e)
        {
            timerSecond.Enabled = false;
            Hide();
            if (ECancelEvent != null)
            {
                ECancelEvent();
            }
        }

        private void timerSecond_Tick(object sender, EventArgs e)
        {
            // The count is decremented before it is checked. StartTimer(5) shows 4 after the first
            // tick and leaves on the fifth. A start value of 0 or less leaves on the first tick.
            mSecondLeft--;
            if (mSecondLeft <= 0)
            {
                // Running out of time counts as pressing leave, so ECancelEvent fires. The sender
                // and args are unused, so null is passed for both.
                btn_leave_Click(null, null);
                return;
            }
            labelTimer.Text = mSecondLeft.ToString();
        }

        /// <summary>
        /// The order matters: the base paint draws the Result background image, then the band, then
        /// the tiles, each over the one before.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if(mMeIndex != -1)
            {
                int w = 385;
                int h = 20;
                int x = 7;
                // The highlight band lines up with the player rows, whose labels sit at y = 112,
                // 132, 152, 172 (20 apart). For example, index 2 gives y = 112 + 2 * 20 = 152. It
                // spans x 7 to 392, covering the name, score and grade columns. A value of -1
                // draws no band.
                int y = 112 + mMeIndex * h;
                // A new brush is created and disposed on every paint that has a highlighted row.
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(144, 199, 220)))
                {
                    e.Graphics.FillRectangle(brush, new Rectangle(x, y, w, h));
                }
            }
            // Passing (0, 0) lets the tiles keep the Position set in the constructor without any
            // extra offset.
            Point p = new Point(0, 0);
            _resultTile.Draw(e.Graphics, p);
        }
        #endregion

        /// <summary>
        /// The child controls are disposed by the base Form. Only components needs explicit
        /// disposal here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Win-type labels are 49 by 14, white and centred, and anchored to the top-right. 134 is
        /// the GDI character set for simplified Chinese, used here and in the other setup helpers.
        /// </summary>
        private void SetupWinTypeLabel(Label label, string name, int x, int y, int tabIndex, string text)
        {
            label.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label.BackColor = Color.Transparent;
            label.Font = new Font("SimSun", 13F, FontStyle.Regular, GraphicsUnit.World, 134);
            label.ForeColor = Color.White;
            label.Location = new Point(x, y);
            label.Name = name;
            label.Size = new Size(49, 14);
            label.TabIndex = tabIndex;
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// One helper serves all row labels and the timer label. Only x, y and width differ: names
        /// are 127 wide, scores and grades 120, and the timer 39. Every label is 15 high in a row
        /// pitch of 20.
        /// </summary>
        private void SetupRowLabel(Label label, string name, int x, int y, int width, int tabIndex, string text)
        {
            label.BackColor = Color.Transparent;
            label.Font = new Font("SimSun", 15F, FontStyle.Regular, GraphicsUnit.World, 134);
            label.Location = new Point(x, y);
            label.Name = name;
            label.Size = new Size(width, 15);
            label.TabIndex = tabIndex;
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Both buttons share y = 257, the 77 by 28 size and the same merge image, and differ only
        /// in x and caption. The Click handlers are attached afterwards by the caller.
        /// </summary>
        private void SetupButton(ImageButton button, string name, string text, int x, int tabIndex)
        {
            button.BackColor = Color.Transparent;
            button.DrawText = text;
            button.Font = new Font("Microsoft YaHei", 9F, FontStyle.Bold, GraphicsUnit.Point, 134);
            button.Location = new Point(x, 257);
            button.MergeImage = Resources.Game_SetBet_Button;
            button.Name = name;
            button.Size = new Size(77, 28);
            button.TabIndex = tabIndex;
            button.Tag = "";
        }

        /// <summary>
        /// The label texts set here are only placeholders. Reset and the Set methods replace them
        /// at runtime.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelWinType_1 = new Label();
            this.labelWinType_2 = new Label();
            this.labelWinType_3 = new Label();
            this.labelWinType_4 = new Label();
            this.labelWinType_5 = new Label();
            this.labelWinType_6 = new Label();
            this.labelName_1 = new Label();
            this.labelScore_1 = new Label();
            this.labelGrade_1 = new Label();
            this.labelName_2 = new Label();
            this.labelScore_2 = new Label();
            this.labelGrade_2 = new Label();
            this.labelName_3 = new Label();
            this.labelScore_3 = new Label();
            this.labelGrade_3 = new Label();
            this.labelName_4 = new Label();
            this.labelScore_4 = new Label();
            this.labelGrade_4 = new Label();
            this.labelTimer = new Label();
            this.btn_continue = new ImageButton();
            this.btn_leave = new ImageButton();
            this.timerSecond = new Timer(this.components);
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();

            SetupWinTypeLabel(this.labelWinType_1, "labelWinType_1", 284, 13, 0, "混一色");
            SetupWinTypeLabel(this.labelWinType_2, "labelWinType_2", 335, 13, 1, "杠开");
            SetupWinTypeLabel(this.labelWinType_3, "labelWinType_3", 284, 32, 2, "荒番");
            SetupWinTypeLabel(this.labelWinType_4, "labelWinType_4", 335, 32, 3, "大吊");
            SetupWinTypeLabel(this.labelWinType_5, "labelWinType_5", 284, 52, 4, "门清");
            SetupWinTypeLabel(this.labelWinType_6, "labelWinType_6", 335, 52, 5, "自摸");

            SetupRowLabel(this.labelName_1, "labelName_1", 9, 112, 127, 6, "示例玩家一");
            SetupRowLabel(this.labelScore_1, "labelScore_1", 139, 112, 120, 7, "0");
            SetupRowLabel(this.labelGrade_1, "labelGrade_1", 266, 112, 120, 8, "1");
            SetupRowLabel(this.labelName_2, "labelName_2", 9, 132, 127, 9, "示例玩家二");
            SetupRowLabel(this.labelScore_2, "labelScore_2", 139, 132, 120, 10, "11111");
            SetupRowLabel(this.labelGrade_2, "labelGrade_2", 266, 132, 120, 11, "1");
            SetupRowLabel(this.labelName_3, "labelName_3", 9, 152, 127, 12, "示例玩家三");
            SetupRowLabel(this.labelScore_3, "labelScore_3", 139, 152, 120, 13, "-3000");
            SetupRowLabel(this.labelGrade_3, "labelGrade_3", 266, 152, 120, 14, "-3");
            SetupRowLabel(this.labelName_4, "labelName_4", 9, 172, 127, 15, "示例玩家四");
            SetupRowLabel(this.labelScore_4, "labelScore_4", 139, 172, 120, 16, "0");
            SetupRowLabel(this.labelGrade_4, "labelGrade_4", 266, 172, 120, 17, "1");

            SetupRowLabel(this.labelTimer, "labelTimer", 168, 240, 39, 18, "9999");
            this.labelTimer.ForeColor = Color.Red;

            SetupButton(this.btn_continue, "btn_continue", "立即游戏", 75, 19);
            this.btn_continue.Click += new EventHandler(this.btn_continue_Click);
            SetupButton(this.btn_leave, "btn_leave", "离开本桌", 244, 20);
            this.btn_leave.Click += new EventHandler(this.btn_leave_Click);

            this.timerSecond.Interval = 1000;
            this.timerSecond.Tick += new EventHandler(this.timerSecond_Tick);

            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.BackgroundImage = Resources.Result_Draw;
            this.pictureBox1.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox1.Location = new Point(167, 199);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(80, 35);
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;

            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = Resources.Result;
            this.ClientSize = new Size(400, 290);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btn_leave);
            this.Controls.Add(this.btn_continue);
            this.Controls.Add(this.labelTimer);
            this.Controls.Add(this.labelGrade_4);
            this.Controls.Add(this.labelScore_4);
            this.Controls.Add(this.labelName_4);
            this.Controls.Add(this.labelGrade_3);
            this.Controls.Add(this.labelScore_3);
            this.Controls.Add(this.labelName_3);
            this.Controls.Add(this.labelGrade_2);
            this.Controls.Add(this.labelScore_2);
            this.Controls.Add(this.labelName_2);
            this.Controls.Add(this.labelGrade_1);
            this.Controls.Add(this.labelScore_1);
            this.Controls.Add(this.labelName_1);
            this.Controls.Add(this.labelWinType_6);
            this.Controls.Add(this.labelWinType_5);
            this.Controls.Add(this.labelWinType_4);
            this.Controls.Add(this.labelWinType_3);
            this.Controls.Add(this.labelWinType_2);
            this.Controls.Add(this.labelWinType_1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ResultForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.TransparencyKey = Color.Fuchsia;
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
