using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BeldeNiaLib;
using Xunit;
using static BeldeNia.Tests.StartTests;

namespace BeldeNia.Tests
{
    /// <summary>
    /// The Machining tab of the started program: jog in manual mode, its options, and the offset
    /// tables of Set Offset and Clear Offset followed by the reprocessed moves.
    /// </summary>
    public class MachiningTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test and disposes it afterwards, so each test starts and
        /// closes its own program.
        /// </summary>
        private readonly StartTests start = new StartTests();

        public void Dispose() => start.Dispose();

        /// <summary>
        /// Reads the job manager's private machine list, indexed by its private current-machine id,
        /// so jog results are read from the machine in use.
        /// </summary>
        private static Machine Machine(JobManager jm) => Get<System.Collections.Generic.List<Machine>>(jm, "MachineList")[Get<int>(jm, "CurrentMachineId")];

        [Fact]
        public void JogMovesTheMachineStateByTheStepAndJogOffReturnsToFileMode()
        {
            JobManager jm = start.Start(start.NcFile("part.nc"));
            Click(jm, "JogButton");
            Assert.Equal("Manual", Get<object>(jm, "OpMode").ToString());
            Assert.True(Get<RibbonItem>(jm, "XP").Enabled);
            double x = Machine(jm).Kin.CurrentState.P.X;
            Click(jm, "XP");
            Click(jm, "XP");
            // Two XP clicks at the default XYZ step add 20 to X, so each click moves by one step
            // of 10.
            Assert.Equal(x + 20, Machine(jm).Kin.CurrentState.P.X);
            Click(jm, "JogButton");
            Assert.Equal("File", Get<object>(jm, "OpMode").ToString());
            Assert.False(Get<RibbonItem>(jm, "XP").Enabled);
        }

        [Fact]
        public void JogOptionsChangeTheSteps()
        {
            JobManager jm = start.Start(start.NcFile("part.nc"));
            Click(jm, "JogButton");
            // The answer is registered before the click because the options dialog is modal. The
            // first NumericUpDown is the XYZ step and the last is the ABC step.
            Func<bool> asked = Answer("Apply", f => { f.Controls.OfType<NumericUpDown>().First().Value = 2.5m; f.Controls.OfType<NumericUpDown>().Last().Value = 45; });
            Click(jm, "JogOptionsButton");
            Assert.True(asked());
            Assert.Equal(2.5, Get<double>(jm, "JogStepXYZ"));
            Assert.Equal(45, Get<double>(jm, "JogStepABC"));
        }

        [Fact]
        public void AnOffsetSetInTheGridShiftsTheReprocessedMovesAndClearOffsetUndoesIt()
        {
            JobManager jm = start.Start(start.NcFile("part.nc", "G90 G17 G54\r\nT21 M6\r\nG0 X0 Y0 Z5\r\nG1 X40\r\nM30"));
            Click(jm, "SetOffsetButton");
            PropertyForm grid = Get<PropertyForm>(jm, "PropertyForm");
            PropertyDescriptorCollection rows = TypeDescriptor.GetProperties(grid.Grid.SelectedObject);
            // Display names may carry zero-width spaces, which are trimmed so a plain label
            // matches.
            PropertyDescriptor Row(string name) => rows.Cast<PropertyDescriptor>().First(p => p.Category == "G54 [0]" && p.DisplayName.Trim('\u200B') == name);
            Row("X").SetValue(grid.Grid.SelectedObject, 100.0);
            // The enabled row is found by its language label, so the same lookup works in any
            // language.
            Row(Get<Misc.MainOptions>(jm, "MainOpts").LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.MACH_POST_ENABLED]).SetValue(grid.Grid.SelectedObject, true);
            grid.ApplyButton.PerformClick();
            // The offset of 100 is added to X0 and X40, giving 100 and 140. Both the value and the
            // enabled row are needed.
            Assert.Equal(new[] { 100.0, 140.0 }, Current(jm).MoveList.Select(m => m.P.X));
            Click(jm, "ClearOffsetButton");
            Assert.Equal(new[] { 0.0, 40.0 }, Current(jm).MoveList.Select(m => m.P.X));
        }
    }
}
