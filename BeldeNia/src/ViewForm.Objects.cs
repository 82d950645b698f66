using BeldeNiaLib;
using CAO;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using WeifenLuo.WinFormsUI.Docking;

namespace BeldeNia
{
    public partial class ViewForm : DockContent
    {
        /// <summary>
        /// What the view draws, in the part's frame: the moves (one object per move, in the order
        /// JobManager adds them), the tools, the parts of the jobs, the machines' kinematic
        /// elements, the stock, the axes and the origin's marks. Picking and the points to fit
        /// need no GL context.
        /// </summary>
        public class ObjectsCollection
        {
            public Misc.GraphicOptions Opts;
            public List<SolidObject> PartObjList;
            public List<SolidObject> KinList = new List<SolidObject>();
            public List<MoveObject> MoveObjList = new List<MoveObject>();
            public List<ToolObject> ToolObjList = new List<ToolObject>();
            public BoxObject MatObj = new BoxObject();
            public List<ViewPortObject> AxisObjList;
            public List<ViewPortObject> RefObjList;
            public List<ViewPortObject> TextObjList;
            /// <summary>Guid of the selected move; string.Empty when none is.</summary>
            public string SelectedMoveGuid = string.Empty;
            /// <summary>The move under the mouse, drawn in OverColor.</summary>
            public MoveObject OverMove;
            private MoveObject selectedMove;
            private MoveObject arrowMove;

            /// <summary>A new collection keeping only the parts it is given.</summary>
            public ObjectsCollection(Misc.GraphicOptions opts, List<SolidObject> parts)
            {
                Opts = opts;
                PartObjList = parts ?? new List<SolidObject>();
                AxisObjList = new List<ViewPortObject>
                {
                    new LineObject(Vector3d.Zero, Vector3d.UnitX * 50, opts.XAxisColor) { Hide = opts.HideAxis },
                    new LineObject(Vector3d.Zero, Vector3d.UnitY * 50, opts.YAxisColor) { Hide = opts.HideAxis },
                    new LineObject(Vector3d.Zero, Vector3d.UnitZ * 50, opts.ZAxisColor) { Hide = opts.HideAxis },
                };
                RefObjList = new List<ViewPortObject> { new TextObject("O", Vector3d.Zero, Color.Black) { Hide = opts.HideRef } };
                TextObjList = new List<ViewPortObject>
                {
                    new TextObject("X", Vector3d.UnitX * 50, opts.XAxisColor) { Hide = opts.HideRef },
                    new TextObject("Y", Vector3d.UnitY * 50, opts.YAxisColor) { Hide = opts.HideRef },
                    new TextObject("Z", Vector3d.UnitZ * 50, opts.ZAxisColor) { Hide = opts.HideRef },
                };
                MatObj.Hide = opts.HideMat;
            }

            /// <summary>Adds a part of job objId; rotations in radians.</summary>
            public void AddSolid(string objId, string stlPath, Color color, double rx, double ry, double rz, double dx, double dy, double dz)
            {
                PartObjList.Add(new SolidObject(objId, stlPath, color, false, dx, dy, dz, rx, ry, rz));
            }

            /// <summary>Adds a kinematic element (guid) of machine machId; rotations in radians.</summary>
            public void AddKin(int machId, string guid, string geoFile, Color color, bool transparent, double dx, double dy, double dz, double rx, double ry, double rz)
            {
                KinList.Add(new SolidObject(guid, geoFile, color, transparent, dx, dy, dz, rx, ry, rz) { MachId = machId });
            }

            public void UpdateMaterial(bool hide, Color color, FAO.Coord min, FAO.Coord max)
            {
                MatObj.Hide = hide;
                MatObj.Color = color;
                MatObj.Min = ViewPortObject.V(min);
                MatObj.Max = ViewPortObject.V(max);
            }

            /// <summary>Shows every part and kinematic element again, reading the STL files that changed.</summary>
            public void Reload()
            {
                foreach (SolidObject s in PartObjList.Concat(KinList))
                {
                    s.Load();
                    s.Hide = false;
                }
            }

            public void ShowHidePart(int index, bool hide) { PartObjList[index].Hide = hide; }

            public void ShowHideKin(int index, bool hide) { KinList[index].Hide = hide; }

            /// <summary>Selects a move (drawn in SelectionColor); null selects none.</summary>
            public void SetMoveSelection(MoveObject m)
            {
                selectedMove = m;
                arrowMove = null;
                SelectedMoveGuid = m == null ? string.Empty : m.MoveGuid;
            }

            /// <summary>Draws an arrow at the end of the move, pointing its way.</summary>
            public void SetDirArrow(MoveObject m) { arrowMove = m; }

            /// <summary>
            /// Places the tool of move m with its tip at wsp on the part and the rotaries at osp
            /// (the other tools hidden, this one too with hideTool), and moves the kinematic
            /// elements of kin with the machine axes.
            /// </summary>
            public void SetToolSelection(MoveObject m, Kinematics kin, bool hideTool, FAO.Coord wsp, FAO.Coord osp, FAO.Coord[] rot, FAO.Coord[] ori)
            {
                FAO.Move mov = m.Segments.FirstOrDefault() ?? new FAO.Move();
                bool[] table = kin == null ? new bool[3] : new[] { kin.TableX, kin.TableY, kin.TableZ };
                ToolObject tool = ToolObjList.Find(t => t.Tool.ToolName == mov.Tool) ?? ToolObjList.FirstOrDefault();
                foreach (ToolObject t in ToolObjList)
                {
                    t.Hide = t != tool || hideTool;
                }
                if (tool != null)
                {
                    tool.Pose = Frame(p => FAO.PlaceMachineOnPart(p, null, table, wsp, osp, mov.Mode, rot, ori));
                }
                foreach (SolidObject s in KinList)
                {
                    Kinematics.Element e = kin?.Elements.Find(x => x.Guid == s.ObjId);
                    if (e != null)
                    {
                        s.Motion = Frame(p => FAO.PlaceMachineOnPart(p, e.Type, table, wsp, osp, mov.Mode, rot, ori));
                    }
                }
            }

            /// <summary>The matrix (row vectors) of a map of points that turns and moves them.</summary>
            private static Matrix4d Frame(System.Func<FAO.Coord, FAO.Coord> f)
            {
                Vector3d o = ViewPortObject.V(f(new FAO.Coord(0, 0, 0)));
                Vector3d x = ViewPortObject.V(f(new FAO.Coord(1, 0, 0))) - o, y = ViewPortObject.V(f(new FAO.Coord(0, 1, 0))) - o, z = ViewPortObject.V(f(new FAO.Coord(0, 0, 1))) - o;
                return new Matrix4d(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, o.X, o.Y, o.Z, 1);
            }

            /// <summary>The shown move drawn nearest a screen point, within tolerance pixels; null when none is.</summary>
            public MoveObject Pick(Camera cam, Point pt, double tolerance = 5)
            {
                MoveObject best = null;
                foreach (MoveObject m in MoveObjList.Where(x => !x.Hide))
                {
                    double d = m.Distance(cam, pt);
                    if (d < tolerance)
                    {
                        tolerance = d;
                        best = m;
                    }
                }
                return best;
            }

            /// <summary>The points of the shown moves, parts and stock, which recentring fits.</summary>
            public IEnumerable<Vector3d> Points()
            {
                return MoveObjList.Concat<ViewPortObject>(PartObjList).Concat(new[] { MatObj }).Where(o => !o.Hide).SelectMany(o => o.Points());
            }

            /// <summary>Draws everything shown with GL, the see-through objects last.</summary>
            public void Draw(Camera cam)
            {
                IEnumerable<ViewPortObject> solid = PartObjList.Concat(KinList.Where(k => !k.Transparent)).Concat<ViewPortObject>(AxisObjList).Concat(RefObjList).Concat(TextObjList).Concat(ToolObjList);
                foreach (ViewPortObject o in solid.Where(o => !o.Hide))
                {
                    o.Draw(cam);
                }
                foreach (MoveObject m in MoveObjList.Where(x => !x.Hide))
                {
                    m.Draw(m == OverMove && Opts.HighLight ? Opts.OverColor : m.Color, m == OverMove && Opts.HighLight ? 2 : 1, m.IsRapid && Opts.RapidStipple);
                }
                if (selectedMove != null)
                {
                    selectedMove.Draw(Opts.SelectionColor, 3, false);
                }
                if (arrowMove != null && arrowMove.Segments.Count > 0)
                {
                    FAO.Move s = arrowMove.Segments.Last();
                    Vector3d end = ViewPortObject.V(s.P), d = end - ViewPortObject.V(s.P0);
                    if (d.Length > 1e-9)
                    {
                        d = d.Normalized() * 12 / cam.Scale;
                        Vector3d side = Vector3d.Cross(d, cam.ToPart(Vector3d.UnitZ)) * 0.5;
                        GL.LineWidth(2);
                        GL.Color4(Opts.SelectionColor);
                        GL.Begin(PrimitiveType.LineStrip);
                        GL.Vertex3(end - d + side);
                        GL.Vertex3(end);
                        GL.Vertex3(end - d - side);
                        GL.End();
                    }
                }
                foreach (ViewPortObject o in KinList.Where(k => k.Transparent).Concat<ViewPortObject>(new[] { MatObj }).Where(o => !o.Hide))
                {
                    o.Draw(cam);
                }
            }
        }
    }
}
