/*
 * Edits a set of lexer rules in a dialog and previews their matches in a Scintilla editor.
 * LoadLexerDefinition stores the editor, sets up two indicators and, for a new machine id or on
 * request, copies the definition and rebuilds the tree: one root node per style, one child per
 * match option. Selecting a node loads that style or option into the editors below the tree, and
 * the button, validation and drag handlers write changes back into LexerDefinition and the tree in
 * the same step. Every handler relies on root node i standing for LexerStyles[i] and its child j
 * for that style's MatchOptions[j]. HighLight marks the visible text that the selected style and
 * option match.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static BeldeNia.Language;
using ScintillaNET;
using static BeldeNiaLib.Parser;
using System.Text.RegularExpressions;
using WeifenLuo.WinFormsUI.Docking;
using CustomControls;

namespace BeldeNia
{
    public partial class LexerOptions : Form
    {
        /// <summary>
        /// Holds the Clone() of the definition passed to LoadLexerDefinition; every edit in this
        /// form is written here, at the same indices the tree uses.
        /// </summary>
        public LexerDefinition LexerDefinition;
        /// <summary>
        /// Editor that previews are drawn into; only assigned in LoadLexerDefinition, so that
        /// method must run before the form is closed or previewed.
        /// </summary>
        private Scintilla Scintilla;
        /// <summary>
        /// Index of the selected style in LexerStyles and of its root node in the tree; set both
        /// when a style row and when one of its option rows is selected.
        /// </summary>
        private int SelectedLexerStyleId;
        private LexerStyle SelectedLexerStyle;
        /// <summary>
        /// Index of the selected option within the selected style's MatchOptions; it is only
        /// meaningful while SelectedMatchOption is not null.
        /// </summary>
        private int SelectedMatchOptionId;
        /// <summary>
        /// Null means a style row is selected; the move, add, remove and pattern handlers branch on
        /// this to act on styles or on options.
        /// </summary>
        private MatchOption SelectedMatchOption;
        /// <summary>
        /// Starts at -1 so that the first LoadLexerDefinition call with any other id builds the
        /// tree.
        /// </summary>
        private int MachineId = -1;
        /// <summary>
        /// Indicator slots this form owns in the editor: the first boxes whole style matches, the
        /// second fills the part picked out by the selected option.
        /// </summary>
        private int StyleIndicator = 10;
        private int MatchIndicator = 11;
        /// <summary>
        /// Y position of the drop line last drawn during a drag; DragOver redraws only when it
        /// changes.
        /// </summary>
        private int PlaceHolderPosY = 0;

        public LexerOptions(LanguageOptions opts)
        {
            // The icon is read from RSC/icon.ico under the application's base directory.
            this.Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            this.InitializeComponent();
            // Each caption comes from the language's string table; the indexer throws if a key is
            // missing, so every key used here must be present in it.
            Dictionary<LanguageOptions.StrKey, string> strings = opts.StrKeys;
            this.SaveButton.Text = strings[LanguageOptions.StrKey.APPLY];
            this.DiscardButton.Text = strings[LanguageOptions.StrKey.DISCARD];
            this.PreviewButton.Text = strings[LanguageOptions.StrKey.PREVIEW];
            this.LexingGroupBox.Text = strings[LanguageOptions.StrKey.LEXER_LEXING];
            this.MatchIdLabel.Text = strings[LanguageOptions.StrKey.LEXER_MATCH_ID];
            this.MatchExtractCheckBox.Text = strings[LanguageOptions.StrKey.LEXER_MATCH_EXTRACT];
            this.KeepCheckBox.Text = strings[LanguageOptions.StrKey.LEXER_KEEP];
            this.RegexLabel.Text = strings[LanguageOptions.StrKey.LEXER_REGEX];
            this.NameLabel.Text = strings[LanguageOptions.StrKey.LEXER_NAME];
            this.CmdLabel.Text = strings[LanguageOptions.StrKey.LEXER_CMD];

            // Fixed-size dialog that shows no minimize or maximize box and no taskbar entry.
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Tree.FullRowSelect = true;
            this.Tree.ShowLines = false;
            CustomTreeViewExtensions.SetTreeViewTheme(this.Tree.Handle);
            // The tree gets its own image list, filled by IniColors with one color square per
            // style.
            this.Tree.ImageList = new ImageList();
            this.Tree.ImageList.ImageSize = new Size(Misc.FormIconsSize, Misc.FormIconsSize);
            // The four tree buttons show a drawn glyph image in place of their designer text.
            UpButton.Text = "";
            UpButton.Image = Misc.BmpFromVectorFromFont(20, "\ue94c", Color.Black);
            DownButton.Text = "";
            DownButton.Image = Misc.BmpFromVectorFromFont(20, "\ue94d", Color.Black);
            AddButton.Text = "";
            AddButton.Image = Misc.BmpFromVectorFromFont(16, "\ue94b", Color.Black);
            RemoveButton.Text = "";
            RemoveButton.Image = Misc.BmpFromVectorFromFont(16, "\ue94a", Color.Black);
            // The command list shows every CommandLink value; the AfterSelect handler picks an
            // entry by casting Link to int, so the enum's values must run 0, 1, 2... in the order
            // GetValues returns them.
            CmdComboBox.DataSource = Enum.GetValues(typeof(CommandLink));
            IniEvents();
        }

        /// <summary>
        /// Wires all event handlers; called once from the constructor.
        /// </summary>
        private void IniEvents()
        {
            this.FormClosing += (s, ea) =>
            {
                // A user close only hides the form, so this instance and its loaded definition are
                // kept for the next time it is shown; both preview indicators are cleared over the
                // whole text first so no marks stay in the editor.
                if (ea.CloseReason == CloseReason.UserClosing)
                {
                    this.Scintilla.IndicatorCurrent = this.StyleIndicator;
                    this.Scintilla.IndicatorClearRange(0, this.Scintilla.TextLength);
                    this.Scintilla.IndicatorCurrent = this.MatchIndicator;
                    this.Scintilla.IndicatorClearRange(0, this.Scintilla.TextLength);
                    ea.Cancel = true;
                    this.Hide();
                }
            };
            // Loads the selected row into the editors. All editors are made visible first, and a
            // style row then hides the option-only ones again.
            this.Tree.AfterSelect += (s, ea) =>
            {
                NameLabel.Visible = true;
                NameTextBox.Visible = true;
                CmdLabel.Visible = true;
                CmdComboBox.Visible = true;
                RegexLabel.Visible = true;
                RegExTextBox.Visible = true;
                MatchIdLabel.Visible = true;
                MatchIdTextBox.Visible = true;
                MatchExtractCheckBox.Visible = true;

                // Style row: the pattern box edits the style's Keys, and SelectedMatchOption is
                // cleared so later handlers act on the style.
                if (ea.Node.Level == 0)
                {
                    this.SelectedLexerStyleId = ea.Node.Index;
                    this.SelectedLexerStyle = this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId];
                    this.SelectedMatchOption = null;
                    this.ColorButton.BackColor = this.SelectedLexerStyle.Color;
                    this.RegExTextBox.Text = this.SelectedLexerStyle.Keys;
                    this.KeepCheckBox.Checked = this.SelectedLexerStyle.KeepIfFound;
                    MatchIdLabel.Visible = false;
                    MatchIdTextBox.Visible = false;
                    MatchExtractCheckBox.Visible = false;
                    CmdLabel.Visible = false;
                    CmdComboBox.Visible = false;

                }
                else if (ea.Node.Level == 1)
                {
                    // Option row: the parent's index gives the style, the node's own index gives
                    // the option, and the pattern box edits the option's Extract instead of the
                    // style's Keys.
                    this.SelectedLexerStyleId = ea.Node.Parent.Index;
                    this.SelectedLexerStyle = this.LexerDefinition.LexerStyles[ea.Node.Parent.Index];
                    this.SelectedMatchOptionId = ea.Node.Index;
                    this.SelectedMatchOption = this.SelectedLexerStyle.MatchOptions[ea.Node.Index];
                    this.ColorButton.BackColor = this.SelectedLexerStyle.Color;
                    this.RegExTextBox.Text = this.SelectedMatchOption.Extract;
                    this.KeepCheckBox.Checked = this.SelectedLexerStyle.KeepIfFound;
                    this.MatchExtractCheckBox.Checked = this.SelectedMatchOption.MatchExtract;
                    this.MatchIdTextBox.Text = this.SelectedMatchOption.MatchId.ToString();
                    // Needs Link's numeric value to equal its position in the command list (see
                    // the constructor).
                    this.CmdComboBox.SelectedIndex = (int)this.SelectedMatchOption.Link;
                }
                // The name box shows the style's name for option rows as well, so editing it there
                // renames the parent style.
                this.NameTextBox.Text = this.SelectedLexerStyle.CmdName;
            };
            this.UpButton.Click += (s, ea) =>
            {
                // An option moves within its own style, a style within the style list; index 0
                // cannot move up.
                if (this.SelectedMatchOption != null)
                { 
                    if (this.SelectedMatchOptionId > 0)
                    {
                        // Tree node and list entry are moved separately: the node is moved by
                        // NodeMoveUp, and the list entry is removed and a clone inserted one slot
                        // earlier. Example: option 2 ends up at index 1 in both the tree and
                        // MatchOptions.
                        var moveitem = this.SelectedMatchOption.Clone();
                        var selectedindex = this.SelectedMatchOptionId;
                        NodeMoveUp(this.Tree.Nodes[this.SelectedLexerStyleId].Nodes[selectedindex]);
                        this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId].MatchOptions.RemoveAt(selectedindex);
                        selectedindex--;
                        this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId].MatchOptions.Insert(selectedindex, moveitem);
                        // Makes the moved row the selected one again, at its new index.
                        this.Tree.SelectedNode = this.Tree.Nodes[this.SelectedLexerStyleId].Nodes[selectedindex];
                        // Image indices are rebuilt because they follow style positions.
                        this.IniColors();
                    }
                }
                else
                {
                    if (this.SelectedLexerStyle != null)
                    {
                        if (this.SelectedLexerStyleId > 0)
                        {
                            var moveitem = this.SelectedLexerStyle.Clone();
                            var selectedindex = this.SelectedLexerStyleId;
                            NodeMoveUp(this.Tree.Nodes[selectedindex]);
                            this.LexerDefinition.LexerStyles.RemoveAt(selectedindex);
                            selectedindex--;
                            this.LexerDefinition.LexerStyles.Insert(selectedindex, moveitem);
                            this.Tree.SelectedNode = this.Tree.Nodes[selectedindex];
                            this.IniColors();
                        }
                    }
                }
            };
            this.DownButton.Click += (s, ea) =>
            {
                if (this.SelectedMatchOption != null)
                {
                    // The last option (index Count - 1) cannot move down.
                    if (this.SelectedMatchOptionId < this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId].MatchOptions.Count - 1)
                    {
                        // Same steps as moving up with the index raised by one; option 1 of 3 ends
                        // up at index 2.
                        var moveitem = this.SelectedMatchOption.Clone();
                        var selectedindex = this.SelectedMatchOptionId;
                        NodeMoveDown(this.Tree.Nodes[this.SelectedLexerStyleId].Nodes[selectedindex]);
                        this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId].MatchOptions.RemoveAt(selectedindex);
                        selectedindex++;
                        this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId].MatchOptions.Insert(selectedindex, moveitem);
                        this.Tree.SelectedNode = this.Tree.Nodes[this.SelectedLexerStyleId].Nodes[selectedindex];
                        this.IniColors();
                    }

                }
                else
                {
                    if (this.SelectedLexerStyle != null)
                    {
                        // The last style cannot move down.
                        if (this.SelectedLexerStyleId < (this.LexerDefinition.LexerStyles.Count - 1))
                        {
                            var moveitem = this.SelectedLexerStyle.Clone();
                            var selectedindex = this.SelectedLexerStyleId;
                            NodeMoveDown(this.Tree.Nodes[selectedindex]);
                            this.LexerDefinition.LexerStyles.RemoveAt(selectedindex);
                            selectedindex++;
                            this.LexerDefinition.LexerStyles.Insert(selectedindex, moveitem);
                            this.Tree.SelectedNode = this.Tree.Nodes[selectedindex];
                            this.IniColors();
                        }
                    }
                }
            };
            this.AddButton.Click += (s, ea) =>
            {
                // With an option selected, a new option with an empty pattern and CommandLink.None
                // goes right after it, in the list and in the tree at the same index.
                if (this.SelectedMatchOption != null)
                {
                    var selectedindex = this.SelectedMatchOptionId + 1;
                    this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId].MatchOptions.Insert(selectedindex, new MatchOption("", CommandLink.None));
                    this.Tree.Nodes[this.SelectedLexerStyleId].Nodes.Insert(selectedindex, new TreeNode(CommandLink.None.ToString()));
                    this.Tree.SelectedNode = this.Tree.Nodes[this.SelectedLexerStyleId].Nodes[selectedindex];
                    this.IniColors();
                }
                else
                {
                    // A new style goes at the end unless a style row is selected, in which case it
                    // goes right after it. Example: with 3 styles and style 0 selected it is
                    // inserted at index 1.
                    var selectedindex = this.LexerDefinition.LexerStyles.Count;
                    if(this.SelectedLexerStyle != null)
                    {
                        if (this.LexerDefinition.LexerStyles.Any())
                        {
                            selectedindex = this.SelectedLexerStyleId + 1;

                        }
                    }

                    this.LexerDefinition.LexerStyles.Insert(selectedindex, new LexerStyle(Color.Black, "New", "", "", CommandLink.None));
                    // The tree node gets a single child labeled CommandLink.None, so the new style
                    // shows one option row.
                    TreeNode node = new TreeNode("New");
                    node.Nodes.Add(new TreeNode(CommandLink.None.ToString()));
                    this.Tree.Nodes.Insert(selectedindex, node);
                    this.Tree.SelectedNode = this.Tree.Nodes[selectedindex];
                    this.IniColors();
                }
            };
            this.RemoveButton.Click += (s, ea) =>
            {
                if (this.SelectedMatchOption != null)
                {
                    // An option is only removed while its style has more than one, so each style
                    // keeps at least one option row.
                    if (this.LexerDefinition.LexerStyles[SelectedLexerStyleId].MatchOptions.Count > 1)
                    {
                        // Removed from the list and from the tree at the same index to keep the
                        // two aligned.
                        this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId].MatchOptions.RemoveAt(this.SelectedMatchOptionId);
                        this.Tree.Nodes[this.SelectedLexerStyleId].Nodes.RemoveAt(this.SelectedMatchOptionId);
                        this.IniColors();
                    }                    
                }
                else
                {
                    // With nothing selected (as after a load) nothing is removed.
                    if (this.SelectedLexerStyle != null && this.LexerDefinition.LexerStyles.Any())
                    {
                        this.LexerDefinition.LexerStyles.RemoveAt(this.SelectedLexerStyleId);
                        this.Tree.Nodes.RemoveAt(this.SelectedLexerStyleId);
                        this.IniColors();  
                    }
                }
                // Once no styles remain, the editors are hidden and the selection is cleared so
                // the other handlers do nothing.
                if (!this.LexerDefinition.LexerStyles.Any())
                {
                    NameLabel.Visible = false;
                    NameTextBox.Visible = false;
                    CmdLabel.Visible = false;
                    CmdComboBox.Visible = false;
                    RegexLabel.Visible = false;
                    RegExTextBox.Visible = false;
                    MatchIdLabel.Visible = false;
                    MatchIdTextBox.Visible = false;
                    MatchExtractCheckBox.Visible = false;
                    this.SelectedLexerStyle = null;
                    this.SelectedMatchOption = null;
                }
            };
            // Picks a new color for the selected style, starting from its current one.
            this.ColorButton.Click += (s, ea) =>
            {
                if (this.LexerDefinition.LexerStyles.Any())
                {
                    if (this.SelectedLexerStyle != null)
                    {

                        ColorDialog cd = new ColorDialog();
                        cd.AllowFullOpen = true;
                        cd.FullOpen = true;
                        cd.Color = this.SelectedLexerStyle.Color;

                        if (cd.ShowDialog() == DialogResult.OK)
                        {
                            int tvindex = this.SelectedLexerStyleId;
                            // The style's root node and its option nodes share one image, so
                            // replacing that image recolors the whole group without calling
                            // IniColors.
                            int imindex = this.Tree.Nodes[tvindex].ImageIndex;
                            this.SelectedLexerStyle.Color = cd.Color;
                            this.Tree.ImageList.Images[imindex] = Misc.DrawColorSquare(cd.Color, Misc.FormIconsSize);
                            this.ColorButton.BackColor = cd.Color;
                            this.Tree.Refresh();
                        }
                    }
                }
            };
            this.PreviewButton.Click += (s, ea) =>
            {
                // A preview needs a selected style, because HighLight only marks matches of that
                // style.
                if (this.SelectedLexerStyle != null)
                {
                    this.HighLight();
                }
            };
            // Validating runs when focus leaves the box; the new name is stored on the style and
            // also set as the root node's Name and Text.
            this.NameTextBox.Validating += (s, ea) =>
            {
                if (this.SelectedLexerStyle != null)
                {
                    this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId].CmdName = NameTextBox.Text;
                    this.Tree.Nodes[this.SelectedLexerStyleId].Name = this.SelectedLexerStyle.CmdName;
                    this.Tree.Nodes[this.SelectedLexerStyleId].Text = this.SelectedLexerStyle.CmdName;
                }
            };
            // The chosen entry's text is parsed back into a CommandLink, ignoring case, and
            // becomes the option node's label.
            this.CmdComboBox.Validating += (s, ea) =>
            {
                if (this.SelectedMatchOption != null)
                {
                    this.LexerDefinition.LexerStyles[this.SelectedLexerStyleId].MatchOptions[this.SelectedMatchOptionId].Link = 
                        (CommandLink)Enum.Parse(typeof(CommandLink), CmdComboBox.SelectedItem.ToString(), true);
                    this.Tree.Nodes[this.SelectedLexerStyleId].Nodes[this.SelectedMatchOptionId].Name = CmdComboBox.SelectedItem.ToString();
                    this.Tree.Nodes[this.SelectedLexerStyleId].Nodes[this.SelectedMatchOptionId].Text = CmdComboBox.SelectedItem.ToString();
                }
            };
            // The text is compiled before it is stored: if Regex throws on an invalid pattern, the
            // box is reset to the stored text and nothing changes. Only a pattern that compiles
            // replaces Extract (option row) or Keys (style row), together with its compiled Regex.
            this.RegExTextBox.Validating += (s, ea) =>
            {
                if (this.SelectedLexerStyle != null)
                {
                    if (this.SelectedMatchOption != null)
                    {
                        try
                        {
                            this.SelectedMatchOption.RegexExtract = new Regex(RegExTextBox.Text, RegexOptions.Compiled);
                        }
                        catch
                        {
                            this.RegExTextBox.Text = SelectedMatchOption.Extract;
                            return;
                        }
                        this.SelectedMatchOption.Extract = RegExTextBox.Text;
                    }
                    else
                    {
                        try
                        {
                            this.SelectedLexerStyle.RegexKeys = new Regex(RegExTextBox.Text, RegexOptions.Compiled);
                        }
                        catch
                        {
                            this.RegExTextBox.Text = SelectedLexerStyle.Keys;
                            return;
                        }
                        this.SelectedLexerStyle.Keys = RegExTextBox.Text;
                    }
                }
            };
            // Accepts only a non-negative whole number. "3" is stored; "-1" is rejected by the
            // sign check, and "abc" or a value beyond int range makes int.Parse throw. Each
            // rejected entry puts the stored MatchId back in the box.
            this.MatchIdTextBox.Validating += (s, ea) =>
            {
                if (this.SelectedMatchOption != null)
                {
                    try
                    {
                        int index = int.Parse(MatchIdTextBox.Text);
                        if (index >= 0)
                        {
                            this.SelectedMatchOption.MatchId = index;
                        }
                        else
                        {
                            this.MatchIdTextBox.Text = this.SelectedMatchOption.MatchId.ToString();
                            return;
                        }
                    }
                    catch
                    {
                        this.MatchIdTextBox.Text = this.SelectedMatchOption.MatchId.ToString();
                    }
                }
            };
            // Check boxes write through at once, with no validation step.
            this.MatchExtractCheckBox.CheckedChanged += (s, ea) =>
            {
                if (this.SelectedMatchOption != null)
                {
                    this.SelectedMatchOption.MatchExtract = this.MatchExtractCheckBox.Checked;
                }
            };
            // KeepIfFound belongs to the style, so toggling it with an option row selected changes
            // the parent style.
            this.KeepCheckBox.CheckedChanged += (s, ea) =>
            {
                if (this.SelectedLexerStyle != null)
                {
                    this.SelectedLexerStyle.KeepIfFound = this.KeepCheckBox.Checked;
                }
            };

            // A left-button drag carries the dragged TreeNode itself as the drag data.
            this.Tree.ItemDrag += (s, ea) =>
            {
                if (ea.Button == MouseButtons.Left)
                {
                    this.DoDragDrop(ea.Item, DragDropEffects.Move);
                }
            };
            this.Tree.DragEnter += (s, ea) =>
            {
                ea.Effect = ea.AllowedEffect;
            };
            // While dragging, a line shows where the node would land. Only nodes at the same level
            // as the dragged one count: two root nodes, or two children of one style.
            this.Tree.DragOver += (s, ea) =>
            {
                NativeMethods.Scroll(Tree);
                Point pt = this.Tree.PointToClient(new Point(ea.X, ea.Y));
                TreeNode node = this.Tree.GetNodeAt(pt);
                TreeNode dragnode = (TreeNode)ea.Data.GetData(typeof(TreeNode));
                var placeholderY = PlaceHolderPosY;
                if (node != null && dragnode != null && node != dragnode)
                {
                    if ((dragnode.Parent == null && node.Parent == null) || dragnode.Parent == node.Parent)
                    {
                        // Comparing 2·Y with Top + Bottom tests whether the pointer is in the
                        // upper half of the node. Example: Top 40 and Bottom 58 give a midpoint of
                        // 49, so at Y 45 (90 < 98) the line is drawn at the top edge.
                        if ((pt.Y * 2) < node.Bounds.Top + node.Bounds.Bottom)
                        {
                            placeholderY = node.Bounds.Top;
                        }
                        else
                        {
                            placeholderY = node.Bounds.Bottom;
                        }

                    }
                }
                // The tree is repainted to erase the old line before the new one is drawn on its
                // surface, and only when the position changed, which avoids a repaint on each
                // DragOver.
                if (placeholderY != PlaceHolderPosY)
                {
                    PlaceHolderPosY = placeholderY;
                    this.Tree.Refresh();
                    using (Graphics g = this.Tree.CreateGraphics())
                    using (Pen pen = new Pen(Color.Black, 2))
                    {
                        g.DrawLine(pen, new Point(0, PlaceHolderPosY), new Point(this.Tree.Bounds.Right, PlaceHolderPosY));
                    }
                }

            };
            this.Tree.DragDrop += (s, ea) =>
            {
                try
                {
                    // The repaint erases the drop line.
                    this.Tree.Refresh();
                    Point pt = this.Tree.PointToClient(new Point(ea.X, ea.Y));
                    TreeNode node = this.Tree.GetNodeAt(pt);
                    TreeNode dragnode = (TreeNode)ea.Data.GetData(typeof(TreeNode));
                    if (dragnode != null)
                    {
                        if(node != null && node != dragnode)
                        {
                            var newindex = 0;
                            // Upper half of the target node inserts before it and lower half after
                            // it, using the same midpoint test as DragOver.
                            if ((pt.Y * 2) < node.Bounds.Top + node.Bounds.Bottom)
                            {
                                newindex = node.Index;
                            }
                            else
                            {
                                newindex = node.Index + 1;
                            }
                            // A style moves only when dropped on a style: an option's index is
                            // not a style index.
                            if (dragnode.Parent == null && node.Parent == null)
                            {
                                // The style is cloned before its entry is removed. Example:
                                // dragging style 1 below style 3 gives newindex 4; removing entry
                                // 1 shifts the later entries down, so newindex becomes 3 and the
                                // style lands right after the former style 3.
                                var tmp = this.LexerDefinition.LexerStyles[dragnode.Index].Clone();
                                this.LexerDefinition.LexerStyles.RemoveAt(dragnode.Index);
                                if (newindex > dragnode.Index)
                                {
                                    newindex--;
                                }
                                this.LexerDefinition.LexerStyles.Insert(newindex, tmp);
                                // The same dragged node instance is reinserted, so its option
                                // children move with it.
                                this.Tree.Nodes.RemoveAt(dragnode.Index);
                                this.Tree.Nodes.Insert(newindex, dragnode);
                                this.Tree.SelectedNode = this.Tree.Nodes[newindex];
                            }
                            else
                            {
                                if(node.Parent != null)
                                {
                                    // Options move only within their own style, and only when that
                                    // style has more than one; the same removal shift applies to
                                    // newindex.
                                    if (dragnode.Parent == node.Parent && this.Tree.Nodes[node.Parent.Index].Nodes.Count > 1)
                                    {
                                        var tmp = this.LexerDefinition.LexerStyles[dragnode.Parent.Index].MatchOptions[dragnode.Index].Clone();
                                        this.LexerDefinition.LexerStyles[node.Parent.Index].MatchOptions.RemoveAt(dragnode.Index);
                                        if (newindex > dragnode.Index)
                                        {
                                            newindex--;
                                        }
                                        this.LexerDefinition.LexerStyles[node.Parent.Index].MatchOptions.Insert(newindex, tmp);
                                        this.Tree.Nodes[node.Parent.Index].Nodes.RemoveAt(dragnode.Index);
                                        this.Tree.Nodes[node.Parent.Index].Nodes.Insert(newindex, dragnode);
                                        this.Tree.SelectedNode = this.Tree.Nodes[node.Parent.Index].Nodes[newindex];
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while reordering is shown as a message instead of escaping the
                    // drag handler.
                    MessageBox.Show(ex.Message);
                }
            };
        }

        /// <summary>
        /// Moves a node one place up among its siblings, or among the root nodes when it has no
        /// parent; a node already first stays put.
        /// </summary>
        private void NodeMoveUp(TreeNode node)
        {
            TreeNode parent = node.Parent;
            TreeView tree = node.TreeView;
            if (parent != null)
            {
                int olderindex = parent.Nodes.IndexOf(node);
                if (olderindex > 0)
                {
                    parent.Nodes.RemoveAt(olderindex);
                    parent.Nodes.Insert(olderindex - 1, node);
                }
            }
            else
            {
                if (node.TreeView.Nodes.Contains(node))
                {
                    int olderindex = tree.Nodes.IndexOf(node);
                    if (olderindex > 0)
                    {
                        tree.Nodes.RemoveAt(olderindex);
                        tree.Nodes.Insert(olderindex - 1, node);
                    }
                }
            }
        }
        /// <summary>
        /// Moves a node one place down among its siblings or the root nodes; a node already last
        /// stays put.
        /// </summary>
        private void NodeMoveDown(TreeNode node)
        {
            TreeNode parent = node.Parent;
            TreeView tree = node.TreeView;
            if (parent != null)
            {
                int olderindex = parent.Nodes.IndexOf(node);
                if (olderindex < (parent.Nodes.Count - 1))
                {
                    parent.Nodes.RemoveAt(olderindex);
                    parent.Nodes.Insert(olderindex + 1, node);
                }

            }
            else
            {
                if (tree != null && tree.Nodes.Contains(node))
                {
                    int olderindex = tree.Nodes.IndexOf(node);
                    if (olderindex < (tree.Nodes.Count - 1))
                    {
                        tree.Nodes.RemoveAt(olderindex);
                        tree.Nodes.Insert(olderindex + 1, node);
                    }

                }
            }
        }
        /// <summary>
        /// Indicator styles are applied on every call; the definition and tree are only rebuilt
        /// when the machine id differs from the last one loaded or reload is true, so showing the
        /// form again for the same id keeps any edits not yet saved.
        /// </summary>
        public void LoadLexerDefinition(int machineid, LexerDefinition lexerdefinition, Scintilla scintilla, bool reload = false)
        {
            this.Scintilla = scintilla;
            this.Scintilla.Indicators[StyleIndicator].Style = IndicatorStyle.Box;
            this.Scintilla.Indicators[StyleIndicator].Alpha = 50;
            this.Scintilla.Indicators[StyleIndicator].ForeColor = Color.Black;
            this.Scintilla.Indicators[MatchIndicator].Style = IndicatorStyle.FullBox;
            this.Scintilla.Indicators[MatchIndicator].Alpha = 50;
            this.Scintilla.Indicators[MatchIndicator].ForeColor = Color.Cyan;
            if (!(this.MachineId == machineid) | reload)
            {
                this.MachineId = machineid;
                this.LexerDefinition = lexerdefinition.Clone();
                this.InitializeLexerOptionsControls();
                // Cleared before the first rule is selected, whose AfterSelect sets them again.
                this.SelectedLexerStyle = null;
                this.SelectedMatchOption = null;
                // Selecting the first style loads its fields into the editors; with no styles the
                // editors stay hidden.
                if(Tree.Nodes.Count > 0)
                {
                    this.Tree.SelectedNode = this.Tree.Nodes[0];
                }
            }
        }
        /// <summary>
        /// Hides the editors and rebuilds the tree from LexerDefinition, labeling root nodes with
        /// CmdName and child nodes with each option's Link.
        /// </summary>
        private void InitializeLexerOptionsControls()
        {
            NameLabel.Visible = false;
            NameTextBox.Visible = false;
            CmdLabel.Visible = false;
            CmdComboBox.Visible = false;
            RegexLabel.Visible = false;
            RegExTextBox.Visible = false;
            MatchIdLabel.Visible = false;
            MatchIdTextBox.Visible = false;
            MatchExtractCheckBox.Visible = false;
            this.Tree.Nodes.Clear();
            foreach (var style in this.LexerDefinition.LexerStyles)
            {
                TreeNode node = new TreeNode(style.CmdName);
                foreach (var option in style.MatchOptions)
                {
                    node.Nodes.Add(new TreeNode(option.Link.ToString()));
                }
                this.Tree.Nodes.Add(node);
            }

            this.IniColors();
        }
        /// <summary>
        /// Rebuilds the image list from scratch: style i gets image i, and its option nodes reuse
        /// it. Must run after any change that shifts style positions, since image indices follow
        /// them.
        /// </summary>
        private void IniColors()
        {
            Tree.ImageList.Images.Clear();
            for (int i = 0; i < this.LexerDefinition.LexerStyles.Count; i++)
            {
                Tree.ImageList.Images.Add(Misc.DrawColorSquare(this.LexerDefinition.LexerStyles[i].Color, Misc.FormIconsSize));
                Tree.Nodes[i].ImageIndex = Tree.ImageList.Images.Count - 1;
                Tree.Nodes[i].SelectedImageIndex = Tree.ImageList.Images.Count - 1;
                foreach (TreeNode node in Tree.Nodes[i].Nodes)
                {
                    node.ImageIndex = Tree.ImageList.Images.Count - 1;
                    node.SelectedImageIndex = Tree.ImageList.Images.Count - 1;
                }
            }
            this.Tree.Refresh();
        }
        /// <summary>
        /// Scans from the start of the first visible line to the start of the line just past the
        /// screen, and marks the matches of the selected style.
        /// </summary>
        private void HighLight()
        {
            var firstpos = Scintilla.Lines[Scintilla.FirstVisibleLine].Position;
            var lastpos = Scintilla.Lines[Scintilla.FirstVisibleLine + Scintilla.LinesOnScreen].Position;
            var indexlen = 0;
            var pos = 0;
            var lexstyleid = 0;
            this.Scintilla.IndicatorCurrent = this.StyleIndicator;
            // Both indicators are cleared over the whole text so earlier previews do not remain.
            this.Scintilla.IndicatorClearRange(0, this.Scintilla.TextLength);
            this.Scintilla.IndicatorCurrent = this.MatchIndicator;
            this.Scintilla.IndicatorClearRange(0, this.Scintilla.TextLength);
            while (firstpos <= lastpos)
            {
                var iniline = Scintilla.Lines[Scintilla.LineFromPosition(firstpos)].Text;
                var inilineindex = firstpos - Scintilla.Lines[Scintilla.LineFromPosition(firstpos)].Position;
                if (firstpos <= lastpos)
                {

                    // indexlen starts as the number of characters left on the current line from
                    // firstpos.
                    indexlen = this.Scintilla.Lines[Scintilla.LineFromPosition(firstpos)].EndPosition - firstpos;
                    pos = 0;
                    lexstyleid = 0;
                    // After the call the code uses indexlen as the match's offset from firstpos,
                    // pos as its length and lexstyleid as the index of the style that matched; pos
                    // of 0 means no match.
                    LexerDefinition.CheckKeysIndicator(iniline, inilineindex, ref indexlen, ref pos, ref lexstyleid);

                    if (pos > 0)
                    {
                        // Matches of other styles are skipped but still jumped over, so their text
                        // is not rescanned by the selected style.
                        if (lexstyleid == this.SelectedLexerStyleId)
                        {
                            this.Scintilla.IndicatorCurrent = this.StyleIndicator;
                            this.Scintilla.IndicatorFillRange(firstpos + indexlen, pos);
                            if (this.SelectedMatchOption != null)
                            {
                                var tmpstart = 0;
                                var tmplen = 0;
                                // The option is run on the matched text alone, so tmpstart is
                                // relative to the match start. Example: firstpos 100, indexlen 4
                                // and pos 6 box 104–109; a tmpstart of 2 with tmplen 3 then fills
                                // 106–108.
                                this.SelectedMatchOption.CheckKeysIndicator(iniline.Substring((inilineindex + indexlen), pos), ref tmpstart, ref tmplen);
                                this.Scintilla.IndicatorCurrent = this.MatchIndicator;
                                this.Scintilla.IndicatorFillRange(firstpos + indexlen + tmpstart, tmplen);
                            }
                        }
                        // Scanning resumes right after the match; without a match it moves on by
                        // one character.
                        firstpos = firstpos + indexlen + pos;
                    }
                    else
                    {
                        firstpos++;
                    }
                }
            }

        }
    }
}
