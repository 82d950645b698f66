using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldeNiaLib;
using CustomControls;
using WeifenLuo.WinFormsUI.Docking;

namespace BeldeNia
{
    /// <summary>
    /// The tree pane. Roots: one per job in list order (Name = the job's path, checked = shown),
    /// then one for the machine's kinematics with one child per element in list order. Under a job:
    /// with the SUB filter its subs, with the TOOL filter its tools, then its solids (Name = the
    /// STL path); with no filter its solids only. JobManager finds jobs, subs, tools and solids
    /// by these positions.
    /// </summary>
    public class TreeForm : DockContent
    {
        internal CustomTreeView Tree;

        public TreeForm()
        {
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Float;
            Tree = new CustomTreeView { Dock = DockStyle.Fill, CheckBoxes = true, HideSelection = false, ShowLines = false, FullRowSelect = true, Font = Misc.DefaultFont };
            Controls.Add(Tree);
            CustomTreeViewExtensions.SetTreeViewTheme(Tree.Handle);
            // A job remembers whether its node is open, so a rebuilt tree keeps it.
            Tree.AfterExpand += (s, ea) => { if (ea.Node.Tag is Job job) job.Expanded = true; };
            Tree.AfterCollapse += (s, ea) => { if (ea.Node.Tag is Job job) job.Expanded = false; };
        }

        public void PopulateTree(List<Job> jobs, string machineName, Kinematics kin, int currentJobId, Misc.MainOptions opts)
        {
            Tree.BeginUpdate();
            Tree.Nodes.Clear();
            foreach (Job job in jobs)
            {
                TreeNode root = new TreeNode(Path.GetFileName(job.Name)) { Name = job.Name, Checked = !job.Hide, Tag = job, ToolTipText = job.Name };
                if (opts.Filter == Misc.MainOptions.FilterType.SUB)
                {
                    foreach (Job.SubParamsSub sub in job.SubParams ?? new List<Job.SubParamsSub>())
                        root.Nodes.Add(new TreeNode(sub.JobSubName) { Name = sub.JobSubName, Checked = !sub.Hide, ForeColor = sub.JobSubColor });
                }
                else if (opts.Filter == Misc.MainOptions.FilterType.TOOL)
                {
                    foreach (Job.SubParamsTool tool in job.ToolParams ?? new List<Job.SubParamsTool>())
                        root.Nodes.Add(new TreeNode(tool.JobToolName) { Name = tool.JobToolName, Checked = !tool.Hide, ForeColor = tool.JobToolColor });
                }
                foreach (Job.JobSolid solid in job.SolidList)
                    root.Nodes.Add(new TreeNode(Path.GetFileName(solid.STL)) { Name = solid.STL, Checked = !solid.Hide, ToolTipText = solid.STL });
                Tree.Nodes.Add(root);
                if (job.Expanded) root.Expand();
            }

            TreeNode kinRoot = new TreeNode(machineName) { Name = machineName, Checked = kin.Elements.Any(e => !e.Hide) };
            foreach (Kinematics.Element e in kin.Elements)
                kinRoot.Nodes.Add(new TreeNode(Path.GetFileName(e.GeoFile) + " (" + e.Type + ")") { Name = e.Guid, Checked = !e.Hide });
            Tree.Nodes.Add(kinRoot);
            Tree.EndUpdate();
            // The current job is shown in bold; selecting it would refill the property pane.
            Bold(currentJobId);
        }

        private void Bold(int jobIndex)
        {
            Font bold = new Font(Tree.Font, FontStyle.Bold);
            foreach (TreeNode root in Tree.Nodes) root.NodeFont = root.Index == jobIndex ? bold : null;
        }

        /// <summary>Shows the job's root in bold and selects it.</summary>
        public void GetFocus(int jobIndex)
        {
            Bold(jobIndex);
            if (jobIndex >= 0 && jobIndex < Tree.Nodes.Count - 1)
            {
                Tree.SelectedNode = Tree.Nodes[jobIndex];
            }
        }
    }
}
