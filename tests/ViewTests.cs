using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldeNiaLib;
using CAO;
using OpenTK;
using Xunit;
using static BeldeNiaLib.FAO;

namespace BeldeNia.Tests
{
    public class ViewTests
    {
        /// <summary>Fills a collection with the moves as UpdateViewForm does (JobManager.View.cs).</summary>
        private static ViewForm.ObjectsCollection Fill(Machine m, List<Move> moves)
        {
            var opts = new Misc.GraphicOptions();
            var oc = new ViewForm.ObjectsCollection(opts, null);
            foreach (Move mov in moves)
            {
                List<Move> segs = PolygonizeArc(mov.Clone(), opts.ArcsSectors, false);
                // Only modes other than Standard and ThreeDBevel are split for the rotary axes.
                // Rapids always get 64 sectors, whatever ArcsSectors is.
                if (mov.Mode != MachiningMode.Standard && mov.Mode != MachiningMode.ThreeDBevel)
                    segs = PolygonizeFiveAxis(segs, m.MachParams.Rot, m.MachParams.Ori, mov.Type == MoveType.Rapid ? 64 : opts.ArcsSectors);
                oc.MoveObjList.Add(new MoveObject(segs, mov.Type == MoveType.Rapid ? opts.RapidColor : opts.MoveColors[0], false));
            }
            return oc;
        }

        private static void Near(Vector3d expected, Vector3d actual)
        {
            // Poses are compared to within 1e-6 in length.
            Assert.True((expected - actual).Length < 1e-6, $"expected {expected}, got {actual}");
        }

        [Fact]
        public void CollectionKeepsOneMoveObjectPerMoveInOrder()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w5AHH_AB);
            List<Move> ms = InterpreterTests.Run(m, "G0 X0 Y0 Z50\nG1 Z0 A0 B0 F100\nX10 B30\nG2 X20 I5 J0\nG0 Z50");
            ViewForm.ObjectsCollection oc = Fill(m, ms);

            Assert.Equal(ms.Select(x => x.MoveGuid), oc.MoveObjList.Select(o => o.MoveGuid));
            Assert.All(oc.MoveObjList, o => Assert.All(o.Segments, s => Assert.Equal(o.MoveGuid, s.MoveGuid)));
            // Move 2 turns B by 30 degrees and move 3 is a G2 arc. Both are drawn as several
            // segments.
            Assert.True(oc.MoveObjList[2].Segments.Count > 1);
            Assert.True(oc.MoveObjList[3].Segments.Count > 1);
        }

        [Fact]
        public void MouseDownSelectsTheMoveUnderTheCursor()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A);
            List<Move> ms = InterpreterTests.Run(m, "G0 X0 Y0 Z5\nG1 Z0 F100\nX40\nY1\nX0\nG3 X0 Y41 R20\nG0 Z5");
            using (var vf = new ViewForm(new Misc.GraphicOptions()) { ClientSize = new Size(400, 300) })
            {
                vf.ObjCollection = Fill(m, ms);
                vf.MainCam.Pitch = Machine.MachineParams.CameraPitch.p90;
                vf.MainCam.IsFlipped = true;
                vf.ViewReCenter();
                vf.ViewPort_MouseDown(vf.ViewPort, new MouseEventArgs(MouseButtons.Right, 1, 100, 100, 0), null, false);
                // A right-button drag of 30 by -20 pixels turns the view. The clicks below are
                // mapped through MainCam afterwards, so they follow the turn.
                vf.ViewPort_Input_Rotate(vf.ViewPort, new MouseEventArgs(MouseButtons.Right, 0, 130, 80, 0));
                string Click(MouseButtons button, double x, double y)
                {
                    Point p = Point.Round(vf.MainCam.ToScreen(new Vector3d(x, y, 0)));
                    vf.ViewPort_MouseDown(vf.ViewPort, new MouseEventArgs(button, 1, p.X, p.Y, 0), m.Kin, false);
                    return vf.ObjCollection.SelectedMoveGuid;
                }

                // Two moves 1 mm (about 6 pixels) apart: the nearer one wins.
                Assert.Equal(ms[2].MoveGuid, Click(MouseButtons.Left, 20, 0.3));
                Assert.Equal(ms[4].MoveGuid, Click(MouseButtons.Left, 20, 0.7));
                // A right click leaves the selection as it was (ms[4]).
                Assert.Equal(ms[4].MoveGuid, Click(MouseButtons.Right, 20, 21));
                // The G3 arc from (0,1) to (0,41) with R20 has its centre at (0,21), so it passes
                // through (20,21).
                Assert.Equal(ms[5].MoveGuid, Click(MouseButtons.Left, 20, 21));
                // (20,10) lies 10 from both lines and about 2.8 from the arc, so nothing is
                // picked.
                Assert.Equal(string.Empty, Click(MouseButtons.Left, 20, 10));
                vf.ObjCollection.MoveObjList[2].Hide = true;
                // With ms[2] hidden, the same point picks the line at y=1.
                Assert.Equal(ms[4].MoveGuid, Click(MouseButtons.Left, 20, 0.3));
            }
        }

        [Fact]
        public void ToolAndMachineElementsFollowTheAxes()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w5AHH_AB, kin: true);
            var oc = new ViewForm.ObjectsCollection(new Misc.GraphicOptions(), null);
            foreach (Kinematics.Element e in m.Kin.Elements)
                oc.AddKin(0, e.Guid, e.GeoFile, e.Color, e.transparent, e.DX, e.DY, e.DZ, e.RX, e.RY, e.RZ);
            oc.ToolObjList.Add(new ToolObject(Color.White, Color.Red, new FlatMill("T1", 1, Color.Red, 30, 10, 20)));
            oc.ToolObjList.Add(new ToolObject(Color.White, Color.Red, new FlatMill("T2", 2, Color.Red, 30, 10, 20)));
            var mo = new MoveObject(new List<Move> { new Move { Mode = MachiningMode.FiveAxisHH, Tool = "T2" } }, Color.Blue, false);

            // B at 90 degrees about the pivot 160 above the tip: the tool lies along +X from the
            // tip, and the pivot of the tool, the head (A) and the arm (B) is 160 from it.
            oc.SetToolSelection(mo, m.Kin, false, new Coord(10, 20, 5), new Coord(0, Math.PI / 2, 0), m.MachParams.Rot, m.MachParams.Ori);
            Matrix4d tool = oc.ToolObjList[1].Pose;
            // Only the tool named by the move (T2) is shown.
            Assert.Equal(new[] { true, false }, oc.ToolObjList.Select(t => t.Hide));
            Near(new Vector3d(10, 20, 5), Vector3d.TransformPosition(Vector3d.Zero, tool));
            Near(new Vector3d(1, 0, 0), Vector3d.TransformVector(Vector3d.UnitZ, tool));
            Near(new Vector3d(170, 20, 5), Vector3d.TransformPosition(new Vector3d(0, 0, 160), tool));
            foreach (SolidObject s in oc.KinList)
                Near(new Vector3d(170, 20, 5), Vector3d.TransformPosition(new Vector3d(0, 0, 160), s.Motion));

            // A table machine: the bed (C, next to the part) stays, the arm (A) turns by C about
            // the part; the tool stands upright.
            m = MachineTests.Wizard(Machine.WizardMachType.w5A_CA, kin: true);
            oc.KinList.Clear();
            foreach (Kinematics.Element e in m.Kin.Elements)
                oc.AddKin(0, e.Guid, e.GeoFile, e.Color, e.transparent, e.DX, e.DY, e.DZ, e.RX, e.RY, e.RZ);
            // A table machine takes the FiveAxis mode instead of FiveAxisHH.
            mo.Segments[0].Mode = MachiningMode.FiveAxis;
            oc.SetToolSelection(mo, m.Kin, true, new Coord(10, 0, 0), new Coord(Math.PI / 2, 0, 0), m.MachParams.Rot, m.MachParams.Ori);
            Assert.All(oc.ToolObjList, t => Assert.True(t.Hide));
            Near(new Vector3d(0, 0, 1), Vector3d.TransformVector(Vector3d.UnitZ, oc.ToolObjList[1].Pose));
            Near(new Vector3d(1, 2, 3), Vector3d.TransformPosition(new Vector3d(1, 2, 3), oc.KinList.Single(k => k.ObjId == m.Kin.Elements[1].Guid).Motion));
            // (1,2,3) going to (-2,1,3) is a quarter turn about Z. Element 1 keeps the identity.
            Near(new Vector3d(-2, 1, 3), Vector3d.TransformPosition(new Vector3d(1, 2, 3), oc.KinList.Single(k => k.ObjId == m.Kin.Elements[0].Guid).Motion));
        }

        [Fact]
        public void StlReaderReadsAsciiAndBinaryFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "BeldeNiaStl" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string ascii = Path.Combine(dir, "a.stl"), binary = Path.Combine(dir, "b.stl"), empty = Path.Combine(dir, "e.stl");
                // The last vertex is written as -2e1, so exponent notation must read as -20.
                File.WriteAllText(ascii, "solid t\n facet normal 0 0 1\n  outer loop\n   vertex 0 0 0\n   vertex 1 0 0\n   vertex 0 1.5 -2e1\n  endloop\n endfacet\nendsolid t\n");
                // A binary file whose header starts with "solid", as some exporters write it.
                using (var w = new BinaryWriter(File.Create(binary)))
                {
                    // 80-byte header, then a count of 1 and twelve floats (normal, then three
                    // vertices) and a 2-byte attribute: 80 + 4 + 50 = 134 bytes.
                    w.Write(System.Text.Encoding.ASCII.GetBytes("solid exported".PadRight(80)));
                    w.Write(1u);
                    foreach (float f in new float[] { 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1.5f, -20 })
                        w.Write(f);
                    w.Write((ushort)0);
                }
                File.WriteAllText(empty, "");
                var expected = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1.5f, -20) };

                Assert.Equal(expected, Stl.Read(ascii));
                Assert.Equal(expected, Stl.Read(binary));
                // Empty and missing files both give no vertices rather than an exception.
                Assert.Empty(Stl.Read(empty));
                Assert.Empty(Stl.Read(Path.Combine(dir, "missing.stl")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
