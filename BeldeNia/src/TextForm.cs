using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ScintillaNET;
using WeifenLuo.WinFormsUI.Docking;
using static BeldeNiaLib.Parser;

namespace BeldeNia
{
    /// <summary>
    /// The editor tab of one job. Name is the job's full path (jobs are found by it), Text the
    /// file name. The text is coloured by the machine's lexer styles: each token takes the colour
    /// of its style, as the lexer reads it.
    /// </summary>
    public class TextForm : DockContent
    {
        public Scintilla Editor;
        /// <summary>Marker of the caret line and the line before it.</summary>
        public const int CaretLineMarker = 5;
        private LexerDefinition Definition;
        /// <summary>Where the last insertion started and its length: the lines from there to its end
        /// or the caret are coloured again (all of them when the whole text is set).</summary>
        private int EditStart, EditLength;

        /// <summary>The file's full path, free of any caption decoration.</summary>
        public string CleanFileName => Name;

        public TextForm(string fullName)
        {
            Name = fullName;
            Text = Path.GetFileName(fullName);
            ToolTipText = fullName;
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            DockAreas = DockAreas.Document | DockAreas.Float;
            Editor = new Scintilla { Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10F) };
            Editor.InsertCheck += (s, ea) => { EditStart = Editor.SelectionStart; EditLength = ea.Text.Length; };
            Editor.TextChanged += (s, ea) => { Colour(Math.Min(EditStart, Editor.CurrentPosition), Math.Max(EditStart + EditLength, Editor.CurrentPosition)); EditLength = 0; };
            Controls.Add(Editor);
            // Mono raises no Enter for a form docked in a panel when its editor takes the focus
            // (clicking its tab or text); the job manager makes the entered job current.
            Editor.GotFocus += (s, ea) => OnEnter(ea);
        }

        /// <summary>Style number of lexer style k: 1 up (0 is plain text), leaving out Scintilla's own 32 to 39.</summary>
        private static int StyleOf(int k) => k + 1 < 32 ? k + 1 : k + 9;

        /// <summary>Colours the whole text with the definition's styles and sets up the caret-line marker.</summary>
        public void IniStyles(LexerDefinition definition)
        {
            Definition = definition;
            for (int k = 0; k < definition.LexerStyles.Count && StyleOf(k) < 256; k++)
            {
                Editor.Styles[StyleOf(k)].ForeColor = definition.LexerStyles[k].Color;
            }
            Editor.Markers[CaretLineMarker].SetBackColor(Color.FromArgb(232, 242, 254));
            Colour(0, Editor.TextLength);
        }

        /// <summary>Styles the lines from the one holding start to the one holding end.</summary>
        private void Colour(int start, int end)
        {
            if (Definition == null) return;
            for (int i = Editor.LineFromPosition(start); i <= Editor.LineFromPosition(end); i++)
            {
                Line line = Editor.Lines[i];
                string text = line.Text;
                int[] styles = new int[text.Length];
                foreach (var token in Tokenize(Definition.LexerStyles, text.TrimEnd('\r', '\n'), 0, int.MaxValue))
                {
                    if (StyleOf(token.Style) < 256)
                        for (int c = token.Start; c < token.End; c++) styles[c] = StyleOf(token.Style);
                }
                Editor.StartStyling(line.Position);
                for (int c = 0, run; c < text.Length; c += run)
                {
                    for (run = 1; c + run < text.Length && styles[c + run] == styles[c]; run++) { }
                    Editor.SetStyling(run, styles[c]);
                }
            }
        }
    }
}
