using System;
using System.Collections.Generic;

namespace BeldeNiaLib
{
    public static partial class FAO
    {
        public partial class Move
        {
            /// <summary>Offsets GetToolComp added to P0 and P, taken off again by its next call.</summary>
            public Coord CompP0 = new Coord();
            public Coord CompP = new Coord();
        }

        /// <summary>
        /// Duration of each move in minutes: its Length over its feed F in mm/min, rapids (and moves
        /// with no feed) at rapidFeed, the machine's DefaultRapidFeed. c0 and c1 then give the
        /// move's start and end as fractions of the whole program's time, from 0 to 1.
        /// </summary>
        public static void GetProgressEstimation(ref List<Move> moves, double rapidFeed = 10000)
        {
            double total = 0;
            foreach (Move m in moves)
            {
                m.Time = m.Length / (m.Type == MoveType.Rapid || m.F <= 0 ? rapidFeed : m.F);
                m.c0 = total;
                total += m.Time;
                m.c1 = total;
            }
            foreach (Move m in moves)
            {
                m.c0 = total > 0 ? m.c0 / total : 0;
                m.c1 = total > 0 ? m.c1 / total : 0;
            }
        }

        /// <summary>
        /// Tool radius compensation (G41 Left, G42 Right): in its working plane, each move with a
        /// MatSide is offset by the radius of its tool (found by name in tools) to that side of its
        /// direction of travel. Where two compensated moves meet, both go through the crossing of
        /// their offset tangents. The first compensated move starts from the programmed point and
        /// the move after the last one starts from the offset point (the approach and departure of
        /// a control); moves with no motion in the plane carry the offset on. The offsets are kept
        /// in CompP0/CompP, so calling again (with other tools) replaces them.
        /// </summary>
        public static void GetToolComp(ref List<Move> moves, List<Tool> tools)
        {
            foreach (Move m in moves)
            {
                m.P0 = Sub(m.P0, m.CompP0);
                m.P = Sub(m.P, m.CompP);
            }
            Coord prev = new Coord();
            for (int i = 0; i < moves.Count; i++)
            {
                Move m = moves[i];
                Coord end = new Coord();
                if (m.MatSide != MaterialSide.None)
                {
                    Tool tool = tools.Find(t => t.ToolName == m.Tool);
                    double r = tool == null ? 0 : tool.D / 2;
                    Coord u1 = SideNormal(m, true);
                    int j = i + 1;
                    while (j < moves.Count && moves[j].MatSide != MaterialSide.None && SideNormal(moves[j], false) == null)
                        j++;
                    Coord u2 = j < moves.Count && moves[j].MatSide != MaterialSide.None ? SideNormal(moves[j], false) : u1;
                    if (u1 == null)
                        end = prev;
                    else
                    {
                        if (1 + Dot(u1, u2) < 1e-6)
                            u2 = u1;
                        end = FromPlane(Scale(Add(u1, u2), r / (1 + Dot(u1, u2))), m.Plane);
                    }
                }
                m.CompP0 = prev;
                m.CompP = end;
                m.P0 = Add(m.P0, prev);
                m.P = Add(m.P, end);
                if (m.Type == MoveType.CircularCW || m.Type == MoveType.CircularCCW)
                    m.R = (m.R < 0 ? -1 : 1) * Length2(ToPlane(Sub(m.P, m.C), m.Plane));
                prev = end;
            }
        }

        /// <summary>
        /// Unit normal, in plane coordinates, to the side MatSide names of the move's direction at
        /// its end (or start); null when the move does not travel in its plane.
        /// </summary>
        private static Coord SideNormal(Move m, bool atEnd)
        {
            Coord t;
            if (m.Type == MoveType.CircularCW || m.Type == MoveType.CircularCCW)
            {
                Coord d = ToPlane(Sub(atEnd ? m.P : m.P0, m.C), m.Plane);
                t = m.Type == MoveType.CircularCCW ? new Coord(-d.Y, d.X, 0) : new Coord(d.Y, -d.X, 0);
            }
            else
                t = ToPlane(Sub(m.P, m.P0), m.Plane);
            double l = Length2(t), side = m.MatSide == MaterialSide.Left ? 1 : -1;
            return l < 1e-9 ? null : new Coord(-t.Y * side / l, t.X * side / l, 0);
        }

        /// <summary>
        /// An arc as a list of moves (clones keeping Tool, Sub, Line, MoveGuid... with Length, Time,
        /// c0/c1 and A shared out), a helix rising evenly. sectors is the count of pieces per full
        /// turn. With keepArcs false the pieces are straight chords, as many as the arc needs for
        /// that density (the view, the report). With keepArcs true they stay arcs of the same
        /// centre, cut where the angle crosses a multiple of a sector: (4, true) gives arcs that
        /// each stay in one quadrant (the output script). Moves other than arcs come back alone.
        /// </summary>
        public static List<Move> PolygonizeArc(Move arc, int sectors, bool keepArcs)
        {
            if (arc.Type != MoveType.CircularCW && arc.Type != MoveType.CircularCCW)
                return new List<Move> { arc };
            Coord s = ToPlane(Sub(arc.P0, arc.C), arc.Plane), e = ToPlane(Sub(arc.P, arc.C), arc.Plane);
            double a0 = Math.Atan2(s.Y, s.X), dir = arc.Type == MoveType.CircularCCW ? 1 : -1;
            double sweep = ((dir * (Math.Atan2(e.Y, e.X) - a0)) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
            if (sweep < 1e-9)
                sweep = 2 * Math.PI;
            double step = 2 * Math.PI / sectors;
            List<double> cuts = new List<double> { 0 };
            if (keepArcs)
            {
                for (double k = Math.Floor(dir * a0 / step) + 1; k * step - dir * a0 < sweep - 1e-9; k++)
                    if (k * step - dir * a0 > 1e-9)
                        cuts.Add(k * step - dir * a0);
            }
            else
            {
                int n = (int)Math.Ceiling(sweep / step - 1e-9);
                for (int i = 1; i < n; i++)
                    cuts.Add(sweep * i / n);
            }
            cuts.Add(sweep);
            List<Move> pieces = new List<Move>();
            Coord p0 = arc.P0;
            for (int i = 1; i < cuts.Count; i++)
            {
                double f = cuts[i] / sweep, r = Length2(s) + (Length2(e) - Length2(s)) * f, a = a0 + dir * cuts[i];
                Coord p = i == cuts.Count - 1 ? arc.P.Clone() : Add(arc.C, FromPlane(new Coord(r * Math.Cos(a), r * Math.Sin(a), s.Z + (e.Z - s.Z) * f), arc.Plane));
                Move piece = Piece(arc, cuts[i - 1] / sweep, f, p0, p);
                if (!keepArcs)
                    piece.Type = MoveType.Linear;
                pieces.Add(piece);
                p0 = p;
            }
            return pieces;
        }

        /// <summary>The part of move m from fraction f0 to f1, from p0 to p1.</summary>
        private static Move Piece(Move m, double f0, double f1, Coord p0, Coord p1)
        {
            Move n = m.Clone();
            n.P0 = p0.Clone();
            n.P = p1.Clone();
            n.A0 = Lerp(m.A0, m.A, f0);
            n.A = Lerp(m.A0, m.A, f1);
            n.Length = m.Length * (f1 - f0);
            n.Time = m.Time * (f1 - f0);
            n.c0 = m.c0 + (m.c1 - m.c0) * f0;
            n.c1 = m.c0 + (m.c1 - m.c0) * f1;
            return n;
        }

        /// <summary>
        /// A point in the coordinates of a working plane: X, Y its two axes, Z its normal, so that
        /// counter-clockwise turns about Z (G17 XY; G18 ZX, seen from +Y; G19 YZ).
        /// </summary>
        private static Coord ToPlane(Coord p, WorkingPlane pl)
        {
            return pl == WorkingPlane.XZ ? new Coord(p.Z, p.X, p.Y) : pl == WorkingPlane.YZ ? new Coord(p.Y, p.Z, p.X) : p.Clone();
        }

        private static Coord FromPlane(Coord q, WorkingPlane pl)
        {
            return pl == WorkingPlane.XZ ? new Coord(q.Y, q.Z, q.X) : pl == WorkingPlane.YZ ? new Coord(q.Z, q.X, q.Y) : q.Clone();
        }

        internal static Coord Add(Coord a, Coord b) { return new Coord(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        internal static Coord Sub(Coord a, Coord b) { return new Coord(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        internal static Coord Scale(Coord a, double k) { return new Coord(a.X * k, a.Y * k, a.Z * k); }
        internal static double Dot(Coord a, Coord b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        private static Coord Lerp(Coord a, Coord b, double t) { return Add(a, Scale(Sub(b, a), t)); }
        /// <summary>Length in the plane of the first two coordinates.</summary>
        private static double Length2(Coord a) { return Math.Sqrt(a.X * a.X + a.Y * a.Y); }

        public partial class SubParams
        {
            /// <summary>
            /// Totals over the moves: all of them, those of the sub named key (bySub) or those of the
            /// tool named key (byTool). Times come from GetProgressEstimation.
            /// </summary>
            public void GetSubParams(List<Move> moves, bool bySub, bool byTool, string key)
            {
                TotalLength = RapidLength = FeedLength = 0;
                TotalTime = RapidTime = FeedTime = 0;
                MinPoint = new Coord(double.MaxValue, double.MaxValue, double.MaxValue);
                MaxPoint = new Coord(double.MinValue, double.MinValue, double.MinValue);
                MinPointFeed = MinPoint.Clone();
                MaxPointFeed = MaxPoint.Clone();
                bool any = false, anyFeed = false;
                foreach (Move m in moves)
                {
                    if (m == null || (bySub && m.Sub != key) || (byTool && m.Tool != key))
                        continue;
                    any = true;
                    Extend(MinPoint, MaxPoint, m);
                    if (m.Type == MoveType.Rapid)
                    {
                        RapidLength += m.Length;
                        RapidTime += m.Time;
                    }
                    else
                    {
                        anyFeed = true;
                        FeedLength += m.Length;
                        FeedTime += m.Time;
                        Extend(MinPointFeed, MaxPointFeed, m);
                    }
                }
                TotalLength = RapidLength + FeedLength;
                TotalTime = RapidTime + FeedTime;
                if (!any)
                {
                    MinPoint = new Coord();
                    MaxPoint = new Coord();
                }
                if (!anyFeed)
                {
                    MinPointFeed = new Coord();
                    MaxPointFeed = new Coord();
                }
            }

            /// <summary>The ends of a move; an arc is cut at its quadrants, its extremes in its plane.</summary>
            private static void Extend(Coord min, Coord max, Move m)
            {
                foreach (Move q in PolygonizeArc(m, 4, true))
                foreach (Coord p in new[] { q.P0, q.P })
                {
                    min.X = Math.Min(min.X, p.X); min.Y = Math.Min(min.Y, p.Y); min.Z = Math.Min(min.Z, p.Z);
                    max.X = Math.Max(max.X, p.X); max.Y = Math.Max(max.Y, p.Y); max.Z = Math.Max(max.Z, p.Z);
                }
            }
        }
    }
}
