/*
 * Shows two text labels over a stretched background image, and SetText replaces either label's
 * text.
 */
using System.Windows.Forms;

namespace MaJiangCommon
{
    public partial class BetAndTimesBoard : UserControl
    {
        public BetAndTimesBoard()
        {
            InitializeComponent();
        }
        /// <summary>
        /// A null argument leaves that label as it is, so one label can change alone.
        /// </summary>
        public void SetText(string betText,string timesText)
        {
            if (betText!=null)
            {
                BetText.Text = betText;
            }
            if (timesText!=null)
            {
                TimesText.Text = timesText;
            }
        }
    }
}
