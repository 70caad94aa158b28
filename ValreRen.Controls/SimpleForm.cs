/*
 * Borderless, always-on-top dialog base with a caption label and OK and Cancel image buttons whose
 * handlers set DialogResult. Derived forms reuse the protected controls and can override either
 * handler, and Enter and Escape go through the same virtual handlers, so keyboard and mouse stay
 * in step.
 */
using System;
using System.Windows.Forms;

namespace ValreRen.Controls
{
    public class SimpleForm : Form
    {
        public SimpleForm()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it holds whatever the designer code assigns.
            TopMost = true;
        }

        #region Auto Generated

        protected Label label_Caption;
        protected ImageButton btn_OK;
        protected ImageButton btn_Cancel;
        private System.ComponentModel.IContainer components;
        protected virtual void btn_OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        protected virtual void btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Overrides of the click handlers are called here with a null EventArgs, so they must not
        /// read e.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                btn_OK_Click(this, null);
                return true;
            }
            if (keyData == Keys.Escape)
            {
                btn_Cancel_Click(this, null);
                return true;
            }
            // Any other key, such as Tab or the arrows, keeps the standard dialog handling.
            return base.ProcessDialogKey(keyData);
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label_Caption = new System.Windows.Forms.Label();
            this.btn_Cancel = new ImageButton();
            this.btn_OK = new ImageButton();
            this.SuspendLayout();
            // 
            // label_Caption
            // 
            this.label_Caption.BackColor = System.Drawing.Color.Transparent;
            this.label_Caption.Font = new System.Drawing.Font("Microsoft YaHei", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
            this.label_Caption.ForeColor = System.Drawing.Color.White;
            this.label_Caption.Location = new System.Drawing.Point(0, 9);
            this.label_Caption.Name = "label_Caption";
            this.label_Caption.Size = new System.Drawing.Size(329, 30);
            this.label_Caption.TabIndex = 1;
            this.label_Caption.Text = "游戏提示";
            this.label_Caption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_Cancel.DrawText = "取消";
            this.btn_Cancel.Font = new System.Drawing.Font("SimSun", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
            this.btn_Cancel.Location = new System.Drawing.Point(168, 152);
            this.btn_Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.btn_Cancel.MergeImage = global::ValreRen.Controls.Properties.Resources.MessageBox_Button;
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(135, 40);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.BackColor = System.Drawing.Color.Transparent;
            this.btn_OK.DrawText = "确定";
            this.btn_OK.Font = new System.Drawing.Font("SimSun", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
            this.btn_OK.Location = new System.Drawing.Point(25, 152);
            this.btn_OK.Margin = new System.Windows.Forms.Padding(0);
            this.btn_OK.MergeImage = global::ValreRen.Controls.Properties.Resources.MessageBox_Button;
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(135, 40);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // SimpleForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = global::ValreRen.Controls.Properties.Resources.MessageBox_BG;
            this.ClientSize = new System.Drawing.Size(329, 209);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.label_Caption);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SimpleForm";
            this.ShowInTaskbar = false;
            this.Text = "SimpleForm";
            this.TransparencyKey = System.Drawing.Color.Magenta;
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
