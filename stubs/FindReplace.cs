// Stand-in for the package ScintillaNET_FindReplaceDialog (class FindReplace), written for this
// project because no registry here serves that package. It is a small modeless dialog bound to
// one Scintilla editor: Find (next, wrapping, optional match case) and Replace (one, all).
// Replacements go through the editor's selection, so they can be undone.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ScintillaNET;

namespace ScintillaNET_FindReplaceDialog
{
    public class FindReplace
    {
        private FindReplaceForm form;

        /// <summary>The editor searched; can be changed while the dialog is open.</summary>
        public Scintilla Scintilla { get; set; }

        public void ShowFind() => Open(false);
        public void ShowReplace() => Open(true);

        private void Open(bool replace)
        {
            if (form == null || form.IsDisposed) form = new FindReplaceForm(this);
            form.SetMode(replace);
            var owner = Scintilla?.TopLevelControl as Form;
            if (!form.Visible)
            {
                if (owner != null && form.Owner == null) form.Owner = owner;
                if (owner != null)
                    form.Location = new Point(owner.Left + (owner.Width - form.Width) / 2, owner.Top + (owner.Height - form.Height) / 3);
                form.Show();
            }
            if (Scintilla != null && Scintilla.SelectionLength > 0 && !Scintilla.SelectedText.Contains("\n"))
                form.FindText = Scintilla.SelectedText;
            form.Activate();
            form.FocusFind();
        }

        /// <summary>Selects the next match after the selection, wrapping to the top. Returns false if none.</summary>
        internal bool FindNext(string what, bool matchCase)
        {
            var ed = Scintilla;
            if (ed == null || string.IsNullOrEmpty(what)) return false;
            var cmp = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            string text = ed.Text;
            int start = Math.Min(text.Length, ed.SelectionStart + ed.SelectionLength);
            int i = text.IndexOf(what, start, cmp);
            if (i < 0) i = text.IndexOf(what, 0, cmp);
            if (i < 0) return false;
            ed.Select(i, what.Length);
            ed.ScrollToCaret();
            return true;
        }

        /// <summary>Replaces the selection if it is a match, then finds the next one.</summary>
        internal bool ReplaceNext(string what, string with, bool matchCase)
        {
            var ed = Scintilla;
            if (ed == null || string.IsNullOrEmpty(what)) return false;
            if (string.Equals(ed.SelectedText, what, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                ed.SelectedText = with ?? "";
            return FindNext(what, matchCase);
        }

        /// <summary>Replaces every match as one undoable change; returns how many.</summary>
        internal int ReplaceAll(string what, string with, bool matchCase)
        {
            var ed = Scintilla;
            if (ed == null || string.IsNullOrEmpty(what)) return 0;
            var rx = new Regex(Regex.Escape(what), matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            string text = ed.Text;
            int n = rx.Matches(text).Count;
            if (n == 0) return 0;
            string result = rx.Replace(text, (with ?? "").Replace("$", "$$"));
            int caret = ed.SelectionStart;
            ed.SelectAll();
            ed.SelectedText = result;
            ed.Select(Math.Min(caret, ed.TextLength), 0);
            return n;
        }
    }

    internal sealed class FindReplaceForm : Form
    {
        private readonly FindReplace owner;
        private readonly TextBox find = new TextBox(), replace = new TextBox();
        private readonly Label replaceLabel = new Label { Text = "Replace with:", AutoSize = true }, status = new Label { AutoSize = true, ForeColor = Color.DimGray };
        private readonly CheckBox matchCase = new CheckBox { Text = "Match case", AutoSize = true };
        private readonly Button findNext = new Button { Text = "Find next" }, replaceOne = new Button { Text = "Replace" }, replaceAll = new Button { Text = "Replace all" }, close = new Button { Text = "Close" };

        public FindReplaceForm(FindReplace owner)
        {
            this.owner = owner;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            KeyPreview = true;
            ClientSize = new Size(420, 128);
            var findLabel = new Label { Text = "Find what:", AutoSize = true, Location = new Point(8, 12) };
            find.SetBounds(96, 8, 220, 22);
            replaceLabel.Location = new Point(8, 42);
            replace.SetBounds(96, 38, 220, 22);
            matchCase.Location = new Point(96, 68);
            status.Location = new Point(8, 100);
            findNext.SetBounds(326, 7, 86, 24);
            replaceOne.SetBounds(326, 37, 86, 24);
            replaceAll.SetBounds(326, 67, 86, 24);
            close.SetBounds(326, 97, 86, 24);
            Controls.AddRange(new Control[] { findLabel, find, replaceLabel, replace, matchCase, status, findNext, replaceOne, replaceAll, close });
            AcceptButton = findNext;
            CancelButton = close;

            findNext.Click += (s, e) => status.Text = owner.FindNext(find.Text, matchCase.Checked) ? "" : "Not found.";
            replaceOne.Click += (s, e) => status.Text = owner.ReplaceNext(find.Text, replace.Text, matchCase.Checked) ? "" : "Not found.";
            replaceAll.Click += (s, e) => status.Text = owner.ReplaceAll(find.Text, replace.Text, matchCase.Checked) + " replaced.";
            close.Click += (s, e) => Hide();
        }

        public string FindText { get => find.Text; set => find.Text = value; }
        public void FocusFind() { find.Focus(); find.SelectAll(); }

        public void SetMode(bool withReplace)
        {
            Text = withReplace ? "Replace" : "Find";
            replaceLabel.Visible = replace.Visible = replaceOne.Visible = replaceAll.Visible = withReplace;
            status.Text = "";
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing only hides, so the texts are kept for the next search.
            if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); }
            base.OnFormClosing(e);
        }
    }
}
