using BeldeNiaLib;
using CAO;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BeldeNia
{
    /// <summary>
    /// The 3D view, docked as the document: ViewPort draws ObjCollection with OpenGL through
    /// MainCam over a gradient background. RefreshTimer draws it again whenever the camera is
    /// no longer Updated; JobManager routes the mouse to the ViewPort_Input_* methods.
    /// </summary>
    public partial class ViewForm : DockContent
    {
        public GLControl ViewPort;
        public ProgressBar ProgressBar;
        public System.Timers.Timer RefreshTimer;
        public Camera MainCam = new Camera();
        public ObjectsCollection ObjCollection { get; set; }
        private Point lastMouse;

        public ViewForm(Misc.GraphicOptions opts)
        {
            Text = "3D";
            ObjCollection = new ObjectsCollection(opts, null);
            ViewPort = new GLControl { Dock = DockStyle.Fill };
            ProgressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 4 };
            Controls.Add(ViewPort);
            Controls.Add(ProgressBar);
            ViewPort.Paint += (s, e) => Render();
            ViewPort.Resize += (s, e) =>
            {
                MainCam.Size = ViewPort.ClientSize;
                MainCam.Updated = false;
            };
            MainCam.Size = ViewPort.ClientSize;
            RefreshTimer = new System.Timers.Timer(opts.RefreshTime) { SynchronizingObject = this };
            RefreshTimer.Elapsed += (s, e) =>
            {
                if (!MainCam.Updated) ViewPort.Invalidate();
            };
            // The timer posts to the form, so it runs only while the form has a window.
            HandleCreated += (s, e) => RefreshTimer.Start();
            HandleDestroyed += (s, e) => RefreshTimer.Stop();
        }

        private void Render()
        {
            if (ViewPort.Context == null) return;
            ViewPort.MakeCurrent();
            GL.Viewport(0, 0, ViewPort.ClientSize.Width, ViewPort.ClientSize.Height);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            //Background gradient, then the light from the eye
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
            GL.Disable(EnableCap.DepthTest);
            GL.Begin(PrimitiveType.Quads);
            GL.Color4(ObjCollection.Opts.BackGroundColorBot);
            GL.Vertex2(-1, -1);
            GL.Vertex2(1, -1);
            GL.Color4(ObjCollection.Opts.BackGroundColorTop);
            GL.Vertex2(1, 1);
            GL.Vertex2(-1, 1);
            GL.End();
            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Light0);
            GL.Light(LightName.Light0, LightParameter.Position, new float[] { 0, 0, 1, 0 });
            GL.LightModel(LightModelParameter.LightModelTwoSide, 1);
            GL.Enable(EnableCap.ColorMaterial);
            GL.Enable(EnableCap.Normalize);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);

            MainCam.Load();
            ObjCollection.Draw(MainCam);
            ViewPort.SwapBuffers();
            MainCam.Updated = true;
        }

        /// <summary>Fits what is shown in the machine's view.</summary>
        public void ViewReCenter()
        {
            MainCam.Fit(ObjCollection.Points());
        }

        /// <summary>Takes a rebuilt collection: the hovered move may be gone; draws again.</summary>
        public void Bind()
        {
            ObjCollection.OverMove = null;
            MainCam.Updated = false;
        }

        private void Moved(MouseEventArgs e)
        {
            lastMouse = e.Location;
            MainCam.Updated = false;
        }

        public void ViewPort_Input_Pan(object s, MouseEventArgs e)
        {
            MainCam.Pan(e.X - lastMouse.X, e.Y - lastMouse.Y);
            Moved(e);
        }

        public void ViewPort_Input_Rotate(object s, MouseEventArgs e)
        {
            MainCam.Rotate(e.X - lastMouse.X, e.Y - lastMouse.Y);
            Moved(e);
        }

        /// <summary>Dragging down zooms out, up zooms in.</summary>
        public void ViewPort_Input_Zoom_Mouse(object s, MouseEventArgs e)
        {
            MainCam.Zoom *= Math.Exp((e.Y - lastMouse.Y) * 0.01);
            Moved(e);
        }

        /// <summary>Wheel forward zooms in (out when inverted).</summary>
        public void ViewPort_Input_Zoom_Wheel(object s, MouseEventArgs e, bool inverted)
        {
            MainCam.Zoom *= (e.Delta > 0) != inverted ? 1 / 1.2 : 1.2;
            MainCam.Updated = false;
        }

        public void ViewPort_Input_Recenter(object s, MouseEventArgs e)
        {
            ViewReCenter();
        }

        /// <summary>The move under the mouse is drawn in OverColor, when HighLight is on and the scroller stands.</summary>
        public void ViewPort_Input_Highlight(object s, MouseEventArgs e, bool scrollerRunning)
        {
            lastMouse = e.Location;
            MoveObject over = ObjCollection.Opts.HighLight && !scrollerRunning ? ObjCollection.Pick(MainCam, e.Location) : null;
            if (over != ObjCollection.OverMove)
            {
                ObjCollection.OverMove = over;
                MainCam.Updated = false;
            }
        }

        /// <summary>
        /// Starts a drag from here; a left click also sets SelectedMoveGuid to the move drawn
        /// under the cursor (string.Empty off every move). The caller then selects it, placing
        /// the tool on the machine kin (hidden with hideTool).
        /// </summary>
        public void ViewPort_MouseDown(object s, MouseEventArgs e, Kinematics kin, bool hideTool)
        {
            lastMouse = e.Location;
            if (e.Button == MouseButtons.Left)
            {
                ObjCollection.SelectedMoveGuid = ObjCollection.Pick(MainCam, e.Location)?.MoveGuid ?? string.Empty;
            }
        }
    }
}
