/*
 * Win32 interop declarations and two extension methods. Scroll sends a message to a control whose
 * vertical direction depends on how close the cursor is to the control's top or bottom edge.
 * Restore brings a minimized form back.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace BeldeNia
{
    public static class NativeMethods
    {
        // P/Invoke declarations
        [DllImport("user32", EntryPoint="RegisterWindowMessage")]
        public static extern int RegisterWindowMessage(string message);

        [DllImport("user32.dll")]
        static extern int ShowWindow(IntPtr hWnd, uint Msg);
        public static int NewWnd;
        const uint SW_RESTORE = 9;

        public const int HWND_BROADCAST = 0xffff;
        public const int WM_COPYDATA = 0x004A;
        public const int WM_SHOWME = 75;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        // Struct to send a string back and forth
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        /// <summary>
        /// Sends message 0x115 when the cursor is within 20 pixels of an edge: wParam 1 near the
        /// bottom and 0 near the top. For example, with height 300 and cursor Y 285, 285 + 20 &gt;
        /// 300, so wParam 1 is sent. The struct is sent empty.
        /// </summary>
        public static void Scroll(this Control control)
        {
            COPYDATASTRUCT mystr = new COPYDATASTRUCT();
            Point loc = control.PointToClient(Cursor.Position);
            if (loc.Y + 20 > control.Height)
                SendMessage(control.Handle, 0x115, (IntPtr)1, ref mystr);
            else if (loc.Y < 20)
                SendMessage(control.Handle, 0x115, (IntPtr)0, ref mystr);
        }
        /// <summary>
        /// Calls ShowWindow with SW_RESTORE only when the form is minimized; in any other state
        /// nothing happens.
        /// </summary>
        public static void Restore(this Form form)
        {
            if (form.WindowState == FormWindowState.Minimized) // If window minimized, restore it
            {
                ShowWindow(form.Handle, SW_RESTORE); //restore the window
            }
        }
    }
}
