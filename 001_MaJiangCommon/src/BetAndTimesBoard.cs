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
        /// A null argument leaves that label's text as it is, so either line can be updated on its
        /// own.
        /// </summary>
        public void SetText(string str1,string str2)
        {
            if (str1!=null)
            {
                BetText.Text = str1;
            }
            if (str2!=null)
            {
                TimesText.Text = str2;
            }
        }
    }
}
