/*
 * Builds the 423 by 54 panel from its designer code and hands its controls to the MJPlayerInfo
 * properties; pictureHua is not passed on.
 */
using System.Windows.Forms;
using ValreRen.Controls;
using Controls = Controls.Item;

namespace MaJiangCommon
{
public partial class MJPlayerInfo_H : MJPlayerInfo
{     

    public MJPlayerInfo_H()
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
