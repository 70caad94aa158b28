namespace MaJiangCommon
{
    partial class BetAndTimesBoard
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.BetText = new System.Windows.Forms.Label();
            this.TimesText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // BetText
            // 
            this.BetText.Font = new System.Drawing.Font("SimSun", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
            this.BetText.ForeColor = System.Drawing.Color.White;
            this.BetText.Location = new System.Drawing.Point(17, 12);
            this.BetText.Name = "BetText";
            this.BetText.Size = new System.Drawing.Size(88, 14);
            this.BetText.TabIndex = 0;
            this.BetText.Text = "底分:";
            // 
            // TimesText
            // 
            this.TimesText.Font = new System.Drawing.Font("SimSun", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
            this.TimesText.ForeColor = System.Drawing.Color.White;
            this.TimesText.Location = new System.Drawing.Point(17, 35);
            this.TimesText.Name = "TimesText";
            this.TimesText.Size = new System.Drawing.Size(88, 14);
            this.TimesText.TabIndex = 1;
            this.TimesText.Text = "荒番:";
            // 
            // BetAndTimesBoard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::MaJiangCommon.Properties.Resources.BetAndTimes;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.TimesText);
            this.Controls.Add(this.BetText);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "BetAndTimesBoard";
            this.Size = new System.Drawing.Size(123, 62);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label BetText;
        private System.Windows.Forms.Label TimesText;
    }
}
