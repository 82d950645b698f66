/*
 * Manages the editor jobs of the JobManager form: creating, opening, reloading, reprocessing,
 * saving and closing text jobs, each a Job with its own TextForm and Scintilla editor held in
 * JobList, with CurrentJobId tracking the active position. AddFile wires each new editor's events:
 * caret moves select the matching Move in the view, closing the form prompts to save and removes
 * the job and its part objects, entering the form makes its job current, and every insert marks
 * the job modified. Most entry points first stop a running scroller and end by refreshing the
 * shared views: tree, tool tree, property grid, lexer, find/replace target and view form. The
 * ClosingAll flag suppresses the per-close refresh during bulk closes, which then refresh once at
 * the end. The file property grid is filled from the current job's parameters, filtered by
 * MainOpts.Filter and the selected tree node.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using BeldeNiaLib;
using static BeldeNiaLib.FAO;

using ScintillaNET;
using ScintillaNET_FindReplaceDialog;

using OpenTK;
using CAO;

namespace BeldeNia
{
	public partial class JobManager : Form
	{
        #region Job Manager Member Functions
       #region File Functions
        /// <summary>
        /// Builds a Job for the path, hooks its editor and form events, stamps it with the machine
        /// current at that moment, appends it to JobList and processes it. CurrentJobId is not
        /// changed here; callers set it to the last index afterward. Most handlers below act on
        /// CurrentJob rather than on NewJob.
        /// </summary>
        private void AddFile(string fullname)
        {
            // A running scroll is stopped before the job list changes, as in most entry points of
            // this file.
            if(Scroller.ScrollTimer.Enabled)
            {
                ScrollerStop();
            }
            Job NewJob = new Job(fullname, TextContainer);
            // Runs on caret and selection changes. It highlights the caret line and the line above
            // it with marker 5 and, while the scroller is idle, selects the Move that sits on the
            // caret line.
            NewJob.TextForm.Editor.UpdateUI += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.MarkerDeleteAll(5);
                int position = ((Scintilla)s).CurrentPosition;
                int line = ((Scintilla)s).LineFromPosition(position);
                CurrentJob.TextForm.Editor.Lines[line-1].MarkerAdd(5);
                CurrentJob.TextForm.Editor.Lines[line].MarkerAdd(5);

                // Move selection from the editor is skipped while the scroller runs.
                if(!Scroller.ScrollTimer.Enabled)
                {  
                    // If the move already selected in the view lies on this line, nothing more is
                    // done, so repeated caret updates within one line do not reselect the move or
                    // repopulate the grid.
                    Move m1 = CurrentJob.MoveList.Find(x => x.MoveGuid == ViewForm.ObjCollection.SelectedMoveGuid);
                    if (m1 != null)
                    {
                        if(m1.Line == line)
                        {
                            return;
                        }
                    }                    
                    // First move whose Line equals the caret line; null when that line carries no
                    // move, in which case only the markers change.
                    Move m = CurrentJob.MoveList.Find(x => x.Line == line);
                    if (m != null)
                    {
                        int selstart = CurrentJob.TextForm.Editor.SelectionStart;
                        int selend = CurrentJob.TextForm.Editor.SelectionEnd;
                        // Acts only on a bare caret, with no selection, that sits at the current
                        // position, so dragging a selection does not change the selected move.
                        if (selstart == position && selstart == selend)
                        {
                            ViewForm.ObjCollection.SelectedMoveGuid = m.MoveGuid;
                            GetScrollerId();                                                       
                            // ScrollerSelect runs only when Scroller.CurrentMoveId, as set by
                            // GetScrollerId, is a valid index into MoveList.
                            if (Scroller.CurrentMoveId < CurrentJob.MoveList.Count())
                            {
                                ScrollerSelect(false);
                            }
                            PropertyForm.PopulateGrid(m, MainOpts.Mode);
                            CurrentJob.TextForm.Editor.SelectionStart = position;
                        }
                    }
                }
            };

            // When the form closes it stops the scroller, offers to save unsaved changes, and, if
            // the close goes ahead, removes the job's part objects and the job itself while
            // keeping CurrentJobId pointing at a sensible job.
            NewJob.TextForm.FormClosing += (s, ea) =>
            {
                if (Scroller.ScrollTimer.Enabled)
                {
                    ScrollerStop();
                }

                // A Cancel in the save prompt, or a Yes whose save did not happen (Save As
                // cancelled, write failed), sets ea.Cancel, which leaves the form open and skips
                // all list cleanup below.
                TextForm jtf = s as TextForm;
                // Jobs are matched to forms by full name. The ?. with == true means a form with no
                // job in JobList skips the prompt.
                if (JobList.Find(x => x.Name == jtf.Name)?.IsModified == true)
                {
                    DialogResult result = System.Windows.Forms.MessageBox.Show(jtf.Name + MainOpts.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.FILE_ASK_SAVE_CHANGE], "", MessageBoxButtons.YesNoCancel);
                    if (result == DialogResult.Yes)
                    {
                        SaveFile(jtf.Name);
                        // Re-reading IsModified is how success is detected: SaveFile and
                        // SaveFileFromDialog clear it only after the text has been written.
                        ea.Cancel = JobList.Find(x => x.Name == jtf.Name).IsModified;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        ea.Cancel = true;
                    }
                }

                if (ea.Cancel == false)
                {
                    if (JobList.Find(x => x.Name == jtf.Name) != null)
                    {
                        // Removes every part object whose ObjId is this job's name; i-- keeps the
                        // loop on the element that shifted into the removed slot, so two matches
                        // side by side are both removed.
                        for (int i = 0; i < ViewForm.ObjCollection.PartObjList.Count(); i++)
                        {
                            if (ViewForm.ObjCollection.PartObjList[i].ObjId == jtf.Name)
                            {
                                ViewForm.ObjCollection.PartObjList.RemoveAt(i);
                                i--;
                            }
                        }


                        // Closing the current job steps CurrentJobId back one, clamped at 0. With
                        // jobs [A,B,C] and C current (2), closing C leaves id 1, which is B; with
                        // [A,B] and A current (0), the id goes to -1, is clamped to 0, and B
                        // becomes current.
                        if (CurrentJob.Name == jtf.Name)
                        {
                            JobList.RemoveAt(JobList.FindIndex(x => x.Name == jtf.Name));

                            CurrentJobId--;
                            if (CurrentJobId < 0)
                            {
                                CurrentJobId = 0;
                            }

                            // When jobs remain, the new current job is shown and its machine
                            // adopted. The heavier refresh is skipped under ClosingAll; CloseAll
                            // or NewFile runs it once afterward.
                            if (JobList.Count > 0)
                            {
                                CurrentJob.TextForm.Show();
                                if (CurrentMachineId != CurrentJob.MachineId)
                                {
                                    CurrentMachineId = CurrentJob.MachineId;
                                }

                                if(!ClosingAll)
                                {
                                    LexerOptions.LoadLexerDefinition(CurrentMachineId, CurrentMachine.LexerDefinition, CurrentJob.TextForm.Editor);
                                    ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);

                                    FindReplace.Scintilla = CurrentJob.TextForm.Editor;

                                    if (!TreeForm.IsHidden)
                                    {
                                        TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                                    }                                   
                                    PopulateFilePropertyGrid();

                                    InitializeRibbonControls(false, true);
                                    UpdateViewForm(false, false);
                                    ViewForm.ViewReCenter();
                                }
                            }
                        }
                        else
                        {
                            // Closing a job that sits before the current one lowers CurrentJobId
                            // by one, so it still points at the same job after removal. For
                            // example, with current id 2, closing index 0 leaves id 1.
                            if (JobList.FindIndex(x => x.Name == jtf.Name) < CurrentJobId)
                            {
                                CurrentJobId--;
                            }

                            // Both the removal and the refresh sit under !ClosingAll. The bulk
                            // closes in this file go through CloseCurrent, which closes the
                            // current job and so takes the branch above.
                            if (!ClosingAll)
                            {
                                JobList.RemoveAt(JobList.FindIndex(x => x.Name == jtf.Name));
                                if (!TreeForm.IsHidden)
                                {
                                    TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                                }
                                PopulateFilePropertyGrid();

                                InitializeRibbonControls(false, true);
                                UpdateViewForm(true, false);
                            }
                        }
                    }                    
                }
            };

            // When a non-current job's form gains focus, that job becomes current. The ribbon and
            // tree are rebuilt only when the machine changes. The lexer, tool tree, find/replace
            // target, tree focus, grid and view are refreshed every time.
            NewJob.TextForm.Enter += (s, ea) =>
            {
                TextForm jtf = s as TextForm;
                // Both the name and the index are checked, so re-entering the form of the current
                // job does nothing.
                if (CurrentJob.Name != jtf.Name)
                {
                    if (CurrentJobId != JobList.FindIndex(x => x.Name == jtf.Name))
                    {
                        if (Scroller.ScrollTimer.Enabled)
                        {
                            ScrollerStop();
                        }
                        CurrentJobId = JobList.FindIndex(x => x.Name == jtf.Name);
                        if (CurrentMachineId != CurrentJob.MachineId)
                        {
                            CurrentMachineId = CurrentJob.MachineId;

                            InitializeRibbonControls(false, true);

                            if (!TreeForm.IsHidden)
                            {
                                TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                            }
                        }

                        LexerOptions.LoadLexerDefinition(CurrentMachineId, CurrentMachine.LexerDefinition, CurrentJob.TextForm.Editor);
                        ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);

                        FindReplace.Scintilla = CurrentJob.TextForm.Editor;

                        TreeForm.GetFocus(CurrentJobId);
                        PopulateFilePropertyGrid();

                        UpdateViewForm(false, false);

                        // The view is recentred only with the ShowActiveOnly option.
                        if(MainOpts.ShowActiveOnly)
                        {
                            ViewForm.ViewReCenter();
                        }
                    }
                }
            };

            NewJob.TextForm.Editor.InsertCheck += (s, ea) =>
            {
                NewJob.IsModified = true;

                ea.Text = new string(ea.Text.Where(c => !char.IsControl(c) | c == '\r' | c == '\n' | c == '\t').ToArray());
            };

            // Each job gets its own menu, but the menu actions act on CurrentJob.
            NewJob.TextForm.Editor.ContextMenuStrip = GetPromptContextMenu();

            FindReplace.Scintilla = NewJob.TextForm.Editor;

            // The job keeps the machine current at creation, which is why LoadFile sets
            // CurrentMachineId from the dialog before calling AddFile.
            NewJob.MachineId = CurrentMachineId;
            NewJob.TextForm.IniStyles(CurrentMachine.LexerDefinition);

            JobList.Add(NewJob);

            // JobList.Last() is NewJob, just appended; it is processed with the current machine
            // and graphic options.
            JobList.Last().Process(CurrentMachine, MainOpts.GraphicOpts);

            PopulateFilePropertyGrid();
        }
        /// <summary>
        /// Starts an untitled job. In single-file mode every open job is closed first, and the new
        /// file is abandoned if any close is refused. The new job then becomes current and the
        /// views are refreshed for it.
        /// </summary>
        private void NewFile()
        {
            if(Scroller.ScrollTimer.Enabled)
            {
                ScrollerStop();
            }
            if (MainOpts.MultiFile == false)
            {
                ClosingAll = true;
                // Closes the current job until the list is empty. If the same job is still current
                // after a close, that close was refused (Cancel or a failed save), so the method
                // resets ClosingAll and returns without creating a file.
                while (JobList.Any())
                {
                    string CurJobName = CurrentJob.Name;
                    CloseCurrent(false);
                    if (JobList.Any())
                    {
                        if (CurJobName == CurrentJob.Name)
                        {
                            ClosingAll = false;
                            return;
                        }
                    }
                }
                ClosingAll = false;
            }

            AddFile(GetNewFileFullName());

            // AddFile appended the job, so the last index is the new one.
            CurrentJobId = JobList.Count() - 1;
            CurrentMachineId = CurrentJob.MachineId;

            if (!TreeForm.IsHidden)
            {
                TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
            }
            PopulateFilePropertyGrid();

            LexerOptions.LoadLexerDefinition(CurrentMachineId, CurrentMachine.LexerDefinition, CurrentJob.TextForm.Editor);
            ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);

            FindReplace.Scintilla = CurrentJob.TextForm.Editor;

            UpdateViewForm(false, false);
        }
        /// <summary>
        /// Lets the user pick files: several only in multi-file mode. The starting folder is
        /// RepPath, else Documents\BeldeNia\, else C:\.
        /// </summary>
        private void LoadFileFromDialog()
        {
            if(Scroller.ScrollTimer.Enabled)
            {
                ScrollerStop();
            }
            OpenFileDialog loadOpenFile = new OpenFileDialog();
            loadOpenFile.Title = "Open";
            if (MainOpts.MultiFile == true)
            {
                loadOpenFile.Multiselect = true;
            }
            else
            {
                loadOpenFile.Multiselect = false;
            }

            if (Directory.Exists(MainOpts.RepPath))
            {
                loadOpenFile.InitialDirectory = MainOpts.RepPath;
            }
            else
            {
                string mydoc = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string path = Path.Combine(mydoc, "BeldeNia\\");
                if (Directory.Exists(path))
                {
                    loadOpenFile.InitialDirectory = path;
                }
                else
                {
                    loadOpenFile.InitialDirectory = "C:\\";
                }
            }    

            if (loadOpenFile.ShowDialog() == DialogResult.OK)
            {
                // FileNames holds a single path when Multiselect is off.
                LoadFile(loadOpenFile.FileNames.ToList());
            }
        }
        /// <summary>
        /// Opens the given paths as jobs. Files already open are only shown and made current.
        /// fullnames must hold at least one path, since fullnames[0] is read unconditionally.
        /// </summary>
        private void LoadFile(List<string> fullnames)
        {
            // Setting TopMost around Activate pulls the window to the front without leaving it
            // pinned above other windows.
            TopMost = true;
            Activate();
            TopMost = false;

            //if the file is a new file remove it before loading
            if (MainOpts.MultiFile == true)
            {
                // A lone job with empty text and no edits is closed; its FormClosing handler
                // removes it from JobList.
                if (JobList.Count == 1 && JobList.Last().Text == "" && JobList.Last().IsModified == false)
                {
                    JobList.Last().TextForm.Close();
                }
                // The machine is chosen once per batch: the dialog appears only for the first file
                // not already open, and only when more than one machine exists; later files reuse
                // that choice.
                int selid = -1;
                foreach (string file in fullnames)
                {
                    if (JobList.Find(x => x.Name == file) != null)
                    {
                        int index = JobList.FindIndex(x => x.Name == file);
                        JobList[index].TextForm.Show();
                        CurrentJobId = index;
                    }
                    else
                    {
                       
                        if (MachineList.Count() > 1)
                        {
                            if(selid < 0)
                            {
                                selid = GetMachineIdFromDialog(file, CurrentMachineId);
                            }
                            CurrentMachineId = selid;
                        }
                        AddFile(file);
                        CurrentJobId = JobList.Count() - 1;
                    }
                }
            }
            else
            {
                // Closes every job from the last, each through its FormClosing handler, which
                // prompts for unsaved changes and removes the job from JobList.
                while (JobList.Any())
                {
                    JobList.Last().TextForm.Close();
                }

                if (JobList.Find(x => x.Name == fullnames[0]) != null)
                {
                    int index = JobList.FindIndex(x => x.Name == fullnames[0]);
                    JobList[index].TextForm.Show();
                    CurrentJobId = index;
                }
                else
                {
                    if (MachineList.Count() > 1)
                    {
                        CurrentMachineId = GetMachineIdFromDialog(fullnames[0], CurrentMachineId);
                    }
                    AddFile(fullnames[0]);
                    CurrentJobId = JobList.Count() - 1;
                }
            }

            // RepPath remembers the folder of the first file for the next dialog.
            MainOpts.RepPath = Path.GetDirectoryName(fullnames[0]);
            // Adopts the machine of the job now current, which can differ from the dialog choice
            // when the last path was a file already open.
            CurrentMachineId = CurrentJob.MachineId;

            if (!TreeForm.IsHidden)
            {
                TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
            }
            PopulateFilePropertyGrid();
            LexerOptions.LoadLexerDefinition(CurrentMachineId, CurrentMachine.LexerDefinition, CurrentJob.TextForm.Editor);
            ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);

            FindReplace.Scintilla = CurrentJob.TextForm.Editor;
            InitializeRibbonControls(false, true);
            UpdateViewForm(false, false);
            ViewForm.ViewReCenter();
            // Clears only the current editor's undo history, so Undo cannot step back past the
            // loaded text.
            CurrentJob.TextForm.Editor.EmptyUndoBuffer();
        }
        /// <summary>
        /// Reloads a job by name, or the current job when no name matches, including the default
        /// "". After job.LoadFile the editor's text is copied into job.Text before Process, and the
        /// job is marked unmodified.
        /// </summary>
        private void ReloadFile(string fullname = "")
        {
            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerStop();
            }
            Job job = JobList.Find(x => x.Name == fullname) ?? CurrentJob;
            job.LoadFile();
            job.Text = job.TextForm.Editor.Text;
              // Processing uses the job's own machine from MachineList, while the refreshes below
              // use CurrentMachine and CurrentJob.
              job.Process(MachineList[job.MachineId], MainOpts.GraphicOpts);
            job.IsModified = false;

            if (!TreeForm.IsHidden)
            {
                TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
            }
            ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);

            PopulateFilePropertyGrid();
            UpdateViewForm(false, false);
        }
        /// <summary>
        /// Re-runs processing on a job chosen by name, or the current job when nothing matches.
        /// With machid given, the job is moved to that machine. Otherwise it takes the current
        /// machine, and only then are the tree and tool tree refreshed.
        /// </summary>
        private void ReprocessFile(string fullname = "", int machid = -1)
        {
            int ind = CurrentJobId;
            // Keeps the last matching index; with no match, ind stays at CurrentJobId.
            for (int i = 0; i < JobList.Count; i++)
            {
                if (JobList[i].Name == fullname)
                {
                    ind = i;
                }
            }

            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerStop();
            }

            if (machid >= 0)
            {
                JobList[ind].MachineId = machid;
                JobList[ind].Text = JobList[ind].TextForm.Editor.Text;
                JobList[ind].TextForm.IniStyles(MachineList[machid].LexerDefinition);
                JobList[ind].Process(MachineList[machid], MainOpts.GraphicOpts);
            }
            else
            {
                JobList[ind].MachineId = CurrentMachineId;
                JobList[ind].Text = JobList[ind].TextForm.Editor.Text;
                JobList[ind].TextForm.IniStyles(CurrentMachine.LexerDefinition);
                JobList[ind].Process(CurrentMachine, MainOpts.GraphicOpts);

                if (!TreeForm.IsHidden)
                {
                    TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                }
                ToolsForm.PopulateTree(CurrentJob.ToolList, CurrentMachine.MachParams.ToolDataBase);
            }

            PopulateFilePropertyGrid();
            UpdateViewForm(false, false);
        }
        /// <summary>
        /// Writes the job chosen by name, or the current job, back to its path when that file
        /// exists on disk; otherwise the job goes through Save As.
        /// </summary>
        private void SaveFile(string fullname = "")
        {
            int ind = CurrentJobId;
            for (int i = 0; i < JobList.Count; i++)
            {
                if (JobList[i].Name == fullname)
                {
                    ind = i;
                }
            }

            if(Scroller.ScrollTimer.Enabled)
            {
                ScrollerStop();
            }

            if (File.Exists(JobList[ind].Name))
            {
                try
                {
                    // FileMode.Create truncates the file before writing.
                    using (FileStream fs = new FileStream(JobList[ind].Name, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        // IsModified is cleared only after the write, so a failed write leaves the
                        // job modified, which the FormClosing handler checks.
                        sw.Write(JobList[ind].TextForm.Editor.Text);
                        JobList[ind].IsModified = false;
                    }
                }
                catch
                {
                    // Any exception while opening or writing only shows a message; the job stays
                    // modified.
                    MessageBox.Show("error");
                }
            }
            else
            {
                SaveFileFromDialog(fullname);
            }
        }
        /// <summary>
        /// Save As for the job chosen by name, or the current job. On OK the text is written, then
        /// the job is renamed to the new path and RepPath is updated. Cancelling changes nothing
        /// and leaves IsModified as it was.
        /// </summary>
        private void SaveFileFromDialog(string fullname = "")
        {
            int ind = CurrentJobId;
            for (int i = 0; i < JobList.Count; i++)
            {
                if (JobList[i].Name == fullname)
                {
                    ind = i;
                }
            }

            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerStop();
            }
            SaveFileDialog saveOpenFile = new SaveFileDialog();
            saveOpenFile.Title = "Save As";
            saveOpenFile.FileName = Path.GetFileName(JobList[ind].Name);

            // Starts in the job's own folder if it exists, else RepPath, else C:\.
            if (Directory.Exists(Path.GetDirectoryName(JobList[ind].Name)))
            {
                saveOpenFile.InitialDirectory = Path.GetDirectoryName(JobList[ind].Name);
            }
            else
            {
                if (Directory.Exists(MainOpts.RepPath))
                {
                    saveOpenFile.InitialDirectory = MainOpts.RepPath;
                }
                else
                {
                    saveOpenFile.InitialDirectory = "C:\\";
                }
            }                

            if (saveOpenFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (FileStream fs = new FileStream(saveOpenFile.FileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(JobList[ind].TextForm.Editor.Text);
                        JobList[ind].IsModified = false;
                    }

                    // Job.Name and TextForm.Name must change together: the form handlers find a
                    // form's job by comparing these two names.
                    JobList[ind].Name = saveOpenFile.FileName;
                    JobList[ind].TextForm.Name = saveOpenFile.FileName;
                    // The form caption shows only the file name, without the folder.
                    JobList[ind].TextForm.Text = Path.GetFileName(saveOpenFile.FileName);

                    if (!TreeForm.IsHidden)
                    {
                        TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                    }
                    MainOpts.RepPath = Path.GetDirectoryName(saveOpenFile.FileName);
                }
                catch
                {
                    MessageBox.Show("error");
                }
            }
        }
        /// <summary>
        /// Saves every job. Untitled jobs go through Save As, with CurrentJobId set to that job for
        /// the duration and restored at the end.
        /// </summary>
        private void SaveAll()
        {
            // Saved so the loop can repoint CurrentJobId for Save As and then restore it.
            int CurrentJobIdTemp = CurrentJobId;

            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerStop();
            }
            // Jobs whose file exists are written directly and marked unmodified.
            for (int i = 0; i < JobList.Count(); i++)
            {
                try
                {
                    if (File.Exists(JobList[i].Name))
                    {
                        using (FileStream fs = new FileStream(JobList[i].Name, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.Write(JobList[i].TextForm.Editor.Text);
                            JobList[i].IsModified = false;
                        }
                    }
                    else
                    {
                        // SaveFileFromDialog("") falls back to CurrentJobId, so pointing it at i
                        // makes the dialog handle this job.
                        CurrentJobId = i;
                        SaveFileFromDialog("");
                    }
                }
                catch
                {
                    // A failure is reported and the loop moves on to the next job.
                    MessageBox.Show("nope");
                }
            }
            CurrentJobId = CurrentJobIdTemp;
        }
        /// <summary>
        /// Closes the current job's form, whose FormClosing handler may refuse. With checkany, if
        /// no jobs remain, a new untitled job is created so one is always open afterward.
        /// </summary>
        private void CloseCurrent(bool checkany = true)
        {
            CurrentJob.TextForm.Close();
            if (!JobList.Any() & checkany)
            {
                NewFile();
            }
        }
        /// <summary>
        /// Closes every job under ClosingAll, so each close skips its own refresh. The loop stops
        /// when the list is empty or when a close is refused, detected by the same job still being
        /// current. Afterward a new file is created, or the deferred refresh runs once.
        /// </summary>
        private void CloseAll()
        { 
            FindReplace.Scintilla = CurrentJob.TextForm.Editor;
            ClosingAll = true;

            while (JobList.Any())
            {
                string CurJobName = CurrentJob.Name;
                CloseCurrent(false);
                if(JobList.Any())
                {
                    if(CurJobName == CurrentJob.Name)
                    {
                        break;
                    }
                }
            }
            ClosingAll = false;

            if (!JobList.Any())
            {
                NewFile();
            }
            else
            {
                // A refused close leaves its job current; the refreshes skipped while closing run
                // once here.
                CurrentMachineId = CurrentJob.MachineId;
                if (!TreeForm.IsHidden) TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                PopulateFilePropertyGrid();
                UpdateViewForm(false, false);
            }
        }
        
        /// <summary>
        /// Modal picker for the machine of a file being opened. Combo indexes match MachineList
        /// indexes because items are added in order. OK writes the choice into the captured
        /// currentID; closing the dialog any other way returns currentID unchanged.
        /// </summary>
        private int GetMachineIdFromDialog(string file, int currentID)
        {
            using (var form = new Form())
            {
                form.Text = Path.GetFileName(file);
                form.Icon = new System.Drawing.Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");

                form.Size = new System.Drawing.Size(350, 100);
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;

                form.Controls.Add(new Label() { Text = MainOpts.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.MACH_NEW_NAME], AutoSize = true, Location = new System.Drawing.Point(10, 10) });

                ComboBox MachineComboBox = new ComboBox();
                MachineComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                for (int i = 0; i < MachineList.Count(); i++)
                {
                    MachineComboBox.Items.Add(MachineList[i].Name);
                }

                MachineComboBox.Width = 220;
                MachineComboBox.Location = new System.Drawing.Point(100, 8);
                // The preselection is CurrentMachineId, not the currentID argument; the callers in
                // this file pass CurrentMachineId for both.
                MachineComboBox.SelectedIndex = CurrentMachineId;
                form.Controls.Add(MachineComboBox);

                System.Windows.Forms.Button setbutton = new System.Windows.Forms.Button();
                setbutton.Text = "OK";
                setbutton.AutoSize = true;
                setbutton.Location = new System.Drawing.Point(10, 33);
                setbutton.Click += (ss, sea) =>
                {
                    // Assigning the captured parameter inside the handler is what changes the
                    // value returned after ShowDialog.
                    currentID = MachineComboBox.SelectedIndex;
                    form.Close();
                };
                form.Controls.Add(setbutton);

                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
            }

            return currentID;
        }

        /// <summary>
        /// Builds the editor context menu. Handlers are attached by position, and each "-" entry
        /// also takes an index, so inserting or removing an entry shifts every later Items[n] below
        /// it. All actions target CurrentJob or the shared find/replace dialog.
        /// </summary>
        private ContextMenuStrip GetPromptContextMenu()
        {
            ContextMenuStrip contextmenu = new ContextMenuStrip();
            Dictionary<Misc.KeyBindingsOptions.Functions, Keys> binds = MainOpts.KeysOpts.KeysBinddings;
            contextmenu.Items.Add("Undo");
            contextmenu.Items[0].Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Undo();
            };

            contextmenu.Items.Add("Redo");
            contextmenu.Items[1].Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Redo();
            };

            contextmenu.Items.Add("-");

            contextmenu.Items.Add("Cut");
            contextmenu.Items[3].Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Cut();
            };

            contextmenu.Items.Add("Copy");
            contextmenu.Items[4].Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Copy();
            };

            contextmenu.Items.Add("Paste");
            contextmenu.Items[5].Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.Paste();
            };

            contextmenu.Items.Add("-");

            contextmenu.Items.Add("Select All");
            contextmenu.Items[7].Click += (s, ea) =>
            {
                CurrentJob.TextForm.Editor.SelectAll();
            };

            contextmenu.Items.Add("-");

            contextmenu.Items.Add("Search");
            contextmenu.Items[9].Click += (s, ea) =>
            {
                FindReplace.ShowFind();
            };

            contextmenu.Items.Add("Replace");
            contextmenu.Items[10].Click += (s, ea) =>
            {
                FindReplace.ShowReplace();
            };

            contextmenu.Items.Add("-");

            contextmenu.Items.Add("New");
            contextmenu.Items[12].Click += (s, ea) =>
            {
                // Goes through the same path as the main New action, including the single-file
                // close of every open job.
                NewFile();
            };

            contextmenu.Items.Add("Open");
            contextmenu.Items[13].Click += (s, ea) =>
            {
                LoadFileFromDialog();
            };

            contextmenu.Items.Add("Save");
            contextmenu.Items[14].Click += (s, ea) =>
            {
                SaveFile();
            };

            contextmenu.Items.Add("-");

            contextmenu.Items.Add("Save As");
            contextmenu.Items[16].Click += (s, ea) =>
            {
                SaveFileFromDialog();
            };

            contextmenu.Items.Add("Save All");
            contextmenu.Items[17].Click += (s, ea) =>
            {
                SaveAll();
            };

            contextmenu.Items.Add("-");

            contextmenu.Items.Add("Close");
            contextmenu.Items[19].Click += (s, ea) =>
            {
                CloseCurrent();
            };

            contextmenu.Items.Add("Close All");
            contextmenu.Items[20].Click += (s, ea) =>
            {
                CloseAll();
            };

            contextmenu.Items.Add("-");

            contextmenu.Items.Add("Reprocess");
            contextmenu.Items[22].Click += (s, ea) =>
            {
                // No arguments: reprocesses the current job with the current machine.
                ReprocessFile();
            };

            contextmenu.Items.Add("Reload");
            contextmenu.Items[23].Click += (s, ea) =>
            {
                ReloadFile();
            };

            return contextmenu;
        }
       #endregion

        #region grid request
        /// <summary>
        /// Fills the property grid with two index-aligned lists, names and parameter sets. The SUB
        /// filter uses the job's sub parameters, TOOL its tool parameters, and any other filter a
        /// single "Main" entry with MainParams.
        /// </summary>
        private void PopulateFilePropertyGrid()
        {
            List<string> filteredname = new List<string>();
            List<SubParams> filteredlist = new List<SubParams>();

            if (TreeForm.Tree.SelectedNode != null)
            {
                if (MainOpts.Filter == Misc.MainOptions.FilterType.SUB)
                {
                    foreach (Job.SubParamsSub Subpar in CurrentJob.SubParams)
                    {
                        // A selected root node (level 0) shows every entry; a deeper node shows
                        // only entries whose name equals its text.
                        if (TreeForm.Tree.SelectedNode.Level == 0)
                        {
                            filteredname.Add(Subpar.JobSubName);
                            filteredlist.Add(Subpar.JobSubParams);
                        }
                        else
                        {
                            // For example, selecting node "T1" with the TOOL filter gives one
                            // entry if a tool parameter set is named T1, and empty lists
                            // otherwise.
                            if (TreeForm.Tree.SelectedNode.Text == Subpar.JobSubName)
                            {
                                filteredname.Add(Subpar.JobSubName);
                                filteredlist.Add(Subpar.JobSubParams);
                            }


                        }
                    }
                    PropertyForm.PopulateGrid(filteredname, filteredlist);
                }
                else if (MainOpts.Filter == Misc.MainOptions.FilterType.TOOL)
                {
                    foreach (Job.SubParamsTool Toolpar in CurrentJob.ToolParams)
                    {
                        if (TreeForm.Tree.SelectedNode.Level == 0)
                        {
                            filteredname.Add(Toolpar.JobToolName);
                            filteredlist.Add(Toolpar.JobToolParams);
                        }
                        else
                        {
                            if (TreeForm.Tree.SelectedNode.Text == Toolpar.JobToolName)
                            {
                                filteredname.Add(Toolpar.JobToolName);
                                filteredlist.Add(Toolpar.JobToolParams);
                            }
                        }
                    }
                    PropertyForm.PopulateGrid(filteredname, filteredlist);
                }
                else
                {
                    filteredname.Add("Main");
                    filteredlist.Add(CurrentJob.MainParams);
                    PropertyForm.PopulateGrid(filteredname, filteredlist);

                }
            }
            else
            {
                // With no tree selection, every entry of the filter is shown.
                if (MainOpts.Filter == Misc.MainOptions.FilterType.SUB)
                {
                    foreach (Job.SubParamsSub Subpar in CurrentJob.SubParams)
                    {
                        filteredname.Add(Subpar.JobSubName);
                        filteredlist.Add(Subpar.JobSubParams);
                    }
                    PropertyForm.PopulateGrid(filteredname, filteredlist);
                }
                else if (MainOpts.Filter == Misc.MainOptions.FilterType.TOOL)
                {
                    foreach (Job.SubParamsTool Toolpar in CurrentJob.ToolParams)
                    {
                        filteredname.Add(Toolpar.JobToolName);
                        filteredlist.Add(Toolpar.JobToolParams);
                    }
                    PropertyForm.PopulateGrid(filteredname, filteredlist);
                }
                else
                {
                    filteredname.Add("Main");
                    filteredlist.Add(CurrentJob.MainParams);
                    PropertyForm.PopulateGrid(filteredname, filteredlist);

                }
            }
        }
        /// <summary>
        /// Shows MainOpts in the property grid. A running scroller gets ScrollerBreak here rather
        /// than ScrollerStop.
        /// </summary>
        private void PopulateGraphOptsPropertyGrid()
        {
            if (Scroller.ScrollTimer.Enabled)
            {
                ScrollerBreak();
            }

            PropertyForm.PopulateGrid(MainOpts);
            ShowPropertyForm();
            // PopulateGrid has dropped the buttons' earlier handlers, so these two are the only
            // ones; both call this method again, which replaces them.
            PropertyForm.ApplyButton.Click += (s, ea) =>
            {
                // MainOpts is passed by ref, so SaveProperties may replace it; the view and tree
                // refreshes that follow read the updated options.
                PropertyForm.SaveProperties(ref MainOpts);
                UpdateViewForm(true, true);
                if (!TreeForm.IsHidden)
                {
                    TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
                }
                PopulateGraphOptsPropertyGrid();
            };
            PropertyForm.DiscardButton.Click += (s, ea) =>
            {
                // Discard just rebuilds the grid from MainOpts, dropping unapplied edits.
                PopulateGraphOptsPropertyGrid();
            };
        }
        #endregion
        #endregion
    }
}
