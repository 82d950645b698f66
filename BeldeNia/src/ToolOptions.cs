/*
 * Edits two tool collections side by side: tools of the current file (ToolList, first tree root)
 * and library tools (ToolDbt, second root), both keyed by GUID strings that also serve as tree
 * node names. PopulateTree loads or reloads both collections, gives every tool a fresh key and
 * links a file tool to a library tool by giving it the same key when their names match; UpDateTree
 * then redraws the nodes. Selecting a node whose key is in ToolDbt fills the property grid through
 * PopulateGrid, and the grid's change handler writes edits back into ToolDbt by the fixed position
 * of each grid entry. Buttons and drag-and-drop add, unlink, remove and assign tools, and
 * UpDateToolsList hands cloned lists and the default tool name back to the caller. A close by the
 * user only hides the form, so its state lasts between showings.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CustomControls;
using BeldeNiaLib;
using static BeldeNiaLib.FAO;
using static BeldeNia.Language;

namespace BeldeNia {
    public partial class ToolOptions : Form {

        /// <summary>
        /// Диктионарий т-инструментов
        /// </summary>
        public Dictionary<string, BeldeNiaLib.Tool> ToolList;


        /// <summary>
        /// Диктионарий станочных инструментов
        /// </summary>
        public Dictionary<string, BeldeNiaLib.Tool> ToolDbt;


        /// <summary>
        /// Содержит Т-инструмент по умолчанию
        /// </summary>
        public string DefaultTool;
        /// <summary>
        /// Machining mode from the last PopulateTree call; PopulateGrid shows the MODE entry only
        /// for TurnMill, and the handlers pass it back to PopulateTree when they rebuild.
        /// </summary>
        private MachiningMode Mode;


        /// <summary>
        /// Key of the tool the grid shows, set on selection or after adding. Every PopulateTree
        /// call gives all tools new keys, so after one this key matches nothing until a node is
        /// selected again.
        /// </summary>
        private string CurrentToolId;
        // The bold font of the two root nodes, made once and used by every update of the tree.
        private Font BoldFont;
        /// <summary>
        /// Source of the localized texts for the buttons, the two root nodes and the grid labels.
        /// </summary>
        private LanguageOptions LanguageOptions;
        /// <summary>
        /// The icon is read from RSC/icon.ico under the application's base directory.
        /// </summary>
        public ToolOptions(LanguageOptions opts) {
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            InitializeComponent();
            LanguageOptions = opts;

            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;

            Tree.FullRowSelect = true;
            Tree.ShowLines = false;
            CustomTreeViewExtensions.SetTreeViewTheme(Tree.Handle);

            // Each small button's text is emptied so only its glyph bitmap, drawn at size 16 from
            // a character code, shows.
            AddButton.Text = string.Empty;
            AddButton.Image = Misc.BmpFromVectorFromFont(16, ((char)0xE94B).ToString(),Color.Black);

            RemoveButton.Text = string.Empty;
            RemoveButton.Image = Misc.BmpFromVectorFromFont(16, ((char)0xE94A).ToString(), Color.Black);

            SetDefButton.Text = string.Empty;
            SetDefButton.Image = Misc.BmpFromVectorFromFont(16, ((char)0xE967).ToString(), Color.Black);

            // Save and Discard get their captions from the language options, replacing the texts
            // set in InitializeComponent.
            SaveButton.Text = LanguageOptions.StrKeys[LanguageOptions.StrKey.SAVE];
            DiscardButton.Text = LanguageOptions.StrKeys[LanguageOptions.StrKey.DISCARD];

            // Handlers are wired once, here; calling IniEvents again would attach each handler a
            // second time and run it twice per event.
            IniEvents();
        }

        /// <summary>
        /// The handlers share CurrentToolId and both dictionaries. Several of them rebuild the
        /// tree, which clears it and drops the selection, so those that want a node selected
        /// afterwards find it again by key.
        /// </summary>
        private void IniEvents() {
            // The close is cancelled and the form hidden, so the same instance, with its
            // dictionaries and default tool, can be shown again; closes for other reasons, such as
            // application exit, go through.
            FormClosing += (s, ea) => {
                if (ea.CloseReason == CloseReason.UserClosing) {
                    ea.Cancel = true;
                    Hide();
                }
            };
            // Only second-level nodes carry tool keys. A library node, or a file node linked to a
            // library tool, shows that tool; an unlinked file node still becomes the current tool,
            // but PopulateGrid finds no library entry for it and empties the grid and picture.
            Tree.AfterSelect += (s, ea) => {

                if (ea.Node.Level == 1) {
                    string nod = Tree.SelectedNode.Name;
                    if (ToolDbt.ContainsKey(nod) || ToolList.ContainsKey(nod)) {
                        CurrentToolId = nod;
                        PopulateGrid(nod);
                        return;
                    }
                }
                // Root nodes, and any node whose key is in neither dictionary, leave the grid
                // empty.
                Grid.SelectedObject = null;
            };
            // Rebuilds the edited library tool from the whole grid, not just the changed entry,
            // reading entries by the position PopulateGrid gives them: 0 name, 1 type, 2 color, 3
            // mode, 4 number, 5 axis, 6 rotation, 7 feed, 8 spindle, 9 onward geometry. The cases
            // are tried in order: type change, then number change, then everything else. An
            // unlinked file tool never reaches this handler, because the grid is empty for it.
            Grid.PropertyValueChanged += (s, ea) => {
                if (ToolDbt.ContainsKey(CurrentToolId)) {
                    CustomClass customClass = (CustomClass)Grid.SelectedObject;
                    int prop = 0;
                    // Working on a clone leaves the stored tool untouched, so each new value can
                    // be compared with the stored one before anything is written.
                    Tool CurrentTool = ToolDbt[CurrentToolId].Clone();
                    // The type comes from position 1 and is compared before any other entry is
                    // read.
                    CurrentTool.Type = (Tool.ToolType)customClass[1].PropertyValue;
                    // A type change replaces the tool with a new instance of the matching
                    // subclass, so its geometry starts from that subclass's defaults. Only name,
                    // number and color carry over. For NONE the clone is kept with only its Type
                    // changed.
                    if (CurrentTool.Type != ToolDbt[CurrentToolId].Type) {
                        switch (CurrentTool.Type) {
                            case Tool.ToolType.NONE:
                            break;
                            case Tool.ToolType.FLAT_MILL:
                            CurrentTool = new FlatMill();
                            break;
                            case Tool.ToolType.BULL_MILL:
                            CurrentTool = new BullMill();
                            break;
                            case Tool.ToolType.BALL_MILL:
                            CurrentTool = new BallMill();
                            break;
                            case Tool.ToolType.TAPER_MILL:
                            CurrentTool = new TaperMill();
                            break;
                            case Tool.ToolType.TAPER_FLAT_MILL:
                            CurrentTool = new TaperFlatMill();
                            break;
                            case Tool.ToolType.TAPER_BALL_MILL:
                            CurrentTool = new TaperBallMill();
                            break;
                            case Tool.ToolType.SLOT_MILL:
                            CurrentTool = new SlotMill();
                            break;
                            case Tool.ToolType.BEAM:
                            CurrentTool = new Beam();
                            break;
                            case Tool.ToolType.STL:
                            CurrentTool = new STL();
                            break;
                        }
                        // These three values are copied from the stored tool, so any edit to them
                        // in this same event is not applied.
                        CurrentTool.ToolName = ToolDbt[CurrentToolId].ToolName;
                        CurrentTool.ToolNb = ToolDbt[CurrentToolId].ToolNb;
                        CurrentTool.ToolColor = ToolDbt[CurrentToolId].ToolColor;
                        ToolDbt[CurrentToolId] = CurrentTool.Clone();
                        // UpDateTree keeps the keys, so the node is found again by CurrentToolId;
                        // selecting it raises AfterSelect, which rebuilds the grid with the
                        // geometry entries of the new type.
                        UpDateTree();
                        foreach (TreeNode nod in Tree.Nodes[1].Nodes)
                        {
                            if (nod.Name == CurrentToolId)
                            {
                                Tree.SelectedNode = nod;
                            }
                        }
                    }
                    else {
                        // The number comes from position 4 (prop is still 0 here). When it
                        // changed, no other entry of the grid is read in this pass.
                        CurrentTool.ToolNb = (int)customClass[prop+4].PropertyValue;
                        int oldNb = ToolDbt[CurrentToolId].ToolNb;
                        // Moving a number also moves the link. Example: library tool D10 goes from
                        // T3 to T5: a library tool holding 5 drops to -1; every library tool
                        // holding 3, D10's stored entry among them, drops to -1 and its linked
                        // file tool is renamed T plus that file tool's own number; the file tool
                        // numbered 5 is renamed D10. PopulateTree then links that file tool to D10
                        // by name.
                        if (CurrentTool.ToolNb != oldNb) {
                            foreach (var tool in ToolDbt) {
                                if (tool.Value.ToolNb == CurrentTool.ToolNb) {
                                    tool.Value.ToolNb = -1;
                                }
                                // When the old number is -1 this pass is skipped, so tools without
                                // a number are left as they are.
                                if (oldNb > -1 && tool.Value.ToolNb == oldNb) {
                                    tool.Value.ToolNb = -1;
                                    if (ToolList.ContainsKey(tool.Key)) {
                                        ToolList[tool.Key].ToolName = "T" + ToolList[tool.Key].ToolNb;
                                    }
                                }
                            }
                            // CurrentTool.ToolName is still the stored name here, since the name
                            // entry is not read on this path.
                            foreach (var tool in ToolList) {
                                if (tool.Value.ToolNb == CurrentTool.ToolNb) {
                                    tool.Value.ToolName = CurrentTool.ToolName;
                                }
                            }
                            // PopulateTree re-keys every tool and re-links by name, which leaves
                            // CurrentToolId matching nothing, so the grid is emptied rather than
                            // refilled.
                            ToolDbt[CurrentToolId] = CurrentTool.Clone();
                            PopulateTree(Mode);
                            PopulateGrid(string.Empty);
                        }
                        else {
                            // The name comes from position 0; the number is unchanged on this
                            // path.
                            CurrentTool.ToolName = (string)customClass[prop].PropertyValue;
                            if (CurrentTool.ToolName != ToolDbt[CurrentToolId].ToolName) {

                                // Library names are kept unique, because PopulateTree links file
                                // tools to library tools by name. A linked tool's file tool is
                                // renamed with it, so its new name must not be another file tool's
                                // either (two file tools would take one key). A clash gets the first
                                // free suffix from "_0" to "_998". If none is free, the name is
                                // reverted and the handler returns without storing any of this
                                // pass's edits.
                                Func<string, bool> taken = nm => ToolDbt.Values.ToList().Find(x => x.ToolName == nm) != null || (ToolList.ContainsKey(CurrentToolId) && ToolList.Values.ToList().Find(x => x.ToolName == nm) != null);
                                if (taken(CurrentTool.ToolName)) {
                                    // Example: renaming a tool to D10 while D10 and D10_0 are
                                    // taken gives D10_1.
                                    int en = 0;
                                    string name = CurrentTool.ToolName + "_" + en;
                                    // The loop stops once en reaches 999, so suffixes _0 to _998
                                    // are tried and reaching 999 counts as no free name.
                                    while (taken(name) && en < 999) {
                                        en++;
                                        name = CurrentTool.ToolName + "_" + en;
                                    }
                                    if (en < 999) {
                                        CurrentTool.ToolName = name;
                                    }
                                    else {
                                        CurrentTool.ToolName = ToolDbt[CurrentToolId].ToolName;
                                        return;
                                    }
                                }
                                // The linked file tool takes the new name so the name link
                                // survives the next PopulateTree. Node texts are patched in place
                                // instead of rebuilding the tree, which keeps the selection and
                                // all keys.
                                if (ToolList.ContainsKey(CurrentToolId)) {
                                    ToolList[CurrentToolId].ToolName = CurrentTool.ToolName;
                                }
                                foreach (TreeNode nod in Tree.Nodes[0].Nodes) {
                                    if (nod.Name == CurrentToolId) {
                                        nod.Text = CurrentTool.ToolName;
                                        // The T-number suffix follows the same rule as UpDateTree,
                                        // shown only for numbers above -1.
                                        if (CurrentTool.ToolNb > -1) {
                                            nod.Text += " (T" + CurrentTool.ToolNb + ")";
                                        }
                                    }
                                }
                                foreach (TreeNode nod in Tree.Nodes[1].Nodes) {
                                    if (nod.Name == CurrentToolId) {
                                        nod.Text = CurrentTool.ToolName;
                                        if (CurrentTool.ToolNb > -1) {
                                            nod.Text += " (T" + CurrentTool.ToolNb + ")";
                                        }
                                    }
                                }
                            }
                            // Remaining shared values by position: 2 color, 3 mode (read even when
                            // the entry is hidden outside TurnMill), then 5 axis, 6 rotation, 7
                            // feed, 8 spindle.
                            CurrentTool.ToolColor = (Color)customClass[prop + 2].PropertyValue;
                            CurrentTool.Mode = (Tool.ToolMode)customClass[prop + 3].PropertyValue;
                            prop = 5;
                            CurrentTool.Axis = (Tool.RefAxis)customClass[prop].PropertyValue;
                            CurrentTool.Rot = (double)customClass[prop + 1].PropertyValue;
                            prop = 7;
                            CurrentTool.DefaultFeed = (double)customClass[prop].PropertyValue;
                            CurrentTool.DefaultSpindle = (double)customClass[prop + 1].PropertyValue;
                            prop = 9;
                            // Geometry starts at position 9 in the per-type order PopulateGrid
                            // uses, for example L0, D, D0, L for SlotMill and L0, D, R, L, Alpha
                            // for TaperBallMill. The as-cast gives null when the object is not of
                            // the subclass its Type names, and then no geometry is read.
                            switch (CurrentTool.Type) {
                                case Tool.ToolType.NONE:
                                //nop
                                break;
                                case Tool.ToolType.FLAT_MILL:
                                FlatMill flat = CurrentTool as FlatMill;
                                if (flat != null) {
                                    flat.L0 = (double)customClass[prop].PropertyValue;
                                    flat.D = (double)customClass[prop + 1].PropertyValue;
                                    flat.L = (double)customClass[prop + 2].PropertyValue;
                                    ToolDbt[CurrentToolId] = flat;
                                }
                                break;
                                case Tool.ToolType.BULL_MILL:
                                BullMill bull = CurrentTool as BullMill;
                                if (bull != null) {
                                    bull.L0 = (double)customClass[prop].PropertyValue;
                                    bull.D = (double)customClass[prop + 1].PropertyValue;
                                    bull.L = (double)customClass[prop + 2].PropertyValue;
                                    bull.R = (double)customClass[prop + 3].PropertyValue;
                                    ToolDbt[CurrentToolId] = bull;
                                }
                                break;
                                case Tool.ToolType.BALL_MILL:
                                BallMill ball = CurrentTool as BallMill;
                                if (ball != null) {
                                    ball.L0 = (double)customClass[prop].PropertyValue;
                                    ball.D = (double)customClass[prop + 1].PropertyValue;
                                    ball.L = (double)customClass[prop + 2].PropertyValue;
                                    ToolDbt[CurrentToolId] = ball;
                                }
                                break;
                                case Tool.ToolType.TAPER_MILL:
                                TaperMill taper = CurrentTool as TaperMill;
                                if (taper != null) {
                                    taper.L0 = (double)customClass[prop].PropertyValue;
                                    taper.D = (double)customClass[prop + 1].PropertyValue;
                                    taper.L = (double)customClass[prop + 2].PropertyValue;
                                    taper.Alpha = (double)customClass[prop + 3].PropertyValue;
                                    ToolDbt[CurrentToolId] = taper;
                                }
                                break;
                                case Tool.ToolType.TAPER_FLAT_MILL:
                                TaperFlatMill taperflat = CurrentTool as TaperFlatMill;
                                if (taperflat != null) {
                                    taperflat.L0 = (double)customClass[prop].PropertyValue;
                                    taperflat.D = (double)customClass[prop + 1].PropertyValue;
                                    taperflat.d = (double)customClass[prop + 2].PropertyValue;
                                    taperflat.L = (double)customClass[prop + 3].PropertyValue;
                                    taperflat.Alpha = (double)customClass[prop + 4].PropertyValue;
                                    ToolDbt[CurrentToolId] = taperflat;
                                }
                                break;
                                case Tool.ToolType.TAPER_BALL_MILL:
                                TaperBallMill taperball = CurrentTool as TaperBallMill;
                                if (taperball != null) {
                                    taperball.L0 = (double)customClass[prop].PropertyValue;
                                    taperball.D = (double)customClass[prop + 1].PropertyValue;
                                    taperball.R = (double)customClass[prop + 2].PropertyValue;
                                    taperball.L = (double)customClass[prop + 3].PropertyValue;
                                    taperball.Alpha = (double)customClass[prop + 4].PropertyValue;
                                    ToolDbt[CurrentToolId] = taperball;
                                }
                                break;
                                case Tool.ToolType.SLOT_MILL:
                                SlotMill slot = CurrentTool as SlotMill;
                                if (slot != null) {
                                    slot.L0 = (double)customClass[prop].PropertyValue;
                                    slot.D = (double)customClass[prop + 1].PropertyValue;
                                    slot.D0 = (double)customClass[prop + 2].PropertyValue;
                                    slot.L = (double)customClass[prop + 3].PropertyValue;
                                    ToolDbt[CurrentToolId] = slot;
                                }
                                break;
                                case Tool.ToolType.BEAM:
                                Beam beam = CurrentTool as Beam;
                                if (beam != null) {
                                    beam.L0 = (double)customClass[prop].PropertyValue;
                                    beam.D0 = (double)customClass[prop + 1].PropertyValue;
                                    beam.L = (double)customClass[prop + 2].PropertyValue;
                                    ToolDbt[CurrentToolId] = beam;
                                }
                                break;
                                case Tool.ToolType.STL:
                                STL stl = CurrentTool as STL;
                                if (stl != null) {
                                    stl.L0 = (double)customClass[prop].PropertyValue;
                                    stl.D = (double)customClass[prop + 1].PropertyValue;
                                    stl.L = (double)customClass[prop + 2].PropertyValue;
                                    // For STL the fourth geometry entry, position 12, is the file
                                    // path, read back as a string.
                                    stl.StlPath = (string)customClass[prop + 3].PropertyValue;
                                    ToolDbt[CurrentToolId] = stl;
                                }
                                break;
                            }

                            // Refilling the grid from the stored tool shows what was kept, such as
                            // a name that gained a suffix above.
                            ToolDbt[CurrentToolId] = CurrentTool.Clone();
                            PopulateGrid(CurrentToolId);
                        }
                    }
                }
            };
            // A new library tool gets a fresh GUID key and the first free name from NEW_TOOL_0 to
            // NEW_TOOL_998, checked against library names only; if all are taken nothing is added.
            AddButton.Click += (s, ea) => {
                string guid = Guid.NewGuid().ToString();
                int en = 0;
                string name = "NEW_TOOL_" + en;
                while (ToolDbt.Values.ToList().Find(x => x.ToolName == name) != null && en < 999) {
                    en++;
                    name = "NEW_TOOL_" + en;
                }
                if (en < 999) {
                    // The new tool starts with number -1, meaning no number, and a yellow color.
                    Tool tool = new Tool(name, -1, Color.Yellow);
                    ToolDbt.Add(guid, tool);
                    // Selecting the new node after the redraw raises AfterSelect, which shows the
                    // tool in the grid.
                    UpDateTree();
                    foreach (TreeNode nod in Tree.Nodes[1].Nodes) {
                        if (nod.Name == guid) {
                            CurrentToolId = guid;
                            Tree.SelectedNode = nod;
                        }
                    }
                }
            };
            // Only second-level nodes are acted on; the branch is chosen by which root the node
            // sits under.
            RemoveButton.Click += (s, ea) => {
                if (Tree.SelectedNode != null) {                    
                    if (Tree.SelectedNode.Level == 1) {
                        if (Tree.SelectedNode.Parent.Index == 0) {
                            string nod = Tree.SelectedNode.Name;

                            // On a file tool nothing is deleted; the tool is unlinked: it goes
                            // back to the name T plus its number and the library tool sharing its
                            // key loses its number.
                            ToolList[nod].ToolName = "T" + ToolList[nod].ToolNb;
                            if (ToolDbt.ContainsKey(nod)) {
                                ToolDbt[nod].ToolNb = -1;
                            }
                            // The position is saved because PopulateTree hands out new keys; the
                            // file list keeps its length, so the same position is still valid
                            // after the rebuild.
                            int indx = Tree.SelectedNode.Index;
                            PopulateTree(Mode);
                            PopulateGrid(string.Empty);
                            Tree.SelectedNode = Tree.Nodes[0].Nodes[indx];
                        }
                        else if (Tree.SelectedNode.Parent.Index == 1) {
                            // On a library tool the entry is deleted, and a file tool linked to it
                            // gets back the name T plus its number. UpDateTree keeps the remaining
                            // keys.
                            string nod = Tree.SelectedNode.Name;
                            ToolDbt.Remove(nod);
                            if (ToolList.ContainsKey(nod)) {
                                ToolList[nod].ToolName = "T" + ToolList[nod].ToolNb;
                            }
                            UpDateTree();
                            PopulateGrid(string.Empty);

                            // The first library node, if any remains, is selected next, which
                            // refills the grid through AfterSelect.
                            if (ToolDbt.Count() > 0) {
                                Tree.SelectedNode = Tree.Nodes[1].Nodes[0];
                            }
                        }
                    }
                }
            };
            // Only library tools can be dragged, and only with the left button; the node itself is
            // the drag data.
            Tree.ItemDrag += (s, ea) => {
                if (ea.Button == MouseButtons.Left) {
                    TreeNode nod = (TreeNode)ea.Item;
                    if (nod.Level == 1) {
                        if (nod.Parent.Index == 1) {
                            DoDragDrop(ea.Item, DragDropEffects.Move);
                        }
                    }
                }

            };
            // Every drag entering the tree is accepted with whatever effect the source allows; the
            // drop handler decides what applies.
            Tree.DragEnter += (s, ea) => {
                ea.Effect = ea.AllowedEffect;
            };
            Tree.DragOver += (s, ea) => {
                NativeMethods.Scroll(Tree);
                Point  point = Tree.PointToClient(new Point(ea.X, ea.Y));
                // A file tool node under the cursor is selected as a drop-target hint; this raises
                // AfterSelect, so the grid follows the hovered tool.
                TreeNode nod = Tree.GetNodeAt(point);
                if (nod != null) {
                    if (nod.Level == 1) {
                        if (nod.Parent.Index == 0) {
                            Tree.SelectedNode = nod;
                        }
                    }
                }
            };
            // Dropping library tool t on file tool n assigns it: n takes t's name, a file tool
            // linked to t goes back to T plus its number, any library tool holding n's number
            // loses it, and t takes that number. Example: dropping D10 on file tool T4 (number 4)
            // renames it D10 and gives D10 number 4. PopulateTree then links the two by name.
            Tree.DragDrop += (s, ea) => {
                Point point = Tree.PointToClient(new Point(ea.X, ea.Y));
                TreeNode nod = Tree.GetNodeAt(point);
                TreeNode drag = (TreeNode)ea.Data.GetData(typeof(TreeNode));
                // Only a library tool dragged from this tree is dropped: text, files or another
                // tree's node are left alone.
                if (nod != null && drag != null && drag.TreeView == Tree) {
                    if (nod.Level == 1) {
                        // Equal keys mean the file tool is already linked to the dragged tool, so
                        // the drop changes nothing.
                        if (nod.Parent.Index == 0 && nod.Name != drag.Name) {
                            string t = drag.Name;
                            string n = nod.Name;
                            ToolList[n].ToolName = ToolDbt[t].ToolName;
                            if (ToolList.ContainsKey(t)) {
                                ToolList[t].ToolName = "T" + ToolList[t].ToolNb;
                            }
                            foreach (var tool in ToolDbt) {
                                if (tool.Value.ToolNb == ToolList[n].ToolNb) {
                                    tool.Value.ToolNb = -1;
                                }
                            }
                            Tool tool1 = ToolDbt[t];
                            tool1.ToolNb = ToolList[n].ToolNb;
                            ToolDbt.Remove(t);
                            ToolDbt.Add(Guid.NewGuid().ToString(), tool1);
                            PopulateTree(Mode);
                            // Every key is new after PopulateTree, so the grid is emptied rather
                            // than refilled.
                            PopulateGrid(string.Empty);
                        }
                    }
                }
            };
            // The default is stored by name, not key, because keys change on every PopulateTree. A
            // linked file node works too, since it shares the library key; unlinked file nodes and
            // roots are ignored.
            SetDefButton.Click +=(s, ea) => {
                if(Tree.SelectedNode != null) {
                    if (ToolDbt.ContainsKey(Tree.SelectedNode.Name)){
                        DefaultTool = ToolDbt[Tree.SelectedNode.Name].ToolName;
                    }
                }
            };
        }

        /// <summary>
        /// Null lists mean reuse the tools already in the dictionaries, so a call with only the
        /// mode re-keys and re-links what is there; a null deftool keeps the current default. The
        /// dictionaries end up holding clones, not the objects from the caller's lists.
        /// </summary>
        public void PopulateTree(MachiningMode mode, string deftool = null,List<Tool> toollist = null, List<Tool> tooldbt = null) {
            Mode = mode;
            if (deftool != null) {
                DefaultTool = deftool;
            }
            if(tooldbt == null) {
                tooldbt = new List<Tool>();
                foreach(var tool in ToolDbt.Values) {
                    tooldbt.Add(tool);
                }
            }
            // Library tools are ordered by Type; OrderBy keeps tools of equal type in their
            // previous order.
            tooldbt = tooldbt.OrderBy(x => x.Type).ToList();
            ToolDbt = new Dictionary<string, Tool>();
            foreach(var tool in tooldbt){
                ToolDbt.Add(Guid.NewGuid().ToString(), tool.Clone());
            }
            if (toollist == null) {
                toollist = new List<Tool>();
                foreach (var tool in ToolList.Values) {
                    toollist.Add(tool);
                }
            }
            ToolList = new Dictionary<string, Tool>();
            foreach (var tool in toollist) {
                // A file tool named like a library tool takes that tool's key, which is the link
                // used throughout the form; if several library tools share the name, the last one
                // in the loop wins. Two file tools matching one library tool would get one key,
                // and Dictionary.Add throws on a duplicate key.
                string id = string.Empty;
                foreach(var pair in ToolDbt){
                    if(pair.Value.ToolName == tool.ToolName) {
                        id = pair.Key;
                    }
                }
                if (id != string.Empty) {
                    ToolList.Add(id, tool.Clone());
                }
                else {
                    // A file tool with no matching library tool gets a key of its own and shows no
                    // number in the tree.
                    ToolList.Add(Guid.NewGuid().ToString(), tool.Clone());
                }
            }
            // Numbers are made unique among library tools: the first holder in dictionary order
            // keeps a number and later ones get -1. Example: numbers 2, 5, 2 become 2, 5, -1.
            List<int> usedNumbers = new List<int>();
            foreach(var tool in ToolDbt) {
                if (tool.Value.ToolNb > -1) {
                    if (usedNumbers.Contains(tool.Value.ToolNb)) {
                        tool.Value.ToolNb = -1;
                    }
                    else {
                        usedNumbers.Add(tool.Value.ToolNb);
                    }
                }
            }
            UpDateTree();
        }
        /// <summary>
        /// Redraws both roots from the dictionaries without changing keys; node names are the keys.
        /// Clearing the nodes drops the selection, so callers reselect where they need to.
        /// </summary>
        public void UpDateTree() {
            Font font = BoldFont ?? (BoldFont = new Font(Tree.Font, FontStyle.Bold));
            Tree.Nodes.Clear();
            Tree.Nodes.Add(new TreeNode());
            Tree.Nodes[0].NodeFont = font;
            Tree.Nodes[0].Name = "#CURRENT_FILE";
            Tree.Nodes[0].Text = LanguageOptions.StrKeys[LanguageOptions.StrKey.TOOL_CURRENT_FILE];
            foreach (var tool in ToolList) {
                TreeNode nod = new TreeNode();
                nod.Name = tool.Key;
                nod.Text = tool.Value.ToolName;
                // A file node shows the number of the library tool it is linked to, not its own:
                // file tool D10 linked to a library tool numbered 4 reads D10 (T4), and an
                // unlinked one shows just its name.
                if (ToolDbt.ContainsKey(tool.Key)) {
                    if (ToolDbt[tool.Key].ToolNb > -1) { 
                        nod.Text += " (T" + ToolDbt[tool.Key].ToolNb + ")";
                    }
                }
                Tree.Nodes[0].Nodes.Add(nod);
            }
            Tree.Nodes.Add(new TreeNode());
            Tree.Nodes[1].NodeFont = font;
            Tree.Nodes[1].Name = "#MACH_DBT";
            Tree.Nodes[1].Text = LanguageOptions.StrKeys[LanguageOptions.StrKey.TOOL_MACH_DBT];
            foreach (var tool in ToolDbt) {
                TreeNode nod = new TreeNode();
                nod.Name = tool.Key;
                nod.Text = tool.Value.ToolName;
                if (tool.Value.ToolNb > -1) {
                    nod.Text += " (T" + tool.Value.ToolNb + ")";
                }
                Tree.Nodes[1].Nodes.Add(nod);
            }

            Tree.Nodes[0].Expand();
            Tree.Nodes[1].Expand();
        }
        /// <summary>
        /// Shows the library tool with the given key; an empty or unknown key empties the grid and
        /// the picture. Entries are added in a fixed order, nine shared ones then the type's
        /// geometry, and the change handler reads them back by that position, so adding, removing
        /// or reordering an entry here needs the same change there.
        /// </summary>
        public void PopulateGrid(string guid = "") {
            if (ToolDbt.ContainsKey(guid)) {
                Tool tool = ToolDbt[guid];
                CustomClass customClass = new CustomClass();
                var strs = LanguageOptions.StrKeys;
                customClass.Add(new CustomProperty("\t\t\t" + strs[LanguageOptions.StrKey.TOOL_MAIN_PARAMS], "\t\t" + strs[LanguageOptions.StrKey.TOOL_NAME], tool.ToolName, CustomProperty.Type.NONE));
                customClass.Add(new CustomProperty("\t\t\t" + strs[LanguageOptions.StrKey.TOOL_MAIN_PARAMS], "\t" + strs[LanguageOptions.StrKey.TOOL_TYPE], tool.Type, CustomProperty.Type.NONE));
                customClass.Add(new CustomProperty("\t\t\t" + strs[LanguageOptions.StrKey.TOOL_MAIN_PARAMS], strs[LanguageOptions.StrKey.TOOL_COLOR], tool.ToolColor, CustomProperty.Type.COLOR));
                
                // Outside TurnMill the mode entry is still added, with the HIDE type, so the
                // number stays at position 4 and every later entry keeps its position.
                if (Mode == MachiningMode.TurnMill) {
                    customClass.Add(new CustomProperty("\t\t\t" + strs[LanguageOptions.StrKey.TOOL_MAIN_PARAMS], "\tMODE", tool.Mode, CustomProperty.Type.NONE));
                }
                else {
                    customClass.Add(new CustomProperty("\t\t\t" + strs[LanguageOptions.StrKey.TOOL_MAIN_PARAMS], "\tMAIN", tool.Mode, CustomProperty.Type.HIDE));
                }
                // Names carry different counts of leading tabs, which change how the grid orders
                // entries when it sorts by name: more tabs come first, so this group lists number,
                // feed, spindle, axis, then φ.
                customClass.Add(new CustomProperty("\t" + strs[LanguageOptions.StrKey.TOOL_MOUNTING_PARAM], "\t\t\t\t\t\t\t" + strs[LanguageOptions.StrKey.TOOL_NUMBER], tool.ToolNb, CustomProperty.Type.INT));
                customClass.Add(new CustomProperty("\t" + strs[LanguageOptions.StrKey.TOOL_MOUNTING_PARAM], "\t" + strs[LanguageOptions.StrKey.TOOL_AXIS], tool.Axis, CustomProperty.Type.NONE));
                customClass.Add(new CustomProperty("\t" + strs[LanguageOptions.StrKey.TOOL_MOUNTING_PARAM], "φ", tool.Rot, CustomProperty.Type.PDBL));
                customClass.Add(new CustomProperty("\t" + strs[LanguageOptions.StrKey.TOOL_MOUNTING_PARAM], "\t\t\t\t\t\t" + strs[LanguageOptions.StrKey.TOOL_DEFAULT_FEED], tool.DefaultFeed, CustomProperty.Type.PDBL));
                customClass.Add(new CustomProperty("\t" + strs[LanguageOptions.StrKey.TOOL_MOUNTING_PARAM], "\t\t\t\t\t"+strs[LanguageOptions.StrKey.TOOL_DEFAULT_SPINDLE], tool.DefaultSpindle, CustomProperty.Type.PDBL));

                // Each type adds its geometry entries and a picture. The picture is drawn at 1.5
                // times the box width, and the box centers its image, so only the middle of it
                // shows.
                switch (tool.Type) {
                    // NONE adds no geometry entries and clears the picture, so its grid ends at
                    // position 8.
                    case Tool.ToolType.NONE:
                    ToolImgBox.Image = null;
                    //nop
                    break;
                    case Tool.ToolType.FLAT_MILL:
                    FlatMill flat = tool as FlatMill;
                    if (flat != null) {
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\tL0", flat.L0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\tD", flat.D, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "L", flat.L, CustomProperty.Type.PDBL));
                        ToolImgBox.Image = Misc.DrawStylingIcon((int)(1.5*ToolImgBox.Width),((char)0xE95E).ToString(),"",Color.Black,Color.Black);
                    }
                    break;
                    case Tool.ToolType.BULL_MILL:
                    BullMill bull = tool as BullMill;
                    if (bull != null) {
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\t\tL0", bull.L0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\tD", bull.D, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\tL", bull.L, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "R", bull.R, CustomProperty.Type.PDBL));
                        ToolImgBox.Image = Misc.DrawStylingIcon((int)(1.5 * ToolImgBox.Width), ((char)0xE95F).ToString(), "", Color.Black, Color.Black);
                    }
                    break;
                    case Tool.ToolType.BALL_MILL:
                    BallMill ball = tool as BallMill;
                    if (ball != null) {
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\tL0", ball.L0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\tD", ball.D, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "L", ball.L, CustomProperty.Type.PDBL));
                        ToolImgBox.Image = Misc.DrawStylingIcon((int)(1.5 * ToolImgBox.Width), ((char)0xE964).ToString(), "", Color.Black, Color.Black);
                    }
                    break;
                    case Tool.ToolType.TAPER_MILL:
                    TaperMill taper = tool as TaperMill;
                    if (taper != null) {
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\t\tL0", taper.L0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\tD", taper.D, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\tL", taper.L, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "α", taper.Alpha, CustomProperty.Type.PDBL));
                        ToolImgBox.Image = Misc.DrawStylingIcon((int)(1.5 * ToolImgBox.Width), ((char)0xE963).ToString(), "", Color.Black, Color.Black);
                    }
                    break;
                    case Tool.ToolType.TAPER_FLAT_MILL:
                    TaperFlatMill taperflat = tool as TaperFlatMill;
                    if (taperflat != null) {
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\t\t\tL0", taperflat.L0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\t\tD", taperflat.D, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\td", taperflat.d, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\tL", taperflat.L, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "α", taperflat.Alpha, CustomProperty.Type.PDBL));
                        ToolImgBox.Image = Misc.DrawStylingIcon((int)(1.5 * ToolImgBox.Width), ((char)0xE962).ToString(), "", Color.Black, Color.Black);
                    }
                    break;
                    case Tool.ToolType.TAPER_BALL_MILL:
                    TaperBallMill taperball = tool as TaperBallMill;
                    if (taperball != null) {
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\t\t\tL0", taperball.L0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\t\tD", taperball.D, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\tR", taperball.R, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\tL", taperball.L, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "α", taperball.Alpha, CustomProperty.Type.PDBL));
                        ToolImgBox.Image = Misc.DrawStylingIcon((int)(1.5 * ToolImgBox.Width), ((char)0xE961).ToString(), "", Color.Black, Color.Black);
                    }
                    break;
                    case Tool.ToolType.SLOT_MILL:
                    SlotMill slot = tool as SlotMill;
                    if (slot != null) {
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\t\tL0", slot.L0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\tD", slot.D, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\tD0", slot.D0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "L", slot.L, CustomProperty.Type.PDBL));
                        ToolImgBox.Image = Misc.DrawStylingIcon((int)(1.5 * ToolImgBox.Width), ((char)0xE960).ToString(), "", Color.Black, Color.Black);
                    }
                    break;
                    case Tool.ToolType.BEAM:
                    Beam beam = tool as Beam;
                    if (beam != null) {
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\tL0", beam.L0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\tD0", beam.D0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "L", beam.L, CustomProperty.Type.PDBL));
                        ToolImgBox.Image = Misc.DrawStylingIcon((int)(1.5 * ToolImgBox.Width), ((char)0xE965).ToString(), "", Color.Black, Color.Black);
                    }
                    break;
                    case Tool.ToolType.STL:
                    STL stl = tool as STL;
                    if (stl != null) {
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\t\tL0", stl.L0, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\t\tD", stl.D, CustomProperty.Type.PDBL));
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], "\tL", stl.L, CustomProperty.Type.PDBL));
                        // The STL path is edited with the FILE entry type and read back as a
                        // string at position 12.
                        customClass.Add(new CustomProperty(strs[LanguageOptions.StrKey.TOOL_GEO_PARAMS], strs[LanguageOptions.StrKey.FILE_TAB], stl.StlPath, CustomProperty.Type.FILE));
                        ToolImgBox.Image = Misc.DrawStylingIcon((int)(1.5 * ToolImgBox.Width), ((char)0xE955).ToString(), "", Color.Black, Color.Black);
                    }
                    break;
                }
                // Assigning the new object replaces the grid's previous one, so each call shows a
                // fresh set of entries.
                Grid.SelectedObject = customClass;
                }
            else {
                Grid.SelectedObject = null;
                ToolImgBox.Image = null;
            }
        }
        /// <summary>
        /// Writes the form's state back through the ref parameters: the default tool name and new
        /// lists holding clones, not the dictionaries' own tool objects. Keys are dropped; passing
        /// these lists to PopulateTree restores the links by name.
        /// </summary>
        public void UpDateToolsList(ref string deftool, ref List<Tool> toollist, ref List<Tool> tooldbt) {
            deftool = DefaultTool;
            toollist = new List<Tool>();
            foreach (var tool in ToolList.Values) {
                toollist.Add(tool.Clone());
            }
            tooldbt = new List<Tool>();
            foreach (var tool in ToolDbt.Values) {
                tooldbt.Add(tool.Clone());
            }
        }
    }
}
