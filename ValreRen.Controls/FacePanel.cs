/*
 * A popup grid of face images. On Load it builds a 6x6 set of PictureBoxes from resources named
 * _00 to _35, then sizes itself to fit. Hovering a picture stores its index and repaints, and
 * Paint fills a brown square behind that picture as a highlight. A click hides the panel and
 * raises FaceSelectEvent with the face number in brackets; losing focus hides it too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using ValreRen.Controls.Properties;

namespace ValreRen.Controls
{
    public partial class FacePanel : UserControl
    {
        public FacePanel()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
        }

        public int Column { get; set; }
        public int Row { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public int Space { get; set; }

        private PictureBox[] pbxList;

        /// <summary>
        /// -1 means no face is hovered, and Paint draws nothing.
        /// </summary>
        private int index = -1; //面板选中索引

        private void FacePanel_Load(object sender, EventArgs e)
        {
            this.BackColor = Color.White;

            // Load overrides any earlier values, giving a grid of 20-pixel images with 2-pixel
            // gaps.
            this.Column = 6;
            this.Row = 6;
            this.ImageHeight = 20;
            this.ImageWidth = 20;
            this.Space = 2;

            pbxList = new PictureBox[this.Column * this.Row];

            for (Int32 i = 0; i < (this.Column) * (this.Row); i++)
            {
                pbxList[i] = new PictureBox();

                // Index 7 gives the resource name "_07"; if no such resource exists, GetObject
                // returns null and the picture stays empty.
                string face = "_" + string.Format("{0:00}", i);
                Object objT = this.GetFace(face);

                // The tag carries the index back to the click and hover handlers.
                pbxList[i].Tag = i;
                pbxList[i].Image = (Bitmap)objT;
                // For i=8, column 8%6=2 gives Left=2+22*2=46, and row 8/6=1 gives Top=2+22*1=24.
                pbxList[i].Left = this.Space + (this.ImageWidth + this.Space) * (i % this.Column);
                pbxList[i].Top = this.Space + (this.ImageHeight + this.Space) * (i / this.Row);
                pbxList[i].Width = this.ImageWidth;
                pbxList[i].Height = this.ImageHeight;
                pbxList[i].Click += new EventHandler(this.FacePanel_Click);
                pbxList[i].MouseEnter += new EventHandler(this.Face_MouseEnter);
                pbxList[i].MouseLeave += new EventHandler(this.Face_MouseLeave);
                this.Controls.Add(pbxList[i]);
            }

            // Six 22-pixel columns plus 4 gives a width of 136 pixels.
            this.Width = (this.ImageWidth + this.Space) * this.Column + this.Space * 2;
            this.Height = (this.ImageHeight + this.Space) * this.Row + this.Space * 2;
        }
        /// <summary>
        /// Looks the image up in the project's resource table under the resource culture.
        /// </summary>
        private Object GetFace(string srcName)
        {
            return Resources.ResourceManager.GetObject(srcName, Resources.Culture);
        }

        public delegate void DFaceSelect(String face);
        //定义事件
        public event DFaceSelect FaceSelectEvent;

        private void FacePanel_Click(object sender, EventArgs e)
        {
            // The panel is hidden before the event is raised, so handlers see it already closed.
            this.Visible = false;
            PictureBox pb = sender as PictureBox;
            if (pb != null)
            {
                if (this.FaceSelectEvent != null)
                {
                    // Tag 8 is sent as "[08]".
                    this.FaceSelectEvent(string.Format(@"[{0:00}]", pb.Tag));
                }
            }
        }
        private void FacePanel_Leave(object sender, EventArgs e)
        {
            this.Visible = false;
            index = -1;
        }

        private void FacePanel_Paint(object sender, PaintEventArgs e)
        {
            if (index >= 0)
            {
                // The fill starts one Space left of and above the picture and is 2*Space larger,
                // leaving a 2-pixel brown border around it.
                int x = (this.ImageWidth + this.Space) * (index % this.Column);
                int y = (this.ImageHeight + this.Space) * (index / this.Row);
                using (Brush brush = new SolidBrush(Color.Brown))
                {
                    e.Graphics.FillRectangle(brush, x, y, this.ImageWidth + 2 * this.Space, this.ImageHeight + 2 * this.Space);
                }
            }
        }

        private void Face_MouseEnter(object sender, EventArgs e)
        {
            PictureBox pb = sender as PictureBox;
            if ((pb != null) && (pb.Tag != null))
            {
                // Invalidate repaints the whole panel so the highlight moves to this face.
                index = (int)pb.Tag;
            }
            this.Invalidate();
        }
        private void Face_MouseLeave(object sender, EventArgs e)
        {
            index = -1;
            this.Invalidate();
        }
    }
}
