using System.Linq;

namespace BeldeNiaLib
{
    public static partial class FAO
    {
        /// <summary>
        /// Where a point of the machine lands in the part's frame (the one the path is drawn in)
        /// when the tool tip is at wsp on the part with the rotaries at osp, as GetPosFromProgress
        /// gives them. p is a point of a kinematic element of that type at the machine's home, or
        /// with type null a point of the tool from its tip. The table carries the linear axes
        /// flagged in table (X, Y, Z) and the mode's table rotaries, the head the others: what the
        /// part sits on stays still and the rest moves and turns about it. A head rotary element
        /// moves with the head and a table rotary with the table; a bevel head turns as a
        /// two-axis head.
        /// </summary>
        public static Coord PlaceMachineOnPart(Coord p, Kinematics.ElementType? type, bool[] table, Coord wsp, Coord osp, MachiningMode mode, Coord[] rot, Coord[] ori)
        {
            int r = type == Kinematics.ElementType.ROT_1 ? 0 : type == Kinematics.ElementType.ROT_2 ? 1 : -1;
            int[] head = mode == MachiningMode.ThreeDBevel ? new[] { 0, 1 } : HeadAxes(mode);
            bool onHead = type == null || head.Contains(r);
            string axes = type == null || r >= 0 ? "" : type.ToString();
            Coord m = PlaceOnPart(wsp, osp, mode, rot, ori, true);
            double[] mm = { m.X, m.Y, m.Z }, t = new double[3], ang = { osp.X, osp.Y };
            for (int i = 0; i < 3; i++)
                t[i] = (type == null || r >= 0 ? onHead : axes.Contains("XYZ"[i]) != table[i]) ? mm[i] : 0;
            Coord q = Add(p, new Coord(t[0], t[1], t[2]));
            if (onHead)
                foreach (int j in head.Where(j => j >= r))
                    q = Turn(q, rot[j], Add(m, ori[j]), ang[j]);
            foreach (int j in TableAxes(mode).Reverse().Where(j => r < 0 || onHead || j < r))
                q = Turn(q, rot[j], ori[j], ang[j]);
            return q;
        }
    }
}
