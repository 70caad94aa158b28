/*
 * Label used as a flat text button: the text colour switches between NormalColor and HoverColor as
 * the pointer enters and leaves, and the text shifts one pixel right and down while a mouse button
 * is held, giving a pressed look.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace ValreRen.Controls
{
    public class TextButton : Label
    {
        private System.ComponentModel.IContainer components;

        public TextButton()
        {
            InitializeComponent();
        }

        private Color _NormalColor;

        public Color NormalColor
        {
            get { return _NormalColor; }
            // Writing ForeColor too makes the label show the normal colour at once, before any
            // mouse leave restores it.
            set { ForeColor = value; _NormalColor = value; }
        }
        /// <summary>
        /// Defaults to Color.Empty; if never set, entering assigns Color.Empty to ForeColor.
        /// </summary>
        public Color HoverColor { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            ForeColor = HoverColor;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            ForeColor = NormalColor;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Left and top padding of 1 nudge the text; this replaces any Padding the caller set.
            Padding = new Padding(1, 1, 0, 0);
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Always resets to zero rather than to any earlier padding.
            Padding = new Padding(0, 0, 0, 0);
            Invalidate();
            base.OnMouseUp(e);
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion


    }
}
