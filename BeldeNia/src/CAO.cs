using BeldeNiaLib;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using static BeldeNiaLib.Machine.MachineParams;

namespace CAO
{
    /// <summary>
    /// The view's orthographic camera: the machine's plane (XY from +Z, XZ from -Y, YZ from +X),
    /// turned a quarter turn counter-clockwise per Pitch step and, when flipped, turned upside
    /// down from behind (as the report draws it), then the user's orbit. Target is the part point at the centre of the view, Zoom
    /// half the view's height in mm. All in C#, so points go to the screen without a GL context.
    /// </summary>
    public class Camera
    {
        public CameraPlane Plane = CameraPlane.XY;
        public CameraPitch Pitch = CameraPitch.p0;
        public bool IsFlipped;
        /// <summary>False when the view must be drawn again; set once it is drawn.</summary>
        public bool Updated;
        public Vector3d Target;
        public double Zoom = 100;
        public Matrix4d Orbit = Matrix4d.Identity;
        /// <summary>The view's size in pixels.</summary>
        public Size Size = new Size(1, 1);

        /// <summary>Part frame to view frame (x right, y up, z towards the eye), row vectors.</summary>
        public Matrix4d Rotation
        {
            get
            {
                Matrix4d b = Plane == CameraPlane.XZ ? new Matrix4d(1, 0, 0, 0, 0, 0, -1, 0, 0, 1, 0, 0, 0, 0, 0, 1)
                    : Plane == CameraPlane.YZ ? new Matrix4d(0, 0, 1, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1) : Matrix4d.Identity;
                b = b * Matrix4d.CreateRotationZ((int)Pitch * Math.PI / 2);
                return (IsFlipped ? b * Matrix4d.CreateRotationX(Math.PI) : b) * Orbit;
            }
        }

        /// <summary>Pixels per mm.</summary>
        public double Scale { get { return Math.Max(Size.Height, 1) / (2 * Zoom); } }

        /// <summary>A direction of the view frame in the part's frame.</summary>
        public Vector3d ToPart(Vector3d v) { return Vector3d.TransformVector(v, Matrix4d.Transpose(Rotation)); }

        public PointF ToScreen(Vector3d p)
        {
            Vector3d v = Vector3d.TransformVector(p - Target, Rotation);
            return new PointF((float)(Size.Width / 2.0 + v.X * Scale), (float)(Size.Height / 2.0 - v.Y * Scale));
        }

        /// <summary>Moves the view with the mouse, by pixels.</summary>
        public void Pan(int dx, int dy) { Target -= ToPart(new Vector3d(dx, -dy, 0) / Scale); }

        /// <summary>Turns the part about the view's axes, by pixels of mouse travel.</summary>
        public void Rotate(int dx, int dy) { Orbit = Orbit * Matrix4d.CreateRotationY(dx * 0.01) * Matrix4d.CreateRotationX(dy * 0.01); }

        /// <summary>Back to the machine's view, with the points filling it (the origin when there are none; 100 mm about a point when they have no extent).</summary>
        public void Fit(IEnumerable<Vector3d> points)
        {
            Orbit = Matrix4d.Identity;
            Matrix4d r = Rotation;
            List<Vector3d> v = points.Select(p => Vector3d.TransformVector(p, r)).ToList();
            if (v.Count == 0)
            {
                Target = Vector3d.Zero;
                Zoom = 100;
                return;
            }
            Vector3d min = v.Aggregate(Vector3d.ComponentMin), max = v.Aggregate(Vector3d.ComponentMax);
            Target = ToPart((min + max) / 2);
            double fit = 1.1 * Math.Max((max.Y - min.Y) / 2, (max.X - min.X) / 2 * Size.Height / Math.Max(Size.Width, 1));
            Zoom = fit > 0 ? Math.Max(1, fit) : 100;
            Updated = false;
        }

        /// <summary>Loads the camera into GL's projection and model-view matrices.</summary>
        public void Load()
        {
            Matrix4d proj = Matrix4d.CreateOrthographic(Size.Width / Scale, Size.Height / Scale, -1e5, 1e5);
            Matrix4d view = Matrix4d.CreateTranslation(-Target) * Rotation;
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadMatrix(ref proj);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadMatrix(ref view);
        }
    }

    /// <summary>Something the view draws, in the part's frame.</summary>
    public class ViewPortObject
    {
        public bool Hide;
        public Color Color;

        public virtual void Draw(Camera cam) { }

        /// <summary>The object's points, which recentring fits in the view.</summary>
        public virtual IEnumerable<Vector3d> Points() { yield break; }

        public static Vector3d V(FAO.Coord c) { return new Vector3d(c.X, c.Y, c.Z); }
    }

    /// <summary>One move of a job, drawn as its straight pieces.</summary>
    public class MoveObject : ViewPortObject
    {
        public List<FAO.Move> Segments;
        public string MoveGuid;

        public MoveObject(List<FAO.Move> segments, Color color, bool hide)
        {
            Segments = segments;
            Color = color;
            Hide = hide;
            MoveGuid = segments.Count > 0 ? segments[0].MoveGuid : "";
        }

        public bool IsRapid { get { return Segments.Count > 0 && Segments[0].Type == FAO.MoveType.Rapid; } }

        public override void Draw(Camera cam) { Draw(Color, 1, false); }

        public void Draw(Color color, float width, bool stipple)
        {
            if (stipple)
            {
                GL.Enable(EnableCap.LineStipple);
                GL.LineStipple(1, 0x0F0F);
            }
            GL.LineWidth(width);
            GL.Color4(color);
            GL.Begin(PrimitiveType.Lines);
            foreach (FAO.Move s in Segments)
            {
                GL.Vertex3(V(s.P0));
                GL.Vertex3(V(s.P));
            }
            GL.End();
            GL.Disable(EnableCap.LineStipple);
        }

        public override IEnumerable<Vector3d> Points() { return Segments.SelectMany(s => new[] { V(s.P0), V(s.P) }); }

        /// <summary>Distance in pixels from a screen point to the move as drawn.</summary>
        public double Distance(Camera cam, PointF pt)
        {
            double best = double.MaxValue;
            foreach (FAO.Move s in Segments)
            {
                PointF a = cam.ToScreen(V(s.P0)), b = cam.ToScreen(V(s.P));
                double dx = b.X - a.X, dy = b.Y - a.Y, l = dx * dx + dy * dy;
                double t = l > 0 ? Math.Max(0, Math.Min(1, ((pt.X - a.X) * dx + (pt.Y - a.Y) * dy) / l)) : 0;
                best = Math.Min(best, Math.Sqrt(Math.Pow(a.X + t * dx - pt.X, 2) + Math.Pow(a.Y + t * dy - pt.Y, 2)));
            }
            return best;
        }
    }

    /// <summary>
    /// An STL model: a part of a job (ObjId the job's name) or a kinematic element (ObjId its
    /// Guid, MachId its machine). Pose places the model (turned about X, Y then Z, radians, then
    /// moved); Motion moves it with the machine axes.
    /// </summary>
    public class SolidObject : ViewPortObject
    {
        public string ObjId;
        public string StlPath;
        public int MachId;
        public bool Transparent;
        public Matrix4d Pose;
        public Matrix4d Motion = Matrix4d.Identity;
        public List<Vector3> Triangles = new List<Vector3>();
        private DateTime read;

        public SolidObject(string objId, string stlPath, Color color, bool transparent, double dx, double dy, double dz, double rx, double ry, double rz)
        {
            ObjId = objId;
            StlPath = stlPath;
            Color = color;
            Transparent = transparent;
            Pose = Matrix4d.CreateRotationX(rx) * Matrix4d.CreateRotationY(ry) * Matrix4d.CreateRotationZ(rz) * Matrix4d.CreateTranslation(dx, dy, dz);
            Load();
        }

        /// <summary>Reads the STL file again when it changed on disk.</summary>
        public void Load()
        {
            DateTime t = File.Exists(StlPath) ? File.GetLastWriteTimeUtc(StlPath) : DateTime.MinValue;
            if (t != read)
                Triangles = Stl.Read(StlPath);
            read = t;
        }

        public override void Draw(Camera cam)
        {
            Matrix4d m = Pose * Motion;
            GL.PushMatrix();
            GL.MultMatrix(ref m);
            GL.Enable(EnableCap.Lighting);
            GL.Color4(Transparent ? Color.FromArgb(96, Color) : Color);
            Stl.Draw(Triangles);
            GL.Disable(EnableCap.Lighting);
            GL.PopMatrix();
        }

        public override IEnumerable<Vector3d> Points()
        {
            Matrix4d m = Pose * Motion;
            return Triangles.Select(v => Vector3d.TransformPosition(new Vector3d(v.X, v.Y, v.Z), m));
        }
    }

    /// <summary>The stock: a see-through box with its edges.</summary>
    public class BoxObject : ViewPortObject
    {
        public Vector3d Min, Max;

        public override IEnumerable<Vector3d> Points()
        {
            for (int i = 0; i < 8; i++)
                yield return new Vector3d((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y, (i & 4) == 0 ? Min.Z : Max.Z);
        }

        public override void Draw(Camera cam)
        {
            Vector3d[] c = Points().ToArray();
            int[] faces = { 0, 1, 3, 2, 4, 5, 7, 6, 0, 1, 5, 4, 2, 3, 7, 6, 0, 2, 6, 4, 1, 3, 7, 5 };
            GL.DepthMask(false);
            GL.Color4(Color);
            GL.Begin(PrimitiveType.Quads);
            foreach (int i in faces)
                GL.Vertex3(c[i]);
            GL.End();
            GL.DepthMask(true);
            GL.LineWidth(1);
            GL.Color4(Color.FromArgb(255, Color));
            for (int f = 0; f < faces.Length; f += 4)
            {
                GL.Begin(PrimitiveType.LineLoop);
                for (int i = f; i < f + 4; i++)
                    GL.Vertex3(c[faces[i]]);
                GL.End();
            }
        }
    }

    /// <summary>A line, as the axes are drawn.</summary>
    public class LineObject : ViewPortObject
    {
        public Vector3d From, To;

        public LineObject(Vector3d from, Vector3d to, Color color)
        {
            From = from;
            To = to;
            Color = color;
        }

        public override void Draw(Camera cam)
        {
            GL.LineWidth(2);
            GL.Color4(Color);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(From);
            GL.Vertex3(To);
            GL.End();
        }
    }

    /// <summary>A label of X, Y, Z in strokes from At, or O (a ring about At), facing the eye, Size pixels high.</summary>
    public class TextObject : ViewPortObject
    {
        public string Text;
        public Vector3d At;
        public double Size = 10;
        private static readonly Dictionary<char, double[]> Strokes = new Dictionary<char, double[]>
        {
            { 'X', new double[] { 0, 0, 1, 1, 0, 1, 1, 0 } },
            { 'Y', new double[] { 0, 1, .5, .5, 1, 1, .5, .5, .5, .5, .5, 0 } },
            { 'Z', new double[] { 0, 1, 1, 1, 1, 1, 0, 0, 0, 0, 1, 0 } },
            { 'O', Enumerable.Range(0, 16).SelectMany(i => new[] { i, i + 1 }).SelectMany(i => new[] { .7 * Math.Cos(i * Math.PI / 8), .5 * Math.Sin(i * Math.PI / 8) }).ToArray() },
        };

        public TextObject(string text, Vector3d at, Color color)
        {
            Text = text;
            At = at;
            Color = color;
        }

        public override void Draw(Camera cam)
        {
            double k = Size / cam.Scale;
            Vector3d right = cam.ToPart(Vector3d.UnitX) * k, up = cam.ToPart(Vector3d.UnitY) * k;
            GL.LineWidth(1);
            GL.Color4(Color);
            GL.Begin(PrimitiveType.Lines);
            for (int c = 0; c < Text.Length; c++)
            {
                if (!Strokes.TryGetValue(Text[c], out double[] s))
                    continue;
                for (int i = 0; i + 1 < s.Length; i += 2)
                    GL.Vertex3(At + right * (s[i] * 0.7 + c) + up * s[i + 1]);
            }
            GL.End();
        }
    }

    /// <summary>
    /// The tool, drawn from its type and sizes as a solid of revolution from its tip (flutes L
    /// long in the tool's colour, the rest up to L0 in the holder's colour), or its STL model,
    /// along its Axis. Pose places it on the part.
    /// </summary>
    public class ToolObject : ViewPortObject
    {
        public Color HolderColor;
        public Tool Tool;
        public Matrix4d Pose = Matrix4d.Identity;
        private readonly List<Vector2d> profile = new List<Vector2d>();
        private List<Vector3> mesh = new List<Vector3>();

        public ToolObject(Color holderColor, Color toolColor, Tool tool)
        {
            HolderColor = holderColor;
            Color = toolColor;
            Tool = tool;
            double r = tool.D / 2, tan = Math.Tan(Alpha(tool) * Math.PI / 360);
            profile.Add(Vector2d.Zero);
            switch (tool.Type)
            {
                case Tool.ToolType.BULL_MILL:
                    Arc(r - ((BullMill)tool).R, ((BullMill)tool).R, -90, 0);
                    break;
                case Tool.ToolType.BALL_MILL:
                    Arc(0, r, -90, 0);
                    break;
                case Tool.ToolType.TAPER_MILL:
                    profile.Add(new Vector2d(r, r / tan));
                    break;
                case Tool.ToolType.TAPER_FLAT_MILL:
                    profile.Add(new Vector2d(((TaperFlatMill)tool).d / 2, 0));
                    profile.Add(new Vector2d(r, (r - ((TaperFlatMill)tool).d / 2) / tan));
                    break;
                case Tool.ToolType.TAPER_BALL_MILL:
                    Arc(0, ((TaperBallMill)tool).R, -90, -Alpha(tool) / 2);
                    profile.Add(new Vector2d(r, profile.Last().Y + (r - profile.Last().X) / tan));
                    break;
                case Tool.ToolType.SLOT_MILL:
                    profile.Add(new Vector2d(r, 0));
                    profile.Add(new Vector2d(r, tool.L));
                    r = ((SlotMill)tool).D0 / 2;
                    break;
                case Tool.ToolType.BEAM:
                    r = ((Beam)tool).D0 / 2;
                    break;
                case Tool.ToolType.STL:
                    mesh = Stl.Read(((STL)tool).StlPath);
                    break;
                default:
                    profile.Add(new Vector2d(r, 0));
                    break;
            }
            profile.Add(new Vector2d(r, tool.L));
            profile.Add(new Vector2d(r, Math.Max(tool.L, tool.L0)));
            profile.Add(new Vector2d(0, Math.Max(tool.L, tool.L0)));
        }

        private static double Alpha(Tool t)
        {
            return t is TaperMill a ? a.Alpha : t is TaperFlatMill b ? b.Alpha : t is TaperBallMill c ? c.Alpha : 90;
        }

        /// <summary>Profile points on a circle of centre (0 or a radius, z), degrees a0 to a1.</summary>
        private void Arc(double cr, double rad, double a0, double a1)
        {
            for (int i = 0; i <= 8; i++)
            {
                double a = (a0 + (a1 - a0) * i / 8) * Math.PI / 180;
                profile.Add(new Vector2d(cr + rad * Math.Cos(a), rad + rad * Math.Sin(a)));
            }
        }

        /// <summary>The tool's own frame: its axis from the tip, by Axis.</summary>
        private Matrix4d AxisFrame()
        {
            switch (Tool.Axis)
            {
                case Tool.RefAxis.X: return Matrix4d.CreateRotationY(Math.PI / 2);
                case Tool.RefAxis.InvX: return Matrix4d.CreateRotationY(-Math.PI / 2);
                case Tool.RefAxis.Y: return Matrix4d.CreateRotationX(-Math.PI / 2);
                case Tool.RefAxis.InvY: return Matrix4d.CreateRotationX(Math.PI / 2);
                case Tool.RefAxis.InvZ: return Matrix4d.CreateRotationX(Math.PI);
                default: return Matrix4d.Identity;
            }
        }

        public override void Draw(Camera cam)
        {
            Matrix4d m = AxisFrame() * Pose;
            GL.PushMatrix();
            GL.MultMatrix(ref m);
            GL.Enable(EnableCap.Lighting);
            GL.Color4(Color.FromArgb(255, Color));
            Stl.Draw(mesh);
            for (int k = 0; k + 1 < profile.Count; k++)
            {
                Vector2d a = profile[k], b = profile[k + 1], n = new Vector2d(b.Y - a.Y, a.X - b.X);
                GL.Color4(Color.FromArgb(255, b.Y <= Tool.L + 1e-9 ? Color : HolderColor));
                GL.Begin(PrimitiveType.QuadStrip);
                for (int i = 0; i <= 24; i++)
                {
                    double c = Math.Cos(i * Math.PI / 12), s = Math.Sin(i * Math.PI / 12);
                    GL.Normal3(n.X * c, n.X * s, n.Y);
                    GL.Vertex3(b.X * c, b.X * s, b.Y);
                    GL.Vertex3(a.X * c, a.X * s, a.Y);
                }
                GL.End();
            }
            GL.Disable(EnableCap.Lighting);
            GL.PopMatrix();
        }
    }

    /// <summary>Reads STL models.</summary>
    public static class Stl
    {
        /// <summary>
        /// The triangles of an STL file, three vertices each, binary (when its size matches the
        /// count in its header) or ASCII; none when the file is missing or empty.
        /// </summary>
        public static List<Vector3> Read(string path)
        {
            List<Vector3> v = new List<Vector3>();
            if (!File.Exists(path))
                return v;
            byte[] b = File.ReadAllBytes(path);
            if (b.Length >= 84 && 84 + 50L * BitConverter.ToUInt32(b, 80) == b.Length)
            {
                for (int i = 84; i < b.Length; i += 50)
                    for (int k = i + 12; k < i + 48; k += 12)
                        v.Add(new Vector3(BitConverter.ToSingle(b, k), BitConverter.ToSingle(b, k + 4), BitConverter.ToSingle(b, k + 8)));
                return v;
            }
            foreach (string line in Encoding.ASCII.GetString(b).Split('\n'))
            {
                string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 4 && w[0].Equals("vertex", StringComparison.OrdinalIgnoreCase))
                    v.Add(new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture)));
            }
            return v;
        }

        public static void Draw(List<Vector3> t)
        {
            GL.Begin(PrimitiveType.Triangles);
            for (int i = 0; i + 2 < t.Count; i += 3)
            {
                GL.Normal3(Vector3.Cross(t[i + 1] - t[i], t[i + 2] - t[i]));
                GL.Vertex3(t[i]);
                GL.Vertex3(t[i + 1]);
                GL.Vertex3(t[i + 2]);
            }
            GL.End();
        }
    }
}
