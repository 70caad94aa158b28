namespace MaJiangCommon
{
    partial class DiceBoard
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
            this.SuspendLayout();
            // 
            // DiceBoard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::MaJiangCommon.Properties.Resources.dice1;
            this.DoubleBuffered = true;
            this.Name = "DiceBoard";
            this.Size = new System.Drawing.Size(29, 32);
            this.ResumeLayout(false);
        }
    }
}
