/*
 * Connects the ribbon of the JobManager form to its actions: one method attaches a lambda to each
 * button's Click event, and a second fills the machine drop-down with one button per machine. The
 * handlers do little work themselves. They call shared form methods for files, reprocessing,
 * property grids and view updates, or they flip a flag in MainOpts or in the current machine's
 * parameters, mirror it in the button's Checked state and redraw. MachineList, CurrentMachineId
 * and JobList are shared state. Adding, removing, importing or selecting a machine rebuilds the
 * drop-down, and the order of its items is what maps a clicked button back to its index in
 * MachineList.
 */
using System.Linq;
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using BeldeNiaLib;
using static BeldeNiaLib.FAO;
using CAO;
using static BeldeNia.Job;
using static BeldeNia.Misc;
namespace BeldeNia
{
    public partial class JobManager : Form
    {
        /// <summary>
        /// Attaches every ribbon handler with +=, so it must run once per form; a second call would
        /// attach each lambda again and every click would then run its action twice.
        /// </summary>
        private void InitializeRibbonEvents()
        {
            #region MainJobGroup

            NewButton.Click += (s, ea) =>
            {
                NewFile();
            };

            OpenButton.Click += (s, ea) =>
            {
                LoadFileFromDialog();
            };

            SaveButton.Click += (s, ea) =>
            {
                SaveFile("");
            };

            SaveAsButton.Click += (s, ea) =>
            {
                SaveFileFromDialog("");
            };

            SaveAllButton.Click += (s, ea) =>
            {
                SaveAll();
            };

            CloseButton.Click += (s, ea) =>
            {
                CloseCurrent(true);
            };

            CloseAllButton.Click += (s, ea) =>
            {
                CloseAll();
            };

            ReprocessButton.Click += (s, ea) =>
            {
                ReprocessFile("", -1);
            };

            ReloadButton.Click += (s, ea) =>
            {
                ReloadFile("");
            };

            // The edit commands look up CurrentJob.TextForm.Editor when the button is clicked, not
            // when the handler is attached, so they always act on whichever job is current at that
            // moment.
            UndoButton.Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Undo();
            };

            RedoButton.Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Redo();
            };

            CutButton.Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Cut();
            };

            CopyButton.Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Copy();
            };

            PasteButton.Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Paste();
            };

            SearchButton.Click += (s, ea) =>
            {
                FindReplace.ShowFind();
            };

            ReplaceButton.Click += (s, ea) =>
            {
                FindReplace.ShowReplace();
            };
            #endregion

            #region MachiningGroup
            // The machine drop-down is filled here, while the events are wired, so its buttons
            // exist before any machine handler below can rebuild it.
            InitializeMachineList();

            LexerOptionsButton.Click += (s, ea) =>
            {
                // Show is called only while the lexer options window is not visible, so repeated
                // clicks do not show it again.
                if (!this.LexerOptions.Visible)
                {
                    this.LexerOptions.Show(this);
                }
            };

            MachineOptionsButton.Click += (s, ea) =>
            {
                PopulateMachOptsPropertyGrid();
            };

            VarsOptions.Click += (s, ea) =>
            {
                PopulateVarsPropertyGrid();
            };

            KinOptions.Click += (s, ea) =>
            {
                PopulateKinPropertyGrid();
            };

            MachineAddButton.Click += (s, ea) =>
            {
                // The wizard is built with the current language options, and its title comes from
                // the same string table that every other dialog in this file uses.
                MachWizard wizard = new MachWizard(this.MainOpts.LanguageOptions);
                wizard.Text = this.MainOpts.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.MACH_ADD];
                // Apply adds a machine built from the wizard's wParams to the end of MachineList.
                // It then rebuilds the drop-down, redraws the view, writes the whole list to
                // Machines.xml and refreshes the ribbon, and closes the wizard last.
                wizard.ApplyButton.Click += (ss, sea) =>
                {
                    this.MachineList.Add(new Machine(wizard.wParams));
                    InitializeMachineList();
                    UpdateViewForm(true, false);

                    string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    string applicationFolderPath = Path.Combine(appDataFolder, "BeldeNia\\");

                    // If the configured machine folder is missing, the list is written to the
                    // BeldeNia folder under the user's application data instead. Paths are joined
                    // by plain concatenation, so MachPath is expected to end with a separator.
                    if (!Directory.Exists(MainOpts.MachPath))
                    {
                        SerializeMachineList(applicationFolderPath + "Machines.xml");
                    }
                    else
                    {
                        SerializeMachineList(MainOpts.MachPath + "Machines.xml");
                    }

                    InitializeRibbonControls(false, true);
                    

                    wizard.Close();
                };

                // Discard closes the wizard without touching MachineList, so nothing is added or
                // saved.
                wizard.DiscardButton.Click += (ss, sea) =>
                {
                    wizard.Close();
                };

                // ShowDialog blocks until one of the two buttons closes the wizard, so Dispose
                // runs only after any Apply work has finished.
                wizard.ShowDialog();
                wizard.Dispose();
            };

            MachineRemoveButton.Click += (s, ea) =>
            {
                // Removal is offered only while more than one machine exists, so at least one
                // machine always remains. With a single machine the click does nothing and shows
                // no message.
                if (MachineList.Count() > 1)
                {
                    DialogResult aux = MessageBox.Show(this.CurrentMachine.Name + this.MainOpts.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.MACH_ASK_REMOVE_MACH]
                                                        , "",
                                                        MessageBoxButtons.YesNo);
                    if (aux == DialogResult.Yes)
                    {
                        // Jobs on the removed machine are reprocessed against the machine that is
                        // 0 after the removal (index 1 when machine 0 itself goes). Jobs on a
                        // later machine have their MachineId lowered by one, because RemoveAt
                        // shifts every following entry down. For example, removing index 1 of
                        // three turns a job's id 2 into 1.
                        for (int i = 0; i < JobList.Count; i++)
                        {
                            if (JobList[i].MachineId == CurrentMachineId)
                            {
                                ReprocessFile(JobList[i].Name, CurrentMachineId == 0 ? 1 : 0);
                            }
                            if (JobList[i].MachineId > CurrentMachineId)
                            {
                                JobList[i].MachineId--;
                            }
                        }
                        // RemoveAt happens after the job loop, so every MachineId comparison in
                        // that loop is made against the old list positions.
                        MachineList.RemoveAt(CurrentMachineId);
                        InitializeMachineList();

                        // The id is reset to 0 because the old id may now be out of range. For
                        // example, removing index 2 of three machines leaves only indexes 0 and 1.
                        // Index 0 exists because at least one machine is left.
                        this.CurrentMachineId = 0;
                        ReprocessFile("", -1);
                        // These refresh steps run after the id reset and the reprocess, so the
                        // editor lexer, the tool tree, the search target, the view and the ribbon
                        // are rebuilt from the state those steps leave.
                        this.LexerOptions.LoadLexerDefinition(this.CurrentMachineId, this.CurrentMachine.LexerDefinition, this.CurrentJob.TextForm.Editor, false);
                        this.ToolsForm.PopulateTree(this.CurrentJob.ToolList, this.CurrentMachine.MachParams.ToolDataBase);
                        this.FindReplace.Scintilla = this.CurrentJob.TextForm.Editor;
                        this.UpdateViewForm(true, false);
                        this.ViewForm.ViewReCenter();
                        this.InitializeRibbonControls();
                    }
                }
            };

            MachineImportButton.Click += (s, ea) =>
            {
                // Multiselect is off, so the dialog yields a single file name.
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = this.MainOpts.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.MACH_IMPORT];
                openFileDialog.Multiselect = false;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // After the file is read, the drop-down and the view are rebuilt from
                    // MachineList as it now stands.
                    DeSerializeMachine(openFileDialog.FileName);
                    InitializeMachineList();
                    UpdateViewForm(true, false);
                }
            };

            MachineExportButton.Click += (s, ea) =>
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                saveFileDialog.Title = this.MainOpts.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.MACH_EXPORT];
                // The suggested file name is the current machine's name plus the .mach extension.
                saveFileDialog.FileName = this.CurrentMachine.Name + ".mach";

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {

                    SerializeMachine(saveFileDialog.FileName, this.CurrentMachine);
                }
            };
            #endregion

            AboutButton.Click += (s, ea) =>
            {
                AboutForm aboutForm = new AboutForm();
                aboutForm.Text = "BeldeNia";
                aboutForm.ContactLabel.Text = this.MainOpts.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.ABOUT_CONTACT];
                aboutForm.NoticeLabel.Text = this.MainOpts.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.ABOUT_NOTICES];
                aboutForm.ShowDialog(this);
            };


            #region ViewerGroup

            Play1Button.Click += (s, ea) =>
            {
                // Play1 resets the ratio to 1. The other play buttons multiply the current ratio,
                // so their clicks compound: starting from 1, two clicks on Play2 give 4, and one
                // more on Play4 then gives 32.
                this.Scroller.ScrollRatio = 1;
                ScrollerPlay();
            };

            Play2Button.Click += (s, ea) =>
            {
                this.Scroller.ScrollRatio *= 2;
                ScrollerPlay();
            };

            Play3Button.Click += (s, ea) =>
            {
                this.Scroller.ScrollRatio *= 4;
                ScrollerPlay();
            };

            Play4Button.Click += (s, ea) =>
            {
                this.Scroller.ScrollRatio *= 8;
                ScrollerPlay();
            };

            StopButton.Click += (s, ea) =>
            {
                ScrollerStop();
            };

            BreakButton.Click += (s, ea) =>
            {
                ScrollerBreak();
            };

            PreviousButton.Click += (s, ea) =>
            {
                ScrollerPrevious();
            };

            NextButton.Click += (s, ea) =>
            {
                ScrollerNext();
            };

            // The camera plane and pitch buttons pass a fixed enum value each; SetCamera and
            // SetCameraPitch do the work.
            ViewRecenterButton.Click += (s, ea) => { this.ViewForm.ViewReCenter();  };

            CameraXYButton.Click += (s, ea) => { SetCamera(Machine.MachineParams.CameraPlane.XY); };

            CameraXZButton.Click += (s, ea) => { SetCamera(Machine.MachineParams.CameraPlane.XZ); };

            CameraYZButton.Click += (s, ea) => { SetCamera(Machine.MachineParams.CameraPlane.YZ); };

            Pitch0Button.Click += (s, ea) => { SetCameraPitch(Machine.MachineParams.CameraPitch.p0); };

            Pitch90Button.Click += (s, ea) => { SetCameraPitch(Machine.MachineParams.CameraPitch.p90); };

            Pitch180Button.Click += (s, ea) => { SetCameraPitch(Machine.MachineParams.CameraPitch.p180); };

            Pitch270Button.Click += (s, ea) => { SetCameraPitch(Machine.MachineParams.CameraPitch.p270); };

            CameraFlippedButton.Click += (s, ea) => {
                // The flip state is kept in the current machine's parameters, so it follows the
                // machine rather than the job. The button's Checked state always mirrors it after
                // the click.
                if (this.CurrentMachine.MachParams.CamIsFlipped)
                {
                    this.CurrentMachine.MachParams.CamIsFlipped = false;
                    this.CameraFlippedButton.Checked = false;
                }
                else
                {
                    this.CurrentMachine.MachParams.CamIsFlipped = true;
                    this.CameraFlippedButton.Checked = true;
                }
                // The view camera receives the new flag and is recentred, so the flipped view
                // takes effect at once.
                this.ViewForm.MainCam.IsFlipped = this.CurrentMachine.MachParams.CamIsFlipped;
                this.ViewForm.ViewReCenter();

            };

            // The filter buttons each pass one FilterType; the report handler below reads the same
            // MainOpts.Filter value.
            FilterNoneButton.Click += (s, ea) => { ApplyFilter(MainOptions.FilterType.NONE); };

            FilterSubButton.Click += (s, ea) => { ApplyFilter(MainOptions.FilterType.SUB); };

            FilterToolButton.Click += (s, ea) => { ApplyFilter(MainOptions.FilterType.TOOL); };

            ShowDepthButton.Click += (s, ea) =>
            {
                // Each Show button inverts its Hide flag in GraphicOpts, and its Checked state is
                // the opposite of that flag: hidden means unchecked.
                if (this.MainOpts.GraphicOpts.HideDepthCut)
                {
                    this.MainOpts.GraphicOpts.HideDepthCut = false;
                    ShowDepthButton.Checked = true;
                }
                else
                {
                    this.MainOpts.GraphicOpts.HideDepthCut = true;
                    ShowDepthButton.Checked = false;
                }
                UpdateViewForm(false, false);
            };

            ShowMatButton.Click += (s, ea) =>
            {
                if (this.MainOpts.GraphicOpts.HideMat)
                {
                    this.MainOpts.GraphicOpts.HideMat = false;
                    ShowMatButton.Checked = true;
                }
                else
                {
                    this.MainOpts.GraphicOpts.HideMat = true;
                    ShowMatButton.Checked = false;
                }
                // The material object's Hide is set directly from the option before the redraw.
                // The depth, rapid and tool toggles change only the option and then redraw.
                this.ViewForm.ObjCollection.MatObj.Hide = this.MainOpts.GraphicOpts.HideMat;
                UpdateViewForm(false, false);
            };

            ShowAxisButton.Click += (s, ea) =>
            {
                if (this.MainOpts.GraphicOpts.HideAxis)
                {
                    this.MainOpts.GraphicOpts.HideAxis = false;
                    ShowAxisButton.Checked = true;
                }
                else
                {
                    this.MainOpts.GraphicOpts.HideAxis = true;
                    ShowAxisButton.Checked = false;
                }

                // Every axis object in the view takes the same Hide value, so the axes are shown
                // or hidden as a group.
                foreach (ViewPortObject voba in this.ViewForm.ObjCollection.AxisObjList)
                {
                    voba.Hide = this.MainOpts.GraphicOpts.HideAxis;
                }
                UpdateViewForm(false, false);
            };

            ShowRefButton.Click += (s, ea) =>
            {
                if (this.MainOpts.GraphicOpts.HideRef)
                {
                    this.MainOpts.GraphicOpts.HideRef = false;
                    ShowRefButton.Checked = true;
                }
                else
                {
                    this.MainOpts.GraphicOpts.HideRef = true;
                    ShowRefButton.Checked = false;
                }

                // One flag controls both the reference objects and the text objects, so both lists
                // are hidden or shown together.
                foreach (ViewPortObject voba in this.ViewForm.ObjCollection.RefObjList)
                {
                    voba.Hide = this.MainOpts.GraphicOpts.HideRef;
                }
                foreach (ViewPortObject voba in this.ViewForm.ObjCollection.TextObjList)
                {
                    voba.Hide = this.MainOpts.GraphicOpts.HideRef;
                }
                UpdateViewForm(false, false);
            };

            ShowRapidButton.Click += (s, ea) =>
            {
                if (this.MainOpts.GraphicOpts.HideRapid)
                {
                    this.MainOpts.GraphicOpts.HideRapid = false;
                    ShowRapidButton.Checked = true;
                }
                else
                {
                    this.MainOpts.GraphicOpts.HideRapid = true;
                    ShowRapidButton.Checked = false;
                }
                UpdateViewForm(false, false);
            };

            ShowToolButton.Click += (s, ea) =>
            {
                if (this.MainOpts.GraphicOpts.HideTool)
                {
                    this.MainOpts.GraphicOpts.HideTool = false;
                    ShowToolButton.Checked = true;
                }
                else
                {
                    this.MainOpts.GraphicOpts.HideTool = true;
                    ShowToolButton.Checked = false;
                }

               
                UpdateViewForm(false, false);
            };
            #endregion

            #region DockingFormGroup
            TextFormPaneButton.Click += (s, ea) =>
            {
                // Each pane button shows its pane if it is hidden and hides it otherwise, then
                // sets Checked to match the new visibility.
                if (TextContainer.IsHidden)
                {
                    TextContainer.Show();
                    TextFormPaneButton.Checked = true;
                }
                else
                {
                    TextContainer.Hide();
                    TextFormPaneButton.Checked = false;
                }
            };

            TreeFormPaneButton.Click += (s, ea) =>
            {
                if (this.TreeForm.IsHidden)
                {
                    this.TreeForm.Show();
                    // The tree is repopulated whenever it is shown, because other handlers, such
                    // as adding or removing parts, skip repopulating it while it is hidden.
                    this.TreeForm.PopulateTree(this.JobList, this.CurrentMachine.Name, this.CurrentMachine.Kin, this.CurrentJobId, this.MainOpts);
                    TreeFormPaneButton.Checked = true;
                }
                else
                {
                    this.TreeForm.Hide();
                    TreeFormPaneButton.Checked = false;
                }
            };

            MoveFormPaneButton.Click += (s, ea) =>
            {
                if (this.PropertyForm.IsHidden)
                {
                    this.PropertyForm.Show();
                    MoveFormPaneButton.Checked = true;
                }
                else
                {
                    this.PropertyForm.Hide();
                    MoveFormPaneButton.Checked = false;
                }
            };

            ToolsFormPaneButton.Click += (s, ea) =>
            {
                if (this.ToolsForm.IsHidden)
                {
                    this.ToolsForm.Show();
                    ToolsFormPaneButton.Checked = true;
                }
                else
                {
                    this.ToolsForm.Hide();
                    ToolsFormPaneButton.Checked = false;
                }
            };

            #endregion


            #region FilesGroup

            MultiFileButton.Click += (s, ea) =>
            {
                // MultiFile only flips the option and the button state; nothing is redrawn here.
                if (MainOpts.MultiFile)
                {
                    MainOpts.MultiFile = false;
                    MultiFileButton.Checked = false;
                }
                else
                {
                    MainOpts.MultiFile = true;
                    MultiFileButton.Checked = true;
                }
            };

            ActiveOnlyButton.Click += (s, ea) =>
            {
                // Both branches redraw, because the view content depends on whether only the
                // active job is shown.
                if (MainOpts.ShowActiveOnly)
                {
                    MainOpts.ShowActiveOnly = false;
                    ActiveOnlyButton.Checked = false;
                    UpdateViewForm();
                }
                else
                {
                    MainOpts.ShowActiveOnly = true;
                    ActiveOnlyButton.Checked = true;
                    UpdateViewForm();
                }
            };

            OptionsButton.Click += (s, ea) =>
            {
                PopulateGraphOptsPropertyGrid();
            };

            AddPartButton.Click += (s, ea) =>
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = this.MainOpts.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.PART_LOAD];
                openFileDialog.Multiselect = false;
                openFileDialog.DefaultExt = ".stl";
                openFileDialog.Filter = "stl |*.stl";
                // The starting folder is the current job's folder if it exists, then RepPath if
                // that exists, and C:\ otherwise.
                if (Directory.Exists(Path.GetDirectoryName(CurrentJob.Name)))
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(CurrentJob.Name);
                }
                else
                {
                    if (Directory.Exists(MainOpts.RepPath))
                    {
                        openFileDialog.InitialDirectory = MainOpts.RepPath;
                    }
                    else
                    {
                        openFileDialog.InitialDirectory = "C:\\";
                    }
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // FileNames[0] is the only file, as Multiselect is off.
                    var newPart = new JobSolid(openFileDialog.FileNames[0], 0, 0, 0, 0, 0, 0);

                    // Each active offset table adds its XYZ offset to the part's DX, DY and DZ,
                    // and inactive tables are skipped. For example, two active tables with X
                    // offsets 10 and 5 add 15 to DX.
                    for (int i = 0; i < this.CurrentMachine.MachParams.OffSetTables.Count(); i++)
                    {
                        if (this.CurrentMachine.MachParams.OffSetTables[i].Active)
                        {
                            newPart.DX += this.CurrentMachine.MachParams.OffSetTables[i].XYZOffset.X;
                            newPart.DY += this.CurrentMachine.MachParams.OffSetTables[i].XYZOffset.Y;
                            newPart.DZ += this.CurrentMachine.MachParams.OffSetTables[i].XYZOffset.Z;
                        }
                    }

                    // The part joins only the current job's solid list. The tree is rebuilt only
                    // while it is visible; otherwise showing it later rebuilds it.
                    CurrentJob.SolidList.Add(newPart);
                    if (!TreeForm.IsHidden)
                    {
                        TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, this.MainOpts);
                    }
                    PopulatePartPropertyGrid(newPart, true);
                }
            };

            RemovePartButton.Click += (s, ea) =>
            {
                bool done = false;
                // The selected tree node's Name is matched against each part's STL path. With no
                // selection the ?. gives null, no part matches, and one of the two fallback
                // branches runs.
                if (this.ViewForm.ObjCollection.PartObjList.Find(x => x.StlPath == this.TreeForm.Tree.SelectedNode?.Name) != null)
                {
                    done = true;
                    // After RemoveAt shifts the later items down, the i-- step makes the loop test
                    // the same index again. With [A, A, B], removing index 0 puts the second A at
                    // 0, and it is checked next.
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
                }
                else if (MainOpts.ShowActiveOnly)
                {
                    // With only the active job shown, all of the current job's solids are dropped,
                    // and the view loses the part objects whose ObjId is that job's name. The done
                    // flag is set only if at least one object was removed.
                    CurrentJob.SolidList = new List<JobSolid>();
                    for (int i = 0; i < this.ViewForm.ObjCollection.PartObjList.Count(); i++)
                    {
                        if (this.ViewForm.ObjCollection.PartObjList[i].ObjId == CurrentJob.Name)
                        {
                            done = true;
                            this.ViewForm.ObjCollection.PartObjList.RemoveAt(i);
                            i--;
                        }
                    }
                }
                else
                {
                    // Otherwise every part object in the view and every job's solid list is
                    // cleared.
                    this.ViewForm.ObjCollection.PartObjList.Clear();
                    foreach (var item in JobList)
                    {
                        item.SolidList = new List<JobSolid>();
                    }
                    done = true;
                }
                // The view and the tree are refreshed only when something was removed. The tree is
                // refreshed only while it is visible.
                if (done)
                {
                    UpdateViewForm();
                    if (!TreeForm.IsHidden)
                    {
                        TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, this.MainOpts);
                    }
                }
            };
            #endregion

            #region JobGroup
            ReportButton.Click += (s, ea) =>
            {
                List<Move> aux = new List<Move>();
                // Each move is cloned before it is converted, so the polygonize calls never
                // receive the job's own Move objects.
                foreach (Move move in CurrentJob.MoveList)
                {
                    List<Move> auxList = new List<Move>() { move.Clone() };
                    if (move.Type == MoveType.CircularCW || move.Type == MoveType.CircularCCW)
                    {
                        // Clockwise and counter-clockwise arcs are split into straight segments,
                        // using the ArcsSectors count from the graphic options.
                        auxList = FAO.PolygonizeArc(move.Clone(), MainOpts.GraphicOpts.ArcsSectors, false);
                    }
                    // Moves outside both ThreePlusTwo modes are further processed with the
                    // machine's Rot and Ori parameters. These moves may already be arc segments
                    // from the step above.
                    if (move.Mode != MachiningMode.ThreePlusTwoTool && move.Mode != MachiningMode.ThreePlusTwoWP)
                    {
                        auxList = FAO.PolygonizeFiveAxis(auxList, CurrentMachine.MachParams.Rot, CurrentMachine.MachParams.Ori);
                    }
                    // Each resulting segment is cloned again, so aux holds its own copies and is a
                    // flat list of segments for the whole job.
                    foreach (Move segment in auxList) { aux.Add(segment.Clone()); }
                }
                // The filter enum is turned into the string the report expects: "TOOL", "SUB", or
                // empty for NONE.
                string auxFilter = "";
                if (this.MainOpts.Filter == MainOptions.FilterType.TOOL)
                {
                    auxFilter = "TOOL";
                }
                else if (this.MainOpts.Filter == MainOptions.FilterType.SUB)
                {
                    auxFilter = "SUB";
                }

                // Number and time formats come from Misc.MainOptions, not from this form's
                // MainOpts instance.
                Report.GenerateReport(CurrentJob.Name, aux, auxFilter, CurrentMachine.MachParams.CamPlane, CurrentMachine.MachParams.CamPitch, CurrentMachine.MachParams.CamIsFlipped, Misc.MainOptions.NumberFormat, Misc.MainOptions.TimeFormat);
            };
            #endregion
        }


        /// <summary>
        /// Rebuilds the machine drop-down from MachineList. It clears the old buttons first, so
        /// repeated calls after adding, removing or importing machines do not duplicate entries.
        /// </summary>
        private void InitializeMachineList()
        {
            MachineComboBox.DropDownItems.Clear();
            foreach (Machine machine in this.MachineList)
            {
                RibbonButton aux = new RibbonButton();
                aux.Text = machine.Name;
                // Each machine type gets its own glyph drawn from an icon font. A type not listed
                // here gets a button with no image.
                if (machine.MachParams.Type == Machine.MachineType.Mill)
                {
                    aux.SmallImage = BmpFromVectorFromFont(Misc.FormIconsSize, '\uE942'.ToString(), Color.Black);
                }
                else if (machine.MachParams.Type == Machine.MachineType.LatheOnSpindle)
                {
                    aux.SmallImage = BmpFromVectorFromFont(Misc.FormIconsSize, '\uE941'.ToString(), Color.Black);
                }
                else if (machine.MachParams.Type == Machine.MachineType.Robot)
                {
                    aux.SmallImage = BmpFromVectorFromFont(Misc.FormIconsSize, '\uE943'.ToString(), Color.Black);
                }
                else if (machine.MachParams.Type == Machine.MachineType.Printer)
                {
                    aux.SmallImage = BmpFromVectorFromFont(Misc.FormIconsSize, '\uE940'.ToString(), Color.Black);
                }
                else if (machine.MachParams.Type == Machine.MachineType.Lathe)
                {
                    aux.SmallImage = BmpFromVectorFromFont(Misc.FormIconsSize, '\uE95C'.ToString(), Color.Black);
                }
                
                // Each button gets its own handler, which finds the machine by the button's
                // position in the drop-down.
                aux.Click += (s, ea) =>
                {
                    var machButton = s as RibbonButton;
                    // The position in the drop-down equals the index in MachineList, because this
                    // method adds the buttons in list order right after clearing. For example, the
                    // third button selects MachineList[2].
                    this.CurrentMachineId = (machButton.OwnerItem as RibbonComboBox).DropDownItems.IndexOf(machButton);

                    // Choosing the machine the current job already uses only sets the id. Only a
                    // different machine reloads the lexer and tools, reprocesses the job,
                    // recentres the view and rebuilds the ribbon.
                    if (CurrentJob.MachineId != this.CurrentMachineId)
                    {
                        this.LexerOptions.LoadLexerDefinition(this.CurrentMachineId, this.CurrentMachine.LexerDefinition, this.CurrentJob.TextForm.Editor, false);
                        this.ToolsForm.PopulateTree(this.CurrentJob.ToolList, this.CurrentMachine.MachParams.ToolDataBase);
                        ReprocessFile("", -1);
                        this.ViewForm.ViewReCenter();
                        InitializeRibbonControls();
                    }
                };
                MachineComboBox.DropDownItems.Add(aux);
            }
        }
    }
}
