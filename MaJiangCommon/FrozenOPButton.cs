/*
 * An image button that carries, in ChoiceIndex, the index of the choice it stands for; the index
 * is set at construction and can be changed later. Disposal follows the designer pattern: the
 * components container is released only when disposing is true, then the base button cleans up.
 */
using System.ComponentModel;
using ValreRen.Controls;

namespace MaJiangCommon
{
    public class FrozenOPButton : ValreRen.Controls.ImageButton , OPControl
    {
        public FrozenOPButton(int choiceIndex)
        {
            InitializeComponent();

            ChoiceIndex = choiceIndex;
        }

        /// <summary>
        /// 控件索引
        /// </summary>
        public int ChoiceIndex { get; set; }

        #region 组件设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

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

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
