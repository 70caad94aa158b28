/*
 * A transparent strip holding three image buttons; their positions, images and click wiring are
 * all set in InitializeComponent, which the constructor runs.
 */
using System;
using System.Windows.Forms;
using ValreRen.Controls.Properties;

namespace ValreRen.Controls
{
    public partial class GameChatControl : UserControl
    {
        public GameChatControl()
        {
            InitializeComponent();
        }

        private void btn_Emotion_Click(object sender, EventArgs e)
        {

        }
        private void btn_Record_Click(object sender, EventArgs e)
        {
        }
        private void btn_Phrase_Click(object sender, EventArgs e)
        {
        }
    }
}
