/*
 * Builds the main editing window and ties its docked panels (editor container, 3D view, tree,
 * properties, lexer options and tools) to one shared `JobList`, `MachineList` and the current job
 * and machine indices. Startup reads the main options first, because the scroll timer and every
 * panel's text depend on them. It then reads the machine list, adds a first new file, restores the
 * layout, and opens any files passed on the command line. On close it writes machines, layout and
 * options back to disk before deciding whether the window may actually close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Timers;
using System.Xml.Serialization;
using BeldeNiaLib;
using static BeldeNiaLib.FAO;
using ThinkSharp;
using ScintillaNET;
using CustomControls;
using static BeldeNia.Misc;
using static BeldeNia.Language;
using WeifenLuo.WinFormsUI.Docking;
using ScintillaNET_FindReplaceDialog;
using CSScriptLibrary;

namespace BeldeNia
{
    /// <summary>
    /// Job Manager Class
    /// </summary>
    public partial class JobManager : Form
    {
        /// <summary>
        /// Everything the event handlers use must exist before the first `Show()`, so the form is
        /// fully wired and populated before files from `paths` are loaded.
        /// </summary>
        public JobManager(string[] paths)
        {
            //BeldeNia directory in user Roaming
            string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The path ends with a backslash, so file names such as "Layout.xml" are appended to
            // it directly.
            string RscPath = appdata + "\\" + @"BeldeNia\";

            //set icon, window state
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + @"RSC/icon.ico");
            WindowState = FormWindowState.Maximized;

            //serialize on exit
            FormClosing += ((s, ea) =>
            {
                // Stops the scroller first, so its timer does not run `ScrollerTimeElapsed` while
                // the window is being torn down.
                ScrollerStop();

                if (!Directory.Exists(RscPath)) Directory.CreateDirectory(RscPath);
                // Machines are saved to `MainOpts.MachPath` when that directory exists, otherwise
                // to the roaming folder; startup reads from the same place by the same rule.
                if (!Directory.Exists(MainOpts.MachPath)) SerializeMachineList(RscPath + "Machines.xml");
                else SerializeMachineList(MainOpts.MachPath + "Machines.xml");

                SerializeLayout(RscPath + "Layout.xml", RscPath + "DockPanelLayout.xml");
                SerializeMainOptions(RscPath + "MainOptions.xml");

                CloseAll();
                // The window closes only when `CloseAll` leaves exactly one job and that job has
                // no changes. Any other count, or a modified last job, keeps it open. The files
                // above are written either way.
                if (JobList.Count != 1 || JobList.Last().IsModified) ea.Cancel = true;
            });

            //create and initialize form components
            InitializeComponent();
            DockPanel.Theme = new VS2015LightTheme();

            //deserialize before populating design controls
            DeSerializeMainOptions(RscPath + "MainOptions.xml");

            //create scroll tool timer
            MainOpts.ShowActiveOnly = true;
            // The interval comes from the options read just above, so that read has to come first.
            Scroller = new Scroller(MainOpts.GraphicOpts.RefreshTime);
            // With the form as `SynchronizingObject`, `Elapsed` runs on the UI thread, so the
            // handler can touch controls directly.
            Scroller.ScrollTimer.SynchronizingObject = this;
            Scroller.ScrollTimer.Elapsed += ((s, ea) =>
            {
                ScrollerTimeElapsed();
            });

            //file drag and drop
            AllowDrop = true;
            DragEnter += ((sender, e) =>
            {
                // Only file drops are accepted; anything else shows the no-drop cursor.
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            });
            DragDrop += ((sender, e) =>
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    Array array = (Array)e.Data.GetData(DataFormats.FileDrop);
                    // The drop data is an array of path strings, and all of them are passed to
                    // `LoadFile` in one call.
                    if (array != null) LoadFile(((string[])array).ToList());
                }
            });

            //text form and editor form scroll
            TextContainer = new TextFormContainer();
            TextContainer.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.EDITOR];
            // Closing the editor container only hides it and unchecks its ribbon button, so the
            // same instance can be shown again; the tree, property and tools panels below follow
            // the same rule.
            TextContainer.FormClosing += ((s, ea) =>
            {
                TextFormPaneButton.Checked = false;
                ea.Cancel = true;
                TextContainer.Hide();
            });
            ViewForm = new ViewForm(MainOpts.GraphicOpts);
            ViewForm.ViewPort.MouseWheel += ((s, ea) =>
            {
                // Wheel zoom applies only under `WHEEL` or `INVERTED_WHEEL`; the last argument
                // reverses the direction for the inverted setting.
                if (MainOpts.ZoomInput == MainOptions.ZoomInputType.WHEEL)
                    ViewForm.ViewPort_Input_Zoom_Wheel(s, ea, false);
                else if (MainOpts.ZoomInput == MainOptions.ZoomInputType.INVERTED_WHEEL)
                    ViewForm.ViewPort_Input_Zoom_Wheel(s, ea, true);
            });
            // `ViewForm` updates its selection first; the left-button branch then reads the
            // selected move GUID it left behind.
            ViewForm.ViewPort.MouseDown += ((s, ea) =>
            {
                //selected part
                ViewForm.ViewPort_MouseDown(s, ea, CurrentMachine.Kin, MainOpts.GraphicOpts.HideTool);

                if (ea.Button == MouseButtons.Left)
                {
                    // A running scroller is stopped so that the click, not the timer, sets the
                    // position.
                    if (Scroller.ScrollTimer.Enabled) ScrollerStop();

                    Job job;

                    //selected move and scroll position
                    foreach (Job _job in JobList)
                    {
                        // Each job's `MoveList` is searched for the selected GUID, and the first
                        // job that contains it wins.
                        Move move = _job.MoveList.Find(x => x.MoveGuid == ViewForm.ObjCollection.SelectedMoveGuid);
                        if (move != null)
                        {
                            job = _job;
                            // Activating that job's text form makes it the current job before the
                            // scroller position is computed.
                            job.TextForm.Activate();
                            job.TextForm.Editor.Focus();
                            ViewForm.ObjCollection.SelectedMoveGuid = move.MoveGuid;

                            // `GetScrollerId` has to run before `ScrollerSelect(false)`, and the
                            // `return` keeps the `ScrollerSelect(true)` call below from also
                            // running.
                            GetScrollerId();
                            ScrollerSelect(false);

                            return;
                        }
                    }
                    // Reached when no job owns the selected move, including when nothing was
                    // picked.
                    ScrollerSelect(true);
                }
            });

            //input and transforms
            ViewForm.ViewPort.MouseMove += ((s, ea) =>
            {
                // Plain pan: the configured button is pressed with no modifier key held.
                if ((ea.Button == MouseButtons.Middle && ModifierKeys == 0 && MainOpts.PanInput == MainOptions.PanInputType.MOUSE_MID) ||
                    (ea.Button == MouseButtons.Left && ModifierKeys == 0 && MainOpts.PanInput == MainOptions.PanInputType.MOUSE_LEFT) ||
                    (ea.Button == MouseButtons.Right && ModifierKeys == 0 && MainOpts.PanInput == MainOptions.PanInputType.MOUSE_RIGHT))
                {
                    ViewForm.ViewPort_Input_Pan(s, ea);
                }
                // This test starts a new if-chain. The rotate, zoom and highlight branches below
                // are therefore reached whenever this key-and-mouse pan test fails, whether or not
                // the plain pan above ran.
                if ((ea.Button == MouseButtons.Middle && ModifierKeys != 0 && MainOpts.PanInput == MainOptions.PanInputType.KEY_and_MOUSE_MID) ||
                    (ea.Button == MouseButtons.Left && ModifierKeys != 0 && MainOpts.PanInput == MainOptions.PanInputType.KEY_and_MOUSE_LEFT) ||
                    (ea.Button == MouseButtons.Right && ModifierKeys != 0 && MainOpts.PanInput == MainOptions.PanInputType.KEY_and_MOUSE_RIGHT))
                {
                    ViewForm.ViewPort_Input_Pan(s, ea);
                }
                else if ((ea.Button == MouseButtons.Middle && ModifierKeys == 0 && MainOpts.RotateInput == MainOptions.RotateInputType.MOUSE_MID) ||
                    (ea.Button == MouseButtons.Left && ModifierKeys == 0 && MainOpts.RotateInput == MainOptions.RotateInputType.MOUSE_LEFT) ||
                    (ea.Button == MouseButtons.Right && ModifierKeys == 0 && MainOpts.RotateInput == MainOptions.RotateInputType.MOUSE_RIGHT))
                {
                    ViewForm.ViewPort_Input_Rotate(s, ea);
                }
                else if ((ea.Button == MouseButtons.Middle && ModifierKeys != 0 && MainOpts.RotateInput == MainOptions.RotateInputType.KEY_and_MOUSE_MID) ||
                    (ea.Button == MouseButtons.Left && ModifierKeys != 0 && MainOpts.RotateInput == MainOptions.RotateInputType.KEY_and_MOUSE_LEFT) ||
                    (ea.Button == MouseButtons.Right && ModifierKeys != 0 && MainOpts.RotateInput == MainOptions.RotateInputType.KEY_and_MOUSE_RIGHT))
                {
                    ViewForm.ViewPort_Input_Rotate(s, ea);
                }
                else if ((ea.Button == MouseButtons.Middle && ModifierKeys != 0 && MainOpts.ZoomInput == MainOptions.ZoomInputType.KEY_and_MOUSE_MID) ||
                    (ea.Button == MouseButtons.Left && ModifierKeys != 0 && MainOpts.ZoomInput == MainOptions.ZoomInputType.KEY_and_MOUSE_LEFT) ||
                    (ea.Button == MouseButtons.Right && ModifierKeys != 0 && MainOpts.ZoomInput == MainOptions.ZoomInputType.KEY_and_MOUSE_RIGHT))
                {
                    ViewForm.ViewPort_Input_Zoom_Mouse(s, ea);
                }
                else if (ea.Button == MouseButtons.None)
                {
                    // With no button pressed, the move only highlights what is under the cursor;
                    // the scroller's running state is passed along.
                    ViewForm.ViewPort_Input_Highlight(s, ea, Scroller.ScrollTimer.Enabled);
                }
            });
            ViewForm.ViewPort.MouseDoubleClick += ((s, ea) =>
            {
                // `DOUBLE_MOUSE_ANY` recenters on a double-click with any button; the other
                // settings each require their own button.
                if ((ea.Button == MouseButtons.Middle && MainOpts.RecenterInput == MainOptions.RecenterInputType.DOUBLE_MOUSE_MID) ||
                    (ea.Button == MouseButtons.Left && MainOpts.RecenterInput == MainOptions.RecenterInputType.DOUBLE_MOUSE_LEFT) ||
                    (ea.Button == MouseButtons.Right && MainOpts.RecenterInput == MainOptions.RecenterInputType.DOUBLE_MOUSE_RIGHT) ||
                    (MainOpts.RecenterInput == MainOptions.RecenterInputType.DOUBLE_MOUSE_ANY))
                {
                    ViewForm.ViewPort_Input_Recenter(s, ea);
                }
            });

            //tree form
            TreeForm = new TreeForm();
            TreeForm.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.TREE];
            TreeForm.Tree.AfterCheck += ((s, ea) =>
            {
                TreeAfterCheck(s, ea);
            });
            TreeForm.FormClosing += ((s, ea) =>
            {
                TreeFormPaneButton.Checked = false;
                ea.Cancel = true;
                TreeForm.Hide();
            });
            // Root nodes are the jobs in `JobList` order, followed by extra roots past the last
            // job that show the kinematics grid. A child node belongs to the job at its parent's
            // index.
            TreeForm.Tree.AfterSelect += ((s, ea) =>
            {
                //clicked node
                PopulateFilePropertyGrid();

                if (ea.Node.Level == 0)
                {
                    // A root index past the last job is not a job, so the kinematics grid is shown
                    // instead.
                    if (ea.Node.Index > JobList.Count() - 1) PopulateKinPropertyGrid();
                    else
                    {
                        // Another job is activated only when the clicked node names a different
                        // one. The file grid is refilled for that job, and focus goes back to the
                        // tree.
                        if (CurrentJob.Name != ea.Node.Name)
                        {
                            foreach (Job child in JobList)
                            {
                                if (child.Name == ea.Node.Name)
                                {
                                    child.TextForm.Activate();
                                    PopulateFilePropertyGrid();
                                    TreeForm.Activate();
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A child whose parent is a root past the last job also shows the kinematics
                    // grid.
                    if (CurrentJob.Name != ea.Node.Parent.Name)
                    {
                        if (ea.Node.Parent.Index > JobList.Count() - 1)
                        {
                            PopulateKinPropertyGrid();
                            return;
                        }
                    }

                    if (MainOpts.Filter == MainOptions.FilterType.SUB)
                    {
                        // Under the SUB filter a job's children list its `SubParams` first and its
                        // solids after them. For example, with 3 `SubParams`, child index 4
                        // selects `SolidList[1]`.
                        if (ea.Node.Index > JobList[ea.Node.Parent.Index].SubParams.Count - 1)
                        {
                            Job.JobSolid solid = JobList[ea.Node.Parent.Index].SolidList[ea.Node.Index - JobList[ea.Node.Parent.Index].SubParams.Count];
                            PopulatePartPropertyGrid(solid, false);
                            return;
                        }
                    }
                    else if (MainOpts.Filter == MainOptions.FilterType.TOOL)
                    {
                        // Same layout under the TOOL filter, with `ToolParams` counted before the
                        // solids.
                        if (ea.Node.Index > JobList[ea.Node.Parent.Index].ToolParams.Count - 1)
                        {
                            Job.JobSolid solid = JobList[ea.Node.Parent.Index].SolidList[ea.Node.Index - JobList[ea.Node.Parent.Index].ToolParams.Count];
                            PopulatePartPropertyGrid(solid, false);
                            return;
                        }
                    }
                    else
                    {
                        // With any other filter every child is a solid, so the node index is the
                        // solid index.
                        Job.JobSolid solid = JobList[ea.Node.Parent.Index].SolidList[ea.Node.Index];
                        PopulatePartPropertyGrid(solid, false);
                        return;
                    }

                    // Reached only for sub or tool nodes; it activates the job that owns the
                    // clicked node.
                    if (CurrentJob.Name != ea.Node.Parent.Name)
                    {
                        foreach (Job child in JobList)
                        {
                            if (child.Name == ea.Node.Parent.Name)
                            {
                                child.TextForm.Activate();
                                PopulateFilePropertyGrid();
                                TreeForm.Activate();
                                break;
                            }
                        }
                    }
                }
            });

            //property form
            PropertyForm = new PropertyForm(MainOpts.LanguageOptions);
            PropertyForm.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.PROPERTIES];
            PropertyForm.FormClosing += ((s, ea) =>
            {
                MoveFormPaneButton.Checked = false;
                ea.Cancel = true;
                PropertyForm.Hide();
            });

            //lexer options
            LexerOptions = new LexerOptions(MainOpts.LanguageOptions);
            LexerOptions.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.OPTS];
            LexerOptions.DiscardButton.Click += ((s, ea) =>
            {
                // Discard reloads the current machine's stored lexer definition into the current
                // editor, replacing the edits shown in the options form.
                LexerOptions.LoadLexerDefinition(CurrentMachineId, CurrentMachine.LexerDefinition, CurrentJob.TextForm.Editor, true);
            });
            LexerOptions.SaveButton.Click += ((s, ea) =>
            {
                // Save stores the form's definition on the current machine, through `Clone`.
                CurrentMachine.LexerDefinition = LexerOptions.LexerDefinition.Clone();
            });

            //tools form
            ToolsForm = new ToolsForm(MainOpts.LanguageOptions);
            ToolsForm.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.TOOLS];
            ToolsForm.Tree.Click += ((s, ea) =>
            {
                ToolsForm.IsDrag = false;
                // A click clears the drag flag and selects the root node, so a later `AfterSelect`
                // is not skipped as a drag.
                ToolsForm.Tree.SelectedNode = ToolsForm.Tree.Nodes[0];
            });
            ToolsForm.Tree.AfterSelect += ((s, ea) =>
            {
                //clicked node
                if (ToolsForm.IsDrag) return;
                // Only level-1 nodes are tools. They are looked up by node name in `ToolDbt`, and
                // a name missing from it is ignored.
                if (ea.Node.Level == 1)
                {
                    string name = ToolsForm.Tree.SelectedNode.Name;
                    if (ToolsForm.ToolDbt.ContainsKey(name))
                    {
                        Tool tool = ToolsForm.ToolDbt[name];
                        PopulateToolPropertyGrid(tool);
                    }
                }
            });
            ToolsForm.Tree.DragDrop += ((s, ea) =>
            {
                // The drop updates the current job's tool list and the machine's tool database
                // through `ref`, then the tools tree is rebuilt from both.
                ToolsForm.UpDateToolList(ref CurrentJob.ToolList, ref CurrentMachine.MachParams.ToolDataBase);
                ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);

                //update tool lists where needed
                foreach (Job job in JobList)
                {
                    // Every job bound to the current machine refreshes its tools, since that
                    // machine's database may have changed; jobs on other machines are left alone.
                    if (job.MachineId == CurrentMachineId) job.UpdateToolList(CurrentMachine, MainOpts.GraphicOpts);
                }

                UpdateViewForm(false, false);
                if (!TreeForm.IsHidden) TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
            });
            ToolsForm.FormClosing += ((s, ea) =>
            {
                ToolsFormPaneButton.Checked = false;
                ea.Cancel = true;
                ToolsForm.Hide();
            });

            FindReplace = new FindReplace();

            //deserialize machines with fallback on exception
            string MachFile = (!Directory.Exists(MainOpts.MachPath) ? RscPath : MainOpts.MachPath) + "Machines.xml";
            try
            {
                // A machine file that cannot be read leaves the list empty: that is reported below,
                // and the default machine is added.
                DeSerializeMachineList(MachFile);
            }
            catch { }

            //add entirely new machine
            if (!MachineList.Any())
            {
                // A missing file is not reported or copied; in that case the default machine is
                // simply created.
                if (File.Exists(MachFile))
                {
                    // The list and the machine files beside it get dated copies, as an unread machine
                    // file does, before exit writes the default machine over them.
                    BackUpMachineFile(MachFile);
                    // Besides the list itself, every `Machine_*.mach` file in the same folder is
                    // copied.
                    foreach (string file in Directory.GetFiles(Path.GetDirectoryName(MachFile), "Machine_*.mach")) BackUpMachineFile(file);
                    MessageBox.Show(MachFile + ": no machine could be read; the default machine is used, and saved in its place on exit. Copies of the machine files are kept beside them, named with today's date.");
                }
                //default wizard machine
                BeldeNiaLib.Machine.WizardParams wParams = new BeldeNiaLib.Machine.WizardParams();
                // The fallback is built from wizard parameters, named "GCODE", with `IncludeKin`
                // false.
                wParams.Name = "GCODE";
                wParams.MachType = BeldeNiaLib.Machine.WizardMachType.w3A;
                wParams.IsoType = BeldeNiaLib.Machine.WizardIsoType.GCODE_EXTENDED;
                wParams.IncludeKin = false;

                MachineList.Add(new BeldeNiaLib.Machine(wParams));
            }

            //set default machine
            if (MainOpts.MachineID < MachineList.Count()) CurrentMachineId = MainOpts.MachineID;

            //missing passed tooldb.toollist fallback
            foreach (BeldeNiaLib.Machine machine in MachineList)
            {
                // A machine with an empty tool database gets one default `Tool`, so every machine
                // ends up with at least one entry.
                if (!machine.MachParams.ToolDataBase.Any()) machine.MachParams.ToolDataBase.Add(new Tool());
            }

            //new file, textform, moveform
            AddFile(GetNewFileFullName());

            //again in case add load did not copy machine
            CurrentJobId = JobList.Count() - 1;
            // The current machine is then taken from the newly added job, and the rest of startup
            // uses the machine that job is bound to.
            CurrentMachineId = CurrentJob.MachineId;

            //populate forms
            LexerOptions.LoadLexerDefinition(CurrentMachineId, CurrentMachine.LexerDefinition, CurrentJob.TextForm.Editor, false);
            // The tools tree shows the current job's tool list against the current machine's
            // database.
            ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);

            //find
            FindReplace.Scintilla = CurrentJob.TextForm.Editor;

            //deserialize on first run
            DeSerializeLayout(RscPath + "Layout.xml", RscPath + "DockPanelLayout.xml");

            //ribbon and script panel
            InitializeRibbonDisplay();
            InitializeRibbonEvents();
            InitializeMachRibbonEvents();
            InitializeRibbonControls(true, true);
            // The ribbon must be displayed and its events wired before the controls are filled, as
            // this order does.
            UpdateScriptPanel();
            // The window is shown before command-line files load, so loading happens with the
            // layout already in place.
            Show();

            //load files passed as arguments
            List<string> files = new List<string>();
            for (int i = 0; i < paths.Length; i++)
            {
                // Paths that do not name an existing file are dropped without notice.
                if (File.Exists(paths[i])) files.Add(paths[i]);
            }
            if (files.Any()) LoadFile(files);

            //refresh forms and view
            if (!TreeForm.IsHidden) TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
            PopulateFilePropertyGrid();
            if (Scroller.ScrollTimer.Enabled) ScrollerStop();
            // The property grid opens on the current machine's parameters with all groups
            // collapsed.
            PropertyForm.PopulateGrid(CurrentMachine.Name, CurrentMachine.MachParams, true);
            PropertyForm.Grid.CollapseAllGridItems();
            UpdateViewForm(true, false);
            ViewForm.ViewReCenter();
        }

        /// <summary>
        /// Returns the first path of the form RepPath\NewFileN.txt, for N counting up from 0, that
        /// is neither on disk nor already used by an open job. For example, if NewFile0.txt exists,
        /// NewFile1.txt is returned. The counter stops at 999.
        /// </summary>
        string GetNewFileFullName()
        {
            int i = 0;
            string path = MainOpts.RepPath + "\\";
            string name = "NewFile";
            string ext = ".txt";
            string newFile = path + name + i + ext;

            // Open jobs are checked by `CleanFileName`, so an unsaved new file that is not yet on
            // disk still reserves its name.
            while ((File.Exists(newFile) || JobList.Find(j => j.TextForm.CleanFileName == newFile) != null) && i < 999)
            {
                i++;
                newFile = path + name + i + ext;
            }

            return newFile;
        }

        /// <summary>
        /// Both properties index straight into their lists, so an id outside the range throws
        /// `ArgumentOutOfRangeException`.
        /// </summary>
        private BeldeNiaLib.Machine CurrentMachine => MachineList[CurrentMachineId];
        private Job CurrentJob => JobList[CurrentJobId];

        private double JogStepXYZ = 10;
        private double JogStepABC = 10;

        private bool ClosingAll = false;

        private MainOptions MainOpts;
        private Scroller Scroller;
        private TextFormContainer TextContainer;
        private ViewForm ViewForm;
        private TreeForm TreeForm;
        private PropertyForm PropertyForm;
        private ToolsForm ToolsForm;
        private FindReplace FindReplace;
        private LexerOptions LexerOptions;

        /// <summary>
        /// Index into `MachineList`; startup keeps it set to the current job's machine.
        /// </summary>
        private int CurrentMachineId;
        /// <summary>
        /// Index into `JobList`; `CurrentJob` reads through it.
        /// </summary>
        private int CurrentJobId;

        private List<BeldeNiaLib.Machine> MachineList = new List<BeldeNiaLib.Machine>();
        private List<Job> JobList = new List<Job>();
        private List<Move> StockMoveList = new List<Move>();

        private string LicPublicKey = "BgIAAACkAABSU0ExAAQAAAEAAQDX2quwCl1xOEj7ZashIATVdx+wnGZz3VLTb/i9HQSeZ+N69QDY5DZFm5LaKlvXONKbw6zYP+Ul5E1KMv0xLVVcrdOY9AEs5aBbQUJ/yBC+IMnCAp/QYByABqQuG08+b6xbq6hxSa3mryvWs1VieRe4Nz/1e37BglGNNnR212i4zg==";
    }
}
