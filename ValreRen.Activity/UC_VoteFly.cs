/*
 * A WinForms user control that shows a four-way vote as contestant cards, each with nick, name,
 * rate, support count and a share bar, plus a countdown, a winners list that can scroll and a vote
 * button. The host creates it with an IActivity and calls SetVote, which runs setTime, Reset,
 * SetState and SetWinners in that order; UpdateVote runs the last three and leaves the countdown
 * alone. Reset fills the cards from mVote and requests the vote record list from the host, and
 * SetVoteRecordList locks voting when a record exists. Card clicks change the shared record and
 * preview the bars through FlyInvalidate, and the Paint handlers redraw the highlight from
 * record.Choice. The vote button passes the record to IActivity.SendVote and then locks itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PlatformCommon;
using ValreRen.Activity.Properties;
using ValreRen.Controls;
using Controls.Item;
using System.Text;

namespace ValreRen.Activity
{
	/// <summary>
	/// Voting panel for four contestants; index 0 to 3 always maps to panel_contestant1 to 4, and
	/// to the rows of mLabelInfos, pcBoxs and _VoteUnits.
	/// </summary>
	public class UC_VoteFly : UserControl
	{
		/// <summary>
		/// Host interface used by SetVote(Vote), Reset and the vote button, so it must be set, by
		/// constructor or MActivity, before any of them run.
		/// </summary>
		IActivity mActivity;
		/// <summary>
		/// Vote shown by the panel; setTime and timer_Countdown_Tick write its State, so the
		/// caller's Vote object is changed in place.
		/// </summary>
		public Vote mVote;

		/// <summary>
		/// One row per contestant; columns are nick, name, rate and count, and column 3 is
		/// rewritten whenever bar widths change.
		/// </summary>
		Label[][] mLabelInfos;
		/// <summary>
		/// Static, so every instance shares these four images once they have been fetched in the
		/// Load handler.
		/// </summary>
		static Image mHead1;
		static Image mHead2;
		static Image mHead3;
		static Image mHead4;
		
		/// <summary>
		/// Support count per contestant index, seeded with keys 0 to 3 so lookups in FlyInvalidate
		/// and Reset never miss.
		/// </summary>
		Dictionary<int, int> _VoteUnits;		
		/// <summary>
		/// This user's pending vote. Choice is -1 when no card is picked and 0 to 3 otherwise, and
		/// VoteUnits is the weight added to the picked card in previews and sent on voting.
		/// </summary>
		VoteRecord record;

		/// <summary>
		/// Server clock taken by SetVote and moved forward one second per countdown tick; setTime
		/// compares it with today's Time1.
		/// </summary>
		DateTime ServerTime;
		/// <summary>
		/// Time left until Time1, as a positive span, which timer_Countdown_Tick reduces one second
		/// per tick.
		/// </summary>
		TimeSpan TimingSpan;

		/// <summary>
		/// Inner bars whose Width, 0 to 140 px, shows each contestant's share; the index matches
		/// mLabelInfos.
		/// </summary>
		PictureBox[] pcBoxs;
		/// <summary>
		/// Win marker added by the last SetState, kept so the next SetState can dispose it before
		/// placing a new one.
		/// </summary>
		PictureBox mWinBox;
		/// <summary>
		/// Sum of every mVote.VoteUnits entry, set in Reset; FlyInvalidate adds record.VoteUnits to
		/// it for the preview total.
		/// </summary>
		int sumVoteUnits;

		/// <summary>
		/// Called by the close button; when it is null, clicking close does nothing.
		/// </summary>
		public DEvent_Void _FOnClose;
		
		public IActivity MActivity {
			get { return mActivity; }
			set { mActivity = value; }
		}
		
		/// <summary>
		/// Leaves mActivity null, so MActivity has to be assigned before SetVote or Reset is used.
		/// </summary>
		public UC_VoteFly()
		{
			InitializeComponent();
			
			// Init must follow InitializeComponent, because it reads the designer-created labels,
			// bars and panels.
			Init();
		}

		/// <summary>
		/// Builds the lookup arrays and the unvoted record (Choice -1), and forwards child-control
		/// mouse events so clicking any part of a card acts on that card.
		/// </summary>
		public void Init()
		{
			// Choice -1 keeps the vote button's handler from sending anything until a card is
			// clicked.
			this.record = new VoteRecord();
			this.record.Choice = -1;
			this.record.VoteUnits = 1;

			_VoteUnits = new Dictionary<int, int>();
			_VoteUnits[0] = 0;
			_VoteUnits[1] = 0;
			_VoteUnits[2] = 0;
			_VoteUnits[3] = 0;

			mLabelInfos = new[] { new[] { label1_Nick, label1_Name, label1_Rate, label1_Count },
								 new[] { label2_Nick, label2_Name, label2_Rate, label2_Count },
								 new[] { label3_Nick, label3_Name, label3_Rate, label3_Count },
								 new[] { label4_Nick, label4_Name, label4_Rate, label4_Count }};

			this.pcBoxs = new[] {pbx1_inbar, pbx2_inbar, pbx3_inbar, pbx4_inbar};

			// Only direct children of each card are hooked; the cards' own Click, hover and leave
			// handlers are wired in InitializeComponent.
			foreach (Control ctrl in panel_contestant1.Controls) {
				ctrl.Click += panel_contestant1_Click;
				ctrl.MouseLeave += new System.EventHandler(this.panel_contestant1_MouseLeave);
				ctrl.MouseHover += new System.EventHandler(this.panel_contestant1_MouseHover);
			}
			foreach (Control ctrl in panel_contestant2.Controls){
				ctrl.Click += panel_contestant2_Click;
				ctrl.MouseLeave += new System.EventHandler(this.panel_contestant2_MouseLeave);
				ctrl.MouseHover += new System.EventHandler(this.panel_contestant2_MouseHover);
			}
			foreach (Control ctrl in panel_contestant3.Controls){
				ctrl.Click += panel_contestant3_Click;
				ctrl.MouseLeave += new System.EventHandler(this.panel_contestant3_MouseLeave);
				ctrl.MouseHover += new System.EventHandler(this.panel_contestant3_MouseHover);
			}
			foreach (Control ctrl in panel_contestant4.Controls){
				ctrl.Click += panel_contestant4_Click;
				ctrl.MouseLeave += new System.EventHandler(this.panel_contestant4_MouseLeave);
				ctrl.MouseHover += new System.EventHandler(this.panel_contestant4_MouseHover);
			}
		}
		
		/// <summary>
		/// The host's way in: sets the panel up as the other constructor does, with the host's
		/// IActivity.
		/// </summary>
		public UC_VoteFly(IActivity activity)
		{
			InitializeComponent();
			Init();
			
			// Assigned after Init, which does not use the host.
			mActivity = activity;
		}

		/// <summary>
		/// Any exception is swallowed, so a failure midway leaves the panel partly updated.
		/// The countdown starts from the server's time, as IActivity.GetServerTime gives it.
		/// </summary>
		public void SetVote(Vote vote)
		{
			try
			{
				this.mVote = vote;
				// Any exception from here on lands in the empty catch, including a null mActivity.
				this.ServerTime = this.mActivity.GetServerTime();
				this.setTime();
				this.Reset();
				this.SetState();
				this.SetWinners();
			}
			catch   
			{
			}
		}

		/// <summary>
		/// Takes the server time as text rather than asking the host for it. mVote is set before
		/// the try, so a string that cannot be parsed still replaces the vote but updates nothing
		/// else.
		/// </summary>
		public void SetVote(Vote vote,string servertime)
		{
			this.mVote = vote;

			try
			{
				// Parsed with Convert.ToDateTime, so the accepted format follows the current
				// culture.
				this.ServerTime = Convert.ToDateTime(servertime);
				this.setTime();
				this.Reset();
				this.SetState();
				this.SetWinners();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Skips setTime, so a running countdown is neither restarted nor reset.
		/// </summary>
		public void UpdateVote(Vote vote)
		{
			try
			{
				// The vote is replaced, but ServerTime, TimingSpan and the countdown timer keep
				// their values.
				this.mVote = vote;
				this.Reset();
				this.SetState();
				this.SetWinners();
			}
			catch
			{
			}
		}

		/// <summary>
		/// With the button disabled, checkVote returns false, so card clicks stop changing the
		/// choice too.
		/// </summary>
		public void DisableVote()
		{
			imageBtn_Vote.Enabled = false;
		}

		/// <summary>
		/// Only an Openning vote can count down. If today's Time1 has already passed by server
		/// time, the state moves straight to Votting. For example, 19:58:30 against "20:00" gives
		/// 00:01:30, or 90 ticks of the one-second timer.
		/// </summary>
		private void setTime()
		{
			if (mVote.State == (int)VoteState.Openning)
			{
				DateTime nowTime = ServerTime;
				// Joins ServerTime's short date with the Time1 text and parses the result, which
				// gives today's Time1 on the server's date.
				DateTime timeFirst = Convert.ToDateTime(ServerTime.ToShortDateString() + " " + mVote.Time1);
				if (nowTime >= timeFirst)
				{
					mVote.State = (int)VoteState.Votting;
				}
				else
				{
					// Both instants are turned into spans of ticks; Duration makes the difference
					// positive whatever the order.
					TimeSpan startTime = new TimeSpan(timeFirst.Ticks);
					TimeSpan endTime = new TimeSpan(nowTime.Ticks);
					TimingSpan = endTime.Subtract(startTime).Duration();
					timer_Countdown.Start();
				}

				// Picks the state image from the same comparison again: open while ServerTime is
				// at or before Time1, and closed after it.
				if (ServerTime <= Convert.ToDateTime(ServerTime.ToShortDateString() + " " + mVote.Time1))
				{
					lab_state.Image = Resources.state_open;
				}
				else
				{
					lab_state.Image = Resources.state_close;
				}
			}
			else
			{
				// Any state other than Openning always shows the closed image.
				lab_state.Image = Resources.state_close;
			}
		}

		//设置投票记录列表
		public void SetVoteRecordList(List<VoteWinner> votewinList, List<VoteWinner> voterecordList)
		{
			// An existing record means this user already voted: lock the button and show the nick
			// of the recorded choice, which must be 0 to 3.
			if (voterecordList.Count >= 1)
			{
				this.DisableVote();
				lab_player.Text = mLabelInfos[voterecordList[0].Choice][0].Text;
			}
		}
		
		/// <summary>
		/// The date shows today when State is 3 and yesterday otherwise.
		/// </summary>
		public void SetWinners()
		{
			if(mVote.State==3)
			{
				// Uses the local clock, not ServerTime.
				this.lab_date.Text = DateTime.Now.ToShortDateString();
			}
			else
			{
				this.lab_date.Text = DateTime.Now.AddDays(-1).ToShortDateString();
			}

			// When there are no winners, label_Winners and the roll timer keep whatever the
			// previous call left.
			if (mVote.Winners.Count < 1)
				return;
			
			StringBuilder sb = new StringBuilder();
			foreach (VoteWinner winner in mVote.Winners) 
			{
				// Entries with Choice -1 are left out, and every listed winner shows a fixed 20
				// coins.
				if(winner.Choice!=-1)
				    sb.AppendFormat("{0} 获得 {1} 金币{2}", winner.NickName, 20, "\r\n");
			}
			// The text is set in full before the line count below is read from it.
			this.label_Winners.Text = sb.ToString();
			// Each line ends in "\r\n", and splitting on both characters gives 2n+1 parts for n
			// lines, so /2 is the line count. Six winners give 13/2 = 6, which starts the roll.
			if (this.label_Winners.Text.Split(new char[] { '\r', '\n' }).Length/2 > 5)
				timer_roll.Enabled = true;
		}
		
		/// <summary>
		/// Once voting is not open, the photos and vote button are locked and a win marker is
		/// placed on the Result panel. A Result outside 0 to 3 adds it to no panel, and a negative
		/// one also hides it.
		/// </summary>
		private void SetState()
		{
			// Openning leaves the cards and the button as they are; every other state locks them.
			if (mVote.State != (int)VoteState.Openning) 
			{
				pbx1_photo.Enabled = false;
				pbx2_photo.Enabled = false;
				pbx3_photo.Enabled = false;
				pbx4_photo.Enabled = false;

				this.DisableVote();

				// 去掉上一次的胜者标记
				if (mWinBox != null)
				{
					// Disposing the old marker also takes it out of the card it was added to.
					mWinBox.Dispose();
				}
				PictureBox pboxWin = new PictureBox();
				mWinBox = pboxWin;
				// The marker goes into the card whose index equals Result; other values leave it
				// with no parent.
				switch(mVote.Result){
					case 0:
						panel_contestant1.Controls.Add(pboxWin);
						break;
					case 1:
						panel_contestant2.Controls.Add(pboxWin);
						break;
					case 2:
						panel_contestant3.Controls.Add(pboxWin);
						break;
					case 3:
						panel_contestant4.Controls.Add(pboxWin);
						break;
				}
				
				pboxWin.BackgroundImage = Resource.Win;
				// Position inside the 273 x 146 card; BringToFront keeps it above the card's other
				// children.
				pboxWin.Location = new System.Drawing.Point(230, 38);
				pboxWin.BackColor = System.Drawing.Color.Transparent;
				pboxWin.Name = "pbx_Win";
				pboxWin.Size = new System.Drawing.Size(35, 35);
				pboxWin.TabIndex = 81;
				pboxWin.TabStop = false;
				pboxWin.Visible = mVote.Result >= 0;
				// The marker is brought to the front, so it draws over the photo and labels it
				// overlaps.
				pboxWin.BringToFront();
			}
		}
		
		/// <summary>
		/// The head images are static, so they are fetched once per process and shared by every
		/// instance. A null result is fetched again on the next load.
		/// </summary>
		void UC_VoteFly_Load(object sender, EventArgs e)
		{
			// Each image is fetched only while its field is null, so a failed fetch is tried again
			// on a later load.
			if (mHead1 == null) {
				mHead1 = ImageHelper.GetNetImage("http://www.images.example/Game/Head/Head1.png");
			}

			if (mHead2 == null) {
				mHead2 = ImageHelper.GetNetImage("http://www.images.example/Game/Head/Head2.png");
			}

			if (mHead3 == null) {
				mHead3 = ImageHelper.GetNetImage("http://www.images.example/Game/Head/Head3.png");
			}

			if (mHead4 == null) {
				mHead4 = ImageHelper.GetNetImage("http://www.images.example/Game/Head/Head4.png");
			}

			// All four photos are assigned every time, even when their images are null.
			pbx1_photo.Image = mHead1;
			pbx2_photo.Image = mHead2;
			pbx3_photo.Image = mHead3;
			pbx4_photo.Image = mHead4;
		}

		
		/// <summary>
		/// Clears the old highlight and, when choice &gt;= 0, highlights p and previews the bars
		/// with this user's vote included.
		/// </summary>
		private void FlyInvalidate(Panel p,int choice)
		{
			// Invalidates the previous choice's panel so its Paint handler redraws it without the
			// border once record.Choice has changed.
			switch(this.record.Choice)
			{
			   case 0:
					panel_contestant1.Invalidate();
					break;
				case 1:
					panel_contestant2.Invalidate();
					break;
				case 2:
					panel_contestant3.Invalidate();
					break;
				case 3:
					panel_contestant4.Invalidate();
					break;
			}
			
			if(choice>=0)
			{
				// The border is painted before Choice changes; the panel invalidated above
				// repaints later, when Choice is already new, so it loses its border.
				Helper.PaintPanelBorder(p, ColorTranslator.FromHtml("#fff833"),4,ButtonBorderStyle.Outset);
				this.record.Choice = choice;
				
				// Shows the picked contestant's nick as the pending choice.
				this.lab_player.Text = this.mLabelInfos[choice][0].Text;
				
				// Bar width is count * 140 / total, matching the 140 px bar background. Counts
				// 3,1,0,0 with a vote of 1 on index 1 give a total of 5 and widths 84,56,0,0. A
				// zero total divides by 1 instead.
				int totalVoteUnits = this.sumVoteUnits + this.record.VoteUnits;
				for (int i = 0; i < 4; i++)
				{
					if (this.record.Choice == i)
					{
						// The chosen card gets its stored count plus this user's VoteUnits, so its
						// label previews the count after voting.
						this.pcBoxs[i].Width = (_VoteUnits[i] + this.record.VoteUnits) * 140 / ((totalVoteUnits == 0) ? 1 : totalVoteUnits);
						this.mLabelInfos[i][3].Text = (_VoteUnits[i] + this.record.VoteUnits).ToString();
					}
					else
					{
						// The other cards keep their stored counts, but they are divided by the
						// larger total, so their bars shrink in the preview.
						this.pcBoxs[i].Width = _VoteUnits[i] * 140 / ((totalVoteUnits == 0) ? 1 : totalVoteUnits);
						this.mLabelInfos[i][3].Text = _VoteUnits[i].ToString();
					}
				}
			}
		}

		/// <summary>
		/// True only while voting is Openning and the button is still enabled. Every card click
		/// goes through it first.
		/// </summary>
		private bool checkVote()
		{
			return mVote.State == (int)VoteState.Openning && imageBtn_Vote.Enabled;
		}
		
		/// <summary>
		/// Card 0's click; the other three cards use the same flow with index 1, 2 and 3.
		/// </summary>
		void panel_contestant1_Click(object sender, EventArgs e)
		{
			if (checkVote()) {
				// Clicking the chosen card again deselects it. checkVote makes the choice fixed
				// after voting or closing.
				if (this.record.Choice == 0) {
					this.panel_contestant1.Invalidate();
					this.record.Choice = -1;
					this.lab_player.Text = "";
					return;
				}
				// Switches to this card, clearing any border on the card chosen before.
				FlyInvalidate(panel_contestant1,0);
			}
		}
		void panel_contestant1_MouseHover(object sender, System.EventArgs e)
		{
			// A selected card keeps its painted border, so hover only toggles the frame on
			// unselected cards.
			if (!this.record.Choice.Equals(0)) {
				panel_contestant1.BorderStyle = BorderStyle.FixedSingle;
			}
		}	
		/// <summary>
		/// Removes the hover frame unless this card is selected, in which case the painted border
		/// stays.
		/// </summary>
		void panel_contestant1_MouseLeave(object sender, System.EventArgs e)
		{
			if (!this.record.Choice.Equals(0)) {
				panel_contestant1.BorderStyle = BorderStyle.None;
			}
		}
			
		
		/// <summary>
		/// Same as card 0's click, for index 1.
		/// </summary>
		void panel_contestant2_Click(object sender, EventArgs e)
		{
			if (checkVote()) {
				if (1 == this.record.Choice) {
				    this.panel_contestant2.Invalidate();
					this.record.Choice = -1;
					this.lab_player.Text = "";
					return;
				}
				FlyInvalidate(panel_contestant2,1);
			}
		}

		void panel_contestant2_MouseHover(object sender, System.EventArgs e)
		{
			if (!this.record.Choice.Equals(1)) {
				panel_contestant2.BorderStyle = BorderStyle.FixedSingle;
			}
		}
		void panel_contestant2_MouseLeave(object sender, System.EventArgs e)
		{
			if (!this.record.Choice.Equals(1)) {
				panel_contestant2.BorderStyle = BorderStyle.None;
			}
		}
		
		
		/// <summary>
		/// Same as card 0's click, for index 2.
		/// </summary>
		void panel_contestant3_Click(object sender, EventArgs e)
		{
			if (checkVote()) {
				if (2 == this.record.Choice) {
				    this.panel_contestant3.Invalidate();
					this.record.Choice = -1;
					this.lab_player.Text = "";
					return;
				}
				FlyInvalidate(panel_contestant3,2);
			}
		}
		void panel_contestant3_MouseHover(object sender, System.EventArgs e)
		{
			if (!this.record.Choice.Equals(2)) {
				panel_contestant3.BorderStyle = BorderStyle.FixedSingle;
			}
		}
		void panel_contestant3_MouseLeave(object sender, System.EventArgs e)
		{
			if (!this.record.Choice.Equals(2)) {
				panel_contestant3.BorderStyle = BorderStyle.None;
			}
		}
		
		
		/// <summary>
		/// Same as card 0's click, for index 3.
		/// </summary>
		void panel_contestant4_Click(object sender, EventArgs e)
		{
			if (checkVote()) {
				if (3 == this.record.Choice) {
				    this.panel_contestant4.Invalidate();
					this.record.Choice = -1;
					this.lab_player.Text = "";
					return;
				}
				FlyInvalidate(panel_contestant4,3);
			}
		}

		void panel_contestant4_MouseHover(object sender, System.EventArgs e)
		{
			if (!this.record.Choice.Equals(3)) {
				panel_contestant4.BorderStyle = BorderStyle.FixedSingle;
			}
		}
		void panel_contestant4_MouseLeave(object sender, System.EventArgs e)
		{
			if (!this.record.Choice.Equals(3)) {
				panel_contestant4.BorderStyle = BorderStyle.None;
			}
		}
		
		/// <summary>
		/// Rebuilds the cards from mVote, clears any pending choice and requests the vote record
		/// list. SetVote and UpdateVote both call it.
		/// </summary>
		private void Reset()
		{
			// The pending choice's nick is cleared along with the choice itself below.
			this.lab_player.Text = "";
			// This must run before Choice is reset, because FlyInvalidate uses the old Choice to
			// find the panel to clear.
			FlyInvalidate(null,-1);
					
			this.record.Choice = -1;
			// Each reload starts with a weight of 1 for this user's vote.
			this.record.VoteUnits = 1;

			//加载名称
			this.lab_name.Text = this.mVote.Name;
			
			//加载金币
			this.sumVoteUnits = 0;
			// 上一次投票的票数不留到这一次
			for (int j = 0; j < 4; j++)
			{
				this._VoteUnits[j] = 0;
			}
			// Indexes past 3 add extra keys that count toward sumVoteUnits but get no bar.
			for (int j = 0; j < this.mVote.VoteUnits.Count; j++)
			{
				// Entries are copied by position, so entry j is the count for contestant j.
				this._VoteUnits[j] = this.mVote.VoteUnits[j];
				this.sumVoteUnits += this.mVote.VoteUnits[j];
			}
			
			// Choices is comma-separated; each entry is "nick name rate", split on spaces. Only
			// the nick is required.
			string[] choices = mVote.Choices.Split(',');
			for(int i=0; i<4;i++)
			{
				// A missing or empty entry hides that contestant's four info labels.
				if(i>=choices.Length || string.IsNullOrEmpty(choices[i])){
					for(int j=0;j<this.mLabelInfos[i].Length;j++){
						this.mLabelInfos[i][j].Visible = false;
					}
					continue;
				}
				for(int j=0;j<this.mLabelInfos[i].Length;j++){
					this.mLabelInfos[i][j].Visible = true;
				}

				// Splitting on single spaces means two spaces in a row give an empty field. For
				// example, "nick name 60" fills the labels with nick, name and "60%".
				String[] infos = choices[i].Split(' ');
				
				//昵称
				this.mLabelInfos[i][0].Text = infos[0];
				//姓名
				this.mLabelInfos[i][1].Text = (infos.Length > 1) ? infos[1] : "";
				//胜率
				this.mLabelInfos[i][2].Text = (infos.Length > 2) ? string.Format("{0}%",infos[2]) : "";
				//支持人数
				this.pcBoxs[i].Width = _VoteUnits[i] * 140 / ((this.sumVoteUnits == 0) ? 1 : this.sumVoteUnits);
				this.mLabelInfos[i][3].Text = _VoteUnits[i].ToString();
			}
			
			//获取投票记录列表
			this.mActivity.RequestVoteRecordList(DateTime.Now.ToShortDateString());
		}

		/// <summary>
		/// Sends the selected choice with VoteUnits (1 after Reset), then disables the button.
		/// Nothing in this class enables it again.
		/// </summary>
		void imageBtn_Vote_Click(object sender, EventArgs e)
		{
			if (this.record.Choice < 0)
			{
				// With no card picked, a dialog is shown and nothing is sent.
				MessageForm.ShowDialog("提示", "请选择要投票的选手！");
				return;
			}

			// Choice is 0 to 3 here, and VoteUnits is the weight FlyInvalidate used in the
			// preview.
			this.mActivity.SendVote(this.mVote, this.record.Choice, this.record.VoteUnits, "");
			// Locking right after sending means this panel sends at most one vote until the button
			// is enabled again.
			this.DisableVote();
		}
		
		/// <summary>
		/// Scrolls 2 px every 200 ms, i.e. 10 px/s. Once the label is fully above panel2, it
		/// restarts at this.Height (650), so it takes 55 s to reach the 100 px viewport again.
		/// </summary>
		void timer_roll_Tick(object sender, EventArgs e)
		{
			// Moves the label up inside panel2, whose 100 px height clips it.
			label_Winners.Top -= 2;
			if (label_Winners.Bottom < 0)
				label_Winners.Top = this.Height;
		}
		/// <summary>
		/// Pausing on hover lets the user read the list.
		/// </summary>
		void label_Winners_MouseHover(object sender, EventArgs e)
		{
			if (timer_roll.Enabled)
				timer_roll.Enabled = false;
		}
		
		void label_Winners_MouseLeave(object sender, EventArgs e)
		{
			// Leaving restarts the roll only above 17 lines, while SetWinners starts it above 5.
			if (this.label_Winners.Text.Split(new char[] { '\r', '\n' }).Length/2 > 17)
				timer_roll.Enabled = true;
		}

		public void SetSearchTime(DateTime time){
			
		}
		/// <summary>
		/// The border is drawn straight onto the panel and lost on any repaint, so each Paint
		/// redraws it for the current choice.
		/// </summary>
		void panel_contestant1_Paint(object sender, PaintEventArgs e)
		{
			if(this.record.Choice==0){
				Helper.PaintPanelBorder(panel_contestant1,ColorTranslator.FromHtml("#fff833"),4,ButtonBorderStyle.Outset);
			}
		}
		/// <summary>
		/// Same as panel_contestant1_Paint, for index 1.
		/// </summary>
		void panel_contestant2_Paint(object sender, PaintEventArgs e)
		{
			if(this.record.Choice==1){
				Helper.PaintPanelBorder(panel_contestant2,ColorTranslator.FromHtml("#fff833"),4,ButtonBorderStyle.Outset);
			}
		}
		/// <summary>
		/// Same as panel_contestant1_Paint, for index 2.
		/// </summary>
		void panel_contestant3_Paint(object sender, PaintEventArgs e)
		{
			if(this.record.Choice==2){
				Helper.PaintPanelBorder(panel_contestant3,ColorTranslator.FromHtml("#fff833"),4,ButtonBorderStyle.Outset);
			}
		}
		
		/// <summary>
		/// Same as panel_contestant1_Paint, for index 3.
		/// </summary>
		void panel_contestant4_Paint(object sender, PaintEventArgs e)
		{
			if(this.record.Choice==3){
				Helper.PaintPanelBorder(panel_contestant4,ColorTranslator.FromHtml("#fff833"),4,ButtonBorderStyle.Outset);
			}
		}
		
		/// <summary>
		/// Advances ServerTime along with the countdown. Days are ignored, which holds because the
		/// span never crosses midnight. At zero, voting closes through SetState.
		/// </summary>
		void timer_Countdown_Tick(object sender, EventArgs e)
		{
			// Keeps ServerTime current, so a later setTime without a new SetVote compares the
			// advanced time.
			ServerTime = ServerTime.AddSeconds(1);
			this.TimingSpan = this.TimingSpan.Subtract(TimeSpan.FromSeconds(1));
			// For example, 00:00:01 becomes 00:00:00 on this tick, the sum is 0, and voting
			// closes.
			if (this.TimingSpan.Hours + this.TimingSpan.Minutes + this.TimingSpan.Seconds <= 0) {
				// Votting is not Openning, so SetState locks the photos and button and places the
				// win marker for the current Result.
				this.mVote.State = (int)VoteState.Votting;
				this.SetState();
				this.lab_state.Image = Resources.state_close;
				// The timer is stopped last, after the state, the marker and the image have been
				// changed.
				this.timer_Countdown.Stop();
			}
		}
		
		void imageBtn_close_Click(object sender, EventArgs e)
		{
			// The handler is called with no arguments, and closing is left to it.
			if(_FOnClose!=null)
				_FOnClose();
		}

		/// <summary>
		/// The container disposes the two timers it owns, so their ticks stop along with the
		/// control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the 590 x 650 layout: four 273 x 146 cards, each with a 140 px bar holding a 20
		/// px inner bar, and panel2 as the 100 px high window for the winners list.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer_roll = new System.Windows.Forms.Timer(this.components);
			this.timer_Countdown = new System.Windows.Forms.Timer(this.components);
			this.imageBtn_Vote = new ValreRen.Controls.ImageButton();
			this.lab_player = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label_Winners = new System.Windows.Forms.Label();
			this.panel_contestant2 = new System.Windows.Forms.Panel();
			this.label2_Count = new System.Windows.Forms.Label();
			this.pbx2_inbar = new System.Windows.Forms.PictureBox();
			this.pbx2_bar = new System.Windows.Forms.PictureBox();
			this.pbx2_photo = new System.Windows.Forms.PictureBox();
			this.label2_Nick = new System.Windows.Forms.Label();
			this.label2_Name = new System.Windows.Forms.Label();
			this.label2_Rate = new System.Windows.Forms.Label();
			this.label2_tNick = new System.Windows.Forms.Label();
			this.label2_tName = new System.Windows.Forms.Label();
			this.label2_tRate = new System.Windows.Forms.Label();
			this.label2_tCount = new System.Windows.Forms.Label();
			this.panel_contestant4 = new System.Windows.Forms.Panel();
			this.pbx4_inbar = new System.Windows.Forms.PictureBox();
			this.pbx4_bar = new System.Windows.Forms.PictureBox();
			this.label4_Count = new System.Windows.Forms.Label();
			this.pbx4_photo = new System.Windows.Forms.PictureBox();
			this.label4_Nick = new System.Windows.Forms.Label();
			this.label4_Name = new System.Windows.Forms.Label();
			this.label4_Rate = new System.Windows.Forms.Label();
			this.label4_tNick = new System.Windows.Forms.Label();
			this.label4_tName = new System.Windows.Forms.Label();
			this.label4_tRate = new System.Windows.Forms.Label();
			this.label4_tCount = new System.Windows.Forms.Label();
			this.panel_contestant3 = new System.Windows.Forms.Panel();
			this.label3_Count = new System.Windows.Forms.Label();
			this.pbx3_inbar = new System.Windows.Forms.PictureBox();
			this.pbx3_bar = new System.Windows.Forms.PictureBox();
			this.pbx3_photo = new System.Windows.Forms.PictureBox();
			this.label3_Nick = new System.Windows.Forms.Label();
			this.label3_Name = new System.Windows.Forms.Label();
			this.label3_Rate = new System.Windows.Forms.Label();
			this.label3_tNick = new System.Windows.Forms.Label();
			this.label3_tName = new System.Windows.Forms.Label();
			this.label3_tRate = new System.Windows.Forms.Label();
			this.label3_tCount = new System.Windows.Forms.Label();
			this.panel_contestant1 = new System.Windows.Forms.Panel();
			this.label1_Count = new System.Windows.Forms.Label();
			this.pbx1_inbar = new System.Windows.Forms.PictureBox();
			this.pbx1_bar = new System.Windows.Forms.PictureBox();
			this.label1_tCount = new System.Windows.Forms.Label();
			this.label1_Nick = new System.Windows.Forms.Label();
			this.label1_Name = new System.Windows.Forms.Label();
			this.label1_Rate = new System.Windows.Forms.Label();
			this.label1_tNick = new System.Windows.Forms.Label();
			this.label1_tName = new System.Windows.Forms.Label();
			this.label1_tRate = new System.Windows.Forms.Label();
			this.pbx1_photo = new System.Windows.Forms.PictureBox();
			this.lab_name = new System.Windows.Forms.Label();
			this.lab_list = new System.Windows.Forms.Label();
			this.lab_date = new System.Windows.Forms.Label();
			this.lab_state = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.imageBtn_close = new ValreRen.Controls.ImageButton();
			this.panel2.SuspendLayout();
			this.panel_contestant2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbx2_inbar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx2_bar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx2_photo)).BeginInit();
			this.panel_contestant4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbx4_inbar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx4_bar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx4_photo)).BeginInit();
			this.panel_contestant3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbx3_inbar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx3_bar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx3_photo)).BeginInit();
			this.panel_contestant1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbx1_inbar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx1_bar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx1_photo)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// timer_roll
			// 
			this.timer_roll.Interval = 200;
			this.timer_roll.Tick += new System.EventHandler(this.timer_roll_Tick);
			// 
			// timer_Countdown
			// 
			this.timer_Countdown.Interval = 1000;
			this.timer_Countdown.Tick += new System.EventHandler(this.timer_Countdown_Tick);
			// 
			// imageBtn_Vote
			// 
			this.imageBtn_Vote.BackColor = System.Drawing.Color.Transparent;
			this.imageBtn_Vote.DrawText = "";
			this.imageBtn_Vote.Font = new System.Drawing.Font("Microsoft YaHei", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.imageBtn_Vote.ForeColor = System.Drawing.Color.Black;
			this.imageBtn_Vote.Location = new System.Drawing.Point(363, 432);
			this.imageBtn_Vote.MergeImage = Resource.btn1;
			this.imageBtn_Vote.Name = "imageBtn_Vote";
			this.imageBtn_Vote.Size = new System.Drawing.Size(84, 31);
			this.imageBtn_Vote.TabIndex = 31;
			this.imageBtn_Vote.Click += new System.EventHandler(this.imageBtn_Vote_Click);
			// 
			// lab_player
			// 
			this.lab_player.BackColor = System.Drawing.Color.FromArgb(70, 126, 89);
			this.lab_player.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.lab_player.ForeColor = System.Drawing.Color.White;
			this.lab_player.Location = new System.Drawing.Point(186, 435);
			this.lab_player.Name = "lab_player";
			this.lab_player.Size = new System.Drawing.Size(152, 24);
			this.lab_player.TabIndex = 33;
			this.lab_player.Text = "选手1";
			this.lab_player.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Transparent;
			this.panel2.Controls.Add(this.label_Winners);
			this.panel2.Font = new System.Drawing.Font("SimSun", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.panel2.Location = new System.Drawing.Point(31, 509);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(352, 100);
			this.panel2.TabIndex = 86;
			// 
			// label_Winners
			// 
			this.label_Winners.AutoSize = true;
			this.label_Winners.BackColor = System.Drawing.Color.Transparent;
			this.label_Winners.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.label_Winners.ForeColor = System.Drawing.Color.Black;
			this.label_Winners.Location = new System.Drawing.Point(0, 1);
			this.label_Winners.Name = "label_Winners";
			this.label_Winners.Size = new System.Drawing.Size(0, 17);
			this.label_Winners.TabIndex = 0;
			this.label_Winners.MouseLeave += new System.EventHandler(this.label_Winners_MouseLeave);
			this.label_Winners.MouseHover += new System.EventHandler(this.label_Winners_MouseHover);
			// 
			// panel_contestant2
			// 
			this.panel_contestant2.BackColor = System.Drawing.Color.Transparent;
			this.panel_contestant2.Controls.Add(this.label2_Count);
			this.panel_contestant2.Controls.Add(this.pbx2_inbar);
			this.panel_contestant2.Controls.Add(this.pbx2_bar);
			this.panel_contestant2.Controls.Add(this.pbx2_photo);
			this.panel_contestant2.Controls.Add(this.label2_Nick);
			this.panel_contestant2.Controls.Add(this.label2_Name);
			this.panel_contestant2.Controls.Add(this.label2_Rate);
			this.panel_contestant2.Controls.Add(this.label2_tNick);
			this.panel_contestant2.Controls.Add(this.label2_tName);
			this.panel_contestant2.Controls.Add(this.label2_tRate);
			this.panel_contestant2.Controls.Add(this.label2_tCount);
			this.panel_contestant2.ForeColor = System.Drawing.SystemColors.Window;
			this.panel_contestant2.Location = new System.Drawing.Point(298, 116);
			this.panel_contestant2.Name = "panel_contestant2";
			this.panel_contestant2.Size = new System.Drawing.Size(273, 146);
			this.panel_contestant2.TabIndex = 90;
			this.panel_contestant2.Click += new System.EventHandler(this.panel_contestant2_Click);
			this.panel_contestant2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_contestant2_Paint);
			this.panel_contestant2.MouseLeave += new System.EventHandler(this.panel_contestant2_MouseLeave);
			this.panel_contestant2.MouseHover += new System.EventHandler(this.panel_contestant2_MouseHover);
			// 
			// label2_Count
			// 
			this.label2_Count.BackColor = System.Drawing.Color.Transparent;
			this.label2_Count.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label2_Count.ForeColor = System.Drawing.Color.Black;
			this.label2_Count.Location = new System.Drawing.Point(202, 96);
			this.label2_Count.Name = "label2_Count";
			this.label2_Count.Size = new System.Drawing.Size(65, 20);
			this.label2_Count.TabIndex = 83;
			this.label2_Count.Text = "100";
			this.label2_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbx2_inbar
			// 
			this.pbx2_inbar.BackgroundImage = Resource.pbar2;
			this.pbx2_inbar.Location = new System.Drawing.Point(121, 121);
			this.pbx2_inbar.Name = "pbx2_inbar";
			this.pbx2_inbar.Size = new System.Drawing.Size(20, 15);
			this.pbx2_inbar.TabIndex = 85;
			this.pbx2_inbar.TabStop = false;
			// 
			// pbx2_bar
			// 
			this.pbx2_bar.BackColor = System.Drawing.Color.White;
			this.pbx2_bar.BackgroundImage = Resource.pbar1;
			this.pbx2_bar.Location = new System.Drawing.Point(120, 120);
			this.pbx2_bar.Name = "pbx2_bar";
			this.pbx2_bar.Size = new System.Drawing.Size(140, 18);
			this.pbx2_bar.TabIndex = 84;
			this.pbx2_bar.TabStop = false;
			// 
			// pbx2_photo
			// 
			this.pbx2_photo.BackColor = System.Drawing.SystemColors.Window;
			this.pbx2_photo.Enabled = false;
			this.pbx2_photo.Location = new System.Drawing.Point(5, 10);
			this.pbx2_photo.Name = "pbx2_photo";
			this.pbx2_photo.Size = new System.Drawing.Size(113, 126);
			this.pbx2_photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbx2_photo.TabIndex = 52;
			this.pbx2_photo.TabStop = false;
			// 
			// label2_Nick
			// 
			this.label2_Nick.BackColor = System.Drawing.Color.Transparent;
			this.label2_Nick.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label2_Nick.ForeColor = System.Drawing.Color.Black;
			this.label2_Nick.Location = new System.Drawing.Point(167, 12);
			this.label2_Nick.Name = "label2_Nick";
			this.label2_Nick.Size = new System.Drawing.Size(97, 23);
			this.label2_Nick.TabIndex = 53;
			this.label2_Nick.Text = "选手1";
			this.label2_Nick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2_Name
			// 
			this.label2_Name.BackColor = System.Drawing.Color.Transparent;
			this.label2_Name.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label2_Name.ForeColor = System.Drawing.Color.Black;
			this.label2_Name.Location = new System.Drawing.Point(164, 35);
			this.label2_Name.Name = "label2_Name";
			this.label2_Name.Size = new System.Drawing.Size(97, 23);
			this.label2_Name.TabIndex = 54;
			this.label2_Name.Text = "张三";
			this.label2_Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2_Rate
			// 
			this.label2_Rate.BackColor = System.Drawing.Color.Transparent;
			this.label2_Rate.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label2_Rate.ForeColor = System.Drawing.Color.Black;
			this.label2_Rate.Location = new System.Drawing.Point(202, 58);
			this.label2_Rate.Name = "label2_Rate";
			this.label2_Rate.Size = new System.Drawing.Size(59, 23);
			this.label2_Rate.TabIndex = 55;
			this.label2_Rate.Text = "50%";
			this.label2_Rate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2_tNick
			// 
			this.label2_tNick.BackColor = System.Drawing.Color.Transparent;
			this.label2_tNick.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label2_tNick.ForeColor = System.Drawing.Color.Black;
			this.label2_tNick.Location = new System.Drawing.Point(119, 12);
			this.label2_tNick.Name = "label2_tNick";
			this.label2_tNick.Size = new System.Drawing.Size(61, 23);
			this.label2_tNick.TabIndex = 57;
			this.label2_tNick.Text = "昵称：";
			this.label2_tNick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2_tName
			// 
			this.label2_tName.BackColor = System.Drawing.Color.Transparent;
			this.label2_tName.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label2_tName.ForeColor = System.Drawing.Color.Black;
			this.label2_tName.Location = new System.Drawing.Point(119, 35);
			this.label2_tName.Name = "label2_tName";
			this.label2_tName.Size = new System.Drawing.Size(61, 23);
			this.label2_tName.TabIndex = 58;
			this.label2_tName.Text = "姓名：";
			this.label2_tName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2_tRate
			// 
			this.label2_tRate.BackColor = System.Drawing.Color.Transparent;
			this.label2_tRate.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label2_tRate.ForeColor = System.Drawing.Color.Black;
			this.label2_tRate.Location = new System.Drawing.Point(119, 58);
			this.label2_tRate.Name = "label2_tRate";
			this.label2_tRate.Size = new System.Drawing.Size(97, 23);
			this.label2_tRate.TabIndex = 59;
			this.label2_tRate.Text = "游戏胜率：";
			this.label2_tRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2_tCount
			// 
			this.label2_tCount.BackColor = System.Drawing.Color.Transparent;
			this.label2_tCount.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label2_tCount.ForeColor = System.Drawing.Color.Black;
			this.label2_tCount.Location = new System.Drawing.Point(119, 96);
			this.label2_tCount.Name = "label2_tCount";
			this.label2_tCount.Size = new System.Drawing.Size(98, 23);
			this.label2_tCount.TabIndex = 89;
			this.label2_tCount.Text = "支持人数：";
			this.label2_tCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel_contestant4
			// 
			this.panel_contestant4.BackColor = System.Drawing.Color.Transparent;
			this.panel_contestant4.Controls.Add(this.pbx4_inbar);
			this.panel_contestant4.Controls.Add(this.pbx4_bar);
			this.panel_contestant4.Controls.Add(this.label4_Count);
			this.panel_contestant4.Controls.Add(this.pbx4_photo);
			this.panel_contestant4.Controls.Add(this.label4_Nick);
			this.panel_contestant4.Controls.Add(this.label4_Name);
			this.panel_contestant4.Controls.Add(this.label4_Rate);
			this.panel_contestant4.Controls.Add(this.label4_tNick);
			this.panel_contestant4.Controls.Add(this.label4_tName);
			this.panel_contestant4.Controls.Add(this.label4_tRate);
			this.panel_contestant4.Controls.Add(this.label4_tCount);
			this.panel_contestant4.ForeColor = System.Drawing.SystemColors.Window;
			this.panel_contestant4.Location = new System.Drawing.Point(298, 267);
			this.panel_contestant4.Name = "panel_contestant4";
			this.panel_contestant4.Size = new System.Drawing.Size(273, 146);
			this.panel_contestant4.TabIndex = 89;
			this.panel_contestant4.Click += new System.EventHandler(this.panel_contestant4_Click);
			this.panel_contestant4.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_contestant4_Paint);
			this.panel_contestant4.MouseLeave += new System.EventHandler(this.panel_contestant4_MouseLeave);
			this.panel_contestant4.MouseHover += new System.EventHandler(this.panel_contestant4_MouseHover);
			// 
			// pbx4_inbar
			// 
			this.pbx4_inbar.BackgroundImage = Resource.pbar2;
			this.pbx4_inbar.Location = new System.Drawing.Point(121, 122);
			this.pbx4_inbar.Name = "pbx4_inbar";
			this.pbx4_inbar.Size = new System.Drawing.Size(20, 15);
			this.pbx4_inbar.TabIndex = 87;
			this.pbx4_inbar.TabStop = false;
			// 
			// pbx4_bar
			// 
			this.pbx4_bar.BackgroundImage = Resource.pbar1;
			this.pbx4_bar.Location = new System.Drawing.Point(120, 121);
			this.pbx4_bar.Name = "pbx4_bar";
			this.pbx4_bar.Size = new System.Drawing.Size(140, 18);
			this.pbx4_bar.TabIndex = 86;
			this.pbx4_bar.TabStop = false;
			// 
			// label4_Count
			// 
			this.label4_Count.BackColor = System.Drawing.Color.Transparent;
			this.label4_Count.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label4_Count.ForeColor = System.Drawing.Color.Black;
			this.label4_Count.Location = new System.Drawing.Point(202, 97);
			this.label4_Count.Margin = new System.Windows.Forms.Padding(0);
			this.label4_Count.Name = "label4_Count";
			this.label4_Count.Size = new System.Drawing.Size(65, 20);
			this.label4_Count.TabIndex = 86;
			this.label4_Count.Text = "100";
			this.label4_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbx4_photo
			// 
			this.pbx4_photo.BackColor = System.Drawing.SystemColors.Window;
			this.pbx4_photo.Enabled = false;
			this.pbx4_photo.Location = new System.Drawing.Point(5, 10);
			this.pbx4_photo.Name = "pbx4_photo";
			this.pbx4_photo.Size = new System.Drawing.Size(113, 126);
			this.pbx4_photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbx4_photo.TabIndex = 70;
			this.pbx4_photo.TabStop = false;
			// 
			// label4_Nick
			// 
			this.label4_Nick.BackColor = System.Drawing.Color.Transparent;
			this.label4_Nick.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label4_Nick.ForeColor = System.Drawing.Color.Black;
			this.label4_Nick.Location = new System.Drawing.Point(167, 13);
			this.label4_Nick.Name = "label4_Nick";
			this.label4_Nick.Size = new System.Drawing.Size(94, 23);
			this.label4_Nick.TabIndex = 71;
			this.label4_Nick.Text = "选手1";
			this.label4_Nick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4_Name
			// 
			this.label4_Name.BackColor = System.Drawing.Color.Transparent;
			this.label4_Name.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label4_Name.ForeColor = System.Drawing.Color.Black;
			this.label4_Name.Location = new System.Drawing.Point(167, 36);
			this.label4_Name.Name = "label4_Name";
			this.label4_Name.Size = new System.Drawing.Size(94, 23);
			this.label4_Name.TabIndex = 72;
			this.label4_Name.Text = "张三";
			this.label4_Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4_Rate
			// 
			this.label4_Rate.BackColor = System.Drawing.Color.Transparent;
			this.label4_Rate.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label4_Rate.ForeColor = System.Drawing.Color.Black;
			this.label4_Rate.Location = new System.Drawing.Point(202, 59);
			this.label4_Rate.Name = "label4_Rate";
			this.label4_Rate.Size = new System.Drawing.Size(59, 23);
			this.label4_Rate.TabIndex = 73;
			this.label4_Rate.Text = "50%";
			this.label4_Rate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4_tNick
			// 
			this.label4_tNick.BackColor = System.Drawing.Color.Transparent;
			this.label4_tNick.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label4_tNick.ForeColor = System.Drawing.Color.Black;
			this.label4_tNick.Location = new System.Drawing.Point(119, 13);
			this.label4_tNick.Name = "label4_tNick";
			this.label4_tNick.Size = new System.Drawing.Size(61, 23);
			this.label4_tNick.TabIndex = 75;
			this.label4_tNick.Text = "昵称：";
			this.label4_tNick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4_tName
			// 
			this.label4_tName.BackColor = System.Drawing.Color.Transparent;
			this.label4_tName.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label4_tName.ForeColor = System.Drawing.Color.Black;
			this.label4_tName.Location = new System.Drawing.Point(119, 36);
			this.label4_tName.Name = "label4_tName";
			this.label4_tName.Size = new System.Drawing.Size(61, 23);
			this.label4_tName.TabIndex = 76;
			this.label4_tName.Text = "姓名：";
			this.label4_tName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4_tRate
			// 
			this.label4_tRate.BackColor = System.Drawing.Color.Transparent;
			this.label4_tRate.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label4_tRate.ForeColor = System.Drawing.Color.Black;
			this.label4_tRate.Location = new System.Drawing.Point(119, 59);
			this.label4_tRate.Name = "label4_tRate";
			this.label4_tRate.Size = new System.Drawing.Size(99, 23);
			this.label4_tRate.TabIndex = 77;
			this.label4_tRate.Text = "游戏胜率：";
			this.label4_tRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4_tCount
			// 
			this.label4_tCount.BackColor = System.Drawing.Color.Transparent;
			this.label4_tCount.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label4_tCount.ForeColor = System.Drawing.Color.Black;
			this.label4_tCount.Location = new System.Drawing.Point(119, 96);
			this.label4_tCount.Name = "label4_tCount";
			this.label4_tCount.Size = new System.Drawing.Size(98, 23);
			this.label4_tCount.TabIndex = 88;
			this.label4_tCount.Text = "支持人数：";
			this.label4_tCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel_contestant3
			// 
			this.panel_contestant3.BackColor = System.Drawing.Color.Transparent;
			this.panel_contestant3.Controls.Add(this.label3_Count);
			this.panel_contestant3.Controls.Add(this.pbx3_inbar);
			this.panel_contestant3.Controls.Add(this.pbx3_bar);
			this.panel_contestant3.Controls.Add(this.pbx3_photo);
			this.panel_contestant3.Controls.Add(this.label3_Nick);
			this.panel_contestant3.Controls.Add(this.label3_Name);
			this.panel_contestant3.Controls.Add(this.label3_Rate);
			this.panel_contestant3.Controls.Add(this.label3_tNick);
			this.panel_contestant3.Controls.Add(this.label3_tName);
			this.panel_contestant3.Controls.Add(this.label3_tRate);
			this.panel_contestant3.Controls.Add(this.label3_tCount);
			this.panel_contestant3.ForeColor = System.Drawing.SystemColors.Window;
			this.panel_contestant3.Location = new System.Drawing.Point(20, 267);
			this.panel_contestant3.Name = "panel_contestant3";
			this.panel_contestant3.Size = new System.Drawing.Size(273, 146);
			this.panel_contestant3.TabIndex = 88;
			this.panel_contestant3.Click += new System.EventHandler(this.panel_contestant3_Click);
			this.panel_contestant3.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_contestant3_Paint);
			this.panel_contestant3.MouseLeave += new System.EventHandler(this.panel_contestant3_MouseLeave);
			this.panel_contestant3.MouseHover += new System.EventHandler(this.panel_contestant3_MouseHover);
			// 
			// label3_Count
			// 
			this.label3_Count.BackColor = System.Drawing.Color.Transparent;
			this.label3_Count.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label3_Count.ForeColor = System.Drawing.Color.Black;
			this.label3_Count.Location = new System.Drawing.Point(201, 97);
			this.label3_Count.Margin = new System.Windows.Forms.Padding(0);
			this.label3_Count.Name = "label3_Count";
			this.label3_Count.Size = new System.Drawing.Size(65, 20);
			this.label3_Count.TabIndex = 83;
			this.label3_Count.Text = "100";
			this.label3_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbx3_inbar
			// 
			this.pbx3_inbar.BackgroundImage = Resource.pbar2;
			this.pbx3_inbar.Location = new System.Drawing.Point(123, 122);
			this.pbx3_inbar.Name = "pbx3_inbar";
			this.pbx3_inbar.Size = new System.Drawing.Size(20, 15);
			this.pbx3_inbar.TabIndex = 83;
			this.pbx3_inbar.TabStop = false;
			// 
			// pbx3_bar
			// 
			this.pbx3_bar.BackgroundImage = Resource.pbar1;
			this.pbx3_bar.Location = new System.Drawing.Point(122, 121);
			this.pbx3_bar.Name = "pbx3_bar";
			this.pbx3_bar.Size = new System.Drawing.Size(140, 18);
			this.pbx3_bar.TabIndex = 82;
			this.pbx3_bar.TabStop = false;
			// 
			// pbx3_photo
			// 
			this.pbx3_photo.BackColor = System.Drawing.SystemColors.Window;
			this.pbx3_photo.Enabled = false;
			this.pbx3_photo.Location = new System.Drawing.Point(5, 10);
			this.pbx3_photo.Name = "pbx3_photo";
			this.pbx3_photo.Size = new System.Drawing.Size(113, 126);
			this.pbx3_photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbx3_photo.TabIndex = 61;
			this.pbx3_photo.TabStop = false;
			// 
			// label3_Nick
			// 
			this.label3_Nick.BackColor = System.Drawing.Color.Transparent;
			this.label3_Nick.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label3_Nick.ForeColor = System.Drawing.Color.Black;
			this.label3_Nick.Location = new System.Drawing.Point(166, 13);
			this.label3_Nick.Name = "label3_Nick";
			this.label3_Nick.Size = new System.Drawing.Size(94, 23);
			this.label3_Nick.TabIndex = 62;
			this.label3_Nick.Text = "选手1";
			this.label3_Nick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3_Name
			// 
			this.label3_Name.BackColor = System.Drawing.Color.Transparent;
			this.label3_Name.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label3_Name.ForeColor = System.Drawing.Color.Black;
			this.label3_Name.Location = new System.Drawing.Point(166, 36);
			this.label3_Name.Name = "label3_Name";
			this.label3_Name.Size = new System.Drawing.Size(94, 23);
			this.label3_Name.TabIndex = 63;
			this.label3_Name.Text = "张三";
			this.label3_Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3_Rate
			// 
			this.label3_Rate.BackColor = System.Drawing.Color.Transparent;
			this.label3_Rate.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label3_Rate.ForeColor = System.Drawing.Color.Black;
			this.label3_Rate.Location = new System.Drawing.Point(200, 59);
			this.label3_Rate.Name = "label3_Rate";
			this.label3_Rate.Size = new System.Drawing.Size(59, 23);
			this.label3_Rate.TabIndex = 64;
			this.label3_Rate.Text = "50%";
			this.label3_Rate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3_tNick
			// 
			this.label3_tNick.BackColor = System.Drawing.Color.Transparent;
			this.label3_tNick.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label3_tNick.ForeColor = System.Drawing.Color.Black;
			this.label3_tNick.Location = new System.Drawing.Point(119, 13);
			this.label3_tNick.Name = "label3_tNick";
			this.label3_tNick.Size = new System.Drawing.Size(61, 23);
			this.label3_tNick.TabIndex = 66;
			this.label3_tNick.Text = "昵称：";
			this.label3_tNick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3_tName
			// 
			this.label3_tName.BackColor = System.Drawing.Color.Transparent;
			this.label3_tName.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label3_tName.ForeColor = System.Drawing.Color.Black;
			this.label3_tName.Location = new System.Drawing.Point(119, 36);
			this.label3_tName.Name = "label3_tName";
			this.label3_tName.Size = new System.Drawing.Size(61, 23);
			this.label3_tName.TabIndex = 67;
			this.label3_tName.Text = "姓名：";
			this.label3_tName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3_tRate
			// 
			this.label3_tRate.BackColor = System.Drawing.Color.Transparent;
			this.label3_tRate.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label3_tRate.ForeColor = System.Drawing.Color.Black;
			this.label3_tRate.Location = new System.Drawing.Point(119, 59);
			this.label3_tRate.Name = "label3_tRate";
			this.label3_tRate.Size = new System.Drawing.Size(98, 23);
			this.label3_tRate.TabIndex = 68;
			this.label3_tRate.Text = "游戏胜率：";
			this.label3_tRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3_tCount
			// 
			this.label3_tCount.BackColor = System.Drawing.Color.Transparent;
			this.label3_tCount.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label3_tCount.ForeColor = System.Drawing.Color.Black;
			this.label3_tCount.Location = new System.Drawing.Point(119, 96);
			this.label3_tCount.Name = "label3_tCount";
			this.label3_tCount.Size = new System.Drawing.Size(98, 23);
			this.label3_tCount.TabIndex = 84;
			this.label3_tCount.Text = "支持人数：";
			this.label3_tCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel_contestant1
			// 
			this.panel_contestant1.BackColor = System.Drawing.Color.Transparent;
			this.panel_contestant1.Controls.Add(this.label1_Count);
			this.panel_contestant1.Controls.Add(this.pbx1_inbar);
			this.panel_contestant1.Controls.Add(this.pbx1_bar);
			this.panel_contestant1.Controls.Add(this.label1_tCount);
			this.panel_contestant1.Controls.Add(this.label1_Nick);
			this.panel_contestant1.Controls.Add(this.label1_Name);
			this.panel_contestant1.Controls.Add(this.label1_Rate);
			this.panel_contestant1.Controls.Add(this.label1_tNick);
			this.panel_contestant1.Controls.Add(this.label1_tName);
			this.panel_contestant1.Controls.Add(this.label1_tRate);
			this.panel_contestant1.Controls.Add(this.pbx1_photo);
			this.panel_contestant1.ForeColor = System.Drawing.SystemColors.Window;
			this.panel_contestant1.Location = new System.Drawing.Point(20, 116);
			this.panel_contestant1.Name = "panel_contestant1";
			this.panel_contestant1.Size = new System.Drawing.Size(273, 146);
			this.panel_contestant1.TabIndex = 87;
			this.panel_contestant1.Click += new System.EventHandler(this.panel_contestant1_Click);
			this.panel_contestant1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_contestant1_Paint);
			this.panel_contestant1.MouseLeave += new System.EventHandler(this.panel_contestant1_MouseLeave);
			this.panel_contestant1.MouseHover += new System.EventHandler(this.panel_contestant1_MouseHover);
			// 
			// label1_Count
			// 
			this.label1_Count.BackColor = System.Drawing.Color.Transparent;
			this.label1_Count.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label1_Count.ForeColor = System.Drawing.Color.Black;
			this.label1_Count.Location = new System.Drawing.Point(201, 97);
			this.label1_Count.Name = "label1_Count";
			this.label1_Count.Size = new System.Drawing.Size(65, 20);
			this.label1_Count.TabIndex = 82;
			this.label1_Count.Text = "100";
			this.label1_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbx1_inbar
			// 
			this.pbx1_inbar.BackgroundImage = Resource.pbar2;
			this.pbx1_inbar.Location = new System.Drawing.Point(123, 121);
			this.pbx1_inbar.Name = "pbx1_inbar";
			this.pbx1_inbar.Size = new System.Drawing.Size(20, 15);
			this.pbx1_inbar.TabIndex = 81;
			this.pbx1_inbar.TabStop = false;
			// 
			// pbx1_bar
			// 
			this.pbx1_bar.BackgroundImage = Resource.pbar1;
			this.pbx1_bar.Location = new System.Drawing.Point(122, 120);
			this.pbx1_bar.Name = "pbx1_bar";
			this.pbx1_bar.Size = new System.Drawing.Size(140, 18);
			this.pbx1_bar.TabIndex = 81;
			this.pbx1_bar.TabStop = false;
			// 
			// label1_tCount
			// 
			this.label1_tCount.BackColor = System.Drawing.Color.Transparent;
			this.label1_tCount.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label1_tCount.ForeColor = System.Drawing.Color.Black;
			this.label1_tCount.Location = new System.Drawing.Point(119, 96);
			this.label1_tCount.Name = "label1_tCount";
			this.label1_tCount.Size = new System.Drawing.Size(98, 23);
			this.label1_tCount.TabIndex = 83;
			this.label1_tCount.Text = "支持人数：";
			this.label1_tCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1_Nick
			// 
			this.label1_Nick.BackColor = System.Drawing.Color.Transparent;
			this.label1_Nick.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label1_Nick.ForeColor = System.Drawing.Color.Black;
			this.label1_Nick.Location = new System.Drawing.Point(166, 12);
			this.label1_Nick.Name = "label1_Nick";
			this.label1_Nick.Size = new System.Drawing.Size(94, 23);
			this.label1_Nick.TabIndex = 5;
			this.label1_Nick.Text = "选手1";
			this.label1_Nick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1_Name
			// 
			this.label1_Name.BackColor = System.Drawing.Color.Transparent;
			this.label1_Name.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label1_Name.ForeColor = System.Drawing.Color.Black;
			this.label1_Name.Location = new System.Drawing.Point(166, 35);
			this.label1_Name.Name = "label1_Name";
			this.label1_Name.Size = new System.Drawing.Size(94, 23);
			this.label1_Name.TabIndex = 6;
			this.label1_Name.Text = "张三";
			this.label1_Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1_Rate
			// 
			this.label1_Rate.BackColor = System.Drawing.Color.Transparent;
			this.label1_Rate.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label1_Rate.ForeColor = System.Drawing.Color.Black;
			this.label1_Rate.Location = new System.Drawing.Point(200, 58);
			this.label1_Rate.Name = "label1_Rate";
			this.label1_Rate.Size = new System.Drawing.Size(59, 23);
			this.label1_Rate.TabIndex = 40;
			this.label1_Rate.Text = "50%";
			this.label1_Rate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1_tNick
			// 
			this.label1_tNick.BackColor = System.Drawing.Color.Transparent;
			this.label1_tNick.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label1_tNick.ForeColor = System.Drawing.Color.Black;
			this.label1_tNick.Location = new System.Drawing.Point(119, 12);
			this.label1_tNick.Name = "label1_tNick";
			this.label1_tNick.Size = new System.Drawing.Size(61, 23);
			this.label1_tNick.TabIndex = 48;
			this.label1_tNick.Text = "昵称：";
			this.label1_tNick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1_tName
			// 
			this.label1_tName.BackColor = System.Drawing.Color.Transparent;
			this.label1_tName.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label1_tName.ForeColor = System.Drawing.Color.Black;
			this.label1_tName.Location = new System.Drawing.Point(119, 35);
			this.label1_tName.Name = "label1_tName";
			this.label1_tName.Size = new System.Drawing.Size(61, 23);
			this.label1_tName.TabIndex = 49;
			this.label1_tName.Text = "姓名：";
			this.label1_tName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1_tRate
			// 
			this.label1_tRate.BackColor = System.Drawing.Color.Transparent;
			this.label1_tRate.Font = new System.Drawing.Font("SimSun", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.label1_tRate.ForeColor = System.Drawing.Color.Black;
			this.label1_tRate.Location = new System.Drawing.Point(119, 58);
			this.label1_tRate.Name = "label1_tRate";
			this.label1_tRate.Size = new System.Drawing.Size(110, 23);
			this.label1_tRate.TabIndex = 50;
			this.label1_tRate.Text = "游戏胜率：";
			this.label1_tRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbx1_photo
			// 
			this.pbx1_photo.BackColor = System.Drawing.SystemColors.Window;
			this.pbx1_photo.Enabled = false;
			this.pbx1_photo.Location = new System.Drawing.Point(5, 10);
			this.pbx1_photo.Name = "pbx1_photo";
			this.pbx1_photo.Size = new System.Drawing.Size(113, 126);
			this.pbx1_photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbx1_photo.TabIndex = 0;
			this.pbx1_photo.TabStop = false;
			// 
			// lab_name
			// 
			this.lab_name.AutoSize = true;
			this.lab_name.BackColor = System.Drawing.Color.Transparent;
			this.lab_name.Font = new System.Drawing.Font("Microsoft YaHei", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.lab_name.ForeColor = System.Drawing.Color.Black;
			this.lab_name.Location = new System.Drawing.Point(51, 79);
			this.lab_name.Name = "lab_name";
			this.lab_name.Size = new System.Drawing.Size(169, 26);
			this.lab_name.TabIndex = 142;
			this.lab_name.Text = "2月5日一星大师赛";
			this.lab_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_list
			// 
			this.lab_list.AutoSize = true;
			this.lab_list.BackColor = System.Drawing.Color.Transparent;
			this.lab_list.Font = new System.Drawing.Font("Microsoft YaHei", 17F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.lab_list.ForeColor = System.Drawing.Color.Black;
			this.lab_list.Location = new System.Drawing.Point(132, 482);
			this.lab_list.Name = "lab_list";
			this.lab_list.Size = new System.Drawing.Size(78, 24);
			this.lab_list.TabIndex = 145;
			this.lab_list.Text = "获奖名单";
			// 
			// lab_date
			// 
			this.lab_date.AutoSize = true;
			this.lab_date.BackColor = System.Drawing.Color.Transparent;
			this.lab_date.Font = new System.Drawing.Font("Microsoft YaHei", 17F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.lab_date.ForeColor = System.Drawing.Color.Black;
			this.lab_date.Location = new System.Drawing.Point(29, 482);
			this.lab_date.Name = "lab_date";
			this.lab_date.Size = new System.Drawing.Size(106, 24);
			this.lab_date.TabIndex = 146;
			this.lab_date.Text = "2013/12/22";
			// 
			// lab_state
			// 
			this.lab_state.BackColor = System.Drawing.Color.Transparent;
			this.lab_state.Font = new System.Drawing.Font("SimSun", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
			this.lab_state.Image = Resources.state_open;
			this.lab_state.Location = new System.Drawing.Point(240, 77);
			this.lab_state.Name = "lab_state";
			this.lab_state.Size = new System.Drawing.Size(110, 30);
			this.lab_state.TabIndex = 153;
			this.lab_state.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.BackgroundImage = Resource.fly;
			this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.panel1.Controls.Add(this.imageBtn_close);
			this.panel1.Controls.Add(this.imageBtn_Vote);
			this.panel1.Controls.Add(this.lab_state);
			this.panel1.Controls.Add(this.lab_date);
			this.panel1.Controls.Add(this.lab_list);
			this.panel1.Controls.Add(this.lab_name);
			this.panel1.Controls.Add(this.panel_contestant1);
			this.panel1.Controls.Add(this.panel_contestant3);
			this.panel1.Controls.Add(this.panel_contestant4);
			this.panel1.Controls.Add(this.panel_contestant2);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.lab_player);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.ForeColor = System.Drawing.Color.White;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.panel1.Size = new System.Drawing.Size(590, 650);
			this.panel1.TabIndex = 25;
			// 
			// imageBtn_close
			// 
			this.imageBtn_close.BackColor = System.Drawing.Color.Transparent;
			this.imageBtn_close.DrawText = "";
			this.imageBtn_close.Font = new System.Drawing.Font("Microsoft YaHei", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.imageBtn_close.ForeColor = System.Drawing.Color.Black;
			this.imageBtn_close.Location = new System.Drawing.Point(542, 17);
			this.imageBtn_close.MergeImage = Resource.Close;
			this.imageBtn_close.Name = "imageBtn_close";
			this.imageBtn_close.Size = new System.Drawing.Size(37, 37);
			this.imageBtn_close.TabIndex = 99;
			this.imageBtn_close.Click += new System.EventHandler(this.imageBtn_close_Click);
			// 
			// UC_VoteFly
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.Controls.Add(this.panel1);
			this.Name = "UC_VoteFly";
			this.Size = new System.Drawing.Size(590, 650);
			this.Load += new System.EventHandler(this.UC_VoteFly_Load);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel_contestant2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbx2_inbar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx2_bar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx2_photo)).EndInit();
			this.panel_contestant4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbx4_inbar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx4_bar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx4_photo)).EndInit();
			this.panel_contestant3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbx3_inbar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx3_bar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx3_photo)).EndInit();
			this.panel_contestant1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbx1_inbar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx1_bar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbx1_photo)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Container that owns timer_roll and timer_Countdown, disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Fires every 200 ms while the winners list is rolling.
		/// </summary>
		private System.Windows.Forms.Timer timer_roll;
		/// <summary>
		/// Fires every 1000 ms, one tick per second of the countdown.
		/// </summary>
		private System.Windows.Forms.Timer timer_Countdown;
		/// <summary>
		/// Its Enabled flag doubles as the "already voted or closed" state that checkVote reads.
		/// </summary>
		private ValreRen.Controls.ImageButton imageBtn_Vote;
		private System.Windows.Forms.Label lab_player;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// AutoSize grows the label with its lines, and the roll timer moves its Top.
		/// </summary>
		private System.Windows.Forms.Label label_Winners;
		private System.Windows.Forms.Panel panel_contestant2;
		private System.Windows.Forms.Label label2_Count;
		private System.Windows.Forms.PictureBox pbx2_inbar;
		private System.Windows.Forms.PictureBox pbx2_bar;
		private System.Windows.Forms.PictureBox pbx2_photo;
		private System.Windows.Forms.Label label2_Nick;
		private System.Windows.Forms.Label label2_Name;
		private System.Windows.Forms.Label label2_Rate;
		private System.Windows.Forms.Label label2_tNick;
		private System.Windows.Forms.Label label2_tName;
		private System.Windows.Forms.Label label2_tRate;
		private System.Windows.Forms.Label label2_tCount;
		private System.Windows.Forms.Panel panel_contestant4;
		private System.Windows.Forms.PictureBox pbx4_inbar;
		private System.Windows.Forms.PictureBox pbx4_bar;
		private System.Windows.Forms.Label label4_Count;
		private System.Windows.Forms.PictureBox pbx4_photo;
		private System.Windows.Forms.Label label4_Nick;
		private System.Windows.Forms.Label label4_Name;
		private System.Windows.Forms.Label label4_Rate;
		private System.Windows.Forms.Label label4_tNick;
		private System.Windows.Forms.Label label4_tName;
		private System.Windows.Forms.Label label4_tRate;
		private System.Windows.Forms.Label label4_tCount;
		private System.Windows.Forms.Panel panel_contestant3;
		private System.Windows.Forms.Label label3_Count;
		private System.Windows.Forms.PictureBox pbx3_inbar;
		private System.Windows.Forms.PictureBox pbx3_bar;
		private System.Windows.Forms.PictureBox pbx3_photo;
		private System.Windows.Forms.Label label3_Nick;
		private System.Windows.Forms.Label label3_Name;
		private System.Windows.Forms.Label label3_Rate;
		private System.Windows.Forms.Label label3_tNick;
		private System.Windows.Forms.Label label3_tName;
		private System.Windows.Forms.Label label3_tRate;
		private System.Windows.Forms.Label label3_tCount;
		private System.Windows.Forms.Panel panel_contestant1;
		private System.Windows.Forms.Label label1_Count;
		private System.Windows.Forms.PictureBox pbx1_inbar;
		private System.Windows.Forms.PictureBox pbx1_bar;
		private System.Windows.Forms.Label label1_tCount;
		private System.Windows.Forms.Label label1_Nick;
		private System.Windows.Forms.Label label1_Name;
		private System.Windows.Forms.Label label1_Rate;
		private System.Windows.Forms.Label label1_tNick;
		private System.Windows.Forms.Label label1_tName;
		private System.Windows.Forms.Label label1_tRate;
		private System.Windows.Forms.PictureBox pbx1_photo;
		private System.Windows.Forms.Label lab_name;
		private System.Windows.Forms.Label lab_list;
		private System.Windows.Forms.Label lab_date;
		private System.Windows.Forms.Label lab_state;
		private System.Windows.Forms.Panel panel1;
		private ValreRen.Controls.ImageButton imageBtn_close;
	}
}
