/*
 * Shows two sets of machining tools in one docked tree: the tools of the current file under the
 * first root and the tool library under the second. Each node is named by its dictionary key, and
 * a file tool is linked to a library tool when both share a key. PopulateTree rebuilds both
 * dictionaries from given lists or from themselves, giving each library tool a fresh GUID key and
 * giving a file tool the key of the library tool with the same name. UpDateTree only redraws nodes
 * from the dictionaries. Dragging, RemoveTool and AddTool edit the dictionaries in place, and
 * UpDateToolList hands clones of both back to a caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.ComponentModel;
using BeldeNiaLib;
using System.Drawing;

namespace BeldeNia
{
    public class ToolsForm : DockContent
    {
        /// <summary>
        /// Tools of the current file, keyed by GUID strings. A key also present in ToolDbt marks
        /// the library tool this tool is linked to, and the number shown for the file tool comes
        /// from that library tool.
        /// </summary>
        public Dictionary<string, Tool> ToolList;
        /// <summary>
        /// Library tools keyed by GUID strings. ToolNb -1 means no number, and after PopulateTree
        /// each other number is held by at most one library tool.
        /// </summary>
        public Dictionary<string, Tool> ToolDbt;
        Language.LanguageOptions LanguageOptions;
        internal TreeView Tree;
        /// <summary>
        /// Set to true when a drag of a library tool starts.
        /// </summary>
        public bool IsDrag = false;
        // The bold font of the two root nodes, made once and used by every update of the tree.
        private Font BoldFont;


        private IContainer components = null;

        public ToolsForm(Language.LanguageOptions opts)
        {
            InitializeComponent();
            
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;

            Tree.Font = Misc.DefaultFont;
            
            LanguageOptions = opts;

            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Tree.FullRowSelect = true;
            Tree.ShowLines = false;
            Tree.Font = Misc.DefaultFont;

            // Reading Tree.Handle creates the native control if it does not exist yet, so the
            // theme call gets a real window handle.
            CustomControls.CustomTreeViewExtensions.SetTreeViewTheme(Tree.Handle);

            IniEvents();
        }

        private void IniEvents()
        {
            // Only a library tool, a level-1 node under the second root, can be dragged, and only
            // with the left button.
            Tree.ItemDrag += delegate (object s, ItemDragEventArgs ea)
            {
                if (ea.Button == MouseButtons.Left)
                {
                    TreeNode n = (TreeNode)ea.Item;
                    if (n.Level == 1)
                    {
                        if (n.Parent.Index == 1)
                        {
                            IsDrag = true;
                            DoDragDrop(ea.Item, DragDropEffects.Move);
                        }
                    }
                }
            };

            Tree.DragEnter += delegate (object s, DragEventArgs ea)
            {
                // Accepts whatever effect the drag source offers; the drop handler does the
                // filtering.
                ea.Effect = ea.AllowedEffect;
            };

            Tree.DragOver += delegate (object s, DragEventArgs ea)
            {

                NativeMethods.Scroll(Tree);
                // Drag coordinates are in screen space, so they are mapped to the tree's client
                // area before hit-testing.
                Point p = Tree.PointToClient(new Point(ea.X, ea.Y));
                TreeNode n = Tree.GetNodeAt(p);

                if (n != null)
                {
                    if (n.Level == 1)
                    {
                        if (n.Parent.Index == 0)
                        {
                            // Selecting the file tool under the cursor marks it as the drop
                            // target; root nodes and library tools are passed over.
                            Tree.SelectedNode = n;
                        }
                    }
                }
            };

            Tree.DragDrop += delegate (object s, DragEventArgs ea)
            {
                Point p = Tree.PointToClient(new Point(ea.X, ea.Y));
                TreeNode n = Tree.GetNodeAt(p);
                TreeNode d = (TreeNode)ea.Data.GetData(typeof(TreeNode));
                // Only a library tool dragged from this tree is dropped: text, files or another
                // tree's node (a rule of the lexer dialog) are left alone.
                if (n != null && d != null && d.TreeView == Tree)
                {
                    if (n.Level == 1)
                    {
                        if (n.Parent.Index == 0)
                        {
                            // Dropping onto a node whose key equals the dragged one, a file tool
                            // already linked to that library tool, changes nothing.
                            if (n.Name != d.Name)
                            {
                                string libraryKey = d.Name;
                                string programKey = n.Name;

                                // The file tool takes the library tool's name, which PopulateTree
                                // turns into a link by matching names. A file tool that was linked
                                // to this library tool is renamed after its own number, e.g.
                                // ToolNb 4 gives "T4", which ends the old link.
                                ToolList[programKey].ToolName = ToolDbt[libraryKey].ToolName;
                                if (ToolList.ContainsKey(libraryKey))
                                {
                                    ToolList[libraryKey].ToolName = "T" + ToolList[libraryKey].ToolNb.ToString();
                                }

                                // The library tool will take the file tool's number, so any
                                // library tool already holding it is reset to -1 first and the
                                // number stays unique.
                                foreach (KeyValuePair<string, Tool> i in ToolDbt)
                                {
                                    if (i.Value.ToolNb == ToolList[programKey].ToolNb)
                                    {
                                        i.Value.ToolNb = -1;
                                    }
                                }

                                Tool t = ToolDbt[libraryKey];
                                t.ToolNb = ToolList[programKey].ToolNb;
                                ToolDbt.Remove(libraryKey);
                                ToolDbt.Add(Guid.NewGuid().ToString(), t);

                                // Rebuilding the keys makes the renamed file tool share the
                                // library tool's key, e.g. file tool 3 dropped with library tool
                                // "D6" then shows "D6 (T3)" under both roots.
                                PopulateTree();
                            }
                        }
                    }
                }
            };
        }


        /// <summary>
        /// A list that is not given is rebuilt from the current dictionary. Library tools are
        /// sorted by Type, with OrderBy keeping the order of equal types, and cloned under new GUID
        /// keys, so the dictionaries share no objects with the lists passed in.
        /// </summary>
        public void PopulateTree(List<Tool> toollist = null, List<Tool> tooldbt = null)
        {
            if (tooldbt == null)
            {
                tooldbt = new List<Tool>();
                foreach (Tool t in ToolDbt.Values)
                {
                    tooldbt.Add(t);
                }
            }
            tooldbt = tooldbt.OrderBy(x => x.Type).ToList<Tool>();
            ToolDbt = new Dictionary<string, Tool>();
            foreach (Tool t in tooldbt)
            {
                ToolDbt.Add(Guid.NewGuid().ToString(), t.Clone());
            }

            if (toollist == null)
            {
                toollist = new List<Tool>();
                foreach (Tool t in ToolList.Values)
                {
                    toollist.Add(t);
                }
            }

            ToolList = new Dictionary<string, Tool>();
            foreach (Tool t in toollist)
            {
                // Links a file tool to a library tool of the same name by reusing its key. The
                // loop keeps the last match when several names are equal, and an unmatched tool
                // gets a key of its own.
                string guid = string.Empty;
                foreach (KeyValuePair<string, Tool> tt in ToolDbt)
                {
                    if (tt.Value.ToolName == t.ToolName)
                    {
                        guid = tt.Key;
                    }
                }
                if(guid != string.Empty)
                    ToolList.Add(guid, t.Clone());
                else
                    ToolList.Add(Guid.NewGuid().ToString(), t.Clone());
            }

            //prevent duplicate ToolNb in db
            List<int> ToolNbs = new List<int>();
            // The first library tool seen with a given number keeps it and later ones are reset to
            // -1, e.g. numbers 2, 5, 2 become 2, 5, -1.
            foreach (KeyValuePair<string, Tool> tm in ToolDbt)
            {
                if (tm.Value.ToolNb > -1)
                {
                    if (ToolNbs.Contains(tm.Value.ToolNb))
                    {
                        tm.Value.ToolNb = -1;
                    }
                    else
                    {
                        ToolNbs.Add(tm.Value.ToolNb);
                    }
                }
            }

            UpDateTree();
        }

        /// <summary>
        /// Redraws the tree from both dictionaries without changing them; names and keys are used
        /// as they stand.
        /// </summary>
        public void UpDateTree()
        {
            Font boldfont = BoldFont ?? (BoldFont = new Font(Tree.Font, FontStyle.Bold));

            Tree.Nodes.Clear();

            Tree.Nodes.Add(new TreeNode());
            Tree.Nodes[0].NodeFont = boldfont;
            Tree.Nodes[0].Name = "#CURRENT_FILE";
            Tree.Nodes[0].Text = LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.TOOL_CURRENT_FILE];

            TreeNode t;
            foreach (KeyValuePair<string, Tool> kp in ToolList)
            {
                t = new TreeNode();
                t.Name = kp.Key;
                t.Text = kp.Value.ToolName;
                
                // A file tool shows the number of its linked library tool, not its own ToolNb; an
                // unlinked tool shows its name only.
                if (ToolDbt.ContainsKey(kp.Key))
                {
                    if (ToolDbt[kp.Key].ToolNb > -1)
                    {
                        t.Text = t.Text + " (T" + ToolDbt[kp.Key].ToolNb.ToString() + ")";
                    }
                }
                Tree.Nodes[0].Nodes.Add(t);
            }

            Tree.Nodes[0].Expand();

            Tree.Nodes.Add(new TreeNode());
            Tree.Nodes[1].NodeFont = boldfont;
            Tree.Nodes[1].Name = "#MACH_DBT";
            Tree.Nodes[1].Text = LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.TOOL_MACH_DBT];

            foreach (KeyValuePair<string, Tool> kp in ToolDbt)
            {
                t = new TreeNode();
                t.Name = kp.Key;
                t.Text = kp.Value.ToolName;
                if (kp.Value.ToolNb > -1)
                {
                    t.Text = t.Text + " (T" + kp.Value.ToolNb.ToString() + ")";
                }

                Tree.Nodes[1].Nodes.Add(t);
            }

            Tree.Nodes[1].Expand();
        }


        /// <summary>
        /// Hands back clones, so the caller's lists can be changed without altering the tree's
        /// data.
        /// </summary>
        public void UpDateToolList(ref List<Tool> toollist, ref List<Tool> tooldbt)
        {
            toollist = new List<Tool>();
            foreach (Tool t in ToolList.Values)
            {
                toollist.Add(t.Clone());
            }

            tooldbt = new List<Tool>();
            foreach (Tool t in ToolDbt.Values)
            {
                tooldbt.Add(t.Clone());
            }
        }

        /// <summary>
        /// On a file tool, unlinks it; on a library tool, deletes it after a yes/no prompt. Either
        /// way the library is left with at least one tool.
        /// </summary>
        public void RemoveTool()
        {
            if (Tree.SelectedNode != null)
            {
                if (Tree.SelectedNode.Level == 1)
                {
                    if (Tree.SelectedNode.Parent.Index == 0)
                    {
                        string guid1 = Tree.SelectedNode.Name;
                        // Renaming the file tool after its number, e.g. "T2", breaks the name
                        // match, and the linked library tool loses its number.
                        ToolList[guid1].ToolName = "T" + ToolList[guid1].ToolNb.ToString();
                        if (ToolDbt.ContainsKey(guid1))
                        {
                            ToolDbt[guid1].ToolNb = -1;
                        }

                        // PopulateTree keeps file tools in the same order, so the same index finds
                        // the same tool after the rebuild.
                        int idx = Tree.SelectedNode.Index;
                        PopulateTree();
                        Tree.SelectedNode = Tree.Nodes[0].Nodes[idx];
                    }
                    else if (Tree.SelectedNode.Parent.Index == 1)
                    {
                        DialogResult res = MessageBox.Show(Tree.SelectedNode.Text + LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.TOOL_ASK_REMOVE_TOOL], "", MessageBoxButtons.YesNo);

                        if (res == DialogResult.Yes)
                        {
                            string guid2 = Tree.SelectedNode.Name;
                            // A linked file tool falls back to its number as its name. Only
                            // UpDateTree runs, so keys stay as they are and the file tool simply
                            // finds no library entry.
                            ToolDbt.Remove(guid2);

                            if (ToolList.ContainsKey(guid2))
                            {
                                ToolList[guid2].ToolName = "T" + ToolList[guid2].ToolNb.ToString();
                            }
                            UpDateTree();
                            if (ToolDbt.Count() > 0)
                            {
                                // After a delete, the first library tool is selected when one
                                // remains.
                                Tree.SelectedNode = Tree.Nodes[1].Nodes[0];
                            }
                        }
                    }
                }
            }

            // An empty library gets a NONE tool at once, whichever branch ran above.
            if (!ToolDbt.Any())
            {
                AddTool(Tool.ToolType.NONE);
            }
        }


        /// <summary>
        /// Picks the first free name from NEW_TOOL_0 to NEW_TOOL_998; when all of these are taken
        /// NB reaches 999 and no tool is added.
        /// </summary>
        public void AddTool(Tool.ToolType type = Tool.ToolType.NONE)
        {

            string guid = Guid.NewGuid().ToString();
            int NB = 0;
            string toolname = "NEW_TOOL_" + NB.ToString();
            while (ToolDbt.Values.ToList<Tool>().Find(x => x.ToolName == toolname) != null && NB < 999)
            {
                NB++;
                toolname = "NEW_TOOL_" + NB.ToString();
            }

            if (NB < 999)
            {
                // The base Tool covers NONE and any type not listed. New tools start with no
                // number.
                Tool newt = new Tool(toolname, -1, Color.Yellow);
                switch (type)
                {
                    case Tool.ToolType.NONE:
                        break;
                    case Tool.ToolType.FLAT_MILL:
                        newt = new FlatMill(toolname, -1, Color.Yellow);
                        break;
                    case Tool.ToolType.BULL_MILL:
                        newt = new BullMill(toolname, -1, Color.Yellow);
                        break;
                    case Tool.ToolType.BALL_MILL:
                        newt = new BallMill(toolname, -1, Color.Yellow);
                        break;
                    case Tool.ToolType.TAPER_MILL:
                        newt = new TaperMill(toolname, -1, Color.Yellow);
                        break;
                    case Tool.ToolType.TAPER_FLAT_MILL:
                        newt = new TaperFlatMill(toolname, -1, Color.Yellow);
                        break;
                    case Tool.ToolType.TAPER_BALL_MILL:
                        newt = new TaperBallMill(toolname, -1, Color.Yellow);
                        break;
                    case Tool.ToolType.SLOT_MILL:
                        newt = new SlotMill(toolname, -1, Color.Yellow);
                        break;
                    case Tool.ToolType.BEAM:
                        newt = new Beam(toolname, -1, Color.Yellow);
                        break;
                    case Tool.ToolType.STL:
                        newt = new STL(toolname, "", -1, Color.Yellow, 0, 0, 0);
                        break;
                }

                // UpDateTree, not PopulateTree, keeps the new key, so the node can be found and
                // selected below.
                ToolDbt.Add(guid, newt);
                UpDateTree();

                foreach (TreeNode z in Tree.Nodes[1].Nodes)
                {
                    if (z.Name == guid)
                        Tree.SelectedNode = z;
                }
            }
        }


        /// <summary>
        /// Disposes the designer container, if any, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tree fills the form; AllowDrop enables its drag events and HideSelection false keeps
        /// the selection visible when the tree loses focus.
        /// </summary>
        private void InitializeComponent()
        {
            Tree = new TreeView();
            SuspendLayout();
            // 
            // Tree
            // 
            Tree.AllowDrop = true;
            Tree.Dock = DockStyle.Fill;
            Tree.HideSelection = false;
            Tree.Location = new Point(0, 0);
            Tree.Name = "Tree";
            Tree.Size = new Size(488, 599);
            Tree.TabIndex = 0;
            // 
            // ToolsForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(488, 599);
            Controls.Add(Tree);
            Name = "ToolsForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "ToolOptions";
            ResumeLayout(false);
        }
    }
}
