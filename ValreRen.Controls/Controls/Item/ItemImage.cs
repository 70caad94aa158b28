/*
 * Draws one image at the item's position plus the parent offset, scaled by the item's scale;
 * SetImage also sets the item's size to the image's unscaled pixel size.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Controls.Item
{
    public class ItemImage : ItemBase
    {
        protected Image _bg;
        public ItemImage() { }
        public void SetImage(Image img)
        {
            _bg = img;
            _szSize = img.Size;
        }
        public override void Draw(System.Drawing.Graphics g, System.Drawing.Point ptParentOffset)
        {
            System.Drawing.Point ptLogic = _ptPos;
            ptLogic.Offset(ptParentOffset);
            if (_bg != null)
            {
                g.DrawImage(_bg, ptLogic.X, ptLogic.Y, _bg.Width * m_scale, _bg.Height * m_scale);
            }
        }
    }
}
