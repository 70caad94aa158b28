/*
 * Helpers for driving Windows Forms in tests. They pump the message loop while waiting, reach
 * private methods and fields by reflection to stand in for clicks and keys, build colour-striped
 * test images, and read back rendered pixels.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ValreRen.Tests
{
    /// <summary>
    /// 窗体测试用：转动消息循环，调用控件受保护或私有的成员（代替真实的鼠标和键盘）
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// 事件处理里的异常写到控制台，不弹出 Mono 的模态异常对话框（无人点击时测试会卡住）
        /// </summary>
        static Ui()
        {
            // The handler is attached once per process, before any test pumps messages.
            Application.ThreadException += (s, e) => Console.WriteLine(e.Exception);
        }

        public static bool Pump(Func<bool> until, int timeoutMs = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    return false;
                }
                // DoEvents processes pending window messages and Forms timer ticks on the calling
                // thread, which Thread.Sleep alone would not.
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        public static object Call(object target, string method, params object[] args)
        {
            // The search walks from the runtime type to its bases with DeclaredOnly, so private
            // members declared in a base class are found too.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                // Methods are matched by name and argument count only, and the most derived match
                // wins, so overloads with the same count cannot be told apart.
                if (m != null && m.GetParameters().Length == args.Length)
                {
                    return m.Invoke(target, args);
                }
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        public static object Field(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                // The first field with this name wins, going from the most derived type upward.
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// 一张按颜色区分帧/数字的图：第 i 帧是 Colors[i]
        /// </summary>
        public static readonly Color[] Colors = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta,
            Color.Orange, Color.Purple, Color.Brown, Color.Gray, Color.Black };

        public static Bitmap Strip(int frames, int frameWidth, int height)
        {
            // With 3 frames 20 pixels wide the strip is 60 pixels wide, and frame 1 fills x = 20
            // to 39 with Colors[1]. Colors has 11 entries, so at most 11 frames can be drawn.
            Bitmap strip = new Bitmap(frames * frameWidth, height);
            using (Graphics g = Graphics.FromImage(strip))
            {
                for (int i = 0; i < frames; i++)
                {
                    g.FillRectangle(new SolidBrush(Colors[i]), i * frameWidth, 0, frameWidth, height);
                }
            }
            return strip;
        }

        public static Color PixelAt(Control control, int x, int y)
        {
            using (Bitmap shot = new Bitmap(control.Width, control.Height))
            {
                // DrawToBitmap renders the control as it would paint itself, so this reads what
                // the control shows. x and y must lie inside the control.
                control.DrawToBitmap(shot, new Rectangle(0, 0, control.Width, control.Height));
                return shot.GetPixel(x, y);
            }
        }

        public static bool Same(Color a, Color b)
        {
            // Color's own equality also compares whether a colour is a named one, so a pixel read
            // back never equals Color.Red under ==. Comparing the channels avoids that, and alpha
            // is ignored as well.
            return a.R == b.R && a.G == b.G && a.B == b.B;
        }
    }
}
