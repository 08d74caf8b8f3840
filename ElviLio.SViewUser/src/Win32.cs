/*
 * Declares two user32 calls for placing windows. ClientToScreen converts a window's client-area
 * point to screen coordinates in place, and MoveWindow sets a window's position and size. POINT
 * matches the native layout of two ints.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace ElviLio.SViewUser
{
    //调用win32api相关接口定义   
    internal static class Win32
    {
        // 坐标点传递   
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
            public POINT(System.Windows.Point pt)
            {
                // Convert.ToInt32 rounds halves to the even integer, so 2.5 becomes 2 and 3.5
                // becomes 4.
                this.X = Convert.ToInt32(pt.X);
                this.Y = Convert.ToInt32(pt.Y);
            }
        }

        [DllImport("user32.dll")]
        internal static extern bool ClientToScreen(IntPtr hWnd, ref POINT lpPoint);
        [DllImport("user32.dll")]
        internal static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

    }
}
