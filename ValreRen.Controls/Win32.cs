/*
 * Declares the User32 functions and structures the controls use for custom painting, called
 * through platform invoke. The structs list their fields in the same order as the native RECT and
 * PAINTSTRUCT, and struct layout is sequential by default.
 */
using System;
using System.Runtime.InteropServices;

namespace ValreRen.Controls
{
    class Win32
    {
        public struct RECT
        {
            public Int32 left;
            public Int32 top;
            public Int32 right;
            public Int32 bottom;
        }

        // Call Windows GetUpdateRect API
        [DllImport("User32.dll")]
        public static extern Int32 GetUpdateRect(
            IntPtr hwnd, 
            ref RECT rect, 
            bool erase);
        /// <summary>
        /// Removes the given rectangle from the window's update region, so that area is not queued
        /// for painting again.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern Int32 ValidateRect(
            IntPtr hwnd, 
            ref RECT rect);
        [DllImport("User32.dll", SetLastError = true)]
        public static extern bool GetWindowRect(IntPtr handle, ref RECT rect); //得到指定窗口的窗口矩形

        /// <summary>
        /// The eight Reserved fields take up the 32 bytes of the native reserved array, which keeps
        /// the struct at its native size.
        /// </summary>
        public struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public Int32 fErase;
            public RECT rcPaint;
            public Int32 fRestore;
            public Int32 fIncUpdate;
            public Int32 Reserved1;
            public Int32 Reserved2;
            public Int32 Reserved3;
            public Int32 Reserved4;
            public Int32 Reserved5;
            public Int32 Reserved6;
            public Int32 Reserved7;
            public Int32 Reserved8;
        }
        /// <summary>
        /// BeginPaint must be paired with EndPaint on the same PAINTSTRUCT.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern IntPtr BeginPaint(
            IntPtr hWnd,ref PAINTSTRUCT paintStruct);

        [DllImport("User32.dll")]
        public static extern bool EndPaint(IntPtr hWnd,ref PAINTSTRUCT paintStruct);

        /// <summary>
        /// Each DC from GetDC must be handed back through ReleaseDC with the same window handle.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("User32.dll")]
        public static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hwnd, uint uMsg, IntPtr wParam, IntPtr lParam);
    }
         
}
