/*
 * Both hooks do nothing here, so a board that overrides neither one ignores room data and window
 * moves.
 */
using System.Windows.Forms;

namespace MaJiangCommon
{
    /// <summary>
    /// 麻将桌面的基类：游戏窗口把房间数据和窗口移动交给它
    /// </summary>
    public class MJBoard : UserControl
    {
        public virtual void OnReceiveRoomData(byte[] data)
        {
        }

        public virtual void OnGameFormMoved()
        {
        }
    }
}
