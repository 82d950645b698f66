using System;
using System.Collections.Generic;
using System.Linq;
using static BeldeNiaLib.FAO;

namespace BeldeNiaLib
{
    public static partial class FAO
    {
        /// <summary>
        /// Rotary axes of a machining mode, first rotation (index 0, nearest the part or the tool)
        /// first: those the table carries and those the head carries.
        /// </summary>
        private static int[] TableAxes(MachiningMode mode)
        {
            return mode == MachiningMode.FourAxis || mode == MachiningMode.FiveAxisH ? new[] { 0 } : mode == MachiningMode.FiveAxis ? new[] { 0, 1 } : new int[0];
        }

        private static int[] HeadAxes(MachiningMode mode)
        {
            return mode == MachiningMode.FourAxisH ? new[] { 0 } : mode == MachiningMode.FiveAxisH ? new[] { 1 } : mode == MachiningMode.FiveAxisHH ? new[] { 0, 1 } : new int[0];
        }

        /// <summary>
        /// Places a machine position p (the linear axes, where the tool tip is with the rotaries at
        /// zero) with the rotaries at a (X = rot1, Y = rot2, radians) on the part: the tool tip in
        /// the part's frame. A rotary turns the tool by +a about its direction rot[i] relative to
        /// the part (ISO): a head axis swings the tip about its pivot, ori[i] from the tip; a table
        /// axis turns the part by -a about the line through ori[i]. With reverse, a part point
        /// back to the machine position (reverse kinematics).
        /// </summary>
        internal static Coord PlaceOnPart(Coord p, Coord a, MachiningMode mode, Coord[] rot, Coord[] ori, bool reverse)
        {
            double[] ang = { a.X, a.Y };
            Coord tip = new Coord();
            foreach (int i in HeadAxes(mode))
                tip = Turn(tip, rot[i], ori[i], ang[i]);
            int[] table = TableAxes(mode);
            if (reverse)
            {
                foreach (int i in table)
                    p = Turn(p, rot[i], ori[i], -ang[i]);
                return Sub(p, tip);
            }
            p = Add(p, tip);
            foreach (int i in table.Reverse())
                p = Turn(p, rot[i], ori[i], ang[i]);
            return p;
        }

        /// <summary>Point p turned by angle about the line through origin along axis.</summary>
        internal static Coord Turn(Coord p, Coord axis, Coord origin, double angle)
        {
            Coord k = Unit(axis), v = Sub(p, origin);
            return Add(origin, Add(Add(Scale(v, Math.Cos(angle)), Scale(Cross(k, v), Math.Sin(angle))), Scale(k, Dot(k, v) * (1 - Math.Cos(angle)))));
        }

        internal static Coord Cross(Coord a, Coord b) { return new Coord(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }
        internal static Coord Unit(Coord a) { return Scale(a, 1 / Math.Sqrt(Dot(a, a))); }

        /// <summary>Angle turning u to w about the unit axis k.</summary>
        internal static double Angle(Coord k, Coord u, Coord w)
        {
            return Math.Atan2(Dot(k, Cross(u, w)), Dot(u, w) - Dot(k, u) * Dot(k, w));
        }

        /// <summary>
        /// Moves as the view shows them on the part: in a mode with rotary axes each move (an arc
        /// first split into chords) is cut into pieces, sectors per full turn of its rotaries, whose
        /// ends are machine positions placed through the rotary axes (PlaceOnPart), so a rotary
        /// move draws the curve the tool really cuts. Moves of other modes, and isrcp moves (the
        /// control keeps the tool tip on the programmed path), come back as they are.
        /// </summary>
        public static List<Move> PolygonizeFiveAxis(List<Move> moves, Coord[] rot, Coord[] ori, int sectors = 64)
        {
            List<Move> result = new List<Move>();
            foreach (Move move in moves)
            {
                if (move.isrcp || TableAxes(move.Mode).Length + HeadAxes(move.Mode).Length == 0)
                {
                    result.Add(move);
                    continue;
                }
                foreach (Move m in PolygonizeArc(move, sectors, false))
                {
                    double turn = Math.Max(Math.Abs(m.A.X - m.A0.X), Math.Abs(m.A.Y - m.A0.Y));
                    int n = Math.Max(1, (int)Math.Ceiling(turn * sectors / (2 * Math.PI) - 1e-9));
                    Coord p0 = PlaceOnPart(m.P0, m.A0, m.Mode, rot, ori, false);
                    for (int i = 1; i <= n; i++)
                    {
                        double f = (double)i / n;
                        Coord p = PlaceOnPart(Lerp(m.P0, m.P, f), Lerp(m.A0, m.A, f), m.Mode, rot, ori, false);
                        result.Add(Piece(m, (double)(i - 1) / n, f, p0, p));
                        p0 = p;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The tool at a progress (a fraction of the program's time, as c0/c1) inside a move given
        /// as its pieces segs (the move, or its arc chords); a progress before or after the move
        /// gives its start or end. wsp: the tool tip on the part, where the path is drawn
        /// (PlaceOnPart, except for isrcp moves whose tip is as programmed). osp: the rotary axes'
        /// positions there (X = rot1, Y = rot2, radians), which turn the tool and the rotary parts.
        /// </summary>
        public static void GetPosFromProgress(List<Move> segs, double progress, ref Coord wsp, ref Coord osp, Coord[] rot, Coord[] ori)
        {
            Move s = segs.FirstOrDefault(m => progress <= m.c1) ?? segs.Last();
            double t = s.c1 > s.c0 ? Math.Min(1, Math.Max(0, (progress - s.c0) / (s.c1 - s.c0))) : 1;
            osp = Lerp(s.A0, s.A, t);
            wsp = s.isrcp ? Lerp(s.P0, s.P, t) : PlaceOnPart(Lerp(s.P0, s.P, t), osp, s.Mode, rot, ori, false);
        }
    }

    public partial class Kinematics
    {
        /// <summary>
        /// Reverse kinematics for programs written on the part (XYAC, XYBC): each move's points
        /// become the machine positions that place the tool tip on them with the move's rotaries
        /// (the reverse of PlaceOnPart). isrcp moves are left to the control.
        /// </summary>
        public void ReverseKin(ref List<Move> moves, Coord[] rot, Coord[] ori)
        {
            foreach (Move m in moves)
            {
                if (m.isrcp)
                    continue;
                m.P0 = PlaceOnPart(m.P0, m.A0, m.Mode, rot, ori, true);
                m.P = PlaceOnPart(m.P, m.A, m.Mode, rot, ori, true);
                m.C = PlaceOnPart(m.C, m.A, m.Mode, rot, ori, true);
            }
        }

        /// <summary>
        /// Bevel head: osp holds the tool's tilt as programmed, about X (osp.X) then about Y (osp.Y);
        /// it becomes the angles of the head's own axes, rot[0] next to the tool and rot[1] above
        /// it (perpendicular), that point the tool the same way (of the two answers, the one with
        /// the tool tilted towards rot[0] x rot[1]).
        /// </summary>
        public void ReverseKinBevel(ref Coord osp, Coord[] rot)
        {
            Coord z = new Coord(0, 0, 1), o = new Coord();
            Coord d = Turn(Turn(z, new Coord(1, 0, 0), o, osp.X), new Coord(0, 1, 0), o, osp.Y);
            Coord k0 = Unit(rot[0]), k1 = Unit(rot[1]), n = Cross(k0, k1);
            double a = Dot(k0, z), b = Dot(k1, d), c = Math.Sqrt(Math.Max(0, 1 - a * a - b * b));
            Coord v = Add(Add(Scale(k0, a), Scale(k1, b)), Scale(n, c));
            osp = new Coord(Angle(k0, z, v), Angle(k1, v, d), osp.Z);
        }
    }
}
