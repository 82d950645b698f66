using System;
using System.Collections.Generic;
using System.Linq;
using BeldeNiaLib;
using Xunit;
using static BeldeNia.Tests.InterpreterTests;
using static BeldeNiaLib.FAO;

namespace BeldeNia.Tests
{
    public class CyclesTests
    {
        /// <summary>
        /// The macro tests run on this machine, the one built with the macro-enabled G-code type.
        /// </summary>
        private static Machine Macro()
        {
            return MachineTests.Wizard(Machine.WizardMachType.w3A, Machine.WizardIsoType.GCODE_BMACROS);
        }

        [Theory]
        [InlineData("G98", 20)]
        [InlineData("G99", 2)]
        public void DrillingAtThreePositions(string retraction, double back)
        {
            // Each hole returns to back: the start Z 20 under G98, R 2 under G99. Under G99 the
            // tool is already at R, so two moves drop out: 14 moves under G98, 12 under G99.
            List<Move> ms = Run(MachineTests.Wizard(Machine.WizardMachType.w3A), "G0 X0 Y0 Z20\n" + retraction + " G81 X10 Y0 Z-5 R2 F100\nX20\nX30 Y5\nG80\nX40");

            // Over the hole, down to R, feed to Z, back; a new position, then the rapid after G80.
            Assert.Equal(1 + 3 * 4 - (back == 2 ? 2 : 0) + 1, ms.Count);
            List<Move> feeds = ms.Where(m => m.Type == MoveType.Linear).ToList();
            Assert.Equal(new[] { 10.0, 20, 30 }, feeds.Select(m => m.P.X).ToArray());
            Assert.All(feeds, m => { Assert.Equal(2, m.P0.Z); Assert.Equal(-5, m.P.Z); Assert.Equal(100, m.F); });
            // Only retracts start at the hole bottom, and each of them ends at the return height.
            Assert.All(ms.Where(m => m.P0.Z == -5), m => Assert.Equal(back, m.P.Z));
            // X40 keeps Y5 from the last hole and the return height.
            At(ms.Last().P, 40, 5, back);
            Assert.Equal(MoveType.Rapid, ms.Last().Type);
        }

        [Fact]
        public void LatheRoughingThenFinishing()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.wLth_ZX);
            List<Move> ms = Run(m, "G0 X84 Z2\nG71 U2 R0.5\nG71 P10 Q20 U0.5 W0.1 F0.2\nN10 G0 X40\nG1 Z-20 F0.1\nX60\nZ-40\nN20 X84\nG70 P10 Q20\nG0 X200");

            List<Move> rough = ms.Where(x => x.Line == 2).ToList();
            // Passes carry the F0.2 of the G71 block. The profile's own F0.1 marks the moves along
            // the profile.
            List<Move> passes = rough.Where(x => x.Type == MoveType.Linear && x.F == 0.2).ToList();
            // From X42 (radius) in steps of 2 down to the profile's X20 plus the 0.5 allowance.
            Assert.Equal(new[] { 40.0, 38, 36, 34, 32, 30, 28, 26, 24, 22, 20.5 }, passes.Select(x => x.P.X).ToArray());
            // The profile's Z-40 shifted by the 0.1 of W gives -39.9.
            Assert.Equal(-39.9, passes.First().P.Z, 6);
            Assert.Equal(-19.9, passes.Last().P.Z, 6);
            // No cut enters the profile plus allowance; the last ones follow it, then back to the start.
            Assert.All(rough.Where(x => x.Type == MoveType.Linear), x => Assert.True(x.P.X >= 20.5 - 1e-9 && (x.P.X >= 30.5 - 1e-9 || x.P.Z >= -19.9 - 1e-9)));
            // The diameters 40, 60 and 84 as radii 20, 30 and 42, each plus the 0.5 allowance.
            Assert.Equal(new[] { 20.5, 30.5, 30.5, 42.5 }, rough.Where(x => x.F == 0.1).Select(x => x.P.X).ToArray());
            At(rough.Last().P, 42, 0, 2);
            // The profile blocks run only with G70, then back to the start point.
            List<Move> finish = ms.Where(x => x.Line >= 3 && x.Line <= 8).ToList();
            Assert.Equal(new[] { 3, 4, 5, 6, 7, 8 }, finish.Select(x => x.Line).ToArray());
            At(finish[4].P, 42, 0, -40);
            At(finish[5].P, 42, 0, 2);
            // X200 on the diameter is radius 100.
            At(ms.Last().P, 100, 0, 2);
        }

        [Fact]
        public void SubprogramsAndMacroCall()
        {
            List<Move> ms = Run(Macro(), "O1000\nG0 X0 Y0 Z5\nM98 P0100 L2\n#1 = 7\nG65 P200 A3 B-2\nG1 X#1\nM30\nO0100\nG91 G1 X5 F100\nG90 M99\nO200\nG1 X#1 Y#2\nM99");

            // Leading zeros are dropped from the program number, so P0100 shows as "100".
            Assert.Equal(new[] { "1000", "100", "100", "200", "1000" }, ms.Select(x => x.Sub).ToArray());
            // L2 runs O0100 twice, and its G91 X5 gives 5 then 10. Inside O200, A and B set #1 = 3
            // and #2 = -2. After return #1 is 7 again.
            Assert.Equal(new[] { 0.0, 5, 10, 3, 7 }, ms.Select(x => x.P.X).ToArray());
            At(ms[3].P, 3, -2, 5);
            // Both passes through O0100 report its G1 line, and O200 reports its own.
            Assert.Equal(new[] { 8, 8, 11 }, ms.Skip(1).Take(3).Select(x => x.Line).ToArray());
        }

        [Fact]
        public void LoopsAndJumps()
        {
            List<Move> ms = Run(Macro(), "#1 = 0\nWHILE [#1 LT 3] DO1\n#1 = #1 + 1\nG1 X#1 F100\nEND1\nIF [#1 EQ 3] GOTO 20\nG1 Y99\nN20 G1 Y5");

            Assert.Equal(new[] { 1.0, 2, 3, 3 }, ms.Select(x => x.P.X).ToArray());
            Assert.Equal(5, ms.Last().P.Y);

            List<Move> endless = Run(Macro(), "WHILE [1 EQ 1] DO1\nG91 G1 X1\nEND1");
            Assert.InRange(endless.Count, 1000, 100000);
            // X grows by 1 per pass, so each pass gives exactly one move until the run is cut off.
            Assert.Equal(endless.Count, endless.Last().P.X);
        }

        [Fact]
        public void MacroExpressions()
        {
            // The factor makes trig functions read and return degrees.
            MathParser p = new MathParser(Math.PI / 180);
            // Power is right-associative: 2**9 = 512, not 8**2 = 64.
            Assert.Equal(512, p.Solve("2**3**2"));
            Assert.Equal(6, p.Solve("2*ABS[-3]"));
            Assert.Equal(-2, p.Solve("6/-[3]"));
            Assert.Equal(-5, p.Solve("[-[2]*3+1]"));
            Assert.Equal(0.5, p.Solve("1+SIN[-30]"), 9);
            Assert.Equal(60, p.Solve("ACOS[0.5]"), 9);
            Assert.Equal(45, p.Solve("ATAN[1]"), 9);

            Machine m = Macro();
            // #1 = 4 + 6 = 10, so X = 10 * 0.5 = 5 and Z = -10.
            List<Move> ms = Run(m, "#1 = SQRT[16] + 2*ABS[-3]\n#2 = ATAN[1]\n#3 = 5]\nG1 X[#1*COS[60]] Y#2 Z-#1 F100\nG1 Z#3");
            At(ms[0].P, 5, 45, -10);
            // 5] cannot be read: it gives 0 and the run goes on.
            At(ms[1].P, 5, 45, 0);
        }
    }
}
