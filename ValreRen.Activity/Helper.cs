/*
 * Draws a border of one colour, width and style on all four edges of a panel's client area, using
 * a Graphics object that is created and disposed on each call.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ValreRen.Activity
{
    public static class Helper
    {
        /// <summary>
        /// 在面板上画四边同样的边框
        /// </summary>
        public static void PaintPanelBorder(Panel panel, Color color, int width, ButtonBorderStyle style)
        {
            using (Graphics g = panel.CreateGraphics())
            {
                ControlPaint.DrawBorder(g, panel.ClientRectangle, color, width, style, color, width, style, color, width, style, color, width, style);
            }
        }
    }
}
