/*
 * Builds the 121 by 161 panel from its designer code and hands its controls to the MJPlayerInfo
 * properties; pictureHua is not passed on.
 */
using System.Windows.Forms;
using ValreRen.Controls;
using Controls = Controls.Item;

namespace MaJiangCommon
{
public partial class MJPlayerInfo_V : MJPlayerInfo
{     

    public MJPlayerInfo_V()
    {
        InitializeComponent();

        // InitializeComponent must run first, since it creates the controls assigned here.
        Head = pictureHead;
        Wind = labelWind;
        Grade = labelGrade;

        ID = labelID;
        NickName = labelName;

        Score = labelScore;
        AccumScore = labelAccum;

        Hua = labelHua;
        Zhuang = pictureZhuang;
   }
}
}
