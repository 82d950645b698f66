/*
 * Fills the shared PropertyForm grid with one editable object at a time: machine options, machine
 * variables, a job part, kinematics, a tool or the offset tables. Each populate method halts a
 * running scroll through ScrollerBreak, loads the grid and shows the docked form through
 * ShowPropertyForm. It then attaches lambda handlers to the form's Apply, Discard, Add and Remove
 * buttons. Apply writes the grid back by ref into CurrentMachine, CurrentJob or the passed object,
 * refreshes the views built from that data and calls the same populate method again, so the grid
 * shows the saved values. Discard mostly just repopulates from the unchanged source. Add and
 * Remove mostly open a small modal dialog built in code that edits the underlying list and then
 * repopulates.
 */
using CAO;
using static BeldeNia.Language;
using BeldeNiaLib;
using static BeldeNiaLib.FAO;
using static BeldeNiaLib.Kinematics;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BeldeNia
{
    public partial class JobManager : Form
    {
        /// <summary>
        /// Populates the property grid with the options of the current machine
        /// </summary>
        private void PopulateMachOptsPropertyGrid()
        {
            // A running scroll is halted through ScrollerBreak before the grid is replaced; every
            // populate method in this class starts with the same check.
            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerBreak();
            }

            bool readOnly = false;
            
            // Machine options are read-only whenever a machining mode other than Standard is set.
            if (CurrentMachine.MachParams.Mode != MachiningMode.Standard)
            {
                readOnly = true;
            }
            
            // The machine name and its parameters are loaded into one grid and are written back
            // together by the single SaveProperties call in the Apply handler below.
            this.PropertyForm.PopulateGrid(CurrentMachine.Name, CurrentMachine.MachParams, readOnly);
            ShowPropertyForm();
            
            // Apply stores the edits in CurrentMachine, rebuilds the machine list and the view,
            // writes the machine list to disk, and then reloads this grid so it shows the values
            // as saved.
            this.PropertyForm.ApplyButton.Click += (s, ea) => 
            {
                this.PropertyForm.SaveProperties(ref CurrentMachine.Name, ref CurrentMachine.MachParams);

                this.InitializeMachineList();
                this.UpdateViewForm(true, true);

                // The fallback folder is the BeldeNia subfolder of the user's ApplicationData
                // folder, built with a trailing separator so that the file name can be appended by
                // plain concatenation.
                string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string beldeniaData = Path.Combine(appdata, "BeldeNia\\");

                // MachPath is used only when that directory exists; otherwise the save goes to the
                // ApplicationData fallback. Because the file name is appended by concatenation,
                // MachPath must end with a separator for Machines.xml to land inside the folder.
                if (!Directory.Exists(MainOpts.MachPath))
                {
                    SerializeMachineList(beldeniaData + "Machines.xml");
                }
                else
                {
                    SerializeMachineList(MainOpts.MachPath + "Machines.xml");
                }

                this.PopulateMachOptsPropertyGrid();
            };
            
            // Discard saves nothing: repopulating reloads the grid from CurrentMachine, which
            // still holds the last applied values, so unsaved grid edits are dropped.
            this.PropertyForm.DiscardButton.Click += (s, ea) => 
            {
                this.PopulateMachOptsPropertyGrid();
            };
        }

        /// <summary>
        /// Populates a var partpropertygrid from a machines .vars
        /// Attaches event handelers to buttons that allow var editing, this
        /// method is recursed by the same event handelers when the grid changes
        /// to a var type.
        /// </summary>
        private void PopulateVarsPropertyGrid()
        {
            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerBreak();
            }

            // The grid edits the current machine's Vars list; Apply writes it back by ref and then
            // reloads, and Discard reloads without writing.
            this.PropertyForm.PopulateGrid(CurrentMachine.MachParams.Vars);
            
            ShowPropertyForm();

            this.PropertyForm.ApplyButton.Click += (s, ea) => 
            {
                this.PropertyForm.SaveProperties(ref CurrentMachine.MachParams.Vars);

                this.PopulateVarsPropertyGrid();
            };
            
            this.PropertyForm.DiscardButton.Click += (s, ea) => this.PopulateVarsPropertyGrid();
            
            // Add opens a small modal dialog that asks for the new variable's name, with NEW_VAR
            // filled in as a starting value.
            this.PropertyForm.AddButton.Click += (ss, sea) => 
            {
                // The using block disposes the dialog once ShowDialog returns.
                using (Form form = new Form())
                {
                    form.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.ADD];
                    // The icon is read from RSC/icon.ico under the application base directory each
                    // time a dialog is built, so that file must be present.
                    form.Icon = new System.Drawing.Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
                    form.Size = new Size(350, 110);
                    form.MinimizeBox = false;
                    form.MaximizeBox = false;
                    form.ShowInTaskbar = false;
                    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                    form.Controls.Add(new Label() { Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.MACH_VAR_NAME], AutoSize = true, Location = new Point(10, 10) });
                    TextBox VarNameTextBox = new TextBox();
                    VarNameTextBox.Text = "NEW_VAR";
                    VarNameTextBox.Width = 220;
                    VarNameTextBox.Location = new Point(100, 8);
                    form.Controls.Add(VarNameTextBox);
                    Button AddButton = new Button();
                    AddButton.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.ADD];
                    AddButton.AutoSize = true;
                    AddButton.Location = new Point(10, 35);
                    // The name is taken exactly as typed: empty text, or a name already present in
                    // Vars, is added as it is. The new variable gets an empty string as its value,
                    // and the grid is reloaded so it appears.
                    AddButton.Click += (sss, ssea) => 
                    {
                        CurrentMachine.MachParams.Vars.Add(new Var(VarNameTextBox.Text, string.Empty));

                        form.Close();
                        this.PopulateVarsPropertyGrid();
                    };
                    form.Controls.Add(AddButton);
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                }
            };

            this.PropertyForm.RemoveButton.Click += (ss, sea) => 
            {
                using (Form form = new Form())
                {
                    form.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.REMOVE];
                    form.Icon = new System.Drawing.Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
                    form.Size = new Size(350, 110);
                    form.MinimizeBox = false;
                    form.MaximizeBox = false;
                    form.ShowInTaskbar = false;
                    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                    form.Controls.Add(new Label() { Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.MACH_VAR_NAME], AutoSize = true, Location = new Point(10, 10) });
                    // Hidden variables are left out of the list, but each label keeps the
                    // variable's position in the full list, hidden entries included.
                    ComboBox VarsComboBox = new ComboBox();
                    VarsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

                    // Labels have the form Name [index]. Example: Vars = A (hidden), B, B gives
                    // the items "B [1]" and "B [2]"; A is not offered, and the two B entries still
                    // get distinct labels.
                    for (int v = 0; v < CurrentMachine.MachParams.Vars.Count; v++)
                    {
                        if (!CurrentMachine.MachParams.Vars[v].Hide)
                        {
                            VarsComboBox.Items.Add(CurrentMachine.MachParams.Vars[v].Name + " [" + v.ToString() + "]");
                        }
                    }

                    VarsComboBox.Width = 220;
                    VarsComboBox.Location = new Point(100, 8);
                    form.Controls.Add(VarsComboBox);
                    Button RemoveButton = new Button();
                    RemoveButton.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.REMOVE];
                    RemoveButton.AutoSize = true;
                    RemoveButton.Location = new Point(10, 35);
                    RemoveButton.Click += (sss, ssea) =>
                    {
                        // With nothing selected the click is ignored and the dialog stays open.
                        if (VarsComboBox.SelectedItem == null)
                        {
                            return;
                        }

                        // The chosen label is matched back to its variable by rebuilding every
                        // label the same way; the index suffix makes the match unique, so in the
                        // example above choosing "B [2]" removes only the entry at index 2.
                        for (int v = 0; v < CurrentMachine.MachParams.Vars.Count; v++)
                        {
                            if (CurrentMachine.MachParams.Vars[v].Name + " [" + v.ToString() + "]" == VarsComboBox.SelectedItem.ToString())
                            {
                                CurrentMachine.MachParams.Vars.RemoveAt(v);
                                // Stopping at the first match means no label is rebuilt after
                                // RemoveAt has shifted the later entries down.
                                break;
                            }
                        }

                        form.Close();
                        this.PopulateVarsPropertyGrid();
                    };
                    form.Controls.Add(RemoveButton);
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                }
            };
        }

        /// <summary>
        /// Populates a part propertygrid
        /// </summary>
        /// <param name="part">The part.</param>
        private void PopulatePartPropertyGrid(Job.JobSolid part, bool added = false)
        {
            // A part that has just been added to the job first gets its solid placed in the view,
            // using the part's STL path, the configured solid color, the rotations RX, RY, RZ and
            // the offsets DX, DY, DZ. The job tree is also refreshed if it is visible. The Apply
            // handler relies on this branch to put a newly added part back into the view.
            if (added)
            {
                this.ViewForm.ObjCollection.AddSolid(CurrentJob.Name, part.STL, MainOpts.GraphicOpts.SolidColor, part.RX, part.RY, part.RZ, part.DX, part.DY, part.DZ);
                this.UpdateViewForm(false,false);

                if (!TreeForm.IsHidden)
                {
                    this.TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                }
            }

            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerBreak();
            }

            this.PropertyForm.PopulateGrid(part, added);
            ShowPropertyForm();

            // Apply does anything only if a view object with the part's STL path exists; otherwise
            // the click leaves the part and the view untouched.
            this.PropertyForm.ApplyButton.Click += (bs, bea) => 
            {
                if (this.ViewForm.ObjCollection.PartObjList.Find(x => x.StlPath == part.STL) != null)
                {
                    // The index is looked up by the STL path as it stands before SaveProperties
                    // writes the grid back into part.
                    int index = this.ViewForm.ObjCollection.PartObjList.FindIndex(x => x.StlPath == part.STL);

                    this.PropertyForm.SaveProperties(ref part);

                    // The old view object is dropped in both cases. An existing part is re-added
                    // right away with the saved transforms. For a newly added part, the recursive
                    // call below re-adds it through the added branch at the top of this method.
                    this.ViewForm.ObjCollection.PartObjList.RemoveAt(index);

                    if (!added)
                    {
                        this.ViewForm.ObjCollection.AddSolid(CurrentJob.Name, part.STL, MainOpts.GraphicOpts.SolidColor, part.RX, part.RY, part.RZ, part.DX, part.DY, part.DZ);
                        this.UpdateViewForm(false, false);
                    }
                    
                    // The reload keeps the added flag, so Discard still treats the part as new
                    // even after Apply.
                    this.PopulatePartPropertyGrid(part, added);
                }
            };

            this.PropertyForm.DiscardButton.Click += (bs, bea) => 
            {
                // Discarding a new part undoes the add. This assumes the new solid is the last
                // entry of both PartObjList and CurrentJob.SolidList, and both last entries are
                // removed. The view, the job tree if visible, and the scroller selection are then
                // refreshed.
                if (added)
                {
                    this.ViewForm.ObjCollection.PartObjList.RemoveAt(this.ViewForm.ObjCollection.PartObjList.Count() - 1);
                    CurrentJob.SolidList.RemoveAt(CurrentJob.SolidList.Count() - 1);
                    UpdateViewForm(false, false);
                    
                    if (!TreeForm.IsHidden)
                    {
                        this.TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                    }
                    
                    this.ScrollerSelect(true);
                }
                else
                {
                    // For an existing part, Discard reloads the grid from part, which has not been
                    // written to since the last Apply.
                    this.PopulatePartPropertyGrid(part, added);
                }
            };
            
            this.PropertyForm.RemoveButton.Click += (s, ea) =>
            {
                // Remove acts only on parts already in the job; for a newly added part the button
                // does nothing.
                if (!added)
                {
                    // The part to remove is found through the selected node of the job tree, whose
                    // Name is compared with the STL paths, rather than through the part passed to
                    // this method.
                    if (this.ViewForm.ObjCollection.PartObjList.Find(x => x.StlPath == this.TreeForm.Tree.SelectedNode?.Name) != null)
                    {
                        // Every view object with that path is removed; after each RemoveAt, i--
                        // makes the loop check the item that moved into the freed index.
                        for (int i = 0; i < this.ViewForm.ObjCollection.PartObjList.Count(); i++)
                        {
                            if (this.ViewForm.ObjCollection.PartObjList[i].StlPath == this.TreeForm.Tree.SelectedNode.Name)
                            {
                                this.ViewForm.ObjCollection.PartObjList.RemoveAt(i);
                                i--;
                            }
                        }

                        // The part goes from every job's solids too, as the view lost it for every job.
                        foreach (Job job in JobList)
                        {
                            for (int i = 0; i < job.SolidList.Count(); i++)
                            {
                                if (job.SolidList[i].STL == this.TreeForm.Tree.SelectedNode.Name)
                                {
                                    job.SolidList.RemoveAt(i);
                                    i--;
                                }
                            }
                        }
                        
                        if (!this.TreeForm.IsHidden)
                        {
                            this.TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                        }
                    }

                    // The view refresh and ScrollerSelect run even when no view object matched the
                    // selected node.
                    this.UpdateViewForm(false, false);
                    this.ScrollerSelect(true);
                } 
            };
        }

        /// <summary>
        /// Populates the property grid with the kinematics of the current machine
        /// </summary>
        private void PopulateKinPropertyGrid()
        {
            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerBreak();
            }

            // The grid edits CurrentMachine.Kin. The job tree is built with Kin as one of its
            // inputs, so Apply and Remove refresh it along with the view.
            this.PropertyForm.PopulateGrid(CurrentMachine.Kin);
            ShowPropertyForm();

            // Apply writes Kin back by ref, refreshes the view and the job tree if visible, and
            // reloads this grid with the saved kinematics.
            this.PropertyForm.ApplyButton.Click += (s, ea) => 
            {
                this.PropertyForm.SaveProperties(ref CurrentMachine.Kin);
                this.UpdateViewForm(true, false);

                if (!TreeForm.IsHidden)
                {
                    this.TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                }

                this.PopulateKinPropertyGrid();
            };

            this.PropertyForm.DiscardButton.Click += (s, ea) => this.PopulateKinPropertyGrid();

            this.PropertyForm.AddButton.Click += (s, ea) =>
            {
                // A default Element is appended at the end of Kin.Elements, and the reload makes
                // it appear in the grid for editing.
                CurrentMachine.Kin.Elements.Add(new Element());
                
                this.PopulateKinPropertyGrid();
            };

            this.PropertyForm.RemoveButton.Click += (s, ea) =>
            {
                using (Form form = new Form())
                {
                    form.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.REMOVE];
                    form.Icon = new System.Drawing.Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
                    form.Size = new Size(350, 110);
                    form.MinimizeBox = false;
                    form.MaximizeBox = false;
                    form.ShowInTaskbar = false;
                    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                    form.Controls.Add(new Label() { Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.SELECTION], AutoSize = true, Location = new Point(10, 10) });
                    ComboBox KinComboBox = new ComboBox();
                    KinComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

                    // Every element is listed, and none is filtered out, so the combo index equals
                    // the element index and is used directly. Example: choosing "[2]" removes
                    // Elements[2].
                    for (int v = 0; v < CurrentMachine.Kin.Elements.Count; v++)
                    {
                        KinComboBox.Items.Add("[" + v.ToString() + "]");
                    }

                    KinComboBox.Width = 220;
                    KinComboBox.Location = new Point(100, 8);
                    form.Controls.Add(KinComboBox);
                    Button RemoveButton = new Button();
                    RemoveButton.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.REMOVE];
                    RemoveButton.AutoSize = true;
                    RemoveButton.Location = new Point(10, 35);
                    RemoveButton.Click += (sss, ssea) =>
                    {
                        // Without a selection the click is ignored and the dialog stays open.
                        if (KinComboBox.SelectedIndex > -1)
                        {
                            CurrentMachine.Kin.Elements.RemoveAt(KinComboBox.SelectedIndex);
                            form.Close();

                            // After the removal, the view and the job tree if visible are
                            // refreshed before the grid is reloaded.
                            this.UpdateViewForm(true, false);

                            if (!TreeForm.IsHidden)
                            {
                                this.TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                            }

                            this.PopulateKinPropertyGrid();
                        }
                    };
                    form.Controls.Add(RemoveButton);
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                }
            };
        }

        /// <summary>
        /// Populates a tool in a propertygrid for editing
        /// </summary>
        /// <param name="tool">The tool.</param>
        private void PopulateToolPropertyGrid(Tool tool)
        {
            // The grid edits the passed tool. Its changes go back through the tools tree into the
            // job's tool list, the machine's tool database and every job using this machine.
            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerBreak();
            }

            this.PropertyForm.PopulateGrid(tool);
            ShowPropertyForm();

            this.PropertyForm.ApplyButton.Click += (s, ea) =>
            {
                // Save for later, since these will be removed
                int parent = this.ToolsForm.Tree.SelectedNode.Parent.Index;
                // Both indices assume the selected node in the tools tree is a child node; a
                // top-level node has no Parent, and the lookup above would fail on it.
                int child = this.ToolsForm.Tree.SelectedNode.Index;

                // SaveProperties writes the grid into tool, then UpDateToolList updates
                // CurrentJob.ToolList and the machine's ToolDataBase through their ref parameters.
                this.PropertyForm.SaveProperties(ref tool);
                this.ToolsForm.UpDateToolList(ref CurrentJob.ToolList, ref CurrentMachine.MachParams.ToolDataBase);

                // Every job that uses the current machine, not only the current job, gets its tool
                // list rebuilt from the machine and the graphic options.
                foreach (Job j in JobList)
                {
                    if (j.MachineId == CurrentMachineId)
                    {
                        j.UpdateToolList(CurrentMachine, MainOpts.GraphicOpts);
                    }
                }

                // Rebuilding the tools tree replaces its nodes, which is why the selection was
                // recorded as indices before this point.
                this.ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);

                if (!this.TreeForm.IsHidden)
                {
                    this.TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                }

                this.UpdateViewForm(false, false);
                this.ScrollerSelect(true);

                // Restore selected tool
                this.ToolsForm.Tree.SelectedNode = this.ToolsForm.Tree.Nodes[parent];
                // The restore assumes the rebuilt tree has the same shape as before; an index
                // beyond the new node counts would throw here.
                this.ToolsForm.Tree.SelectedNode = this.ToolsForm.Tree.Nodes[parent].Nodes[child];
            };

            // Discard reloads the grid from tool, which has not been written to since the last
            // Apply.
            this.PropertyForm.DiscardButton.Click += (s, ea) =>
            {
                this.PopulateToolPropertyGrid(tool);
            };

            // Add offers every value of Tool.ToolType in a drop-down list and passes the chosen
            // type to ToolsForm.AddTool after closing the dialog; this handler does not reload the
            // grid.
            this.PropertyForm.AddButton.Click += (s, ea) =>
            {
                using (Form form = new Form())
                {
                    form.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.ADD];
                    form.Icon = new System.Drawing.Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
                    form.Size = new Size(350, 110);
                    form.MinimizeBox = false;
                    form.MaximizeBox = false;
                    form.ShowInTaskbar = false;
                    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                    form.Controls.Add(new Label() { Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.TOOL_TYPE], AutoSize = true, Location = new Point(10, 10) });
                    ComboBox ToolTypeComboBox = new ComboBox();
                    ToolTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    ToolTypeComboBox.DataSource = Enum.GetValues(typeof(Tool.ToolType));
                    ToolTypeComboBox.Width = 220;
                    ToolTypeComboBox.Location = new Point(100, 10);
                    form.Controls.Add(ToolTypeComboBox);
                    Button AddButton = new Button();
                    AddButton.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.ADD];
                    AddButton.AutoSize = true;
                    AddButton.Location = new Point(10, 35);
                    AddButton.Click += (sss, ssea) =>
                    {
                        form.Close();
                        this.ToolsForm.AddTool((Tool.ToolType)ToolTypeComboBox.SelectedItem);
                    };
                    form.Controls.Add(AddButton);
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                }
            };

            // Remove deletes through ToolsForm.RemoveTool, then runs the same list, tools tree,
            // job, job tree and view refresh as Apply, but it neither reloads the grid nor
            // restores a selection.
            this.PropertyForm.RemoveButton.Click += (s, ea) =>
            {
                this.ToolsForm.RemoveTool();
                this.ToolsForm.UpDateToolList(ref CurrentJob.ToolList, ref CurrentMachine.MachParams.ToolDataBase);
                this.ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);
                
                foreach(Job j in JobList)
                {
                    if (j.MachineId == CurrentMachineId)
                    {
                        j.UpdateToolList(CurrentMachine, MainOpts.GraphicOpts);
                    }
                }

                if (!this.TreeForm.IsHidden)
                {
                    this.TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                }
                
                this.UpdateViewForm(false, false);
            };
        }
        
        /// <summary>
        /// Populates an offset table
        /// </summary>
        private void PopulateOffsetPropertyGrid()
        {
            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerBreak();
            }

            bool readOnly = false;

            // The table is locked only when all three conditions hold. Example: a non-Standard
            // mode with CoordDef BFrame or Normal stays editable, and with Standard mode every
            // CoordDef is editable.
            if (CurrentMachine.MachParams.Mode != MachiningMode.Standard && CurrentMachine.MachParams.CoordDef != CoordDefinition.BFrame && CurrentMachine.MachParams.CoordDef != CoordDefinition.Normal)
            {
                readOnly = true;
            }

            // The offset tables and the XYZ and ABC references share one grid and are written back
            // together by the SaveProperties call in Apply.
            this.PropertyForm.PopulateGrid(CurrentMachine.MachParams.OffSetTables, CurrentMachine.MachParams.XYZReference, CurrentMachine.MachParams.ABCReference, readOnly);
            ShowPropertyForm();

            this.PropertyForm.ApplyButton.Click += (s, ea) =>
            {
                this.PropertyForm.SaveProperties(ref CurrentMachine.MachParams.OffSetTables, ref CurrentMachine.MachParams.XYZReference, ref CurrentMachine.MachParams.ABCReference);
                // After the new offsets are stored, ReprocessFile is called before the grid is
                // reloaded.
                ReprocessFile("", -1);

                this.PopulateOffsetPropertyGrid();
            };

            this.PropertyForm.DiscardButton.Click += (s, ea) => this.PopulateOffsetPropertyGrid();

            this.PropertyForm.AddButton.Click += (s, ea) =>
            {
                using (Form form = new Form())
                {
                    form.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.ADD];
                    form.Icon = new System.Drawing.Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
                    form.Size = new Size(350, 110);
                    form.MinimizeBox = false;
                    form.MaximizeBox = false;
                    form.ShowInTaskbar = false;
                    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                    form.Controls.Add(new Label() { Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.MACH_OFFSET_NAME], AutoSize = true, Location = new Point(10, 10) });
                    TextBox OffsetNameTextBox = new TextBox();
                    OffsetNameTextBox.Text = "NEW_OFFSET";
                    OffsetNameTextBox.Width = 220;
                    OffsetNameTextBox.Location = new Point(100, 8);
                    form.Controls.Add(OffsetNameTextBox);
                    Button AddButton = new Button();
                    AddButton.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.ADD];
                    AddButton.AutoSize = true;
                    AddButton.Location = new Point(10, 35);
                    AddButton.Click += (sss, ssea) =>
                    {
                        // As with variables, the name is used as typed, so duplicates and empty
                        // names are accepted; the new table is whatever the OffsetTable
                        // constructor builds from that name.
                        CurrentMachine.MachParams.OffSetTables.Add(new OffsetTable(OffsetNameTextBox.Text));

                        form.Close();
                        this.PopulateOffsetPropertyGrid();
                    };
                    form.Controls.Add(AddButton);
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                }
            };

            this.PropertyForm.RemoveButton.Click += (s, ea) =>
            {
                using (Form form = new Form())
                {
                    form.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.REMOVE];
                    form.Icon = new System.Drawing.Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
                    form.Size = new Size(350, 110);
                    form.MinimizeBox = false;
                    form.MaximizeBox = false;
                    form.ShowInTaskbar = false;
                    form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                    form.Controls.Add(new Label() { Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.SELECTION], AutoSize = true, Location = new Point(10, 10) });
                    ComboBox OffsetComboBox = new ComboBox();
                    OffsetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

                    // The labelling follows the variable dialog: only visible tables are offered,
                    // and each label is Name [index] with its position in the full list, so the
                    // Remove handler can match the chosen label back to exactly one table.
                    for (int v = 0; v < CurrentMachine.MachParams.OffSetTables.Count; v++)
                    {
                        if (!CurrentMachine.MachParams.OffSetTables[v].Hide)
                        {
                            OffsetComboBox.Items.Add(CurrentMachine.MachParams.OffSetTables[v].Name + " [" + v.ToString() + "]");
                        }
                    }

                    OffsetComboBox.Width = 220;
                    OffsetComboBox.Location = new Point(100, 8);
                    form.Controls.Add(OffsetComboBox);
                    Button RemoveButton = new Button();
                    RemoveButton.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.REMOVE];
                    RemoveButton.AutoSize = true;
                    RemoveButton.Location = new Point(10, 35);
                    RemoveButton.Click += (sss, ssea) =>
                    {
                        // With nothing selected the click is ignored and the dialog stays open.
                        if (OffsetComboBox.SelectedItem == null)
                        {
                            return;
                        }

                        // Labels are rebuilt the same way to find the chosen table, and the loop
                        // stops at the first match, before the shifted indices could change any
                        // later label.
                        for (int v = 0; v < CurrentMachine.MachParams.OffSetTables.Count; v++)
                        {
                            if (CurrentMachine.MachParams.OffSetTables[v].Name + " [" + v.ToString() + "]" == OffsetComboBox.SelectedItem.ToString())
                            {
                                CurrentMachine.MachParams.OffSetTables.RemoveAt(v);
                                break;
                            }
                        }

                        form.Close();
                        this.PopulateOffsetPropertyGrid();
                    };
                    form.Controls.Add(RemoveButton);
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                }
            };
        }

        /// <summary>
        /// Shows a form on the last known position of the windows docking system. Active auto hide show form.
        /// </summary>
        private void ShowPropertyForm()
        {
            // In any of the four auto-hide states, the form is opened by making it the DockPanel's
            // active auto-hide content; in every other dock state, Show displays it where it is
            // docked.
            if (PropertyForm.DockState == DockState.DockBottomAutoHide || PropertyForm.DockState == DockState.DockLeftAutoHide || PropertyForm.DockState == DockState.DockRightAutoHide || PropertyForm.DockState == DockState.DockTopAutoHide)
            {
                DockPanel.ActiveAutoHideContent = PropertyForm;
                // The grid gets focus in either branch, so keyboard input goes to it as soon as
                // the form appears.
                this.PropertyForm.Grid.Focus();
            }
            else
            {
                PropertyForm.Show();
                this.PropertyForm.Grid.Focus();
            }
        }
    }
}
