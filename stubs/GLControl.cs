// Stand-in for the package OpenTK.GLControl (class OpenTK.GLControl), written for this project
// because no registry here serves that package (OpenTK 2.0.0 itself is served and used). It is a
// UserControl that makes an OpenTK GraphicsContext on its own window handle: on Windows through
// Utilities.CreateWindowsWindowInfo; under Mono's X11 WinForms through
// Utilities.CreateX11WindowInfo with the display, screen and root window that
// System.Windows.Forms.XplatUIX11 keeps in static fields (read by reflection). After the first
// MakeCurrent the GL entry points are loaded; after creation or a resize one extra frame is
// queued so the picture matches the settled window size. If no context can be made, the
// control paints its BackColor and a short notice instead of failing.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        private IGraphicsContext context;
        private IWindowInfo window;
        private bool loaded;
        private Size madeSize;
        private bool settleFrame;
        private string failure;

        public GLControl()
        {
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            DoubleBuffered = false;
            BackColor = Color.Black;
        }

        /// <summary>The OpenGL context of this control (null until its handle exists).</summary>
        public IGraphicsContext Context => context;

        public void MakeCurrent()
        {
            if (context == null) return;
            // After a resize the context is released and made current again, so the GL driver
            // picks up the new size of the window (Mesa only checks it on MakeCurrent).
            if (madeSize != ClientSize && context.IsCurrent) context.MakeCurrent(null);
            context.MakeCurrent(window);
            madeSize = ClientSize;
            if (!loaded) { ((IGraphicsContextInternal)context).LoadAll(); loaded = true; }
        }

        public void SwapBuffers() => context?.SwapBuffers();

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            try
            {
                window = MakeWindowInfo();
                context = new GraphicsContext(GraphicsMode.Default, window);
                MakeCurrent();
                settleFrame = true;
            }
            catch (Exception ex)
            {
                context = null;
                failure = "OpenGL unavailable: " + ex.Message;
            }
        }

        private IWindowInfo MakeWindowInfo()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return Utilities.CreateWindowsWindowInfo(Handle);
            var x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            if (x11 == null) throw new PlatformNotSupportedException("no X11 WinForms driver");
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            var display = (IntPtr)x11.GetField("DisplayHandle", flags).GetValue(null);
            var screen = (int)x11.GetField("ScreenNo", flags).GetValue(null);
            var root = (IntPtr)x11.GetField("RootWindow", flags).GetValue(null);
            return Utilities.CreateX11WindowInfo(display, screen, Handle, root, IntPtr.Zero);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            context?.Dispose();
            context = null;
            window?.Dispose();
            window = null;
            loaded = false;
            base.OnHandleDestroyed(e);
        }

        protected override void OnResize(EventArgs e)
        {
            if (context != null) { context.Update(window); settleFrame = true; }
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (context == null)
            {
                e.Graphics.Clear(BackColor);
                if (failure != null) TextRenderer.DrawText(e.Graphics, failure, Font, ClientRectangle, Color.Gray, TextFormatFlags.WordBreak);
            }
            base.OnPaint(e);
            if (settleFrame && context != null)
            {
                // The window system may apply a new size only after this frame; one more frame,
                // queued behind it, draws at the settled size.
                settleFrame = false;
                BeginInvoke((Action)Invalidate);
            }
        }
    }
}
