/*
 * Gives a window the frame shadow that DWM draws. AddShadows takes the window's handle and turns
 * non-client rendering on. It then extends the frame one pixel into each client edge.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Watermark_Remover.Helpers
{
    public static class WindowHelper
    {
        /// <summary>
        /// 无边框窗口的阴影：让 DWM 绘制非客户区，并把边框延伸进客户区一个像素
        /// </summary>
        public static class Shadows
        {
            private const int DWMWA_NCRENDERING_POLICY = 2, DWMNCRP_ENABLED = 2;

            [StructLayout(LayoutKind.Sequential)]
            private struct Margins
            {
                /// <summary>
                /// Fields are in the native MARGINS order (left, right, top, bottom), and
                /// Sequential layout keeps that order when passed by ref.
                /// </summary>
                public int Left, Right, Top, Bottom;
            }

            public static void AddShadows(Window window)
            {
                // The handle is zero until the window's HwndSource exists, so a call before then
                // reaches no window.
                IntPtr hwnd = new WindowInteropHelper(window).Handle;
                int policy = DWMNCRP_ENABLED;
                DwmSetWindowAttribute(hwnd, DWMWA_NCRENDERING_POLICY, ref policy, sizeof(int));
                var margins = new Margins { Left = 1, Right = 1, Top = 1, Bottom = 1 };
                DwmExtendFrameIntoClientArea(hwnd, ref margins);
            }

            [DllImport("dwmapi.dll")]
            private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attribute, ref int value, int size);

            [DllImport("dwmapi.dll")]
            private static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref Margins margins);
        }
    }
}
