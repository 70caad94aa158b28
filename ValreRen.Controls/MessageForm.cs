/*
 * Builds a prompt on top of SimpleForm by setting its caption and OK text and adding a centred
 * white content label. With onlyOK, the cancel button is hidden and OK is moved to the horizontal
 * middle. ShowDialog combines construction, modal display and disposal in one call.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ValreRen.Controls
{
    /// <summary>
    /// 带标题和正文的提示框；onlyOK 时只有确定按钮
    /// </summary>
    public class MessageForm : SimpleForm
    {
        protected Label label_Content;

        public MessageForm(string caption, string content, bool onlyOK, string okText)
        {
            label_Caption.Text = caption;
            btn_OK.DrawText = okText;
            label_Content = new Label();
            label_Content.BackColor = Color.Transparent;
            label_Content.ForeColor = Color.White;
            label_Content.Location = new Point(10, 45);
            label_Content.Size = new Size(309, 100);
            label_Content.TextAlign = ContentAlignment.MiddleCenter;
            label_Content.Text = content;
            Controls.Add(label_Content);
            if (onlyOK)
            {
                btn_Cancel.Visible = false;
                // Example: with a client width of 329 and a button width of 80, the OK button's
                // left edge lands at 124.
                btn_OK.Left = (ClientSize.Width - btn_OK.Width) / 2;
            }
        }

        public static DialogResult ShowDialog(string caption, string content)
        {
            using (MessageForm form = new MessageForm(caption, content, true, "确定"))
            {
                // The result is read before the using block disposes the form.
                return form.ShowDialog();
            }
        }
    }
}
