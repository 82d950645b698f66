using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BeldeNiaLib;
using Xunit;
using static BeldeNiaLib.FAO;

namespace BeldeNia.Tests
{
    public class PanesTests
    {
        private static readonly Language.LanguageOptions English = Gui.English;

        [Fact]
        public void TextFormColoursALineWithTheMachineStyles()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A);
            // The form's Text is only the file name, while its Name keeps the full path.
            using (var tf = new TextForm("/tmp/NewFile0.txt"))
            {
                Assert.Equal("NewFile0.txt", tf.Text);
                Assert.Equal("/tmp/NewFile0.txt", tf.Name);
                // Reading Handle creates the editor's window before the text and styles are
                // applied, since the colours are read back from the live control.
                var handle = tf.Editor.Handle;
                tf.Editor.Text = "G1 X10.5 Y-2 F100";
                tf.IniStyles(m.LexerDefinition);
                // Pending messages are processed before the colours are read back.
                Application.DoEvents();
                // Styles are found by matching the word with their regex, so the test does not
                // depend on the order of the styles.
                Parser.LexerStyle x = m.LexerDefinition.LexerStyles.First(s => s.RegexKeys.IsMatch("X10.5"));
                Parser.LexerStyle y = m.LexerDefinition.LexerStyles.First(s => s.RegexKeys.IsMatch("Y-2"));
                // Offsets 0 and 4 check the first and last characters of "X10.5".
                Assert.Equal(x.Color.ToArgb(), ColourAt(tf, "X10.5", 0));
                Assert.Equal(x.Color.ToArgb(), ColourAt(tf, "X10.5", 4));
                Assert.Equal(y.Color.ToArgb(), ColourAt(tf, "Y-2", 2));

                // Coloured as the lexer reads it: LT and DO1 belong to the loop, not to a tool call or a program start.
                Machine macro = MachineTests.Wizard(Machine.WizardMachType.w3A, Machine.WizardIsoType.GCODE_BMACROS);
                tf.Editor.Text = "WHILE [#1 LT 4] DO1";
                tf.IniStyles(macro.LexerDefinition);
                Application.DoEvents();
                int loop = macro.LexerDefinition.LexerStyles.Single(s => s.CmdName == "While").Color.ToArgb();
                // If the two colours were equal, the loop checks below could not tell a loop from
                // a tool call.
                Assert.NotEqual(macro.LexerDefinition.LexerStyles.Single(s => s.CmdName == "Tool Call").Color.ToArgb(), loop);
                Assert.Equal(loop, ColourAt(tf, "LT 4", 1));
                Assert.Equal(loop, ColourAt(tf, "DO1", 1));
            }
        }

        /// <summary>The colour the editor shows at a character of the first occurrence of a text.</summary>
        private static int ColourAt(TextForm tf, string text, int offset)
        {
            // This selects one character at the first occurrence of the text plus the offset, and
            // SelectionColor then gives that character's colour.
            tf.Editor.Select(tf.Editor.Text.IndexOf(text) + offset, 1);
            return tf.Editor.SelectionColor.ToArgb();
        }

        [Fact]
        public void LexerOptionsEditsAClone()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w3A);
            using (var tf = new TextForm("/tmp/a.nc"))
            using (var lo = new LexerOptions(English))
            {
                lo.LoadLexerDefinition(0, m.LexerDefinition, tf.Editor);
                // Style index 1 is shown as tree node 1.
                bool keep = m.LexerDefinition.LexerStyles[1].KeepIfFound;
                lo.Tree.SelectedNode = lo.Tree.Nodes[1];
                lo.KeepCheckBox.Checked = !keep;
                // The dialog's copy changes while the machine's own definition keeps the old flag.
                Assert.Equal(!keep, lo.LexerDefinition.LexerStyles[1].KeepIfFound);
                Assert.Equal(keep, m.LexerDefinition.LexerStyles[1].KeepIfFound);
            }
        }

        [Fact]
        public void TreeLayoutOfTwoProcessedJobsUnderEachFilter()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w4A_A, Machine.WizardIsoType.GCODE_BMACROS, kin: true);
            var opts = new Misc.MainOptions();
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "beldenia-tree");
            System.IO.Directory.CreateDirectory(dir);
            string a = System.IO.Path.Combine(dir, "a.nc"), b = System.IO.Path.Combine(dir, "b.nc");
            // Program O1000 calls subprogram O0100 through M98 and changes tool twice. The sub
            // names come back as "1000" and "100", without the leading zero.
            System.IO.File.WriteAllText(a, "O1000\nT1 M6\nG0 X0 Y0 Z5\nM98 P0100\nT2 M6\nG1 X10 F100\nM30\nO0100\nG1 X5 F100\nM99\n");
            System.IO.File.WriteAllText(b, "G0 X0 Y0\nG1 X1 F100\n");
            using (var container = new TextFormContainer())
            using (var tree = new TreeForm())
            {
                var jobs = new List<Job> { new Job(a, container), new Job(b, container) };
                foreach (Job j in jobs) j.Process(m, opts.GraphicOpts);
                jobs[0].SolidList.Add(new Job.JobSolid("/parts/p.stl", 0, 0, 0, 0, 0, 0));
                // A hidden job is shown as an unchecked root.
                jobs[1].Hide = true;
                Assert.Equal(new[] { "1000", "100" }, jobs[0].SubParams.Select(x => x.JobSubName));
                Assert.Equal(2, jobs[0].ToolParams.Count);

                foreach (var filter in new[] { Misc.MainOptions.FilterType.NONE, Misc.MainOptions.FilterType.SUB, Misc.MainOptions.FilterType.TOOL })
                {
                    opts.Filter = filter;
                    // The roots are the two jobs, named by their paths, then the machine, which
                    // has one child per kinematic element.
                    tree.PopulateTree(jobs, m.Name, m.Kin, 1, opts);
                    TreeNodeCollection roots = tree.Tree.Nodes;
                    Assert.Equal(new[] { a, b, m.Name }, roots.Cast<TreeNode>().Select(n => n.Name));
                    Assert.Equal(new[] { true, false }, new[] { roots[0].Checked, roots[1].Checked });
                    Assert.Equal(m.Kin.Elements.Count, roots[2].Nodes.Count);
                    // Under SUB the job node lists its sub names first, under TOOL its tool names,
                    // and under NONE nothing. The solid always follows these, so SUB gives 2 + 1 =
                    // 3 nodes.
                    var before = filter == Misc.MainOptions.FilterType.SUB ? jobs[0].SubParams.Select(x => x.JobSubName)
                        : filter == Misc.MainOptions.FilterType.TOOL ? jobs[0].ToolParams.Select(x => x.JobToolName) : new string[0];
                    Assert.Equal(before, roots[0].Nodes.Cast<TreeNode>().Take(before.Count()).Select(n => n.Text));
                    Assert.Equal("/parts/p.stl", roots[0].Nodes[before.Count()].Name);
                    Assert.Equal(before.Count() + 1, roots[0].Nodes.Count);
                }
            }
        }
    }
}
