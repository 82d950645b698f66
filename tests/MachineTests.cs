using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BeldeNiaLib;
using Xunit;
using static BeldeNiaLib.FAO;
using static BeldeNiaLib.Parser;

namespace BeldeNia.Tests
{
    public class MachineTests
    {
        /// <summary>
        /// Defaults are extended G-code, no kinematics, and a lathe X read as a diameter.
        /// </summary>
        internal static Machine Wizard(Machine.WizardMachType type, Machine.WizardIsoType iso = Machine.WizardIsoType.GCODE_EXTENDED, bool kin = false, bool diameter = true)
        {
            return new Machine(new Machine.WizardParams { Name = "M", MachType = type, IsoType = iso, IncludeKin = kin, LatheDiameterDef = diameter });
        }

        private static List<CommandLink> Links(Machine m, string cmdName)
        {
            // First throws when no rule has that name. Links come in option order.
            return m.LexerDefinition.LexerStyles.First(s => s.CmdName == cmdName).MatchOptions.Select(o => o.Link).ToList();
        }

        [Fact]
        public void WizardThreeAxisGcode()
        {
            Machine m = Wizard(Machine.WizardMachType.w3A);
            Assert.Equal("M", m.Name);
            Assert.Equal(MachiningMode.Standard, m.MachParams.Mode);
            Assert.Equal(6, m.MachParams.ToolDataBase.Count);
            // Home Z150 is where the interpreter's first move starts.
            Assert.Equal(150, m.MachParams.HomePosXYZ.Z);
            Assert.Equal(new List<CommandLink> { CommandLink.Linear }, Links(m, "Linear Move"));
            // Table 0 is G54, the one the offset tests change.
            Assert.Equal(new[] { "G54", "G55", "G56", "G57", "G58", "G59" }, m.MachParams.OffSetTables.Select(o => o.Name));
            Assert.Empty(m.Kin.Elements);
            // The catch-all G rule comes last.
            Assert.Equal("Other Geometric functions", m.LexerDefinition.LexerStyles.Last().CmdName);
        }

        [Fact]
        public void WizardFiveAxisHeadHeadWithKinematics()
        {
            Machine m = Wizard(Machine.WizardMachType.w5AHH_AB, kin: true);
            Assert.Equal(MachiningMode.FiveAxisHH, m.MachParams.Mode);
            Assert.Equal(Machine.MachineParams.CameraPlane.XZ, m.MachParams.CamPlane);
            Assert.Equal(1, m.MachParams.Rot[0].X);
            Assert.Equal(1, m.MachParams.Rot[1].Y);
            Assert.Equal(160, m.MachParams.Ori[1].Z);
            Assert.Contains(m.Kin.Elements, e => e.Type == Kinematics.ElementType.ROT_1);
            Assert.Contains(m.Kin.Elements, e => e.Type == Kinematics.ElementType.ROT_2 && e.DY == -160);
            Assert.All(m.MachParams.ToolDataBase, t => Assert.Equal("MACH//Holder.stl", t.HolderStlPath));
            // In the macro dialect an A, B or C expression turns the axis that the plain letter turns.
            foreach (var type in new[] { Machine.WizardMachType.w5AHH_AC, Machine.WizardMachType.w5AHH_BC })
            {
                Machine macro = Wizard(type, Machine.WizardIsoType.GCODE_BMACROS);
                // The AC machine checks A and C, the BC machine B and C. Only the last link of
                // each rule is compared.
                foreach (string letter in new[] { type == Machine.WizardMachType.w5AHH_AC ? "A" : "B", "C" })
                    Assert.Equal(Links(macro, letter).Last(), Links(macro, letter + "#").Last());
            }
        }

        [Fact]
        public void WizardLatheAndClData()
        {
            Machine lathe = Wizard(Machine.WizardMachType.wLth_ZX);
            Assert.Equal(WorkingPlane.XZ, lathe.MachParams.WorkPlane);
            Assert.Equal(Machine.MachineType.Lathe, lathe.MachParams.Type);
            Assert.Equal(Machine.MachineParams.CameraPitch.p90, lathe.MachParams.CamPitch);
            Assert.Empty(lathe.MachParams.ToolDataBase);
            Assert.Contains(CommandLink.LatheCycleDepth, Links(lathe, "U"));

            Machine cl = Wizard(Machine.WizardMachType.w3A, Machine.WizardIsoType.CL_DATA_FILE);
            Assert.Equal(CoordDefinition.DirVector, cl.MachParams.CoordDef);
            Assert.Equal(1, cl.MachParams.ABCConversionFactor.X);
            Assert.Single(cl.MachParams.ToolDataBase);
            Assert.NotEmpty(cl.LexerDefinition.SplitKeys);
            // Every CL rule can therefore match again within a block, unlike R in the G-code set.
            Assert.All(cl.LexerDefinition.LexerStyles, s => Assert.True(s.KeepIfFound));
            Assert.Contains(CommandLink.SetToolDiameter, Links(cl, "CUTTER"));
        }

        [Fact]
        public void IsoGcodeBuildsItsRuleSet()
        {
            // These flags give 3 variables, 5 tools and a G65 rule. With only the second flag set,
            // the machine is a lathe with a flipped camera.
            Machine m = Machine.IsoGcode(true, false, true, true);
            Assert.Equal(3, m.MachParams.Vars.Count);
            Assert.Equal(5, m.MachParams.ToolDataBase.Count);
            Assert.Contains(m.LexerDefinition.LexerStyles, s => s.CmdName == "G65");
            Machine lathe = Machine.IsoGcode(false, true, false, false);
            Assert.Equal(Machine.MachineType.Lathe, lathe.MachParams.Type);
            Assert.True(lathe.MachParams.CamIsFlipped);
        }

        [Fact]
        public void XmlRoundTripKeepsTheMachine()
        {
            Machine m = Wizard(Machine.WizardMachType.w4A_A, kin: true);
            var xs = new XmlSerializer(typeof(Machine));
            var sw = new StringWriter();
            xs.Serialize(sw, m);
            Machine r = (Machine)xs.Deserialize(new StringReader(sw.ToString()));
            Assert.Equal(m.Name, r.Name);
            // XmlSerializer adds read items to any list the constructor already filled, so equal
            // counts show nothing was doubled.
            Assert.Equal(m.LexerDefinition.LexerStyles.Count, r.LexerDefinition.LexerStyles.Count);
            // Color equality also compares names; ToArgb compares the value alone.
            Assert.Equal(m.LexerDefinition.LexerStyles[3].Color.ToArgb(), r.LexerDefinition.LexerStyles[3].Color.ToArgb());
            // The read rule must still match through its regex, not only keep its key text.
            Assert.True(r.LexerDefinition.LexerStyles[3].RegexKeys.IsMatch("Z-1.5"));
            Assert.Equal(m.MachParams.ToolDataBase.Select(t => t.ToolName), r.MachParams.ToolDataBase.Select(t => t.ToolName));
            Assert.Equal(m.MachParams.Mode, r.MachParams.Mode);
            Assert.Equal(3, r.MachParams.Rot.Length);
            Assert.Equal(m.MachParams.Rot[0].X, r.MachParams.Rot[0].X);
            Assert.Equal(m.Kin.Elements.Count, r.Kin.Elements.Count);
            Assert.Equal(m.Kin.Elements[0].Color.ToArgb(), r.Kin.Elements[0].Color.ToArgb());
            Assert.Equal(m.Kin.Elements.Select(e => e.Type), r.Kin.Elements.Select(e => e.Type));
        }
    }

    public class ApiTests
    {
        [Fact]
        public void WriteAndWriteLineKeepColourRunsAndRefLines()
        {
            // API state is static, so each field is set afresh and no other test leaves anything
            // behind.
            API.Output = new List<string> { "" };
            API.RefLines = new List<int>();
            API.OutputColorList = new List<Color> { Color.Black };
            API.OutputColorTable = new List<int[]> { new int[] { 0, 0 } };
            API.Write("ab", Color.Red);
            API.WriteLine("cd", Color.Red, 4);
            API.WriteLine("e");
            // WriteLine ends the current line and opens a new empty one; Write only appends.
            Assert.Equal(new[] { "abcd", "e", "" }, API.Output);
            // One entry is added per ended line, and a line with no ref line gives -1.
            Assert.Equal(new[] { 4, -1 }, API.RefLines);
            Assert.Equal(new[] { 5, 1 }, API.OutputColorTable[1]);
            Assert.Equal(new[] { 2, 0 }, API.OutputColorTable[2]);
        }

        [Fact]
        public void GetMovesAndMachineConfig()
        {
            var m = new Move { Type = MoveType.CircularCCW, P0 = new Coord(1, 2, 3), P = new Coord(4, 5, 6), C = new Coord(7, 8, 9), F = 100, Tool = "T1", Line = 3 };
            API.Move a = API.GetMoves(new List<Move> { m }).Single();
            Assert.Equal(API.MoveType.CircularCCW, a.Type);
            Assert.Equal(new[] { 1.0, 4, 7 }, new[] { a.X_, a.X, a.I });
            Assert.Equal(3, a.RefLine);
            Assert.Equal(5, new API.MachineConfig(MachineTests.Wizard(Machine.WizardMachType.w5A_AB).MachParams).N_AXIS);
            Assert.Equal(4, new API.MachineConfig(MachineTests.Wizard(Machine.WizardMachType.w4AH_B).MachParams).N_AXIS);
            // Default params count 3 axes.
            Assert.Equal(3, new API.MachineConfig(new Machine.MachineParams()).N_AXIS);
        }
    }
}
