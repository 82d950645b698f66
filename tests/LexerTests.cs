using System.Collections.Generic;
using System.Linq;
using BeldeNiaLib;
using Xunit;
using static BeldeNiaLib.FAO;
using static BeldeNiaLib.Parser;

namespace BeldeNia.Tests
{
    public class LexerTests
    {
        private static List<Block> Lex(Machine m, string text)
        {
            var parser = new Parser();
            parser.ComputeRawJob(text, m.LexerDefinition);
            return parser.Rawoperation.Blocks;
        }

        private static string Show(Block b)
        {
            // Commands without a value show as "Link=".
            return string.Join(" ", b.Commands.Select(c => c.Link + "=" + c.Value));
        }

        [Fact]
        public void WizardGcodeLineGivesLinksAndValues()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A);
            var parser = new Parser();
            var progress = new List<int>();
            parser.ReportProgressParsing += (s, e) => progress.Add(e.GetProgress());
            parser.ComputeRawJob("N10 G01 X10.5 Y-2 F100 (COMMENT X5)\r\nG02 X 1 0.5 I5 J0", m.LexerDefinition);
            Block b = parser.Rawoperation.Blocks[0];
            // The comment gives one None command, and the X5 inside it is not read.
            Assert.Equal("BlockNumber=10 Linear= AxisX=10.5 AxisY=-2 SetFeedRate=100 None=", Show(b));
            // The value's inner blanks go; the number after X is read whole.
            Assert.Equal("CircularCW= AxisX=10.5 ArcCenterX=5 ScaleX=5 ArcCenterY=0 ScaleY=0", Show(parser.Rawoperation.Blocks[1]));
            // Lines count from 0, and \r\n ends a single line.
            Assert.Equal(1, parser.Rawoperation.Blocks[1].Line);
            // Progress comes once per line as a percentage: two lines give 50, then 100.
            Assert.Equal(new[] { 50, 100 }, progress);
        }

        [Fact]
        public void IsoGcodeLetterKeysTakeTheValueAfterThem()
        {
            Machine m = Machine.IsoGcode(true, false, true, false);
            var blocks = Lex(m, "N10 G01 X 10.5 Y-2 F100 (COMMENT X5)\nG1 X#1 Y-[#2+[#3*2]] M30\nM3 M8");
            // "X 10.5" gives 10.5, as "X10.5" does.
            Assert.Equal("BlockNumber=10 Linear= AxisX=10.5 AxisY=-2 SetFeedRate=100 None=", Show(blocks[0]));
            // An expression key outranks the bare letter and keeps its text.
            Assert.Equal("Linear= NextIsExpression= AxisX=#1 NextIsExpression= AxisY=-[#2+[#3*2]] SubEnd=", Show(blocks[1]));
            // M3 and M8 each become a SetVar with a name and a value.
            Assert.Equal("SetVar= SetVarName=SPINDLE SetVarValue=CW (M3) SetVar= SetVarName=FLOOD COOLANT SetVarValue=ON", Show(blocks[2]));
        }

        [Fact]
        public void StyleWithoutKeepIfFoundMatchesOncePerBlock()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A);
            // R is kept out after its first match; X stays in play.
            Assert.Equal("AxisX=1 ArcRadius=3 RotateAngle=3 DrillCycleRetractionValue=3 AxisX=2", Show(Lex(m, "X1 R3 X2 R4")[0]));
        }

        [Fact]
        public void AptStatementContinuedAndCutterIndexedValues()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A, Machine.WizardIsoType.CL_DATA_FILE);
            var blocks = Lex(m, "CUTTER/10,0,0,2,0,0,25\nGOTO/ 10.0, 20.0, $\n 5.0\nFEDRAT/ 250.0\nCUTTER/6,0,0,3");
            // Diameter, corner and cut length come from the 1st, 4th and 7th numbers.
            Assert.Equal("SetTool= SetToolDiameter=10 SetToolZCorner=2 SetToolAngle=0 SetToolCutLength=25", Show(blocks[0]));
            Assert.Equal("RapidOrLinear= AxisX=10.0 AxisY=20.0 AxisZ=5.0 Linear=", Show(blocks[1]));
            Assert.Equal(new[] { 0, 1, 3, 4 }, blocks.Select(b => b.Line));
            // Missing indexed numbers give no value.
            Assert.Equal("SetTool= SetToolDiameter=6 SetToolZCorner=3", Show(blocks[3]));
        }

        [Fact]
        public void G90AgainstG901InBothRuleSets()
        {
            // G17 is not G1; M30 ends the program in the wizard's set and is no M3 in the plain one.
            foreach (var (m, second) in new[] { (MachineTests.Wizard(Machine.WizardMachType.w3A), "SetWorkingPlaneXY= SubEnd="),
                                                (Machine.IsoGcode(false, false, false, false), "SetWorkingPlaneXY= None=") })
            {
                // G90.1 comes first, so a G90 key that stopped at the prefix would take it.
                var blocks = Lex(m, "G90.1 G90\nG17 M30");
                Assert.Equal(CommandLink.SetIJKAbsolute, blocks[0].Commands[0].Link);
                Assert.Equal(CommandLink.SetXYZAbsolute, blocks[0].Commands[1].Link);
                Assert.Equal(second, Show(blocks[1]));
            }
        }

        [Fact]
        public void CheckKeysIndicatorMarksTokenAndValue()
        {
            Machine m = Machine.IsoGcode(false, false, false, false);
            LexerDefinition def = m.LexerDefinition;
            string line = "G1 (A B) X 12.5 Y3";
            // indexlen goes in as how many characters to search from the start index and comes
            // back as the match's offset; pos comes back as the match's length. Here "(A B)" at 3
            // gives offset 0, length 5.
            int indexlen = line.Length - 3, pos = 0, style = 0;
            def.CheckKeysIndicator(line, 3, ref indexlen, ref pos, ref style);
            Assert.Equal(new[] { 0, 5, def.LexerStyles.FindIndex(s => s.CmdName == "Brackets Comment") }, new[] { indexlen, pos, style });
            indexlen = line.Length - 8;
            def.CheckKeysIndicator(line, 8, ref indexlen, ref pos, ref style);
            // From index 8, the blank, the X match sits at offset 1 and is six characters long.
            Assert.Equal("X 12.5", line.Substring(8 + indexlen, pos));
            int start = 0, length = 0;
            def.LexerStyles[style].MatchOptions[0].CheckKeysIndicator("X 12.5", ref start, ref length);
            // The option's value starts one past X: " 12.5", blank included.
            Assert.Equal(new[] { 1, 5 }, new[] { start, length });
            // Only "Y3" is searched.
            indexlen = 2;
            def.CheckKeysIndicator(line, 16, ref indexlen, ref pos, ref style);
            Assert.Equal(new[] { 0, 2 }, new[] { indexlen, pos });
        }
    }
}
