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
            using (var tf = new TextForm("/tmp/NewFile0.txt"))
            {
                Assert.Equal("NewFile0.txt", tf.Text);
                Assert.Equal("/tmp/NewFile0.txt", tf.Name);
                var handle = tf.Editor.Handle;
                tf.Editor.Text = "G1 X10.5 Y-2 F100";
                tf.IniStyles(m.LexerDefinition);
                Application.DoEvents();
                Parser.LexerStyle x = m.LexerDefinition.LexerStyles.First(s => s.RegexKeys.IsMatch("X10.5"));
                Parser.LexerStyle y = m.LexerDefinition.LexerStyles.First(s => s.RegexKeys.IsMatch("Y-2"));
                Assert.Equal(x.Color.ToArgb(), ColourAt(tf, "X10.5", 0));
                Assert.Equal(x.Color.ToArgb(), ColourAt(tf, "X10.5", 4));
                Assert.Equal(y.Color.ToArgb(), ColourAt(tf, "Y-2", 2));
            }
        }

        /// <summary>The colour the editor shows at a character of the first occurrence of a text.</summary>
        private static int ColourAt(TextForm tf, string text, int offset)
        {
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
                bool keep = m.LexerDefinition.LexerStyles[1].KeepIfFound;
                lo.Tree.SelectedNode = lo.Tree.Nodes[1];
                lo.KeepCheckBox.Checked = !keep;
                Assert.Equal(!keep, lo.LexerDefinition.LexerStyles[1].KeepIfFound);
                Assert.Equal(keep, m.LexerDefinition.LexerStyles[1].KeepIfFound);
            }
        }
    }
}
