using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace BeldeNia
{
    static class Program
    {
        private static Mutex mutex = new Mutex(true, "{8e319f64-d826-11eb-b8bc-0242ac130003}");

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // prevent multiple instances
            bool createdNew;
            Mutex mutex = new Mutex(true, @"UniqueAppId", out createdNew); // unique identifier
            // The zero timeout returns at once; true means this process holds the named mutex and
            // becomes the running copy.
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new JobManager(args));

                // The mutex is released only after the message loop ends, so a later launch can
                // become the running copy.
                mutex.ReleaseMutex();
            }
            else
            {
                NativeMethods.COPYDATASTRUCT cds = new NativeMethods.COPYDATASTRUCT();

                // The messages go to the main window of the running copy only, found among the
                // processes of this program, not to every top-level window.
                Process current = Process.GetCurrentProcess();
                Process running = Array.Find(Process.GetProcessesByName(current.ProcessName), p => p.Id != current.Id && p.MainWindowHandle != IntPtr.Zero);
                IntPtr hwnd = running?.MainWindowHandle ?? IntPtr.Zero;

                // send msg to running instance
                NativeMethods.SendMessage(hwnd, NativeMethods.WM_SHOWME, IntPtr.Zero, ref cds);

                // send command line strings
                string custMsg = "";
                if (args.Length > 0)
                {
                    // Each argument goes in its own WM_COPYDATA message, in command-line order.
                    for (int n = 0; n < args.Length; n++)
                    {
                        custMsg = args[n];
                        cds.dwData = IntPtr.Zero;
                        cds.lpData = Marshal.StringToHGlobalAnsi(custMsg);
                        // cbData is the character count, so "a.nc" sends 4 bytes and leaves out
                        // the terminating zero.
                        cds.cbData = custMsg.Length;
                        NativeMethods.SendMessage(hwnd, NativeMethods.WM_COPYDATA, IntPtr.Zero, ref cds);
                        Marshal.FreeHGlobal(cds.lpData);
                    }
                }
            }
        }
    }
}
