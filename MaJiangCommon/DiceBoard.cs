/*
 * Shows one die face as the control's background image, starting on face 1 as set in the designer.
 */
using System.Windows.Forms;

namespace MaJiangCommon
{
    public partial class DiceBoard : UserControl
    {
        public DiceBoard()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Values 1 to 6 select the matching face image. Zero, negative or larger values fall to
        /// the default case, so the face already shown stays.
        /// </summary>
        public void SetDice(int dice)
        {
            switch (dice)
            {
                case 1:
                    BackgroundImage = Properties.Resources.dice1;
                    break;
                case 2:
                    BackgroundImage = Properties.Resources.dice2;
                    break;
                case 3:
                    BackgroundImage = Properties.Resources.dice3;
                    break;
                case 4:
                    BackgroundImage = Properties.Resources.dice4;
                    break;
                case 5:
                    BackgroundImage = Properties.Resources.dice5;
                    break;
                case 6:
                    BackgroundImage = Properties.Resources.dice6;
                    break;
                default:
                    break;
            }
        }
    }
}
