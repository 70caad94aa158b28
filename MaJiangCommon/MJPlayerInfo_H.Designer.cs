namespace MaJiangCommon
{
    partial class MJPlayerInfo_H
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureHead = new System.Windows.Forms.PictureBox();
            this.labelWind = new System.Windows.Forms.Label();
            this.labelGrade = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.labelScore = new System.Windows.Forms.Label();
            this.labelID = new System.Windows.Forms.Label();
            this.labelAccum = new System.Windows.Forms.Label();
            this.pictureHua = new System.Windows.Forms.PictureBox();
            this.pictureZhuang = new System.Windows.Forms.PictureBox();
            this.labelHua = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHua)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureZhuang)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureHead
            // 
            this.pictureHead.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureHead.Location = new System.Drawing.Point(8, 5);
            this.pictureHead.Name = "pictureHead";
            this.pictureHead.Size = new System.Drawing.Size(45, 45);
            this.pictureHead.TabIndex = 0;
            this.pictureHead.TabStop = false;
            // 
            // labelWind
            // 
            this.labelWind.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.labelWind.ForeColor = System.Drawing.Color.Yellow;
            this.labelWind.Location = new System.Drawing.Point(64, 15);
            this.labelWind.Name = "labelWind";
            this.labelWind.Size = new System.Drawing.Size(22, 22);
            this.labelWind.TabIndex = 1;
            this.labelWind.Text = "东";
            this.labelWind.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelGrade
            // 
            this.labelGrade.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.labelGrade.ForeColor = System.Drawing.Color.Yellow;
            this.labelGrade.Location = new System.Drawing.Point(89, 10);
            this.labelGrade.Name = "labelGrade";
            this.labelGrade.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelGrade.Size = new System.Drawing.Size(41, 33);
            this.labelGrade.TabIndex = 2;
            this.labelGrade.Text = "书生";
            this.labelGrade.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.labelName.ForeColor = System.Drawing.Color.White;
            this.labelName.Location = new System.Drawing.Point(128, 10);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(119, 14);
            this.labelName.TabIndex = 3;
            this.labelName.Text = "张某某张某某某某";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelScore
            // 
            this.labelScore.AutoSize = true;
            this.labelScore.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.labelScore.ForeColor = System.Drawing.Color.White;
            this.labelScore.Location = new System.Drawing.Point(128, 31);
            this.labelScore.Name = "labelScore";
            this.labelScore.Size = new System.Drawing.Size(126, 14);
            this.labelScore.TabIndex = 4;
            this.labelScore.Text = "积分:888888888888";
            // 
            // labelID
            // 
            this.labelID.AutoSize = true;
            this.labelID.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.labelID.ForeColor = System.Drawing.Color.White;
            this.labelID.Location = new System.Drawing.Point(261, 10);
            this.labelID.Name = "labelID";
            this.labelID.Size = new System.Drawing.Size(91, 14);
            this.labelID.TabIndex = 5;
            this.labelID.Text = "ID:888888888";
            // 
            // labelAccum
            // 
            this.labelAccum.AutoSize = true;
            this.labelAccum.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.labelAccum.ForeColor = System.Drawing.Color.White;
            this.labelAccum.Location = new System.Drawing.Point(247, 31);
            this.labelAccum.Name = "labelAccum";
            this.labelAccum.Size = new System.Drawing.Size(126, 14);
            this.labelAccum.TabIndex = 6;
            this.labelAccum.Text = "累计:888888888888";
            // 
            // pictureHua
            // 
            this.pictureHua.BackgroundImage = global::MaJiangCommon.Properties.Resources.hua;
            this.pictureHua.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureHua.Location = new System.Drawing.Point(369, 5);
            this.pictureHua.Name = "pictureHua";
            this.pictureHua.Size = new System.Drawing.Size(19, 19);
            this.pictureHua.TabIndex = 7;
            this.pictureHua.TabStop = false;
            // 
            // pictureZhuang
            // 
            this.pictureZhuang.BackgroundImage = global::MaJiangCommon.Properties.Resources.zhuang;
            this.pictureZhuang.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureZhuang.Location = new System.Drawing.Point(369, 30);
            this.pictureZhuang.Name = "pictureZhuang";
            this.pictureZhuang.Size = new System.Drawing.Size(19, 19);
            this.pictureZhuang.TabIndex = 8;
            this.pictureZhuang.TabStop = false;
            // 
            // labelHua
            // 
            this.labelHua.Font = new System.Drawing.Font("宋体", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
            this.labelHua.ForeColor = System.Drawing.Color.Yellow;
            this.labelHua.Location = new System.Drawing.Point(388, 5);
            this.labelHua.Name = "labelHua";
            this.labelHua.Size = new System.Drawing.Size(35, 19);
            this.labelHua.TabIndex = 9;
            this.labelHua.Text = "×10";
            this.labelHua.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MJPlayerInfo_H
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::MaJiangCommon.Properties.Resources.Info_H;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.labelHua);
            this.Controls.Add(this.pictureZhuang);
            this.Controls.Add(this.pictureHua);
            this.Controls.Add(this.labelAccum);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelScore);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelGrade);
            this.Controls.Add(this.labelWind);
            this.Controls.Add(this.pictureHead);
            this.Name = "MJPlayerInfo_H";
            this.Size = new System.Drawing.Size(423, 54);
            ((System.ComponentModel.ISupportInitialize)(this.pictureHead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHua)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureZhuang)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureHead;
        private System.Windows.Forms.Label labelWind;
        private System.Windows.Forms.Label labelGrade;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelScore;
        private System.Windows.Forms.Label labelID;
        private System.Windows.Forms.Label labelAccum;
        private System.Windows.Forms.PictureBox pictureHua;
        private System.Windows.Forms.PictureBox pictureZhuang;
        private System.Windows.Forms.Label labelHua;
    }
}
