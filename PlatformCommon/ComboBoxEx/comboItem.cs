using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Imaging;

namespace ComboBoxEx
{
    /// <summary>
    /// 自定义ComboBox中项的数据类型
    /// 给需要显示在ComboBox中的数据设置文本和显示的图片
    /// </summary>
    public class comboItem
    {
        /// <summary>
        /// Both fields may stay null when the parameterless constructor is used; nothing here
        /// assigns defaults.
        /// </summary>
        private System.Drawing.Image img;
        private string text;
        /// <summary>
        /// 构造函数
        /// </summary>
        public comboItem()
        { 

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="text"></param>
        public comboItem(string text)
        {
            this.Text = text;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="text"></param>
        /// <param name="img"></param>
        public comboItem(string text, Image img)
        {
            this.Text = text;
            this.Img = img;
        }
        /// <summary>
        /// 与想显示在ComBox的项的文本相关联的图片
        /// </summary>
        public Image Img
        {
            get { return img; }
            set { img = value; }
        }
        /// <summary>
        /// 与图片关联的文本
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        /// <summary>
        /// 重载ToString方法
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return text;
        }
    }
}
