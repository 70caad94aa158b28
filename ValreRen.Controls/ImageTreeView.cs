/*
 * A TreeView that paints through an off-screen bitmap so a tiled background picture can show
 * behind the tree. OnResize keeps the bitmap and its Graphics matched to the control size. On
 * WM_PAINT, WndProc has the native control draw into that bitmap and then runs OnPaint on it. It
 * next turns the bitmap's white pixels transparent, lays the background under them and copies the
 * result to the window. The Paint event is re-exposed so handlers can be attached in the designer;
 * they receive the buffer's Graphics.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace ValreRen.Controls
{
    public class ImageTreeView : TreeView
    {


        /// <summary>
        /// Off-screen buffer and its Graphics, created together in OnResize and released together
        /// in DisposeInternal.
        /// </summary>
        private Bitmap mBitmap;
        private Graphics mGraphics;
        /// <summary>
        /// Tiled across the client area under the tree when set; when null, the background stays
        /// white.
        /// </summary>
        public Image BGImage { get; set; }
        ImageAttributes mImageAttribute;
        public ImageTreeView()
        {
            mImageAttribute = new ImageAttributes();
            mImageAttribute.SetWrapMode(WrapMode.Tile);
            this.DoubleBuffered = true;
        }
        private void DisposeInternal()
        {
            if (mGraphics != null)
            {
                mGraphics.Dispose();
            }
            if (mBitmap != null)
            {
                mBitmap.Dispose();
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeInternal();
            }
            base.Dispose(disposing);
        }



        protected override void OnResize(EventArgs e)
        {
            // The buffer is rebuilt only when the size has changed and both sides are positive,
            // since a Bitmap cannot have a zero side.
            if (mBitmap == null || mBitmap.Width != this.Width || mBitmap.Height != this.Height)
            {
                if (this.Width > 0 && this.Height > 0)
                {
                    DisposeInternal();
                    mBitmap = new Bitmap(this.Width, this.Height);
                    mGraphics = Graphics.FromImage(mBitmap);
                }
            }
        }



        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                case 0x000F: // WM_PAINT
                    {
                        // Creates the buffer if no resize has happened before the first paint.
                        if (mGraphics == null)
                        {
                            OnResize(EventArgs.Empty);

                        }
                        Win32.RECT updateRect = new Win32.RECT();  //得到需要更新区域
                        // A zero result means nothing needs repainting, so the message goes
                        // straight to the base handler.
                        if (Win32.GetUpdateRect(message.HWnd, ref updateRect, false) != 0)
                        {
                            // The buffer's device context goes as wParam of message 0x0318 to the
                            // default window procedure. It is released before the Graphics is used
                            // again, because the Graphics cannot draw while its HDC is held.
                            IntPtr paintDC = mGraphics.GetHdc();

                            Message newMessage = Message.Create(Handle, 0x0318, paintDC, IntPtr.Zero);
                            DefWndProc(ref newMessage);

                            mGraphics.ReleaseHdc(paintDC);
                            //调用用户重绘函数
                            OnPaint(new PaintEventArgs(mGraphics, Rectangle.FromLTRB(updateRect.left, updateRect.top, updateRect.right, updateRect.bottom)));

                            IntPtr hdc = Win32.GetDC(message.HWnd);

                            using (Graphics g = Graphics.FromHdc(hdc))
                            {
                                try
                                {
                                    // White is made transparent on a copy taken before the buffer
                                    // is cleared. The copy is then drawn back over the white fill
                                    // and the background, so white tree pixels let the background
                                    // show.
                                    Bitmap tempBmp = new Bitmap(mBitmap, mBitmap.Size);
                                    tempBmp.MakeTransparent(Color.White);
                                    mGraphics.FillRectangle(Brushes.White, 0, 0, Bounds.Width, Bounds.Height);
                                    if (BGImage != null)
                                    {
                                        TextureBrush tBrush = new TextureBrush(BGImage);
                                        mGraphics.FillRectangle(tBrush, ClientRectangle);
                                        tBrush.Dispose();
                                    }
                                    mGraphics.DrawImage(tempBmp, 0, 0, tempBmp.Width, tempBmp.Height);
                                    tempBmp.Dispose();
                                    g.DrawImage(mBitmap, 0, 0);
                                }
                                catch (Exception e)
                                {
                                }

                            }
                           

                            // The window DC taken from GetDC must be returned with ReleaseDC.
                            Win32.ReleaseDC(message.HWnd, hdc);

                            // Clears the painted area from the update region before the base
                            // handler sees the message.
                            Win32.ValidateRect(message.HWnd, ref updateRect);

                            base.WndProc(ref message);

                           

                        }
                        else
                        {
                            base.WndProc(ref message);
                        }

                        break;
                    }

                default:
                    {
                        base.WndProc(ref message);
                        break;
                    }
            }
            
           
        }



        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        new public event PaintEventHandler Paint
        {
            add
            {
                base.Paint += value;
            }
            remove
            {
                base.Paint -= value;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required by the Forms Designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ImageTreeView
            // 
            this.Font = new System.Drawing.Font("Tahoma", 9F);
            this.ResumeLayout(false);

        }

        #endregion


       


    }
        
}
