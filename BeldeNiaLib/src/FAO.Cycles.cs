using System;
using System.Collections.Generic;
using System.Linq;
using static BeldeNiaLib.Parser;

namespace BeldeNiaLib
{
    public static partial class FAO
    {
        /// <summary>Drilling cycles (G81..G89, G98/G99, G80) and lathe cycles (G70, G71, G72, G74..G78).</summary>
        private partial class Interpreter
        {
            // Drilling: active, back to the initial level (G98) or to R (G99), and the levels in
            // program Z.
            private bool drill, retInit = true;
            private double initLevel, rLevel, depth;
            // Lathe roughing: depth of cut and retraction of the first G71/G72 block.
            private double latheDepth, latheRetract = 1;

            /// <summary>
            /// One hole per repetition at the block's position: rapid over it, rapid down to R, feed
            /// to Z, rapid back to the initial level or to R. With G91, R counts from the initial
            /// level, Z from R, and each repetition moves by the block's increments again.
            /// </summary>
            private void Holes(Dictionary<CommandLink, double> num)
            {
                double f = mp.XYZConversionFactor.Z;
                double? r = Get(num, CommandLink.DrillCycleRetractionValue) * f, z = Get(num, CommandLink.DrillCycleDepth) * f;
                rLevel = r == null ? rLevel : (xyzRel ? initLevel : 0) + r.Value;
                depth = z == null ? depth : (xyzRel ? rLevel : 0) + z.Value;
                num.Remove(CommandLink.AxisZ);
                num.Remove(CommandLink.AxisZRel);
                for (int n = (int)(Get(num, CommandLink.DrillCycleRepetitions) ?? 1); n > 0; n--)
                {
                    double[] t = Target(num);
                    Line(MoveType.Rapid, t, rot);
                    t[2] = rLevel;
                    Line(MoveType.Rapid, t, rot);
                    t[2] = depth;
                    Line(MoveType.Linear, t, rot);
                    t[2] = retInit ? initLevel : rLevel;
                    Line(MoveType.Rapid, t, rot);
                }
            }

            /// <summary>
            /// G70, G71, G72 with P/Q naming the first and last block of the profile. The first
            /// G71/G72 block (no P/Q) gives the depth of cut and the retraction. G71 roughs in passes
            /// along Z stepping in X, G72 along X stepping in Z, down to the profile plus the
            /// finishing allowance, then follows that profile and goes back to the start; the run
            /// then goes on after the profile. G70 runs the profile and goes back to the start.
            /// </summary>
            private int LatheCycle(int i, Block b, Dictionary<CommandLink, string> val, Dictionary<CommandLink, double> num)
            {
                bool facing = Has(b, CommandLink.LatheCycleFacing);
                string p, q;
                if (!val.TryGetValue(CommandLink.LatheCycleStartBlock, out p) || !val.TryGetValue(CommandLink.LatheCycleEndBlock, out q))
                {
                    // W gives the depth of a G72 when no depth link does.
                    latheDepth = Get(num, CommandLink.LatheCycleDepth) ?? (facing ? Get(num, CommandLink.LatheCycleFinishingOffsetZ) : null) ?? latheDepth;
                    latheRetract = Get(num, CommandLink.LatheCycleRetraction) ?? latheRetract;
                    return i + 1;
                }
                int from = Label(p, i), to = Label(q, from);
                if (from < 0 || to < from)
                {
                    return i + 1;
                }
                double[] start = (double[])cur.Clone(), s = (double[])pos.Clone();
                if (Has(b, CommandLink.LatheCycleFinishing))
                {
                    for (int j = from; j <= to; j++)
                    {
                        Exec(j);
                    }
                    line = b.Line;
                    Line(MoveType.Rapid, start, rot);
                    return i + 1;
                }

                // The profile, run without output from the start point.
                MoveType m0 = motion;
                double f0 = feed;
                sink = new List<Move>();
                for (int j = from; j <= to; j++)
                {
                    Exec(j);
                }
                List<Move> profile = sink;
                sink = Moves;
                line = b.Line;
                motion = m0;
                feed = f0;
                pos = (double[])s.Clone();
                cur = (double[])start.Clone();
                if (profile.Count == 0)
                {
                    return to + 1;
                }

                double[] off = Enumerable.Range(0, 3).Select(k => Get(num, CommandLink.LatheCycleFinishingOffsetX, k) ?? 0).ToArray();
                List<double[]> pts = profile.Select(m => Arr(m.P).Select((v, k) => v + off[k]).ToArray()).ToList();
                int radial = plane == WorkingPlane.YZ ? 1 : 0, st = facing ? 2 : radial, ct = facing ? radial : 2;
                double dir = Math.Sign(pts[0][st] - s[st]);
                double deep = dir > 0 ? pts.Max(x => x[st]) : pts.Min(x => x[st]);
                double[] c = (double[])s.Clone();
                for (int n = 1; dir != 0 && latheDepth > 0 && n < 10000; n++)
                {
                    double level = s[st] + dir * latheDepth * n;
                    bool last = (level - deep) * dir >= 0;
                    c[st] = last ? deep : level;
                    Put(MoveType.Rapid, c);
                    c[ct] = CutEnd(pts, st, ct, c[st], dir);
                    Put(MoveType.Linear, c);
                    c[st] -= dir * latheRetract;
                    Put(MoveType.Rapid, c);
                    c[ct] = s[ct];
                    Put(MoveType.Rapid, c);
                    if (last)
                    {
                        break;
                    }
                }
                foreach (Move m in profile)
                {
                    Move e = m.Clone();
                    e.MoveGuid = Guid.NewGuid().ToString();
                    e.P0 = Crd(pos);
                    e.P = Crd(Arr(m.P).Select((v, k) => v + off[k]).ToArray());
                    if (e.Type <= MoveType.Linear)
                    {
                        e.Length = Dist(pos, Arr(e.P));
                    }
                    else
                    {
                        e.C = Crd(Arr(m.C).Select((v, k) => v + off[k]).ToArray());
                    }
                    e.Line = line;
                    sink.Add(e);
                    pos = Arr(e.P);
                }
                c = (double[])pos.Clone();
                c[st] = s[st];
                Put(MoveType.Rapid, c);
                Put(MoveType.Rapid, s);
                return to > i ? to + 1 : i + 1;
            }

            /// <summary>A straight move to machine coordinates.</summary>
            private void Put(MoveType type, double[] p)
            {
                Emit(type, (double[])p.Clone(), rot, null, 0, Dist(p, pos), plane);
            }

            /// <summary>
            /// Where a pass at this level along the cut axis meets the profile: the profile is
            /// followed from its first point until it rises above the level.
            /// </summary>
            private static double CutEnd(List<double[]> pts, int st, int ct, double level, double dir)
            {
                for (int k = 0; k + 1 < pts.Count; k++)
                {
                    double f0 = (pts[k][st] - level) * dir, f1 = (pts[k + 1][st] - level) * dir;
                    if (f1 < -1e-9)
                    {
                        return f0 <= 0 ? pts[k][ct] : pts[k][ct] + f0 / (f0 - f1) * (pts[k + 1][ct] - pts[k][ct]);
                    }
                }
                return pts.Last()[ct];
            }
        }
    }
}
