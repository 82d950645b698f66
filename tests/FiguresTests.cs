using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldeNiaLib;
using Xunit;
using static BeldeNiaLib.FAO;

namespace BeldeNia.Tests
{
    public class FiguresTests
    {
        /// <summary>
        /// Length is the straight XY distance between the two points.
        /// </summary>
        private static Move M(MoveType type, double x0, double y0, double x1, double y1, double f = 100, string tool = "T1", string sub = "MAIN")
        {
            Move m = new Move { Type = type, P0 = new Coord(x0, y0, 0), P = new Coord(x1, y1, 0), F = f, Tool = tool, Sub = sub };
            m.Length = Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
            return m;
        }

        /// <summary>
        /// Centred at the origin with angles in radians. Length is taken as given: radius times
        /// sweep, for example 10 * PI/2 = 5PI.
        /// </summary>
        private static Move Arc(MoveType type, double r, double from, double to, double len)
        {
            return new Move { Type = type, P0 = new Coord(r * Math.Cos(from), r * Math.Sin(from), 0), P = new Coord(r * Math.Cos(to), r * Math.Sin(to), 0), C = new Coord(), R = r, Length = len, F = 100, Tool = "T1", Sub = "MAIN" };
        }

        private static void Near(double x, double y, double z, Coord p, int digits = 6)
        {
            Assert.Equal(x, p.X, digits);
            Assert.Equal(y, p.Y, digits);
            Assert.Equal(z, p.Z, digits);
        }

        [Fact]
        public void ProgressEstimationTimesAndFractions()
        {
            List<Move> moves = new List<Move> { M(MoveType.Rapid, 0, 0, 100, 0, 500), M(MoveType.Linear, 100, 0, 120, 0, 200), Arc(MoveType.CircularCCW, 10, 0, Math.PI / 2, 5 * Math.PI), M(MoveType.Linear, 0, 10, 0, 0, 0) };
            GetProgressEstimation(ref moves, 5000);
            // Rapids and moves without a feed go at the rapid feed; the others at their own F.
            double[] times = { 0.02, 0.1, 0.05 * Math.PI, 0.002 };
            for (int i = 0; i < moves.Count; i++)
                Assert.Equal(times[i], moves[i].Time, 9);
            double total = moves.Sum(m => m.Time);
            Assert.Equal(0, moves[0].c0);
            Assert.Equal(1, moves.Last().c1, 9);
            for (int i = 1; i < moves.Count; i++)
                Assert.Equal(moves[i - 1].c1, moves[i].c0);
            // c0 and c1 are fractions of the total time. The third move starts after 0.02 + 0.1.
            Assert.Equal(0.12 / total, moves[2].c0, 9);
        }

        [Fact]
        public void SubParamsTotalsByToolAndSub()
        {
            List<Move> moves = new List<Move> { M(MoveType.Rapid, 0, 0, 0, 50, 10000, "T1", "MAIN"), M(MoveType.Linear, 0, 50, 30, 50, 100, "T1", "O100"), M(MoveType.Linear, 30, 50, 30, -10, 100, "T2", "O100") };
            GetProgressEstimation(ref moves);
            SubParams all = new SubParams(), t1 = new SubParams(), sub = new SubParams();
            // The second flag selects by sub and the third by tool; the string names which one.
            all.GetSubParams(moves, false, false, null);
            t1.GetSubParams(moves, false, true, "T1");
            sub.GetSubParams(moves, true, false, "O100");
            Assert.Equal(140, all.TotalLength, 9);
            // The 50 rapid takes 0.005. The two feeds of 30 and 60 at 100 take 0.3 + 0.6.
            Assert.Equal(0.005 + 0.9, all.TotalTime, 9);
            Near(0, -10, 0, all.MinPoint);
            Near(30, 50, 0, all.MaxPoint);
            Assert.Equal(50, t1.RapidLength);
            Assert.Equal(30, t1.FeedLength);
            Assert.Equal(0.3, t1.FeedTime, 9);
            Assert.Equal(90, sub.TotalLength);
            // O100 has no rapid, so its rapid time stays 0.
            Assert.Equal(0, sub.RapidTime);
            Near(0, -10, 0, sub.MinPointFeed);
            Near(30, 50, 0, sub.MaxPointFeed);
            // An arc reaches beyond its ends: from -45 to 45 degrees it touches X = 10.
            all.GetSubParams(new List<Move> { Arc(MoveType.CircularCCW, 10, -Math.PI / 4, Math.PI / 4, 5 * Math.PI) }, false, false, null);
            Assert.Equal(10, all.MaxPoint.X, 9);
        }

        [Fact]
        public void ToolCompOffsetsSquareByRadius()
        {
            // Approach along X, a square turning counter-clockwise with G41 (tool inside), exit with G40.
            List<Move> moves = new List<Move> { M(MoveType.Linear, -20, 0, 0, 0), M(MoveType.Linear, 0, 0, 50, 0), M(MoveType.Linear, 50, 0, 50, 50), M(MoveType.Linear, 50, 50, 0, 50), M(MoveType.Linear, 0, 50, 0, 0), M(MoveType.Linear, 0, 0, -20, 0) };
            for (int i = 0; i < 5; i++)
                moves[i].MatSide = MaterialSide.Left;
            // A diameter of 10 offsets the path by 5.
            List<Tool> tools = new List<Tool> { new FlatMill("T1", 1, System.Drawing.Color.Red) { D = 10 } };
            GetToolComp(ref moves, tools);
            // A second call (Job.UpdateToolList) replaces the offsets instead of adding to them.
            GetToolComp(ref moves, tools);
            // The approach keeps its start and only its end moves onto the offset path. The exit,
            // without MatSide, leaves from there.
            Near(-20, 0, 0, moves[0].P0);
            Near(0, 5, 0, moves[0].P);
            Near(0, 5, 0, moves[1].P0);
            Near(45, 5, 0, moves[1].P);
            Near(45, 45, 0, moves[2].P);
            Near(5, 45, 0, moves[3].P);
            Near(5, 0, 0, moves[4].P);
            Near(5, 0, 0, moves[5].P0);
            Near(-20, 0, 0, moves[5].P);
            // G42 into a counter-clockwise arc: the tool goes outside, the radius grows by 5.
            List<Move> arc = new List<Move> { M(MoveType.Linear, 20, -10, 20, 0), Arc(MoveType.CircularCCW, 20, 0, Math.PI / 2, 10 * Math.PI) };
            arc.ForEach(m => m.MatSide = MaterialSide.Right);
            GetToolComp(ref arc, tools);
            Near(25, 0, 0, arc[1].P0);
            Near(0, 25, 0, arc[1].P);
            Assert.Equal(25, arc[1].R, 9);
        }

        [Fact]
        public void PolygonizeArcChordsAndQuadrants()
        {
            Move arc = Arc(MoveType.CircularCCW, 10, 0, Math.PI / 2, 5 * Math.PI);
            // The arc's c1 passes to its last chord.
            arc.c1 = 0.5;
            // Sixteen segments per turn give four chords for a quarter turn.
            List<Move> chords = PolygonizeArc(arc, 16, false);
            Assert.Equal(4, chords.Count);
            Assert.All(chords, c => Assert.Equal(MoveType.Linear, c.Type));
            // Chord ends lie on the circle.
            Assert.All(chords, c => Assert.Equal(10, Math.Sqrt(c.P.X * c.P.X + c.P.Y * c.P.Y), 9));
            Assert.All(chords, c => Assert.Equal(arc.MoveGuid, c.MoveGuid));
            Near(0, 10, 0, chords.Last().P, 12);
            // The chords share the arc's length rather than summing their own, shorter chord
            // lengths.
            Assert.Equal(5 * Math.PI, chords.Sum(c => c.Length), 9);
            Assert.Equal(0.5, chords.Last().c1);
            Assert.Equal(chords[0].P.X, chords[1].P0.X);
            // Kept as arcs for the output script: a clockwise half turn from 45 to -135 degrees is
            // cut at 0 and -90 degrees, so each piece stays in one quadrant.
            List<Move> quads = PolygonizeArc(Arc(MoveType.CircularCW, 10, Math.PI / 4, -3 * Math.PI / 4, 10 * Math.PI), 4, true);
            Assert.Equal(3, quads.Count);
            Assert.All(quads, q => Assert.Equal(MoveType.CircularCW, q.Type));
            Near(10, 0, 0, quads[0].P);
            Near(0, -10, 0, quads[1].P);
            // An arc in G18 (ZX) with a rise along Y: chords on the circle, Y rising evenly.
            Move zx = new Move { Type = MoveType.CircularCW, Plane = WorkingPlane.XZ, P0 = new Coord(10, 0, 0), P = new Coord(-10, 4, 0), C = new Coord(), Length = 10 };
            List<Move> zxc = PolygonizeArc(zx, 8, false);
            Assert.Equal(4, zxc.Count);
            // Halfway round, Y has risen 2 of its 4, and the point is at Z10 in the ZX plane.
            Near(0, 2, 10, zxc[1].P);
        }

        [Fact]
        public void FourAxisMoveThroughRotaryAxis()
        {
            Machine mach = MachineTests.Wizard(Machine.WizardMachType.w4A_A);
            Coord[] rot = mach.MachParams.Rot, ori = mach.MachParams.Ori;
            // A pure 90 degree turn of A at a fixed point, spanning progress 0.2 to 0.6.
            Move a90 = new Move { Type = MoveType.Linear, Mode = mach.MachParams.Mode, P0 = new Coord(0, 0, 10), P = new Coord(0, 0, 10), A = new Coord(Math.PI / 2, 0, 0), c0 = 0.2, c1 = 0.6 };
            List<Move> pieces = PolygonizeFiveAxis(new List<Move> { a90 }, rot, ori, 64);
            // 64 pieces per turn give 16 for a quarter turn, each end on the circle of radius 10
            // about X.
            Assert.Equal(16, pieces.Count);
            Near(0, 0, 10, pieces[0].P0);
            Near(0, -10, 0, pieces.Last().P);
            Assert.All(pieces, p => Assert.Equal(10, Math.Sqrt(p.P.Y * p.P.Y + p.P.Z * p.P.Z), 9));

            Coord wsp = null, osp = null;
            List<Move> segs = new List<Move> { a90 };
            GetPosFromProgress(segs, 0, ref wsp, ref osp, rot, ori);
            Near(0, 0, 10, wsp);
            // 0.4 is halfway between c0 and c1, so A is at 45 degrees.
            GetPosFromProgress(segs, 0.4, ref wsp, ref osp, rot, ori);
            Near(0, -10 * Math.Sqrt(0.5), 10 * Math.Sqrt(0.5), wsp);
            Assert.Equal(Math.PI / 4, osp.X, 9);
            GetPosFromProgress(segs, 1, ref wsp, ref osp, rot, ori);
            Near(0, -10, 0, wsp);
            Assert.Equal(Math.PI / 2, osp.X, 9);
        }

        [Fact]
        public void ReverseKinPlacesPartPointsBackOnThePart()
        {
            // Table C (rot1) and head A (rot2) pivoting 160 above the tool tip.
            Machine mach = MachineTests.Wizard(Machine.WizardMachType.w5AH_CA, kin: true);
            Coord[] rot = mach.MachParams.Rot, ori = mach.MachParams.Ori;
            Move m = new Move { Type = MoveType.Linear, Mode = mach.MachParams.Mode, P0 = new Coord(10, 20, 5), P = new Coord(30, -5, 2), A0 = new Coord(0.3, 0.2, 0), A = new Coord(0.3, 0.2, 0) };
            List<Move> moves = new List<Move> { m.Clone() };
            mach.Kin.ReverseKin(ref moves, rot, ori);
            // ReverseKin rewrites P, which shows as X moving by more than 1. Drawing through the
            // kinematics must land on the part points again.
            Assert.True(Math.Abs(moves[0].P.X - 30) > 1);
            List<Move> shown = PolygonizeFiveAxis(moves, rot, ori);
            Near(10, 20, 5, shown[0].P0, 9);
            Near(30, -5, 2, shown.Last().P, 9);
            // A head-head machine: turning A swings the tip about the pivot, 160 above it.
            Machine hh = MachineTests.Wizard(Machine.WizardMachType.w5AHH_AC, kin: true);
            Coord wsp = null, osp = null;
            GetPosFromProgress(new List<Move> { new Move { Mode = hh.MachParams.Mode, A0 = new Coord(Math.PI / 2, 0, 0), A = new Coord(Math.PI / 2, 0, 0) } }, 1, ref wsp, ref osp, hh.MachParams.Rot, hh.MachParams.Ori);
            Near(0, 160, 160, wsp);
            // Bevel: a 30 degree tilt about Y on a head of A (next to the tool) under C.
            Coord tilt = new Coord(0, Math.PI / 6, 0);
            hh.Kin.ReverseKinBevel(ref tilt, hh.MachParams.Rot);
            Near(Math.PI / 6, Math.PI / 2, 0, tilt);
        }

        private static string SaveReport(List<Move> moves, Machine.MachineParams.CameraPlane plane, bool flipped)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".html");
            // GenerateReport asks a SaveFileDialog: a timer ticking in its modal loop answers it.
            // Mono's dialog opens in the Desktop folder and refuses to save while that is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            // A WinForms timer ticks on the message loop, so it runs inside the modal dialog. It
            // stops once found so Save is clicked only once.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save As");
                if (dialog == null)
                    return;
                timer.Stop();
                // The file name box is the combo box with the DropDown style.
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                dialog.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            };
            timer.Start();
            // TimeSpan custom formats need the colons escaped.
            Report.GenerateReport("/some/dir/part.nc", moves, "TOOL", plane, Machine.MachineParams.CameraPitch.p0, flipped, "0.00", @"hh\:mm\:ss");
            timer.Dispose();
            string html = File.ReadAllText(path);
            File.Delete(path);
            return html;
        }

        [Fact]
        public void GenerateReportWritesHtmlWithTotalsAndSvg()
        {
            List<Move> moves = new List<Move> { M(MoveType.Rapid, 0, 0, 10, 0), Arc(MoveType.CircularCW, 10, 0, Math.PI / 2, 15 * Math.PI), M(MoveType.Linear, 0, 10, 0, 0, 100, "T2") };
            GetProgressEstimation(ref moves);
            string html = SaveReport(moves, Machine.MachineParams.CameraPlane.XY, false);
            Assert.Contains("<h1>part.nc</h1>", html);
            // The total 10 + 15PI + 10, in the "0.00" format passed to the report, with invariant
            // culture.
            Assert.Contains("<th>" + (10 + 15 * Math.PI + 10).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "</th>", html);
            Assert.Contains("<th>T2</th>", html);
            Assert.Contains("<svg", html);
            Assert.Contains("<path", html);
            // Three quarters of a turn clockwise: the large arc, sweep 1.
            Assert.Contains("A 10 10 0 1 1 ", html);

            // Flipped: the centre follows and the arc turns the other way. XZ view with no cut: no NaN.
            moves = new List<Move> { Arc(MoveType.CircularCW, 10, 0, Math.PI / 2, 15 * Math.PI) };
            Assert.Contains("A 10 10 0 1 0 ", SaveReport(moves, Machine.MachineParams.CameraPlane.XY, true));
            Assert.DoesNotContain("NaN", SaveReport(new List<Move> { M(MoveType.Rapid, 0, 0, 10, 5) }, Machine.MachineParams.CameraPlane.XZ, false));
        }
    }
}
