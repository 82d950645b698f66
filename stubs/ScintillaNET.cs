// Stand-in for the package ScintillaNET (class ScintillaNET.Scintilla), written for this project
// because no registry here serves that package. It is a plain-text code editor built on
// RichTextBox: it keeps its own undo/redo history, raises InsertCheck before typed or pasted text
// goes in (the handler may rewrite it) and UpdateUI when the caret, text or scroll changes, and
// gives Scintilla-style access to lines, positions, styles (per-character colour and bold, set
// with StartStyling/SetStyling), line markers (a translucent band over each marked line) and
// indicators (Box: a frame around the range; FullBox: a translucent fill). Markers and
// indicators are painted over the text after each paint, because Mono's RichTextBox does not
// paint background colours. Style colours are applied to the lines on screen only (Mono's
// RichTextBox formats slowly), the rest when scrolled into view. Only the members this project
// calls, plus the styling calls TextForm uses to colour text by the lexer, exist.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNET
{
    public enum IndicatorStyle { Box, FullBox }

    public class UpdateUIEventArgs : EventArgs { }

    /// <summary>Raised before text is inserted; setting Text changes what goes in.</summary>
    public class InsertCheckEventArgs : EventArgs
    {
        internal InsertCheckEventArgs(string text) { Text = text; }
        public string Text { get; set; }
    }

    /// <summary>A text style: characters styled with its number get its colour and weight.</summary>
    public class Style
    {
        private readonly Scintilla owner;
        private Color fore = Color.Black;
        private bool bold;
        internal Style(Scintilla owner) { this.owner = owner; }
        public Color ForeColor { get => fore; set { fore = value; owner.MarkDirty(0, int.MaxValue); } }
        public bool Bold { get => bold; set { bold = value; owner.MarkDirty(0, int.MaxValue); } }
    }

    /// <summary>A line marker, shown as a translucent band of its back colour over the marked lines.</summary>
    public class Marker
    {
        private readonly Scintilla owner;
        internal Color Back = Color.FromArgb(190, 215, 245);
        internal Marker(Scintilla owner) { this.owner = owner; }
        public void SetBackColor(Color color) { Back = color; owner.Redraw(); }
    }

    /// <summary>A range highlight: Box draws a frame in ForeColor, FullBox fills with ForeColor at Alpha (0-255).</summary>
    public class Indicator
    {
        private readonly Scintilla owner;
        private IndicatorStyle style = IndicatorStyle.Box;
        private int alpha = 30;
        private Color fore = Color.Green;
        internal Indicator(Scintilla owner) { this.owner = owner; }
        public IndicatorStyle Style { get => style; set { style = value; owner.Redraw(); } }
        public int Alpha { get => alpha; set { alpha = Math.Max(0, Math.Min(255, value)); owner.Redraw(); } }
        public Color ForeColor { get => fore; set { fore = value; owner.Redraw(); } }
    }

    /// <summary>One document line. Text and EndPosition include the line end.</summary>
    public class Line
    {
        private readonly Scintilla owner;
        internal Line(Scintilla owner, int index) { this.owner = owner; Index = index; }
        internal int Index { get; }
        public int Position => owner.LineStart(Index);
        public int EndPosition => Index + 1 < owner.LineCount ? owner.LineStart(Index + 1) : owner.TextLength;
        public string Text => owner.Shadow.Substring(Position, EndPosition - Position);
        /// <summary>Puts the caret at the start of the line and scrolls it into view.</summary>
        public void Goto() { owner.Select(Position, 0); owner.ScrollToCaret(); }
        public void MarkerAdd(int marker) => owner.SetMarker(Index, marker, true);
    }

    public class LineCollection
    {
        private readonly Scintilla owner;
        internal LineCollection(Scintilla owner) { this.owner = owner; }
        /// <summary>The index is clamped to the existing lines.</summary>
        public Line this[int index] => new Line(owner, Math.Max(0, Math.Min(owner.LineCount - 1, index)));
    }

    public class StyleCollection
    {
        private readonly Style[] items = new Style[256];
        private readonly Scintilla owner;
        internal StyleCollection(Scintilla owner) { this.owner = owner; }
        public Style this[int index] => items[index] ?? (items[index] = new Style(owner));
        internal Style Get(int index) => items[index];
    }

    public class MarkerCollection
    {
        private readonly Marker[] items = new Marker[32];
        private readonly Scintilla owner;
        internal MarkerCollection(Scintilla owner) { this.owner = owner; }
        public Marker this[int index] => items[index] ?? (items[index] = new Marker(owner));
    }

    public class IndicatorCollection
    {
        private readonly Indicator[] items = new Indicator[32];
        private readonly Scintilla owner;
        internal IndicatorCollection(Scintilla owner) { this.owner = owner; }
        public Indicator this[int index] => items[index] ?? (items[index] = new Indicator(owner));
    }

    public class Scintilla : RichTextBox
    {
        private sealed class Edit { public int Pos; public string Removed, Inserted; }

        internal string Shadow = "";                      // the text as last seen, kept in step with the control
        private List<int> starts;                         // line start positions of Shadow, rebuilt on demand
        private readonly List<byte> charStyle = new List<byte>();
        private readonly List<int> charInd = new List<int>();   // indicator bits per character
        private readonly List<int> lineMark = new List<int> { 0 }; // marker bits per line
        private readonly List<bool> lineDirty = new List<bool> { false }; // line's colours not yet applied
        private readonly List<Edit> undo = new List<Edit>(), redo = new List<Edit>();
        private readonly Dictionary<FontStyle, Font> fonts = new Dictionary<FontStyle, Font>();
        private int busy, stylingPos, indicatorCurrent;
        private bool replaying, flushPosted;

        public Scintilla()
        {
            Multiline = true;
            WordWrap = false;
            ScrollBars = RichTextBoxScrollBars.Both;
            DetectUrls = false;
            HideSelection = false;
            AcceptsTab = true;
            BorderStyle = BorderStyle.None;
            Font = new Font(FontFamily.GenericMonospace, 10f);
            Lines = new LineCollection(this);
            Styles = new StyleCollection(this);
            Markers = new MarkerCollection(this);
            Indicators = new IndicatorCollection(this);
        }

        public event EventHandler<UpdateUIEventArgs> UpdateUI;
        public event EventHandler<InsertCheckEventArgs> InsertCheck;

        public new LineCollection Lines { get; }
        public StyleCollection Styles { get; }
        public MarkerCollection Markers { get; }
        public IndicatorCollection Indicators { get; }

        /// <summary>Setting the text raises InsertCheck first, as any insertion does.</summary>
        public override string Text
        {
            get => base.Text;
            set
            {
                value = value ?? "";
                if (value.Length > 0)
                {
                    var a = new InsertCheckEventArgs(value);
                    InsertCheck?.Invoke(this, a);
                    value = a.Text ?? "";
                }
                base.Text = value;
            }
        }

        public int CurrentPosition => SelectionStart + SelectionLength;
        public int SelectionEnd { get => SelectionStart + SelectionLength; set => SelectionLength = Math.Max(0, value - SelectionStart); }
        public int LineFromPosition(int position) => LineOf(Math.Max(0, Math.Min(Shadow.Length, position)));
        public int FirstVisibleLine => IsHandleCreated ? LineOf(GetCharIndexFromPosition(new Point(1, 1))) : 0;

        public int LinesOnScreen
        {
            get
            {
                int h = Font.Height;
                if (IsHandleCreated && LineCount > 1)
                {
                    int d = GetPositionFromCharIndex(LineStart(1)).Y - GetPositionFromCharIndex(0).Y;
                    if (d > 0) h = d;
                }
                return Math.Max(1, ClientSize.Height / h);
            }
        }

        public new void Undo()
        {
            if (undo.Count == 0) return;
            var e = undo[undo.Count - 1];
            undo.RemoveAt(undo.Count - 1);
            Replay(e.Pos, e.Inserted.Length, e.Removed);
            redo.Add(e);
        }

        public new void Redo()
        {
            if (redo.Count == 0) return;
            var e = redo[redo.Count - 1];
            redo.RemoveAt(redo.Count - 1);
            Replay(e.Pos, e.Removed.Length, e.Inserted);
            undo.Add(e);
        }

        public void EmptyUndoBuffer() { undo.Clear(); redo.Clear(); ClearUndo(); }

        /// <summary>Puts the selection on the clipboard as a plain string, which Mono still reads back once another program has taken the clipboard.</summary>
        public new void Copy() { if (SelectionLength > 0) Clipboard.SetDataObject(SelectedText, true); }

        public new void Cut() { if (SelectionLength > 0) { Copy(); base.SelectedText = ""; } }

        /// <summary>Pastes the clipboard text through InsertCheck.</summary>
        public new void Paste() { if (Clipboard.ContainsText()) InsertText(Clipboard.GetText()); }

        public int IndicatorCurrent { get => indicatorCurrent; set => indicatorCurrent = Math.Max(0, Math.Min(31, value)); }
        public void IndicatorFillRange(int position, int length) => SetBits(charInd, position, length, 1 << indicatorCurrent, true);
        public void IndicatorClearRange(int position, int length) => SetBits(charInd, position, length, 1 << indicatorCurrent, false);

        /// <summary>Removes the marker from every line (-1: every marker).</summary>
        public void MarkerDeleteAll(int marker)
        {
            int mask = marker < 0 ? -1 : 1 << marker;
            for (int i = 0; i < lineMark.Count; i++)
                if ((lineMark[i] & mask) != 0) { lineMark[i] &= ~mask; Redraw(); }
        }

        /// <summary>Sets where the next SetStyling starts.</summary>
        public void StartStyling(int position) => stylingPos = Math.Max(0, Math.Min(Shadow.Length, position));

        /// <summary>Gives the next <paramref name="length"/> characters the style number and moves on.</summary>
        public void SetStyling(int length, int style)
        {
            int end = Math.Min(Shadow.Length, stylingPos + Math.Max(0, length));
            for (int i = stylingPos; i < end; i++) charStyle[i] = (byte)style;
            MarkDirty(stylingPos, end);
            stylingPos = end;
        }

        // ---- line bookkeeping ----
        internal int LineCount => Starts.Count;
        internal int LineStart(int line) => Starts[line];

        private List<int> Starts
        {
            get
            {
                if (starts != null) return starts;
                starts = new List<int> { 0 };
                for (int i = 0; i < Shadow.Length; i++) if (Shadow[i] == '\n') starts.Add(i + 1);
                return starts;
            }
        }

        private int LineOf(int pos)
        {
            var s = Starts;
            int lo = 0, hi = s.Count - 1;
            while (lo < hi) { int mid = (lo + hi + 1) / 2; if (s[mid] <= pos) lo = mid; else hi = mid - 1; }
            return lo;
        }

        internal void SetMarker(int line, int marker, bool on)
        {
            int bit = 1 << marker;
            if (on == ((lineMark[line] & bit) != 0)) return;
            lineMark[line] = on ? lineMark[line] | bit : lineMark[line] & ~bit;
            Redraw();
        }

        private void SetBits(List<int> bits, int position, int length, int mask, bool on)
        {
            int from = Math.Max(0, position), to = Math.Min(bits.Count, position + Math.Max(0, length));
            for (int i = from; i < to; i++) bits[i] = on ? bits[i] | mask : bits[i] & ~mask;
            Redraw();
        }

        // ---- editing ----
        private void InsertText(string text)
        {
            var a = new InsertCheckEventArgs(text);
            InsertCheck?.Invoke(this, a);
            if (string.IsNullOrEmpty(a.Text) && SelectionLength == 0) return;
            base.SelectedText = a.Text ?? "";
        }

        /// <summary>Replacing the selection raises InsertCheck, as any insertion does.</summary>
        public new string SelectedText { get => base.SelectedText; set => InsertText(value ?? ""); }

        private void Replay(int pos, int length, string text)
        {
            replaying = true;
            try { Select(pos, length); base.SelectedText = text; }
            finally { replaying = false; }
            Select(pos + text.Length, 0);
            ScrollToCaret();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !e.Control && !e.Alt && !ReadOnly)
            {
                e.Handled = e.SuppressKeyPress = true;
                InsertText("\r\n");
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!ReadOnly && (!char.IsControl(e.KeyChar) || e.KeyChar == '\t'))
            {
                e.Handled = true;
                InsertText(e.KeyChar.ToString());
                return;
            }
            base.OnKeyPress(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Control | Keys.Z: Undo(); return true;
                case Keys.Control | Keys.Y: Redo(); return true;
                case Keys.Control | Keys.V:
                case Keys.Shift | Keys.Insert: Paste(); return true;
                case Keys.Control | Keys.A: SelectAll(); return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            string now = base.Text;
            if (now != Shadow)
            {
                // The change is the part between the common prefix and the common suffix.
                string old = Shadow;
                int p = 0, max = Math.Min(old.Length, now.Length);
                while (p < max && old[p] == now[p]) p++;
                int s = 0;
                while (s < max - p && old[old.Length - 1 - s] == now[now.Length - 1 - s]) s++;
                string removed = old.Substring(p, old.Length - p - s), inserted = now.Substring(p, now.Length - p - s);

                int line = LineOf(p);
                int rn = Count(removed), inl = Count(inserted);
                charStyle.RemoveRange(p, removed.Length); charStyle.InsertRange(p, new byte[inserted.Length]);
                charInd.RemoveRange(p, removed.Length); charInd.InsertRange(p, new int[inserted.Length]);
                if (rn > 0) { lineMark.RemoveRange(line + 1, rn); lineDirty.RemoveRange(line + 1, rn); }
                if (inl > 0) { lineMark.InsertRange(line + 1, new int[inl]); lineDirty.InsertRange(line + 1, new bool[inl]); }
                Shadow = now;
                starts = null;

                if (!replaying)
                {
                    redo.Clear();
                    var last = undo.Count > 0 ? undo[undo.Count - 1] : null;
                    bool typing = removed.Length == 0 && inserted.Length == 1 && inserted != "\n";
                    if (typing && last != null && last.Removed.Length == 0 && last.Pos + last.Inserted.Length == p && !last.Inserted.EndsWith("\n"))
                        last.Inserted += inserted;
                    else
                        undo.Add(new Edit { Pos = p, Removed = removed, Inserted = inserted });
                }
                MarkDirty(p, p + inserted.Length);
            }
            base.OnTextChanged(e);
            if (busy == 0) RaiseUpdateUI();
        }

        private static int Count(string s) { int n = 0; foreach (char c in s) if (c == '\n') n++; return n; }

        protected override void OnSelectionChanged(EventArgs e)
        {
            if (busy > 0) return;
            base.OnSelectionChanged(e);
            RaiseUpdateUI();
        }

        protected override void OnVScroll(EventArgs e) { base.OnVScroll(e); Redraw(); if (busy == 0) RaiseUpdateUI(); }
        protected override void OnHScroll(EventArgs e) { base.OnHScroll(e); Redraw(); if (busy == 0) RaiseUpdateUI(); }
        private void RaiseUpdateUI() => UpdateUI?.Invoke(this, new UpdateUIEventArgs());

        // ---- painting of styles, markers and indicators ----
        /// <summary>Marks the lines of a range for recolouring; only lines on screen are coloured, when shown.</summary>
        internal void MarkDirty(int from, int to)
        {
            if (Shadow.Length == 0) return;
            int a = LineOf(Math.Max(0, Math.Min(Shadow.Length, from))), b = LineOf(Math.Max(0, Math.Min(Shadow.Length, Math.Max(from, to - 1))));
            for (int l = a; l <= b; l++) lineDirty[l] = true;
            PostFlush();
        }

        private void PostFlush() { if (!flushPosted && IsHandleCreated) { flushPosted = true; BeginInvoke((Action)Flush); } }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); PostFlush(); }
        protected override void OnFontChanged(EventArgs e) { fonts.Clear(); base.OnFontChanged(e); MarkDirty(0, int.MaxValue); }

        private Font FontFor(FontStyle st)
        {
            if (!fonts.TryGetValue(st, out var f)) fonts[st] = f = st == Font.Style ? Font : new Font(Font, st);
            return f;
        }

        private bool VisibleDirty(out int first, out int last)
        {
            first = Math.Max(0, FirstVisibleLine - 2);
            last = Math.Min(LineCount - 1, FirstVisibleLine + LinesOnScreen + 2);
            for (int l = first; l <= last; l++) if (lineDirty[l]) return true;
            return false;
        }

        /// <summary>Colours the dirty lines on screen, keeping the caret and the view. Mono's
        /// RichTextBox formats slowly (about a millisecond a run), so lines off screen wait until
        /// they are shown.</summary>
        private void Flush()
        {
            flushPosted = false;
            if (IsDisposed || Shadow.Length == 0 || !VisibleDirty(out int first, out int last)) return;
            busy++;
            int selStart = SelectionStart, selLen = SelectionLength, top = GetCharIndexFromPosition(new Point(1, 1));
            try
            {
                for (int line = first; line <= last; line++)
                    if (lineDirty[line]) { lineDirty[line] = false; StyleLine(line); }
            }
            finally
            {
                if (GetCharIndexFromPosition(new Point(1, 1)) != top)
                {
                    // Selecting text may have scrolled; scroll back so the same line is on top.
                    Select(Shadow.Length, 0); ScrollToCaret();
                    Select(top, 0); ScrollToCaret();
                }
                Select(selStart, selLen);
                busy--;
            }
        }

        /// <summary>Resets the line to the plain look, then applies each styled run. Line ends are
        /// left alone: formatting them confuses Mono's caret placement.</summary>
        private void StyleLine(int line)
        {
            int ls = LineStart(line), le = line + 1 < LineCount ? LineStart(line + 1) : Shadow.Length;
            while (le > ls && (Shadow[le - 1] == '\n' || Shadow[le - 1] == '\r')) le--;
            if (le == ls) return;
            Select(ls, le - ls);
            SelectionColor = ForeColor;
            SelectionFont = Font;
            int runStart = ls;
            for (int i = ls + 1; i <= le; i++)
            {
                if (i < le && charStyle[i] == charStyle[runStart]) continue;
                var st = Styles.Get(charStyle[runStart]);
                if (st != null && (st.ForeColor != ForeColor || st.Bold))
                {
                    Select(runStart, i - runStart);
                    if (st.ForeColor != ForeColor) SelectionColor = st.ForeColor;
                    if (st.Bold) SelectionFont = FontFor(Font.Style | FontStyle.Bold);
                }
                runStart = i;
            }
        }

        // ---- markers and indicators, painted over the text ----
        private Rectangle paintClip;

        internal void Redraw() { if (IsHandleCreated) Invalidate(); }

        protected override void OnPaintBackground(PaintEventArgs e) { paintClip = e.ClipRectangle; base.OnPaintBackground(e); }

        protected override void WndProc(ref Message m)
        {
            const int WM_PAINT = 0x000F;
            if (m.Msg != WM_PAINT) { base.WndProc(ref m); return; }
            paintClip = ClientRectangle;
            base.WndProc(ref m);
            if (IsHandleCreated && !paintClip.IsEmpty && Shadow.Length > 0)
            {
                PaintOverlays(paintClip);
                if (!flushPosted && VisibleDirty(out _, out _)) PostFlush();   // lines scrolled into view
            }
        }

        private int LineHeight
        {
            get
            {
                if (LineCount > 1) { int d = GetPositionFromCharIndex(LineStart(1)).Y - GetPositionFromCharIndex(0).Y; if (d > 0) return d; }
                return Font.Height;
            }
        }

        /// <summary>Right edge of character k (line ends have no width).</summary>
        private int CharRight(int k, float charWidth)
        {
            if (k + 1 < Shadow.Length && Shadow[k + 1] != '\r' && Shadow[k + 1] != '\n' && Shadow[k] != '\n') return GetPositionFromCharIndex(k + 1).X;
            var x = GetPositionFromCharIndex(k).X;
            return Shadow[k] == '\r' || Shadow[k] == '\n' ? x : x + (int)Math.Ceiling(charWidth);
        }

        private void PaintOverlays(Rectangle clip)
        {
            int lh = LineHeight, first = FirstVisibleLine, last = Math.Min(LineCount - 1, first + ClientSize.Height / Math.Max(1, lh) + 1);
            using (var g = CreateGraphics())
            {
                g.SetClip(clip);
                float cw = g.MeasureString("MMMMMMMMMM", Font).Width / 10f;
                for (int line = first; line <= last; line++)
                {
                    int ls = LineStart(line), le = line + 1 < LineCount ? LineStart(line + 1) : Shadow.Length;
                    int y = GetPositionFromCharIndex(Math.Min(ls, Shadow.Length - 1)).Y;
                    if (ls >= Shadow.Length) y += lh;
                    int marks = lineMark[line];
                    for (int m = 0; marks != 0 && m < 32; m++)
                        if ((marks & (1 << m)) != 0)
                            using (var b = new SolidBrush(Color.FromArgb(80, Markers[m].Back))) g.FillRectangle(b, 0, y, ClientSize.Width, lh);
                    int used = 0;
                    for (int i = ls; i < le; i++) used |= charInd[i];
                    for (int k = 0; used != 0 && k < 32; k++)
                    {
                        int bit = 1 << k;
                        if ((used & bit) == 0) continue;
                        var d = Indicators[k];
                        for (int i = ls; i < le;)
                        {
                            if ((charInd[i] & bit) == 0) { i++; continue; }
                            int j = i;
                            while (j < le && (charInd[j] & bit) != 0) j++;
                            int x1 = GetPositionFromCharIndex(i).X, x2 = Math.Max(x1 + 1, CharRight(j - 1, cw));
                            if (d.Style == IndicatorStyle.FullBox)
                                using (var b = new SolidBrush(Color.FromArgb(d.Alpha, d.ForeColor))) g.FillRectangle(b, x1, y, x2 - x1, lh);
                            else
                                using (var p = new Pen(d.ForeColor)) g.DrawRectangle(p, x1, y, x2 - x1 - 1, lh - 1);
                            i = j;
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) foreach (var f in fonts.Values) if (f != Font) f.Dispose();
            base.Dispose(disposing);
        }
    }
}
