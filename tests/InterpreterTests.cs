using System;
using System.Collections.Generic;
using System.Linq;
using BeldeNiaLib;
using Xunit;
using static BeldeNiaLib.FAO;

namespace BeldeNia.Tests
{
    public class InterpreterTests
    {
        /// <summary>Lexes the program with the machine's rule set and runs it.</summary>
        internal static List<Move> Run(Machine m, string program, out Material mat, List<int> progress = null)
        {
            Parser parser = new Parser();
            parser.ComputeRawJob(program, m.LexerDefinition);
            // Attached after lexing and before GetMoveList, so the list gets the interpreter's
            // progress reports. With no list given, the reports are dropped.
            parser.Rawoperation.ReportProgressComputing += (s, e) => progress?.Add(e.GetProgress());
            mat = new Material();
            // The params go by ref, so the run works on the machine's own params, not on a copy
            // made here.
            return GetMoveList(parser.Rawoperation, ref m.MachParams, ref mat);
        }

        internal static List<Move> Run(Machine m, string program)
        {
            return Run(m, program, out Material mat);
        }

        internal static void At(Coord c, double x, double y, double z)
        {
            Assert.Equal(new[] { x, y, z }, new[] { c.X, c.Y, c.Z }, new Close());
        }

        internal class Close : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-6; }
            /// <summary>
            /// A constant hash keeps two values within the 1e-6 tolerance from hashing apart;
            /// Equals alone decides.
            /// </summary>
            public int GetHashCode(double a) { return 0; }
        }

        [Fact]
        public void ThreeAxisProgram()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A);
            var progress = new List<int>();
            List<Move> ms = Run(m, "G90 G17\nT21 M6\nG0 X0 Y0 Z5\nG1 Z-1 F200\nX10\nG2 X20 I5 J0\nG3 X10 R5\nG91 G1 X-10\nG90 G0 Z5\nM30\nG0 X99", out Material mat, progress);

            Assert.Equal(new[] { MoveType.Rapid, MoveType.Linear, MoveType.Linear, MoveType.CircularCW, MoveType.CircularCCW, MoveType.Linear, MoveType.Rapid }, ms.Select(x => x.Type).ToArray());
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8 }, ms.Select(x => x.Line));
            At(ms[0].P0, 0, 0, 150);
            At(Move.GetMove(m.MachParams).P, 0, 0, 150);
            At(ms[0].P, 0, 0, 5);
            At(ms[3].P, 20, 0, -1);
            At(ms[3].C, 15, 0, -1);
            At(ms[4].C, 15, 0, -1);
            Assert.Equal(5, ms[4].R, 6);
            Assert.Equal(5 * Math.PI, ms[4].Length, 6);
            At(ms[5].P, 0, 0, -1);
            // Rapids take 10000. The G1 feed of 200 stays in force through both arcs and the G91
            // move.
            Assert.Equal(new[] { 10000.0, 200, 200, 200, 200, 200, 10000 }, ms.Select(x => x.F));
            Assert.All(ms, x => Assert.Equal("FLAT_MILL_D8", x.Tool));
            Assert.All(ms, x => Assert.Equal(21, x.ToolNb));
            Assert.All(ms, x => Assert.Equal("MAIN", x.Sub));
            Assert.Equal(ms.Count, ms.Select(x => x.MoveGuid).Distinct().Count());
            Assert.Equal(ms[2].MoveGuid, ms[2].Clone().MoveGuid);
            // Both arcs bulge to Y5; the rapids are not part of the box.
            At(mat.MatDimMin, 0, 0, -1);
            At(mat.MatDimMax, 20, 5, 5);
            Assert.Equal(100, progress.Last());
        }

        [Fact]
        public void FullCircleAndArcsInEachPlane()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A);
            List<Move> ms = Run(m, "G0 X10 Y0 Z0\nG17 G2 I-10 J0 F100\nG18 G2 X0 Z10 I-10 K0\nG19 G2 X5 Y10 Z0 J0 K-10");

            At(ms[1].P, 10, 0, 0);
            At(ms[1].C, 0, 0, 0);
            // A G2 with no end point is a full turn: 2π·10 = 20π.
            Assert.Equal(20 * Math.PI, ms[1].Length, 6);
            Assert.Equal(WorkingPlane.XZ, ms[2].Plane);
            At(ms[2].C, 0, 0, 0);
            // A quarter turn of radius 10, from (10,0,0) to (0,0,10), is 5π long.
            Assert.Equal(5 * Math.PI, ms[2].Length, 6);
            // The G19 arc climbs along X: a helix.
            Assert.Equal(WorkingPlane.YZ, ms[3].Plane);
            At(ms[3].P, 5, 10, 0);
            At(ms[3].C, 0, 0, 0);
            // 5π around and 5 along X give √(25π² + 25).
            Assert.Equal(Math.Sqrt(25 * Math.PI * Math.PI + 25), ms[3].Length, 6);
        }

        [Fact]
        public void WorkOffsetReferenceAndHome()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A);
            m.MachParams.OffSetTables[0].XYZOffset = new Coord(100, 50, 0);
            List<Move> ms = Run(m, "G54 G0 X0 Y0 Z10\nX10\nG92 X0\nX5\nG92.1\nX5\nG28 G91 Z0\nG90 G53 X0");

            // G54 adds (100, 50, 0) to each point.
            At(ms[0].P, 100, 50, 10);
            At(ms[1].P, 110, 50, 10);
            // G92 X0 at X110 makes that point X0, so X5 lands at 115. G92.1 drops the shift,
            // giving 105.
            At(ms[2].P, 115, 50, 10);
            At(ms[3].P, 105, 50, 10);
            // G28 brings Z home to 150 in one move. G53 X0 is machine X0, without the G54 offset.
            // G92 and G92.1 give no move, so there are six moves in all.
            At(ms[4].P, 105, 50, 150);
            At(ms[5].P, 0, 50, 150);
            Assert.Equal(6, ms.Count);
        }

        [Fact]
        public void ScaleAndRotation()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A);
            List<Move> ms = Run(m, "G0 X0 Y0 Z0\nG51 X0 Y0 P2\nG1 X10 Y5 F100\nG50\nG68 X0 Y0 R90\nG1 X10 Y0\nG69\nG1 X10 Y0");

            // P2 doubles (10,5) to (20,10), and R90 turns (10,0) to (0,10). G50, G51, G68 and G69
            // give no moves, so the G1s sit at 1 to 3.
            At(ms[1].P, 20, 10, 0);
            At(ms[2].P, 0, 10, 0);
            At(ms[3].P, 10, 0, 0);
        }

        [Fact]
        public void ClData()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A, Machine.WizardIsoType.CL_DATA_FILE);
            List<Move> ms = Run(m, "CUTTER/10,0,0,2,0,0,25\nLOAD/TOOL,5\nFEDRAT/200,MMPM\nSPINDL/1000,CLW\nRAPID\nGOTO/0,0,10\nGOTO/0,0,0\n"
                + "GOTO/10,0,0\nCIRCLE/10,10,0,0,0,1,10\nGOTO/20,10,$\r\n0,0,0,1");

            BullMill t = Assert.IsType<BullMill>(m.MachParams.ToolDataBase.First());
            // D, R and L come from the 1st, 4th and 7th CUTTER numbers.
            Assert.Equal(new[] { 10.0, 2, 25 }, new[] { t.D, t.R, t.L });
            Assert.Equal("T5", t.ToolName);
            Assert.Equal(5, t.ToolNb);
            // RAPID holds for the next GOTO only. CIRCLE together with the GOTO after it gives the
            // arc.
            Assert.Equal(new[] { MoveType.Rapid, MoveType.Linear, MoveType.Linear, MoveType.CircularCCW }, ms.Select(x => x.Type).ToArray());
            Assert.All(ms, x => Assert.Equal("T5", x.Tool));
            Assert.All(ms, x => Assert.Equal(1000, x.S));
            Assert.Equal(200, ms[1].F);
            At(ms[3].P, 20, 10, 0);
            At(ms[3].C, 10, 10, 0);
            // A quarter turn of radius 10 about (10,10,0) is 5π long. The GOTO's trailing 0,0,1 is
            // its axis.
            Assert.Equal(5 * Math.PI, ms[3].Length, 6);
            At(ms[3].A, 0, 0, 1);
            Assert.Equal(9, ms[3].Line);
        }

        [Fact]
        public void LatheDiameterMode()
        {
            Machine diameter = MachineTests.Wizard(Machine.WizardMachType.wLth_ZX);
            Machine radius = MachineTests.Wizard(Machine.WizardMachType.wLth_ZX, diameter: false);

            // In diameter mode X40 is radius 20.
            At(Run(diameter, "G0 X40 Z2").Single().P, 20, 0, 2);
            At(Run(radius, "G0 X40 Z2").Single().P, 40, 0, 2);
        }
    }
}
