/*
 * Lets an elevated window take files dropped from unelevated programs. HwndSource must be set
 * before AddHook. When the process runs as administrator, AddHook revokes the OLE drop target,
 * lets the drop messages through the message filter, registers for WM_DROPFILES and hooks WndProc.
 * WndProc reads every dropped path, stores the array and raises DragDrop, where handlers read
 * DropFilePaths.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Windows.Interop;

namespace Watermark_Remover
{
    /// <summary>
    /// 提权拖拽：程序以管理员身份运行时，普通权限程序拖入的文件到不了 WPF 的 Drop。
    /// 这里放行拖放消息，让窗口接收 WM_DROPFILES，并以 DragDrop 事件交出文件路径。
    /// 窗口的 OLE 拖放目标优先于 WM_DROPFILES，所以提权时先撤销它；未提权时不动 WPF 自己的 Drop。
    /// </summary>
    public class ElevatedFileDroper
    {
        private const uint WM_DROPFILES = 0x0233, WM_COPYDATA = 0x004A, WM_COPYGLOBALDATA = 0x0049, MSGFLT_ALLOW = 1;

        public HwndSource HwndSource { get; set; }

        /// <summary>
        /// Starts as an empty array, so a read before any drop never sees null.
        /// </summary>
        public string[] DropFilePaths { get; private set; } = new string[0];

        public event EventHandler DragDrop;

        public void AddHook()
        {
            IntPtr hwnd = HwndSource.Handle;
            if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
            {
                // Not elevated: nothing is revoked or hooked, and WPF's own drop handling stays in
                // charge.
                return;
            }
            RevokeDragDrop(hwnd);
            foreach (uint message in new[] { WM_DROPFILES, WM_COPYDATA, WM_COPYGLOBALDATA })
            {
                ChangeWindowMessageFilterEx(hwnd, message, MSGFLT_ALLOW, IntPtr.Zero);
            }
            DragAcceptFiles(hwnd, true);
            HwndSource.AddHook(WndProc);
        }

        public void RemoveHook()
        {
            HwndSource?.RemoveHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DROPFILES)
            {
                // Index 0xFFFFFFFF makes DragQueryFile return the number of dropped files instead
                // of copying a name.
                uint count = DragQueryFile(wParam, 0xFFFFFFFF, null, 0);
                var paths = new string[count];
                for (uint i = 0; i < count; i++)
                {
                    // With a null buffer, DragQueryFile returns the path length without the
                    // terminating null, so one character is added for it.
                    var path = new StringBuilder((int)DragQueryFile(wParam, i, null, 0) + 1);
                    DragQueryFile(wParam, i, path, (uint)path.Capacity);
                    paths[i] = path.ToString();
                }
                // Frees the drop handle once every path has been copied out; the handle must not
                // be used after this.
                DragFinish(wParam);
                DropFilePaths = paths;
                DragDrop?.Invoke(this, EventArgs.Empty);
                // Marked handled so the message goes no further; the method returns zero for every
                // message.
                handled = true;
            }
            return IntPtr.Zero;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ChangeWindowMessageFilterEx(IntPtr hwnd, uint message, uint action, IntPtr changeFilterStruct);

        [DllImport("ole32.dll")]
        private static extern int RevokeDragDrop(IntPtr hwnd);

        [DllImport("shell32.dll")]
        private static extern void DragAcceptFiles(IntPtr hwnd, bool accept);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint DragQueryFile(IntPtr hDrop, uint iFile, StringBuilder lpszFile, uint cch);

        [DllImport("shell32.dll")]
        private static extern void DragFinish(IntPtr hDrop);
    }
}
