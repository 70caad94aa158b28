using System.ComponentModel;
using ValreRen.Controls;

namespace ValreRen.Controls
{
    partial class GameChatControl
    {
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnEmotion = new ValreRen.Controls.ImageButton();
            this.btnRecord = new ValreRen.Controls.ImageButton();
            this.btnPhrase = new ValreRen.Controls.ImageButton();
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.btnEmotion.BackColor = System.Drawing.Color.Transparent;
            this.btnEmotion.DrawText = "";
            this.btnEmotion.Location = new System.Drawing.Point(182, 2);
            this.btnEmotion.MergeImage = Properties.Resources.btn_Emotion;
            this.btnEmotion.Name = "btn_Add";
            this.btnEmotion.Size = new System.Drawing.Size(27, 26);
            this.btnEmotion.TabIndex = 24;
            this.btnEmotion.TxtCenter = true;
            this.btnEmotion.Click += new System.EventHandler(this.btn_Emotion_Click);

            this.btnRecord.BackColor = System.Drawing.Color.Transparent;
            this.btnRecord.DrawText = "";
            this.btnRecord.Location = new System.Drawing.Point(215, 2);
            this.btnRecord.MergeImage = Properties.Resources.btn_Record;
            this.btnRecord.Name = "btn_Add";
            this.btnRecord.Size = new System.Drawing.Size(27, 26);
            this.btnRecord.TabIndex = 24;
            this.btnRecord.TxtCenter = true;
            this.btnRecord.Click += new System.EventHandler(this.btn_Record_Click);

            this.btnPhrase.BackColor = System.Drawing.Color.Transparent;
            this.btnPhrase.DrawText = "";
            this.btnPhrase.Location = new System.Drawing.Point(2, 1);
            this.btnPhrase.MergeImage =Properties.Resources.btn_Phrase;
            this.btnPhrase.Name = "btn_Add";
            this.btnPhrase.Size = new System.Drawing.Size(174, 29);
            this.btnPhrase.TabIndex = 24;
            this.btnPhrase.TxtCenter = true;
            this.btnPhrase.Click += new System.EventHandler(this.btn_Phrase_Click);

            this.Controls.Add(this.btnRecord);
            this.Controls.Add(this.btnEmotion);
            this.Controls.Add(this.btnPhrase);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Size = new System.Drawing.Size(270, 39);
        }

        #endregion

        private ImageButton btnEmotion;

        private ImageButton btnRecord;

        private ImageButton btnPhrase;
    }
}
