/*
 * Rebuilds the 3D view's object lists from the jobs, machines and options, and drives the move
 * scroller and the script ribbon. UpdateViewForm clears and refills the kinematics, tool and move
 * objects, and colours or hides each move by the active filter. It then sets the material, the
 * camera and part and kinematics visibility, and calls ScrollerSelect to place the tool.
 * TreeAfterCheck turns user checkbox clicks into Hide flags and rebuilds the view. The scroller
 * methods share Scroller.CurrentMoveStart, CurrentMoveId and CurrentMoveProgress; start plus id
 * indexes MoveObjList, so UpdateViewForm must fill that list before they run.
 */
using BeldeNiaLib;
using static BeldeNiaLib.Kinematics;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BeldeNia
{
    public partial class JobManager : Form
    {
        #region >View form events


        /// <summary>
        /// Update the 3D view
        /// </summary>
        /// <param name="updatekin">The kinematics have been modifed</param>
        /// <param name="updateopts">The options have been modifed</param>
        private void UpdateViewForm(bool updatekin = false, bool updateopts = false)
        {
            //Stop the scroller from moving
            if (Scroller.ScrollTimer.Enabled) { ScrollerStop(); }

            //Update the options
            if (updateopts)
            {
                // The view refresh timer and the scroll timer take the same interval.
                // ScrollerTimeElapsed scales each step by this interval, so a longer interval
                // gives fewer but larger steps rather than a different scroll speed.
                ViewForm.RefreshTimer.Interval = MainOpts.GraphicOpts.RefreshTime;  //Refresh time
                Scroller.ScrollTimer.Interval = MainOpts.GraphicOpts.RefreshTime;
                // Only the part object list is carried over into the new collection built from the
                // new graphic options. Kinematics, move and tool objects are refilled by the steps
                // below.
                ViewForm.ObjCollection = new ViewForm.ObjectsCollection(MainOpts.GraphicOpts, ViewForm.ObjCollection.PartObjList);    //Objects
            }

            //Update kinetics
            if (updatekin)
            {
                // Kinematic objects are rebuilt for every machine, not only the current one. The
                // loop index i is stored as the machine id, and the visibility pass further down
                // compares it with CurrentMachineId.
                ViewForm.ObjCollection.KinList.Clear();
                for (int i = 0; i < MachineList.Count; i++)
                {
                    // A machine with no kinematics adds no objects and is skipped.
                    if (MachineList[i].Kin != null)
                    {
                        foreach (BeldeNiaLib.Kinematics.Element kinelem in MachineList[i].Kin.Elements)
                        {
                            // Each element gets a fresh Guid on every rebuild and hands it to
                            // AddKin. The kinematics visibility loop below finds the element again
                            // by matching a KinList ObjId against this Guid, so the two must be
                            // set in the same rebuild.
                            kinelem.Guid = Guid.NewGuid().ToString();
                            ViewForm.ObjCollection.AddKin(i, kinelem.Guid, kinelem.GeoFile, kinelem.Color, kinelem.transparent, kinelem.DX, kinelem.DY, kinelem.DZ, kinelem.RX, kinelem.RY, kinelem.RZ);
                        }
                    }
                }
            }

            //Update moves
            {
                // Unlike the two blocks above, this block runs on every call, whatever the flags.
                // Hide flags, the filter and colours may have changed since the last rebuild.
                ViewForm.ObjCollection.MoveObjList.Clear();
                ViewForm.ObjCollection.ToolObjList.Clear();

                //Populate tools list
                foreach (BeldeNiaLib.Tool tool in CurrentJob.ToolList)
                {
                    // Tool objects come only from the current job's tool list, each with white and
                    // the tool's own colour.
                    ViewForm.ObjCollection.ToolObjList.Add(new CAO.ToolObject(System.Drawing.Color.White, tool.ToolColor, tool));
                }

                // taille is the number of moves to be drawn. With ShowActiveOnly it is the current
                // job's move count, otherwise the sum over all jobs. Example: jobs of 10, 20 and
                // 30 moves with ShowActiveOnly on and job 1 current give 20; with it off they give
                // 60.
                int taille = 0;
                for (int i = 0; i < JobList.Count; i++)
                {
                    // The test reduces to "ShowActiveOnly is off, or i is the current job".
                    if ((i == CurrentJobId && MainOpts.ShowActiveOnly) || !MainOpts.ShowActiveOnly)
                    {
                        taille += JobList[i].MoveList.Count;
                    }
                }
                // drawn is incremented once per added move. Example: with taille 20, the fifth
                // move sets the bar to 4 * 100 / 20 = 20.
                int drawn = 0;

                //Populate moves list
                //Load all moves if show active is disabled
                for (int job = 0; job < JobList.Count; job++)
                {
                    // This is the same job test as for taille, so the progress count and the moves
                    // added here stay in step.
                    if ((job == CurrentJobId && MainOpts.ShowActiveOnly) || !MainOpts.ShowActiveOnly)
                    {
                        // Moves are added job by job and, within a job, in list order. The
                        // scroller locates a move as CurrentMoveStart plus its index in the job,
                        // so this order and one MoveObject per drawn move keep those indexes
                        // valid.
                        for (int move = 0; move < JobList[job].MoveList.Count; move++)
                        {
                            // Percent of all moves counted in taille, the numerator counting the
                            // moves of every job drawn so far.
                            // If taille is zero this loop body never runs, so the division cannot
                            // hit zero.
                            ViewForm.ProgressBar.Value = (drawn++ * 100) / taille;

                            BeldeNiaLib.FAO.Move mov = JobList[job].MoveList[move];
                            System.Drawing.Color movcolor;
                            // movhide starts false, and each test below can only set it. A move
                            // stays hidden if any single reason applies.
                            bool movhide = false;

                            if (MainOpts.ShowActiveOnly && job != CurrentJobId)
                            {
                                movhide = true;
                            }

                            //Hiding moves by status
                            if (JobList[job].Hide)
                            {
                                // A hidden job's moves are still added, only flagged as hidden, so
                                // MoveObjList keeps the same length and the scroller's indexes
                                // still match the jobs' move lists.
                                movhide = true;
                            }

                            //Color moves by filter
                            if (MainOpts.Filter == Misc.MainOptions.FilterType.SUB)
                            {
                                // SUB filter: the colour is the move's sub colour. The move is
                                // hidden when the job has a sub parameter whose JobSubName equals
                                // the move's Sub with Hide set. A move with no matching entry
                                // keeps its visibility.
                                movcolor = mov.SubColor;
                                //Hiding moves by sub parameters
                                if (JobList[job].SubParams.Find(x => x.JobSubName == mov.Sub) != null)
                                {
                                    if (JobList[job].SubParams.Find(x => x.JobSubName == mov.Sub).Hide)
                                    {
                                        movhide = true;
                                    }
                                }
                            }
                            else if (MainOpts.Filter == Misc.MainOptions.FilterType.TOOL)
                            {
                                // TOOL filter: same rule as SUB, using the tool colour and the
                                // tool parameter whose JobToolName equals the move's Tool.
                                movcolor = mov.ToolColor;
                                if (JobList[job].ToolParams.Find(x => x.JobToolName == mov.Tool) != null)
                                {
                                    if (JobList[job].ToolParams.Find(x => x.JobToolName == mov.Tool).Hide)
                                    {
                                        movhide = true;
                                    }
                                }
                            }
                            else
                            {
                                // With any other filter the move's custom colour wins. A move with
                                // no custom colour takes a palette colour chosen by job index.
                                // Example: with 4 palette colours, job 5 uses 5 % 4 = 1, the
                                // second colour.
                                if (mov.CustomColor == System.Drawing.Color.Empty)
                                {
                                    movcolor = MainOpts.GraphicOpts.MoveColors[job % MainOpts.GraphicOpts.MoveColors.Length];
                                }
                                else
                                {
                                    movcolor = mov.CustomColor;
                                }
                            }

                            //Hide rapids
                            if (mov.Type == BeldeNiaLib.FAO.MoveType.Rapid && MainOpts.GraphicOpts.HideRapid)
                            {
                                // This check comes after the filter checks, so HideRapid hides a
                                // rapid even when its sub or tool is shown.
                                movhide = true;
                            }

                            //Check if is 5-Axis mode
                            bool is5ax = false;
                            // Every mode except Standard and ThreeDBevel is drawn as five-axis, so its
                            // moves are split using the machine rotation and origin.
                            if (mov.Mode != BeldeNiaLib.FAO.MachiningMode.Standard && mov.Mode != BeldeNiaLib.FAO.MachiningMode.ThreeDBevel)
                            {
                                is5ax = true;
                            }

                            //Add moves
                            switch (mov.Type)
                            {
                                // Rapids are drawn in the options' rapid colour, not the filter
                                // colour. Five-axis rapids are split with a fixed 64 sectors,
                                // while linear and arc moves use ArcsSectors.
                                case BeldeNiaLib.FAO.MoveType.Rapid:
                                    var rapidmove = new System.Collections.Generic.List<BeldeNiaLib.FAO.Move> { mov.Clone() };
                                    if (is5ax)
                                    {
                                        rapidmove = BeldeNiaLib.FAO.PolygonizeFiveAxis(rapidmove, CurrentMachine.MachParams.Rot, CurrentMachine.MachParams.Ori, 64);
                                    }
                                    ViewForm.ObjCollection.MoveObjList.Add(new CAO.MoveObject(rapidmove, MainOpts.GraphicOpts.RapidColor, movhide));
                                    break;
                                // A linear move becomes a one-move list. Only in five-axis mode is
                                // it split into segments using the current machine's rotation and
                                // origin.
                                case BeldeNiaLib.FAO.MoveType.Linear:
                                    var linemove = new System.Collections.Generic.List<BeldeNiaLib.FAO.Move> { mov.Clone() };
                                    if (is5ax)
                                    {
                                        linemove = BeldeNiaLib.FAO.PolygonizeFiveAxis(linemove, CurrentMachine.MachParams.Rot, CurrentMachine.MachParams.Ori, MainOpts.GraphicOpts.ArcsSectors);
                                    }
                                    ViewForm.ObjCollection.MoveObjList.Add(new CAO.MoveObject(linemove, movcolor, movhide));
                                    break;
                                // Clockwise, counter-clockwise and smooth moves are first
                                // polygonized into straight segments with ArcsSectors. Five-axis
                                // ones are then split again with the machine rotation and origin,
                                // and the whole segment list is wrapped in one MoveObject.
                                case BeldeNiaLib.FAO.MoveType.CircularCW:
                                case BeldeNiaLib.FAO.MoveType.CircularCCW:
                                case BeldeNiaLib.FAO.MoveType.Smooth:
                                    //Transform into linear moves
                                    var arcmoves = BeldeNiaLib.FAO.PolygonizeArc(mov.Clone(), MainOpts.GraphicOpts.ArcsSectors, false);
                                    if (is5ax)
                                    {
                                        arcmoves = BeldeNiaLib.FAO.PolygonizeFiveAxis(arcmoves, CurrentMachine.MachParams.Rot, CurrentMachine.MachParams.Ori, MainOpts.GraphicOpts.ArcsSectors);
                                    }
                                    ViewForm.ObjCollection.MoveObjList.Add(new CAO.MoveObject(arcmoves, movcolor, movhide));
                                    break;
                            }
                        }
                    }
                }
                // The last value set inside the loop is below 100. Example: with taille 20 it is
                // 19 * 100 / 20 = 95. So the bar is set to full once all moves are added.
                ViewForm.ProgressBar.Value = 100;
            }

            //Update material
            ViewForm.ObjCollection.UpdateMaterial(MainOpts.GraphicOpts.HideMat, MainOpts.GraphicOpts.MatColor, CurrentJob.Mat.MatDimMin, CurrentJob.Mat.MatDimMax);

            //Update camera parameters
            ViewForm.MainCam.IsFlipped = CurrentMachine.MachParams.CamIsFlipped;
            // Flip, plane and pitch come from the current machine's parameters. Choosing another
            // machine changes the camera on the next rebuild.
            ViewForm.MainCam.Plane = CurrentMachine.MachParams.CamPlane;
            ViewForm.MainCam.Pitch = CurrentMachine.MachParams.CamPitch;

            //Manage color and visibility for parts and kinematics objects
            ViewForm.ObjCollection.Reload();
            {
                //Parts
                for (int i = 0; i < ViewForm.ObjCollection.PartObjList.Count; i++)
                {
                    // With ShowActiveOnly, parts whose ObjId differs from the current job's name
                    // are hidden. Parts of the current job take the Hide flag of the solid with
                    // the same STL path. Without it, only parts that match a solid of the current
                    // job are changed here; any other part is left as it was after Reload.
                    if (MainOpts.ShowActiveOnly)
                    {
                        if (ViewForm.ObjCollection.PartObjList[i].ObjId == CurrentJob.Name)
                        {
                            // The first solid whose STL equals the part's StlPath is used.
                            // FindIndex uses the same test and so returns that same solid.
                            if (CurrentJob.SolidList.Find(x => x.STL == ViewForm.ObjCollection.PartObjList[i].StlPath) != null)
                            {
                                int index = CurrentJob.SolidList.FindIndex(x => x.STL == ViewForm.ObjCollection.PartObjList[i].StlPath);
                                ViewForm.ObjCollection.ShowHidePart(i, CurrentJob.SolidList[index].Hide);
                            }
                        }
                        else
                        {
                            ViewForm.ObjCollection.ShowHidePart(i, true);
                        }
                    }
                    else
                    {
                        if (CurrentJob.SolidList.Find(x => x.STL == ViewForm.ObjCollection.PartObjList[i].StlPath) != null)
                        {
                            int index = CurrentJob.SolidList.FindIndex(x => x.STL == ViewForm.ObjCollection.PartObjList[i].StlPath);
                            ViewForm.ObjCollection.ShowHidePart(i, CurrentJob.SolidList[index].Hide);
                        }
                    }
                }

                //Kinematics
                for (int i = 0; i < ViewForm.ObjCollection.KinList.Count; i++)
                {
                    // Kinematic objects of the current machine follow the Hide flag of the element
                    // with the matching Guid. Those of every other machine are always hidden here,
                    // so only one machine is shown at a time.
                    if (ViewForm.ObjCollection.KinList[i].MachId == CurrentMachineId)
                    {
                        if (CurrentMachine.Kin.Elements.Find(x => x.Guid == ViewForm.ObjCollection.KinList[i].ObjId) != null)
                        {
                            int index = CurrentMachine.Kin.Elements.FindIndex(x => x.Guid == ViewForm.ObjCollection.KinList[i].ObjId);
                            ViewForm.ObjCollection.ShowHideKin(i, CurrentMachine.Kin.Elements[index].Hide);
                        }
                    }
                    else
                    {
                        ViewForm.ObjCollection.ShowHideKin(i, true);
                    }
                }
            }

            //Refresh UI
            ViewForm.Bind();

            //Trash
            GC.Collect();

            //Highlight selected move and refresh
            ScrollerSelect(true);
            // The viewport is redrawn last, after ScrollerSelect(true) has placed the tool at the
            // machine's start position.
            ViewForm.ViewPort.Refresh();
        }

        //Called when the nodes are checked / unchecked
        private void TreeAfterCheck(object s, TreeViewEventArgs ea)
        {
            // Only user mouse clicks are handled. When this handler sets Checked in code, the
            // event fires again with a non-mouse action and is ignored, which keeps the handler
            // from calling itself in a loop.
            if (ea.Action == TreeViewAction.ByMouse)
            {
                // The index checks below assume this layout: root nodes 0 to JobList.Count - 1 are
                // jobs, and any root after them is the kinematics node. Example: with 3 jobs, root
                // index 3 is the kinematics node.
                if (ea.Node.Level == 0) //First level nodes change everything (Job / Kin)
                {
                    // Checking or unchecking the kinematics root sets all its child nodes to
                    // match. It also sets Hide on every element of the current machine only.
                    if (ea.Node.Index > JobList.Count - 1)  //Kin nodes
                    {
                        if (ea.Node.Checked)
                        {
                            foreach (TreeNode kinnode in ea.Node.Nodes)
                            {
                                kinnode.Checked = true;
                            }
                            foreach (BeldeNiaLib.Kinematics.Element kinelem in CurrentMachine.Kin.Elements)
                            {
                                kinelem.Hide = false;
                            }
                        }
                        else
                        {
                            foreach (TreeNode kinnode in ea.Node.Nodes)
                            {
                                kinnode.Checked = false;
                            }
                            foreach (BeldeNiaLib.Kinematics.Element kinelem in CurrentMachine.Kin.Elements)
                            {
                                kinelem.Hide = true;
                            }
                        }
                        // It returns early here so the rebuild at the end of the handler does not
                        // run a second time.
                        UpdateViewForm();
                        return;
                    }
                    else
                    {
                        // For a job root, the job's Hide follows the box. Under the SUB or TOOL
                        // filter, every sub or tool parameter and the child node at the same index
                        // follow it too. Solid child nodes and their Hide flags are not changed by
                        // this branch.
                        if (ea.Node.Checked)
                        {
                            JobList[ea.Node.Index].Hide = false;

                            if (MainOpts.Filter == Misc.MainOptions.FilterType.SUB)
                            {
                                for (int subid = 0; subid < JobList[ea.Node.Index].SubParams.Count; subid++)
                                {
                                    JobList[ea.Node.Index].SubParams[subid].Hide = false;
                                    ea.Node.Nodes[subid].Checked = true;
                                }
                            }
                            else if (MainOpts.Filter == Misc.MainOptions.FilterType.TOOL)
                            {
                                for (int toolid = 0; toolid < JobList[ea.Node.Index].ToolParams.Count; toolid++)
                                {
                                    JobList[ea.Node.Index].ToolParams[toolid].Hide = false;
                                    ea.Node.Nodes[toolid].Checked = true;
                                }
                            }
                        }
                        else
                        {
                            JobList[ea.Node.Index].Hide = true;

                            if (MainOpts.Filter == Misc.MainOptions.FilterType.SUB)
                            {
                                for (int subid = 0; subid < JobList[ea.Node.Index].SubParams.Count; subid++)
                                {
                                    JobList[ea.Node.Index].SubParams[subid].Hide = true;
                                    ea.Node.Nodes[subid].Checked = false;
                                }
                            }
                            else if (MainOpts.Filter == Misc.MainOptions.FilterType.TOOL)
                            {
                                for (int toolid = 0; toolid < JobList[ea.Node.Index].ToolParams.Count; toolid++)
                                {
                                    JobList[ea.Node.Index].ToolParams[toolid].Hide = true;
                                    ea.Node.Nodes[toolid].Checked = false;
                                }
                            }
                        }
                    }
                }
                else //Second level nodes update first level ones
                {
                    // For a child of the kinematics root, the element at the node's index is
                    // hidden when unchecked. The root then stays checked while at least one child
                    // is checked, and is unchecked when none is.
                    if (ea.Node.Parent.Index > JobList.Count - 1)   //Kin nodes
                    {
                        CurrentMachine.Kin.Elements[ea.Node.Index].Hide = !ea.Node.Checked;
                        bool tohide = true;

                        foreach (TreeNode node in ea.Node.Parent.Nodes) //Manage kin state
                        {
                            if (node.Checked)
                            {
                                tohide = false;
                            }
                        }
                        if (tohide)
                        {
                            ea.Node.Parent.Checked = false;
                        }
                        else
                        {
                            ea.Node.Parent.Checked = true;
                        }
                        UpdateViewForm();
                        return;
                    }
                    else
                    {
                        // A job's child nodes list its sub or tool parameters first, then its
                        // solids. An index past the parameter count maps to a solid. Example: with
                        // 2 subs, node index 3 is SolidList[1]. With no filter, every child is a
                        // solid.
                        if (MainOpts.Filter == Misc.MainOptions.FilterType.SUB)
                        {
                            if (ea.Node.Index > JobList[ea.Node.Parent.Index].SubParams.Count - 1)
                            {
                                JobList[ea.Node.Parent.Index].SolidList[ea.Node.Index - JobList[ea.Node.Parent.Index].SubParams.Count].Hide = !ea.Node.Checked;
                                UpdateViewForm();
                                return;
                            }
                        }
                        else if (MainOpts.Filter == Misc.MainOptions.FilterType.TOOL)
                        {
                            if (ea.Node.Index > JobList[ea.Node.Parent.Index].ToolParams.Count - 1)
                            {
                                JobList[ea.Node.Parent.Index].SolidList[ea.Node.Index - JobList[ea.Node.Parent.Index].ToolParams.Count].Hide = !ea.Node.Checked;
                                UpdateViewForm();
                                return;
                            }
                        }
                        else
                        {
                            JobList[ea.Node.Parent.Index].SolidList[ea.Node.Index].Hide = !ea.Node.Checked;
                            UpdateViewForm();
                            return;
                        }

                        // This is reached only for a sub or tool parameter node under the SUB or
                        // TOOL filter. Checking it shows that parameter and, if the job node was
                        // unchecked, checks it again and clears the job's Hide.
                        if (ea.Node.Checked)
                        {
                            if (MainOpts.Filter == Misc.MainOptions.FilterType.SUB)
                            {
                                JobList[ea.Node.Parent.Index].SubParams[ea.Node.Index].Hide = false;
                                ea.Node.Checked = true;
                            }
                            if (MainOpts.Filter == Misc.MainOptions.FilterType.TOOL)
                            {
                                JobList[ea.Node.Parent.Index].ToolParams[ea.Node.Index].Hide = false;
                                ea.Node.Checked = true;
                            }
                            if (!ea.Node.Parent.Checked)
                            {
                                ea.Node.Parent.Checked = true;
                                JobList[ea.Node.Parent.Index].Hide = false;
                            }
                        }
                        else
                        {
                            if (MainOpts.Filter == Misc.MainOptions.FilterType.SUB)
                            {
                                JobList[ea.Node.Parent.Index].SubParams[ea.Node.Index].Hide = true;
                                ea.Node.Checked = false;
                            }
                            if (MainOpts.Filter == Misc.MainOptions.FilterType.TOOL)
                            {
                                JobList[ea.Node.Parent.Index].ToolParams[ea.Node.Index].Hide = true;
                                ea.Node.Checked = false;
                            }
                            // When a parameter is unchecked and no sibling is left checked, solid
                            // nodes included, the job node is unchecked and the whole job is
                            // hidden.
                            bool tohide = true;

                            foreach (TreeNode node in ea.Node.Parent.Nodes) //Manage job state
                            {
                                if (node.Checked)
                                {
                                    tohide = false;
                                }
                            }
                            if (tohide)
                            {
                                ea.Node.Parent.Checked = false;
                                JobList[ea.Node.Parent.Index].Hide = true;
                            }
                        }
                    }
                }
                // Job-level clicks and parameter clicks share this one rebuild; the kinematics and
                // solid branches returned after their own.
                UpdateViewForm();
            }
        }

        #endregion

        #region >Scroller

        /// <summary>
        /// Get current move ID in all job lists and displayed moves (for selection)
        /// </summary>
        private void GetScrollerId()
        {
            // CurrentMoveStart is the number of move objects placed before the current job, in the
            // order UpdateViewForm added them. Example: jobs of 10 and 20 moves with job 2 current
            // give 30. With ShowActiveOnly only the current job was drawn, so the start stays 0.
            Scroller.CurrentMoveStart = 0;
            for (int i = 0; i < CurrentJobId; i++)
            {
                if (!MainOpts.ShowActiveOnly)
                {
                    Scroller.CurrentMoveStart += JobList[i].MoveList.Count;
                }
            }
            bool movefound = false;
            // The selected move is found by comparing each object's MoveGuid with
            // SelectedMoveGuid. Its list index minus the start gives its index within the current
            // job. Example: start 30 and a match at 34 give id 4.
            for (int i = 0; i < ViewForm.ObjCollection.MoveObjList.Count; i++)
            {
                if (ViewForm.ObjCollection.MoveObjList[i].MoveGuid == ViewForm.ObjCollection.SelectedMoveGuid)
                {
                    Scroller.CurrentMoveId = i - Scroller.CurrentMoveStart;
                    // CurrentMove is read after CurrentMoveId is set, and the progress is clamped
                    // into that move's c0 to c1 range. Example: c0 0.2, c1 0.8 and progress 1 give
                    // 0.8.
                    if (Scroller.CurrentMoveProgress < CurrentMove.c0)
                    {
                        Scroller.CurrentMoveProgress = CurrentMove.c0;
                    }
                    if (Scroller.CurrentMoveProgress > CurrentMove.c1)
                    {
                        Scroller.CurrentMoveProgress = CurrentMove.c1;
                    }
                    movefound = true;
                    break;
                }
            }
            // When no object matches, for example when the selection was cleared, the id falls
            // back to 0, the job's first move.
            if (!movefound) { Scroller.CurrentMoveId = 0; }
        }

        /// <summary>
        /// Select editor line and 3D move from parameters ; update properties grid and move 3D camera
        /// </summary>
        /// <param name="nullmove">Select the machine's initial position instead of the current move</param>
        private void ScrollerSelect(bool nullmove = false)
        {
            BeldeNiaLib.FAO.Move mov;
            System.Collections.Generic.List<BeldeNiaLib.FAO.Move> movs;
            CAO.MoveObject movobj;

            // In manual mode the tool is placed from the kinematics' current state rather than
            // from a job move, and no move is selected in the list.
            if (OpMode == OperatingMode.Manual)
            {
                mov = CurrentMachine.Kin.CurrentState.Clone();
                // When isrcp is set, lrcp is taken from the machine origin at index 1; otherwise
                // it is zeroed.
                if (mov.isrcp)
                {
                    mov.lrcp = CurrentMachine.MachParams.Ori[1].Clone();
                }
                else
                {
                    mov.lrcp = new BeldeNiaLib.FAO.Coord(0, 0, 0);
                }
                movs = new System.Collections.Generic.List<BeldeNiaLib.FAO.Move> { mov.Clone() };
                // Tool compensation from the machine's tool database is applied to the one-move
                // list. It is then wrapped in a black MoveObject that is not added to MoveObjList.
                BeldeNiaLib.FAO.GetToolComp(ref movs, CurrentMachine.MachParams.ToolDataBase);
                movobj = new CAO.MoveObject(movs, System.Drawing.Color.Black, false);

            }
            else
            {
                // With nullmove, progress goes to 0, the move selection is cleared, and the start
                // move is built from the machine parameters.
                if (nullmove)    //Reset scroller progress to 0
                {
                    Scroller.CurrentMoveProgress = 0;
                    ViewForm.ObjCollection.SetMoveSelection(null);

                    mov = BeldeNiaLib.FAO.Move.GetMove(CurrentMachine.MachParams);
                    // When the machine's start tool is not in the job, the job's first tool is
                    // used; a job with no tools keeps the machine's.
                    if (CurrentJob.ToolList.Any() && CurrentJob.ToolList.Find(x => x.ToolName == mov.Tool) == null)
                    {
                        mov.Tool = CurrentJob.ToolList.First().ToolName;
                        mov.ToolNb = CurrentJob.ToolList.First().ToolNb;
                    }
                    movs = new System.Collections.Generic.List<BeldeNiaLib.FAO.Move> { mov.Clone() };
                    BeldeNiaLib.FAO.GetToolComp(ref movs, CurrentMachine.MachParams.ToolDataBase);
                    movobj = new CAO.MoveObject(movs, System.Drawing.Color.Black, false);
                }
                else
                {
                    // While the scroll timer runs, the progress set by the scroller is kept.
                    // Otherwise the tool is shown at the end of the move.
                    if (!Scroller.ScrollTimer.Enabled)    //Update progress ratio only if not auto-scrolling
                    {
                        Scroller.CurrentMoveProgress = 1;   //Reset to end of move
                    }
                    mov = CurrentMove.Clone();

                    movs = new System.Collections.Generic.List<BeldeNiaLib.FAO.Move> { mov.Clone() };
                    // Arc and smooth moves are polygonized with the same ArcsSectors as the drawn
                    // objects, so the progress is measured along straight segments. No five-axis
                    // split is applied to this list.
                    if (mov.Type == BeldeNiaLib.FAO.MoveType.CircularCW || mov.Type == BeldeNiaLib.FAO.MoveType.CircularCCW || mov.Type == BeldeNiaLib.FAO.MoveType.Smooth)
                    {
                        movs = BeldeNiaLib.FAO.PolygonizeArc(mov.Clone(), MainOpts.GraphicOpts.ArcsSectors, false);
                    }
                    // The highlighted object is found at start plus id, the same index rule that
                    // GetScrollerId uses. The direction arrow and the immediate refresh are
                    // skipped during auto-scroll.
                    movobj = ViewForm.ObjCollection.MoveObjList[Scroller.CurrentMoveStart + Scroller.CurrentMoveId];
                    ViewForm.ObjCollection.SetMoveSelection(movobj);
                    if (!Scroller.ScrollTimer.Enabled)
                    {
                        ViewForm.ObjCollection.SetDirArrow(movobj);
                        ViewForm.Refresh();
                    }
                }
            }

            //Get position from progress ratio
            BeldeNiaLib.FAO.Coord wsp = new BeldeNiaLib.FAO.Coord(0, 0, 0);
            BeldeNiaLib.FAO.Coord osp = new BeldeNiaLib.FAO.Coord(0, 0, 0);
            // Two coordinates are filled by reference from the move list, the progress ratio, and
            // the machine rotation and origin. Both are then handed to the tool placement below.
            BeldeNiaLib.FAO.GetPosFromProgress(movs, Scroller.CurrentMoveProgress, ref wsp, ref osp, CurrentMachine.MachParams.Rot, CurrentMachine.MachParams.Ori);

            //if bevel kin
            if (movs.First().Mode == BeldeNiaLib.FAO.MachiningMode.ThreeDBevel)
            {
                // For ThreeDBevel moves, osp is passed through ReverseKinBevel with the machine
                // rotation before the tool is placed.
                CurrentMachine.Kin.ReverseKinBevel(ref osp, CurrentMachine.MachParams.Rot);
            }

            //Set tool selection highlighting
            ViewForm.ObjCollection.SetToolSelection(movobj, CurrentMachine.Kin, MainOpts.GraphicOpts.HideTool, wsp, osp, CurrentMachine.MachParams.Rot, CurrentMachine.MachParams.Ori);

            //Select move in grid and update grid
            PropertyForm.PopulateGrid(mov, MainOpts.Mode);

            //Select the line in editor
            if (!nullmove)
            {
                // The editor jumps to the line stored on the move. This is skipped for nullmove,
                // because the machine start position has no line of its own.
                CurrentJob.TextForm.Editor.Lines[mov.Line].Goto();
            }

            // MainCam.Updated is cleared after every selection, manual mode included.
            ViewForm.MainCam.Updated = false;
        }

        /// <summary>
        /// Scroller play/forward
        /// </summary>
        private void ScrollerPlay()
        {
            // Progress is reset to 0 only when the timer was not already running, so pressing play
            // during playback keeps the current position.
            Scroller.Paused = false;

            //If new move start point from start point
            if (!Scroller.ScrollTimer.Enabled)
            {
                Scroller.CurrentMoveProgress = 0;
            }

            Scroller.ScrollTimer.Start();

            //Selection
            if (CurrentJob.MoveList.Any())
            {
                // The id and start are zeroed, then recomputed from SelectedMoveGuid. A missing
                // selection leaves the id at 0, the first move.
                Scroller.CurrentMoveId = 0;
                Scroller.CurrentMoveStart = 0;
                GetScrollerId();

                // The move is selected only when the id lies inside the current job's move list;
                // the timer is then started again.
                if (Scroller.CurrentMoveId < CurrentJob.MoveList.Count)
                {
                    ScrollerSelect();
                    Scroller.ScrollTimer.Start();
                }
            }
        }

        /// <summary>
        /// Scroller stop
        /// </summary>
        private void ScrollerStop()
        {
            // Stopping resets the scroller state and moves the editor to its first line. The tool
            // goes back to the machine start position with progress 0.
            Scroller.Reset(ViewForm);
            CurrentJob.TextForm.Editor.Lines[0].Goto();
            ScrollerSelect(true);
        }

        /// <summary>
        /// Scroller pause
        /// </summary>
        private void ScrollerBreak()
        {
            // Pausing sets the ratio to 1 and the Paused flag but does not stop the timer.
            Scroller.ScrollRatio = 1;
            Scroller.Paused = true;
        }

        /// <summary>
        /// Scroller next
        /// </summary>
        private void ScrollerNext()
        {
            bool firstmove = false;

            // An empty SelectedMoveGuid is treated as no move of this job selected yet, so the
            // first visible move becomes the target.
            if (ViewForm.ObjCollection.SelectedMoveGuid == string.Empty) //If active move not in current job (move forward at start)
            {
                firstmove = true;
            }

            // The loop runs while a later move exists, or once on a first step in a non-empty job.
            // Example: with 5 moves and id 3 it steps to 4; at id 4 it does not run.
            while (Scroller.CurrentMoveId + 1 < CurrentJob.MoveList.Count || firstmove && CurrentJob.MoveList.Count > 0)
            {
                if (firstmove)  //If active move not in current job
                {
                    Scroller.CurrentMoveStart = 0;

                    // Start is recomputed for the current job, and the id is set to -1 so the
                    // increment below lands on move 0.
                    GetScrollerId();
                    Scroller.CurrentMoveId = -1;
                }

                Scroller.CurrentMoveId++;
                // Progress is set to the end value c1 of the move just reached.
                Scroller.CurrentMoveProgress = CurrentMove.c1;
                CAO.MoveObject mov = ViewForm.ObjCollection.MoveObjList[Scroller.CurrentMoveStart + Scroller.CurrentMoveId];
                try
                {
                    // Hidden moves are skipped by going round the loop again. The loop ends at
                    // the last move because of the count check above.
                    if (mov.Hide)  //Get around moves hidden
                    {
                        // A hidden move becomes the selected guid so the loop's state follows it.
                        // firstmove is cleared so the next pass just moves on by one.
                        ViewForm.ObjCollection.SelectedMoveGuid = mov.MoveGuid;
                        firstmove = false;
                    }
                    else
                    {
                        ScrollerSelect();
                        break;
                    }
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); break; }
            }
        }

        /// <summary>
        /// Scroller previous
        /// </summary>
        private void ScrollerPrevious()
        {
            // With no move selected there is no earlier move to go back to.
            if (ViewForm.ObjCollection.SelectedMoveGuid == string.Empty) //If active move not in current job (move forward at start)
            {
                return;
            }

            // Going back stops at the first move of the job; hidden moves are skipped by going
            // round the loop again.
            while (Scroller.CurrentMoveId - 1 >= 0)
            {
                Scroller.CurrentMoveId--;
                Scroller.CurrentMoveProgress = CurrentMove.c1;
                CAO.MoveObject mov = ViewForm.ObjCollection.MoveObjList[Scroller.CurrentMoveStart + Scroller.CurrentMoveId];
                try
                {
                    if (mov.Hide)  //Get around moves hidden
                    {
                        ViewForm.ObjCollection.SelectedMoveGuid = mov.MoveGuid;
                    }
                    else
                    {
                        ScrollerSelect();
                        break;
                    }
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); break; }
            }
        }

        /// <summary>
        /// Each tick passes the timer interval converted from milliseconds to minutes, times
        /// ScrollRatio. Example: 100 ms at ratio 1 passes 100 / 60000, about 0.00167.
        /// </summary>
        private void ScrollerTimeElapsed()
        {
            ScrollerAdvance((Scroller.ScrollTimer.Interval / 60000.0) * Scroller.ScrollRatio);
        }

        #endregion

        #region >Scripts

        private void UpdateScriptPanel()
        {
            // Scripts are the .txt files directly inside the SCRIPTS folder under the application
            // base directory. If the folder is missing, the panel is left as it was.
            if (System.IO.Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "SCRIPTS\\"))
            {
                ScriptPanel.Items.Clear();
                ScriptPanel.Image = Misc.BmpFromVectorFromFont(Misc.RibbonSmallIconsSize, '\uE95B'.ToString(), System.Drawing.Color.Black);

                System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "SCRIPTS\\");
                System.IO.FileInfo[] files = info.GetFiles("*.txt");

                foreach (System.IO.FileInfo filein in files)
                {
                    var ScriptButton = new RibbonButton
                    {
                        MaxSizeMode = RibbonElementSizeMode.Compact,
                        Name = AppDomain.CurrentDomain.BaseDirectory + "SCRIPTS\\" + filein.Name,
                        Text = System.IO.Path.GetFileNameWithoutExtension(filein.Name),
                        SmallImage = Misc.BmpFromVectorFromFont(Misc.RibbonSmallIconsSize, '\uE95B'.ToString(), System.Drawing.Color.Black),
                        LargeImage = Misc.BmpFromVectorFromFont(Misc.RibbonLargeIconsSize, '\uE95B'.ToString(), System.Drawing.Color.Black),
                        ToolTip = System.IO.Path.GetFileNameWithoutExtension(filein.Name)
                    };

                    ScriptButton.Click += delegate (Object s, EventArgs ea)
                    {
                        // FileShare.ReadWrite lets the script be read while another program holds
                        // it open for writing.
                        using (System.IO.FileStream fle = new System.IO.FileStream(ScriptButton.Name, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                        {
                            using (System.IO.StreamReader strReader = new System.IO.StreamReader(fle))
                            {
                                RunScript(strReader.ReadToEnd());
                            }
                        }
                    };
                    ScriptPanel.Items.Add(ScriptButton);
                }
            }
        }

        /// <summary>
        /// Determine the script type and run it
        /// </summary>
        /// <param name="script"></param>
        private void RunScript(string script)
        {
            // Each marker is tested separately, so a script with more than one marker is run by
            // each matching runner, in the order editor, colour, output.
            if (script.Contains("ScriptEngine_EditorScript"))
            {
                RunTextScript(script);
            }
            if (script.Contains("ScriptEngine_ColorScript"))
            {
                RunColorScript(script);
            }
            if (script.Contains("ScriptEngine_OutputScript"))
            {
                RunOutputScript(script);
            }
        }

        /// <summary>
        /// Runs a script to alter the editor fields after generation (Easy edit with Regex)
        /// </summary>
        /// <param name="script">script</param>
        private void RunTextScript(string script)
        {
            try
            {
                // CS-Script compiles the source and creates an object from it. The dynamic call
                // binds to ScriptEngine_EditorScript at run time, so a script without that method
                // fails only when called and lands in the catch.
                dynamic ob = CSScriptLibrary.CSScript.LoadCode(script).CreateObject("*");
                ScintillaNET.Scintilla editor = CurrentJob.TextForm.Editor;
                // The script gets the whole editor text and returns the text that replaces it. An
                // error from compiling or running is shown, and the text stays as it was.
                editor.Text = ob.ScriptEngine_EditorScript(editor.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion
    }
}
