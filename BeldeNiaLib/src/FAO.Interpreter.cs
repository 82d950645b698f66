using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using static BeldeNiaLib.Parser;

namespace BeldeNiaLib
{
    public static partial class FAO
    {
        /// <summary>
        /// Turns the lexed blocks into moves. The blocks run in program order with the modal state
        /// of a control (Fanuc/ISO meaning), through subprograms, macro variables, loops and jumps.
        /// Machine variables in mp.Vars take the values the program gives them and CL data CUTTER
        /// tools go into mp.ToolDataBase. The material box is mp.DefaultMatMin/Max, or, on the axes
        /// where those are equal, the box of the cutting moves (arcs with their bulge).
        /// </summary>
        public static List<Move> GetMoveList(SubCollection raw, ref Machine.MachineParams mp, ref Material mat)
        {
            Interpreter ip = new Interpreter(raw.Blocks, mp);
            ip.Run(raw);

            double[] lo = { double.MaxValue, double.MaxValue, double.MaxValue };
            double[] hi = { double.MinValue, double.MinValue, double.MinValue };
            foreach (Move m in ip.Moves.Where(x => x.Type != MoveType.Rapid).SelectMany(x => PolygonizeArc(x, 360, false)))
            {
                foreach (double[] p in new[] { Arr(m.P0), Arr(m.P) })
                {
                    for (int k = 0; k < 3; k++)
                    {
                        lo[k] = Math.Min(lo[k], p[k]);
                        hi[k] = Math.Max(hi[k], p[k]);
                    }
                }
            }
            double[] min = Arr(mp.DefaultMatMin), max = Arr(mp.DefaultMatMax);
            for (int k = 0; k < 3; k++)
            {
                if (min[k] == max[k] && lo[k] <= hi[k])
                {
                    min[k] = lo[k];
                    max[k] = hi[k];
                }
            }
            if (mat == null)
            {
                mat = new Material();
            }
            mat.MatDimMin = Crd(min);
            mat.MatDimMax = Crd(max);
            return ip.Moves;
        }

        public partial class Move
        {
            /// <summary>
            /// The start position: the machine's home with its start tool (DefaultTool), shown before
            /// the first move; the first move of a program starts from it.
            /// </summary>
            public static Move GetMove(Machine.MachineParams mp)
            {
                Tool t = mp.ToolDataBase.Find(x => x.ToolName == mp.DefaultTool);
                return new Move
                {
                    P0 = mp.HomePosXYZ.Clone(), P = mp.HomePosXYZ.Clone(), A0 = mp.HomePosABC.Clone(), A = mp.HomePosABC.Clone(),
                    Tool = mp.DefaultTool, ToolNb = t != null ? t.ToolNb : -1, Mode = mp.Mode, F = mp.DefaultRapidFeed, Plane = mp.WorkPlane
                };
            }
        }

        private static double[] Arr(Coord c)
        {
            return new[] { c.X, c.Y, c.Z };
        }

        private static Coord Crd(double[] a)
        {
            return new Coord(a[0], a[1], a[2]);
        }

        private static double Dist(double[] a, double[] b)
        {
            return Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]) + (a[2] - b[2]) * (a[2] - b[2]));
        }

        /// <summary>The two axes of a plane in the order that makes a CCW arc a positive turn, then its normal.</summary>
        private static int[] Axes(WorkingPlane pl)
        {
            return pl == WorkingPlane.XY ? new[] { 0, 1, 2 } : pl == WorkingPlane.XZ ? new[] { 2, 0, 1 } : new[] { 1, 2, 0 };
        }

        /// <summary>
        /// The state of the control while it runs a program. Positions are arrays X, Y, Z: cur in
        /// program coordinates, pos in machine coordinates (what moves show), rot the rotaries in
        /// internal units (after ABCConversionFactor).
        /// </summary>
        private partial class Interpreter
        {
            /// <summary>
            /// A run stops after this many blocks plus 100 per block of the program, so an endless
            /// loop ends with its moves so far kept.
            /// </summary>
            private const long MaxSteps = 100000;

            private readonly List<Block> blocks;
            private readonly Machine.MachineParams mp;
            private readonly MathParser math;
            public readonly List<Move> Moves = new List<Move>();
            private List<Move> sink;
            private int line;

            private double[] cur, pos, rot;
            private MoveType motion = MoveType.Linear;
            private bool aptArc, xyzRel, rotRel, ijkAbs;
            private double[] aptC = new double[3], aptV = { 0, 0, 1 };
            private WorkingPlane plane;
            private MaterialSide side = MaterialSide.None;
            private double feed, speed;
            private string tool;
            private int toolNb;
            private Tool cutter;
            private bool cutterUsed;

            // Work offset (G54..), local offset (G52), G92 shift, home and the G28 intermediate point.
            private double[] table = new double[3], local = new double[3], g92 = new double[3], home, mid;
            // Scaling (G51) and rotation (G68).
            private double[] scale = { 1, 1, 1 }, scaleC = new double[3], rotC = new double[3];
            private double rotAngle;
            private WorkingPlane rotPlane;

            private readonly Dictionary<int, double> vars = new Dictionary<int, double>();
            private readonly Dictionary<string, int> subs = new Dictionary<string, int>();
            private readonly List<Frame> frames = new List<Frame>();
            private readonly Dictionary<Block, HashSet<CommandLink>> links = new Dictionary<Block, HashSet<CommandLink>>();
            private string main = "MAIN";
            private bool named;

            /// <summary>A running subprogram: where it returns, where it starts, its name, runs left and the caller's locals (G65).</summary>
            private class Frame
            {
                public int Return, Start, Reps;
                public string Name;
                public Dictionary<int, double> Saved;
            }

            public Interpreter(List<Block> blocks, Machine.MachineParams mp)
            {
                this.blocks = blocks;
                this.mp = mp;
                sink = Moves;
                math = new MathParser(mp.ABCConversionFactor.X);
                Move start = Move.GetMove(mp);
                pos = Arr(start.P);
                cur = Arr(start.P);
                rot = Arr(start.A);
                home = Arr(start.P);
                tool = start.Tool;
                toolNb = start.ToolNb;
                xyzRel = mp.XYZRelative;
                rotRel = mp.ABCRelative;
                ijkAbs = mp.IJKType == ArcType.Absolute;
                plane = mp.WorkPlane;
                for (int j = 0; j < blocks.Count; j++)
                {
                    links[blocks[j]] = new HashSet<CommandLink>(blocks[j].Commands.Select(c => c.Link));
                    if (Has(blocks[j], CommandLink.SubStart) && !subs.ContainsKey(Value(blocks[j], CommandLink.SubName)))
                    {
                        subs.Add(Value(blocks[j], CommandLink.SubName), j);
                    }
                }
            }

            public void Run(SubCollection raw)
            {
                int i = 0, last = -1;
                for (long steps = 0; i < blocks.Count && steps < MaxSteps + 100L * blocks.Count; steps++)
                {
                    int pct = (int)(100L * i / blocks.Count);
                    if (pct != last)
                    {
                        raw.OnReportProgressComputing(pct);
                        last = pct;
                    }
                    i = Exec(i);
                }
                raw.OnReportProgressComputing(100);
            }

            private bool Has(Block b, CommandLink l)
            {
                return links[b].Contains(l);
            }

            private static string Value(Block b, CommandLink l)
            {
                return b.Commands.Where(c => c.Link == l).Select(c => c.Value.Trim()).LastOrDefault() ?? "";
            }

            private static double? Get(Dictionary<CommandLink, double> num, CommandLink l, int k = 0)
            {
                double v;
                return num.TryGetValue(l + k, out v) ? v : (double?)null;
            }

            /// <summary>A number as written, else a macro expression.</summary>
            private double Num(string v)
            {
                double d;
                return double.TryParse(v.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : Expr(v);
            }

            /// <summary>
            /// Evaluates a macro expression: each #n becomes its value (a vacant variable is 0), then
            /// MathParser solves it. An expression that cannot be read gives 0.
            /// </summary>
            private double Expr(string e)
            {
                string s = Regex.Replace(e, @"#\s*([0-9]+)", m =>
                {
                    double v;
                    vars.TryGetValue(int.Parse(m.Groups[1].Value), out v);
                    string t = v.ToString("0.###############", CultureInfo.InvariantCulture);
                    return v < 0 ? "[" + t + "]" : t;
                });
                try
                {
                    return math.Solve(s);
                }
                catch (Exception)
                {
                    return 0;
                }
            }

            private bool Cond(string c)
            {
                return c == "" || Math.Abs(Expr(c)) > 1e-9;
            }

            private string SubName
            {
                get { return frames.Count > 0 ? frames.Last().Name : main; }
            }

            /// <summary>Runs block i and gives the index of the next block to run.</summary>
            private int Exec(int i)
            {
                Block b = blocks[i];
                line = b.Line;
                string cond = Value(b, CommandLink.ControlCondition);
                if (Has(b, CommandLink.ControlIf) && !Cond(cond))
                {
                    return i + 1;
                }
                if (Has(b, CommandLink.ControlWhile))
                {
                    int end = Pair(i, 1);
                    return Cond(cond) ? i + 1 : end < 0 ? blocks.Count : end + 1;
                }
                if (Has(b, CommandLink.ControlEndWhile))
                {
                    int start = Pair(i, -1);
                    return start < 0 ? i + 1 : start;
                }

                Dictionary<CommandLink, string> val = new Dictionary<CommandLink, string>();
                Dictionary<CommandLink, double> num = new Dictionary<CommandLink, double>();
                List<KeyValuePair<string, string>> sets = new List<KeyValuePair<string, string>>();
                string name = "";
                double scaled = 1;
                MoveType? blockMotion = null;
                bool blockApt = false;
                foreach ((CommandLink link, string v) in b.Commands)
                {
                    switch (link)
                    {
                        case CommandLink.Rapid:
                        case CommandLink.Linear:
                        case CommandLink.CircularCW:
                        case CommandLink.CircularCCW:
                            motion = link == CommandLink.Rapid ? MoveType.Rapid : link == CommandLink.Linear ? MoveType.Linear
                                : link == CommandLink.CircularCW ? MoveType.CircularCW : MoveType.CircularCCW;
                            aptArc = false;
                            drill = false;
                            break;
                        case CommandLink.RapidOrLinear:
                            blockMotion = motion;
                            blockApt = aptArc;
                            break;
                        case CommandLink.CircularAPT:
                            aptArc = true;
                            break;
                        case CommandLink.NextIsScaled:
                            scaled = Num(v);
                            break;
                        case CommandLink.SetXYZAbsolute:
                        case CommandLink.SetXYZRelative:
                            xyzRel = link == CommandLink.SetXYZRelative;
                            break;
                        case CommandLink.SetRotAbsolute:
                        case CommandLink.SetRotRelative:
                            rotRel = link == CommandLink.SetRotRelative;
                            break;
                        case CommandLink.SetIJKAbsolute:
                        case CommandLink.SetIJKRelative:
                            ijkAbs = link == CommandLink.SetIJKAbsolute;
                            break;
                        case CommandLink.SetWorkingPlaneXY:
                        case CommandLink.SetWorkingPlaneXZ:
                        case CommandLink.SetWorkingPlaneYZ:
                            plane = (WorkingPlane)(link - CommandLink.SetWorkingPlaneXY);
                            break;
                        case CommandLink.MatSideNone:
                        case CommandLink.MatSideLeft:
                        case CommandLink.MatSideRight:
                            side = (MaterialSide)(link - CommandLink.MatSideNone);
                            break;
                        case CommandLink.ResetReference:
                            Shift(g92, new double[3]);
                            break;
                        case CommandLink.ResetScale:
                            scale = new double[] { 1, 1, 1 };
                            break;
                        case CommandLink.ResetRotate:
                            rotAngle = 0;
                            break;
                        case CommandLink.DrillCycle:
                            if (!drill)
                            {
                                drill = true;
                                initLevel = cur[2];
                            }
                            break;
                        case CommandLink.DrillCycleReset:
                            drill = false;
                            break;
                        case CommandLink.DrillCycleRetractionIni:
                        case CommandLink.DrillCycleRetractionR:
                            retInit = link == CommandLink.DrillCycleRetractionIni;
                            break;
                        case CommandLink.SetVar:
                            name = "";
                            break;
                        case CommandLink.SetVarName:
                            name = v.Trim();
                            break;
                        case CommandLink.SetVarValue:
                        case CommandLink.SetVarExpression:
                            // Numbered variables take a number, evaluated now in the caller's context
                            // (G65 arguments); machine variables take the text of a SetVarValue.
                            if (v.Trim() != "")
                            {
                                sets.Add(new KeyValuePair<string, string>(name, name.StartsWith("#") || link == CommandLink.SetVarExpression
                                    ? Num(v).ToString("R", CultureInfo.InvariantCulture) : v));
                            }
                            break;
                        default:
                            // Values of every other link; the block decides below which of them applies.
                            if (v.Trim() != "" && link != CommandLink.ControlCondition)
                            {
                                val[link] = v.Trim();
                                num[link] = Num(v) * scaled;
                                scaled = 1;
                            }
                            if (link == CommandLink.SetFeedRate && num.ContainsKey(link))
                            {
                                feed = num[link] * mp.FConversionFactor;
                            }
                            else if (link == CommandLink.SetSpindleSpeed && num.ContainsKey(link))
                            {
                                speed = num[link] * mp.SConversionFactor;
                            }
                            else if (link == CommandLink.ToolCallByNumber && num.ContainsKey(link))
                            {
                                ToolCall((int)num[link]);
                            }
                            else if (link == CommandLink.WorkOffsetFromTable && num.ContainsKey(link))
                            {
                                int t = (int)num[link] - 1;
                                Shift(table, t >= 0 && t < mp.OffSetTables.Count ? Arr(mp.OffSetTables[t].XYZOffset) : new double[3]);
                            }
                            break;
                    }
                }

                bool call = Has(b, CommandLink.SubCall);
                if (!call)
                {
                    sets.ForEach(Assign);
                }
                if (Has(b, CommandLink.SetTool))
                {
                    Cutter(num);
                }
                if (Has(b, CommandLink.CircularAPT))
                {
                    for (int k = 0; k < 3; k++)
                    {
                        aptC[k] = Get(num, CommandLink.ArcCenterX, k) * Arr(mp.XYZConversionFactor)[k] ?? aptC[k];
                        aptV[k] = Get(num, CommandLink.ArcVecX, k) ?? 0;
                    }
                }

                double?[] w = new double?[3];
                bool[] given = new bool[3];
                for (int k = 0; k < 3; k++)
                {
                    w[k] = Get(num, CommandLink.AxisX, k) * Arr(mp.XYZConversionFactor)[k];
                    given[k] = w[k] != null || num.ContainsKey(CommandLink.AxisXRel + k);
                }
                bool axes = given.Contains(true);
                bool rots = Enumerable.Range(0, 3).Any(k => num.ContainsKey(CommandLink.Rot1 + k));
                bool ijk = Enumerable.Range(0, 3).Any(k => num.ContainsKey(CommandLink.ArcCenterX + k));
                double[] t0 = Target(num);

                if (Has(b, CommandLink.SetReference))
                {
                    for (int k = 0; k < 3; k++)
                    {
                        if (w[k] != null)
                        {
                            g92[k] = pos[k] - w[k].Value - table[k] - local[k];
                            cur[k] = w[k].Value;
                        }
                    }
                }
                else if (Has(b, CommandLink.WorkOffset))
                {
                    double[] o = (double[])local.Clone();
                    for (int k = 0; k < 3; k++)
                    {
                        o[k] = w[k] ?? o[k];
                    }
                    Shift(local, o);
                }
                else if (Has(b, CommandLink.Scale))
                {
                    for (int k = 0; k < 3; k++)
                    {
                        scaleC[k] = w[k] ?? cur[k];
                        scale[k] = Get(num, CommandLink.ScaleX, k) ?? Get(num, CommandLink.ScaleUniform) ?? 1;
                    }
                }
                else if (Has(b, CommandLink.Rotate))
                {
                    rotPlane = plane;
                    for (int k = 0; k < 3; k++)
                    {
                        rotC[k] = w[k] ?? cur[k];
                    }
                    rotAngle = (Get(num, CommandLink.RotateAngle) ?? 0) * Math.PI / 180;
                }
                else if (Has(b, CommandLink.SetHome))
                {
                    home = (double[])pos.Clone();
                }
                else if (Has(b, CommandLink.Home) || Has(b, CommandLink.HomeByPoint) || Has(b, CommandLink.MachPos))
                {
                    Positioning(b, w, given, t0);
                }
                else if (Has(b, CommandLink.LatheCycleRoughing) || Has(b, CommandLink.LatheCycleFacing) || Has(b, CommandLink.LatheCycleFinishing))
                {
                    return LatheCycle(i, b, val, num);
                }
                else if (Has(b, CommandLink.LatheCycleDrill))
                {
                    if (axes)
                    {
                        double[] s = (double[])cur.Clone();
                        Line(MoveType.Linear, t0, rot);
                        Line(MoveType.Rapid, s, rot);
                    }
                }
                else if (drill && axes && !call)
                {
                    Holes(num);
                }
                else if ((axes || rots || ijk && motion != MoveType.Rapid && motion != MoveType.Linear) && !call)
                {
                    Motion(t0, num, blockMotion ?? motion, blockMotion != null ? blockApt : aptArc);
                }

                if (call)
                {
                    return Call(i, val, num, sets);
                }
                if (Has(b, CommandLink.SubEnd))
                {
                    return End();
                }
                if (Has(b, CommandLink.SubStart))
                {
                    // The first O number before any move names the main program; an O block met on
                    // the way is the start of another program, so the running one ends there.
                    if (!named && frames.Count == 0 && Moves.Count == 0)
                    {
                        main = Value(b, CommandLink.SubName);
                        named = true;
                        return i + 1;
                    }
                    return End();
                }
                if (val.ContainsKey(CommandLink.Goto))
                {
                    int to = Label(val[CommandLink.Goto], frames.Count > 0 ? frames.Last().Start : 0);
                    return to < 0 ? i + 1 : to;
                }
                return i + 1;
            }

            /// <summary>The end point of a move in program coordinates, from the axis words of the block.</summary>
            private double[] Target(Dictionary<CommandLink, double> num)
            {
                double[] t = (double[])cur.Clone(), f = Arr(mp.XYZConversionFactor);
                for (int k = 0; k < 3; k++)
                {
                    double? v = Get(num, CommandLink.AxisX, k), r = Get(num, CommandLink.AxisXRel, k);
                    t[k] = (v == null ? t[k] : (xyzRel ? t[k] : 0) + v.Value * f[k]) + (r ?? 0) * f[k];
                }
                return t;
            }

            /// <summary>Program coordinates to machine coordinates: scaling, rotation, then the offsets.</summary>
            private double[] ToMach(double[] p)
            {
                double[] q = new double[3];
                for (int k = 0; k < 3; k++)
                {
                    q[k] = scaleC[k] + (p[k] - scaleC[k]) * scale[k];
                }
                if (rotAngle != 0)
                {
                    int[] ax = Axes(rotPlane);
                    double da = q[ax[0]] - rotC[ax[0]], db = q[ax[1]] - rotC[ax[1]];
                    q[ax[0]] = rotC[ax[0]] + da * Math.Cos(rotAngle) - db * Math.Sin(rotAngle);
                    q[ax[1]] = rotC[ax[1]] + da * Math.Sin(rotAngle) + db * Math.Cos(rotAngle);
                }
                for (int k = 0; k < 3; k++)
                {
                    q[k] += table[k] + local[k] + g92[k];
                }
                return q;
            }

            /// <summary>Sets one of the offsets; the machine stays where it is, so the program position moves the other way.</summary>
            private void Shift(double[] offset, double[] to)
            {
                for (int k = 0; k < 3; k++)
                {
                    cur[k] -= to[k] - offset[k];
                    offset[k] = to[k];
                }
            }

            /// <summary>Adds a move from the current machine position to P (machine coordinates); a line that goes nowhere is left out.</summary>
            private void Emit(MoveType type, double[] p, double[] a, double[] c, double r, double len, WorkingPlane pl)
            {
                if (type <= MoveType.Linear && Dist(p, pos) == 0 && Dist(a, rot) == 0)
                {
                    return;
                }
                sink.Add(new Move
                {
                    Type = type, P0 = Crd(pos), P = Crd(p), A0 = Crd(rot), A = Crd(a), C = c != null ? Crd(c) : new Coord(), R = r, Length = len,
                    F = type == MoveType.Rapid ? mp.DefaultRapidFeed : feed, S = speed, Tool = tool, ToolNb = toolNb, Sub = SubName, Line = line,
                    Mode = mp.Mode, MatSide = side, Plane = pl
                });
                pos = (double[])p.Clone();
                rot = (double[])a.Clone();
                cutterUsed = true;
            }

            /// <summary>A straight move to t (program coordinates).</summary>
            private void Line(MoveType type, double[] t, double[] a)
            {
                double[] p = ToMach(t);
                Emit(type, p, a, null, 0, Dist(p, pos), plane);
                cur = (double[])t.Clone();
            }

            private void Motion(double[] t, Dictionary<CommandLink, double> num, MoveType type, bool apt)
            {
                double[] a = (double[])rot.Clone(), f = Arr(mp.ABCConversionFactor);
                for (int k = 0; k < 3; k++)
                {
                    double? v = Get(num, CommandLink.Rot1, k);
                    a[k] = v == null ? a[k] : (rotRel ? a[k] : 0) + v.Value * f[k];
                }
                if (apt)
                {
                    // CL data: the centre and axis vector of the CIRCLE before; the axis gives the plane
                    // and the turn is CCW about it.
                    int n = Math.Abs(aptV[2]) >= Math.Abs(aptV[1]) && Math.Abs(aptV[2]) >= Math.Abs(aptV[0]) ? 2 : Math.Abs(aptV[1]) >= Math.Abs(aptV[0]) ? 1 : 0;
                    Arc(t, a, aptV[n] > 0, aptC, n == 2 ? WorkingPlane.XY : n == 1 ? WorkingPlane.XZ : WorkingPlane.YZ);
                    return;
                }
                if (type == MoveType.Rapid || type == MoveType.Linear)
                {
                    Line(type, t, a);
                    return;
                }
                bool ccw = type == MoveType.CircularCCW;
                int[] ax = Axes(plane);
                double[] c = (double[])cur.Clone();
                double? radius = Get(num, CommandLink.ArcRadius) * mp.RConversionFactor;
                if (radius != null && !Enumerable.Range(0, 3).Any(k => num.ContainsKey(CommandLink.ArcCenterX + k)))
                {
                    // R > 0 the short arc, R < 0 the long one: the centre is left of the chord for a
                    // short CCW arc.
                    double da = t[ax[0]] - cur[ax[0]], db = t[ax[1]] - cur[ax[1]], d = Math.Sqrt(da * da + db * db);
                    if (d == 0)
                    {
                        return;
                    }
                    double h = Math.Sqrt(Math.Max(0, radius.Value * radius.Value - d * d / 4)) * (ccw ? 1 : -1) * (radius > 0 ? 1 : -1);
                    c[ax[0]] += da / 2 - h * db / d;
                    c[ax[1]] += db / 2 + h * da / d;
                }
                else
                {
                    double[] f2 = Arr(mp.IJKConversionFactor);
                    foreach (int k in ax.Take(2))
                    {
                        double? v = Get(num, CommandLink.ArcCenterX, k) * f2[k];
                        c[k] = ijkAbs ? v ?? cur[k] : cur[k] + (v ?? 0);
                    }
                }
                Arc(t, a, ccw, c, plane);
            }

            /// <summary>
            /// An arc to t about the centre c (program coordinates) in plane pl; a change along the
            /// plane's normal makes it a helix, the same start and end a full circle. C keeps the
            /// start's height along the normal.
            /// </summary>
            private void Arc(double[] t, double[] a, bool ccw, double[] c, WorkingPlane pl)
            {
                int[] ax = Axes(pl);
                double[] p = ToMach(t), cm = ToMach(c);
                double r = Math.Sqrt(Math.Pow(pos[ax[0]] - cm[ax[0]], 2) + Math.Pow(pos[ax[1]] - cm[ax[1]], 2));
                double sa = Math.Atan2(pos[ax[1]] - cm[ax[1]], pos[ax[0]] - cm[ax[0]]), ea = Math.Atan2(p[ax[1]] - cm[ax[1]], p[ax[0]] - cm[ax[0]]);
                double sweep = ccw ? ea - sa : sa - ea;
                if (sweep < 1e-9)
                {
                    sweep += 2 * Math.PI;
                }
                cm[ax[2]] = pos[ax[2]];
                Emit(ccw ? MoveType.CircularCCW : MoveType.CircularCW, p, a, cm, r, Math.Sqrt(Math.Pow(r * sweep, 2) + Math.Pow(p[ax[2]] - pos[ax[2]], 2)), pl);
                cur = (double[])t.Clone();
            }

            /// <summary>G28 (through the block's point to home), G29 (from there through that point to the block's point), G53 (machine coordinates), all rapid.</summary>
            private void Positioning(Block b, double?[] w, bool[] given, double[] t)
            {
                if (Has(b, CommandLink.HomeByPoint))
                {
                    if (mid != null)
                    {
                        Emit(MoveType.Rapid, mid, rot, null, 0, Dist(mid, pos), plane);
                    }
                    Line(MoveType.Rapid, t, rot);
                    return;
                }
                if (Has(b, CommandLink.Home))
                {
                    mid = ToMach(t);
                    Emit(MoveType.Rapid, mid, rot, null, 0, Dist(mid, pos), plane);
                }
                double[] q = (double[])pos.Clone();
                for (int k = 0; k < 3; k++)
                {
                    // G28 homes the axes it names, or all of them when it names none.
                    q[k] = Has(b, CommandLink.MachPos) ? w[k] ?? q[k] : given[k] || !given.Contains(true) ? home[k] : q[k];
                }
                Emit(MoveType.Rapid, q, rot, null, 0, Dist(q, pos), plane);
                for (int k = 0; k < 3; k++)
                {
                    cur[k] = pos[k] - table[k] - local[k] - g92[k];
                }
            }

            /// <summary>
            /// Assigns a variable: #n in the macro variables, any other name in the machine's Vars
            /// (added when missing).
            /// </summary>
            private void Assign(KeyValuePair<string, string> s)
            {
                int n;
                if (s.Key.StartsWith("#") && int.TryParse(s.Key.Substring(1), out n))
                {
                    vars[n] = double.Parse(s.Value, CultureInfo.InvariantCulture);
                    return;
                }
                Var v = mp.Vars.Find(x => x.Name == s.Key);
                if (v == null)
                {
                    mp.Vars.Add(v = new Var(s.Key, ""));
                }
                v.Value = s.Value;
            }

            private void ToolCall(int n)
            {
                if (cutter != null && !cutterUsed)
                {
                    // LOAD/TOOL after CUTTER: the cutter is that tool.
                    mp.ToolDataBase.RemoveAll(x => x.Temp && x.ToolNb == n && x != cutter);
                    cutter.ToolNb = n;
                    cutter.ToolName = "T" + n;
                }
                Tool t = mp.ToolDataBase.Find(x => x.ToolNb == n);
                toolNb = n;
                tool = t != null ? t.ToolName : "T" + n;
            }

            /// <summary>
            /// CL data CUTTER: a tool of those sizes for the current tool number, named as
            /// Job.UpdateToolList names unknown numbers, put first in the tool database.
            /// </summary>
            private void Cutter(Dictionary<CommandLink, double> num)
            {
                double d = Get(num, CommandLink.SetToolDiameter) ?? 0, r = Get(num, CommandLink.SetToolZCorner) ?? 0;
                double angle = Get(num, CommandLink.SetToolAngle) ?? 0, len = Get(num, CommandLink.SetToolCutLength) ?? 0;
                Tool t = r > 0 && 2 * r >= d ? new BallMill() : r > 0 ? new BullMill { R = r } : angle > 0 ? new TaperMill { Alpha = angle } : (Tool)new FlatMill();
                t.D = d;
                t.L = len > 0 ? len : t.L;
                t.L0 = 0;
                t.CheckGeo();
                t.ToolNb = toolNb;
                t.ToolName = "T" + toolNb;
                t.Temp = true;
                mp.ToolDataBase.RemoveAll(x => x.Temp && x.ToolNb == toolNb);
                mp.ToolDataBase.Insert(0, t);
                tool = t.ToolName;
                cutter = t;
                cutterUsed = false;
            }

            /// <summary>M98 P.. L.. or G65 P.. with arguments: the arguments become the new locals #1..#33 of the call.</summary>
            private int Call(int i, Dictionary<CommandLink, string> val, Dictionary<CommandLink, double> num, List<KeyValuePair<string, string>> sets)
            {
                int start;
                string name;
                int reps = (int)(Get(num, CommandLink.SubRepetitions) ?? 1);
                if (!val.TryGetValue(CommandLink.SubName, out name) || !subs.TryGetValue(name, out start) || reps < 1)
                {
                    return i + 1;
                }
                Frame f = new Frame { Return = i + 1, Start = start + 1, Reps = reps, Name = name };
                if (sets.Count > 0)
                {
                    f.Saved = vars.Where(x => x.Key <= 33).ToDictionary(x => x.Key, x => x.Value);
                    f.Saved.Keys.ToList().ForEach(k => vars.Remove(k));
                    sets.ForEach(Assign);
                }
                frames.Add(f);
                return f.Start;
            }

            /// <summary>End of the running program: a sub runs again or returns; the main program stops.</summary>
            private int End()
            {
                if (frames.Count == 0)
                {
                    return blocks.Count;
                }
                Frame f = frames.Last();
                if (--f.Reps > 0)
                {
                    return f.Start;
                }
                frames.Remove(f);
                if (f.Saved != null)
                {
                    vars.Keys.Where(k => k <= 33).ToList().ForEach(k => vars.Remove(k));
                    foreach (KeyValuePair<int, double> s in f.Saved)
                    {
                        vars[s.Key] = s.Value;
                    }
                }
                return f.Return;
            }

            /// <summary>The block numbered n, searched from the block from on (then from the top).</summary>
            private int Label(string n, int from)
            {
                for (int k = 0; k < blocks.Count; k++)
                {
                    int j = (from + k) % blocks.Count;
                    if (Has(blocks[j], CommandLink.BlockNumber) && Value(blocks[j], CommandLink.BlockNumber) == n)
                    {
                        return j;
                    }
                }
                return -1;
            }

            /// <summary>The END of the WHILE at i (dir 1) or the WHILE of the END at i (dir -1), by nesting; -1 if none.</summary>
            private int Pair(int i, int dir)
            {
                int depth = 0;
                for (int j = i; j >= 0 && j < blocks.Count; j += dir)
                {
                    depth += Has(blocks[j], CommandLink.ControlWhile) ? dir : Has(blocks[j], CommandLink.ControlEndWhile) ? -dir : 0;
                    if (depth == 0)
                    {
                        return j;
                    }
                }
                return -1;
            }
        }
    }
}
