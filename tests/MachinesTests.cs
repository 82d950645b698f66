using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldeNiaLib;
using Xunit;
using static BeldeNia.Tests.StartTests;

namespace BeldeNia.Tests
{
    /// <summary>Machines, tools, parts, report and scripts used in the started program (StartTests' helpers).</summary>
    public class MachinesTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own start helper, and Dispose hands the clean-up on to it.
        /// </summary>
        private readonly StartTests start = new StartTests();

        public void Dispose() => start.Dispose();

        private static List<Machine> Machines(JobManager jm) => Get<List<Machine>>(jm, "MachineList");

        /// <summary>Answers the next modal form of that type, through the given action.</summary>
        private static void Answer<T>(Action<T> act) where T : Form
        {
            // Must be called before the action that opens the form, because ShowDialog blocks. The
            // WinForms timer still ticks inside the dialog's message loop. It polls every 100 ms
            // and keeps running if no such form appears.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // With T as Form, the Modal check keeps the main window and other open forms out.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form == null) return;
                // Disposed before acting, so it answers once even if act opens another dialog.
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        /// <summary>Answers the next file dialog (Mono's is a form) with a path.</summary>
        private static void AnswerFile(string path, string button)
        {
            // Mono's dialog opens in the Desktop folder and refuses while that is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            Answer<Form>(f =>
            {
                // The editable combo holds the file name, and the button is found by its caption.
                f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                f.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            });
        }

        [Fact]
        public void TheWizardAddsAMachineThatMachinesXmlListsAtTheNextStart()
        {
            // The wizard's answer must be set up before the click that opens it.
            JobManager jm = start.Start();
            Answer<MachWizard>(w =>
            {
                w.wParams = new Machine.WizardParams { Name = "WIZ", MachType = Machine.WizardMachType.w5AH_AB, IncludeKin = true };
                w.ApplyButton.PerformClick();
            });
            Click(jm, "MachineAddButton");
            Assert.Equal("WIZ", Machines(jm).Last().Name);
            // Saved under the data folder as soon as the machine is added.
            Assert.True(File.Exists(Path.Combine(start.dir, "BeldeNia", "Machines.xml")));
            jm.Close();

            JobManager next = start.Start();
            // GCODE, the default, stays first, and the added machine follows with its kinematics.
            Assert.Equal(new[] { "GCODE", "WIZ" }, Machines(next).Select(m => m.Name));
            Assert.NotEmpty(Machines(next)[1].Kin.Elements);

            // A machine file that cannot be read is reported; the default machine takes its place.
            next.Close();
            string data = Path.Combine(start.dir, "BeldeNia");
            // Read before the third start, whose exit writes over this file.
            byte[] machine0 = File.ReadAllBytes(Path.Combine(data, "Machine_0.mach"));
            File.WriteAllText(Path.Combine(data, "Machines.xml"), "unreadable");
            // The message about the unreadable list is answered OK.
            Func<bool> asked = StartTests.Answer("OK");
            JobManager third = start.Start();
            Assert.True(asked());
            Assert.Equal("GCODE", Machines(third).Single().Name);
            // The machine file that exit writes over is kept as a dated copy.
            third.Close();
            // The copy is named Machine_0_ plus today's date as yyyyMMdd, with .xml.
            Assert.Equal(machine0, File.ReadAllBytes(Path.Combine(data, "Machine_0_" + DateTime.Now.ToString("yyyyMMdd") + ".xml")));
        }

        [Fact]
        public void TheComboSwitchesTheJobsMachineAndRemovingItMovesTheJobBack()
        {
            JobManager jm = start.Start(start.NcFile("part.nc"));
            Answer<MachWizard>(w =>
            {
                w.wParams = new Machine.WizardParams { Name = "LATHE", MachType = Machine.WizardMachType.wLth_ZX };
                w.ApplyButton.PerformClick();
            });
            Click(jm, "MachineAddButton");
            RibbonComboBox combo = Get<RibbonComboBox>(jm, "MachineComboBox");
            // Item 1 is LATHE.
            Click(combo.DropDownItems[1]);
            Assert.Equal(1, Current(jm).MachineId);
            Assert.Equal(Machines(jm)[1].LexerDefinition.LexerStyles.Count, Get<LexerOptions>(jm, "LexerOptions").LexerDefinition.LexerStyles.Count);
            // The counts differ, so the equal count above shows the switch really happened.
            Assert.NotEqual(Machines(jm)[0].LexerDefinition.LexerStyles.Count, Machines(jm)[1].LexerDefinition.LexerStyles.Count);

            Func<bool> asked = StartTests.Answer("Yes");
            Click(jm, "MachineRemoveButton");
            Assert.True(asked());
            Assert.Equal("GCODE", Machines(jm).Single().Name);
            Assert.Equal(0, Current(jm).MachineId);
            // Back on GCODE the job is processed again, and part.nc gives 5 moves.
            Assert.Equal(5, Current(jm).MoveList.Count);

            // Machine 0 removed under two jobs: both are processed by the LATHE that follows it.
            jm.Close();
            JobManager two = start.Start(start.NcFile("first.nc"), start.NcFile("second.nc"));
            Answer<MachWizard>(w =>
            {
                w.wParams = new Machine.WizardParams { Name = "LATHE", MachType = Machine.WizardMachType.wLth_ZX };
                w.ApplyButton.PerformClick();
            });
            Click(two, "MachineAddButton");
            // Answered before the click, which asks for confirmation.
            asked = StartTests.Answer("Yes");
            Click(two, "MachineRemoveButton");
            Assert.True(asked());
            Assert.Equal("LATHE", Machines(two).Single().Name);
            // With GCODE gone, LATHE moves to index 0, so both jobs keep id 0 and now point at it.
            Assert.All(Jobs(two), j => Assert.Equal(0, j.MachineId));
            Assert.Equal(Current(two).MoveList.Select(m => m.P.X + " " + m.P.Z), Jobs(two)[0].MoveList.Select(m => m.P.X + " " + m.P.Z));
        }

        [Fact]
        public void ExportThenImportGivesTheSameMachine()
        {
            JobManager jm = start.Start();
            string path = Path.Combine(start.dir, "GCODE.mach");
            AnswerFile(path, "Save");
            Click(jm, "MachineExportButton");
            Assert.True(File.Exists(path));
            AnswerFile(path, "Open");
            Click(jm, "MachineImportButton");
            // Import adds a second machine and does not replace the first.
            Assert.Equal(2, Machines(jm).Count);
            // XML reading turns the rules' line ends into \n, which their (?x) patterns ignore.
            Assert.Equal(Serialized(Machines(jm)[0]).Replace("\r\n", "\n"), Serialized(Machines(jm)[1]));
        }

        [Fact]
        public void TheReportWritesItsHtmlWithTheJobsTotals()
        {
            JobManager jm = start.Start(start.NcFile("part.nc"));
            string path = Path.Combine(start.dir, "report.html");
            AnswerFile(path, "Save");
            Click(jm, "ReportButton");
            string html = File.ReadAllText(path);
            Assert.Contains("<h1>part.nc</h1>", html);
            // From home (Z150) down to Z5, 6 down and up, 40 along X, 30 along Y.
            Assert.Contains("<th>227.000</th>", html);
            Assert.Contains("<svg", html);
        }

        [Fact]
        public void ScriptButtonsRecolourTheMovesAndRewriteTheText()
        {
            // The program reads BaseDirectory + "SCRIPTS\\" (the test host's BaseDirectory has no end separator).
            string scripts = AppDomain.CurrentDomain.BaseDirectory + "SCRIPTS";
            Directory.CreateDirectory(scripts);
            try
            {
                // Each script is a C# class in a .txt file, and its button carries the file name
                // without the extension.
                File.WriteAllText(Path.Combine(scripts, "Red.txt"), "using System.Collections.Generic; using System.Drawing; using System.Linq; using BeldeNiaLib;\n"
                    + "public class S { public List<Color> ScriptEngine_ColorScript(List<API.Move> moves) { return moves.Select(m => Color.Red).ToList(); } }");
                File.WriteAllText(Path.Combine(scripts, "Upper.txt"), "public class S { public string ScriptEngine_EditorScript(string text) { return text.Replace(\"X40\", \"X44\"); } }");
                JobManager jm = start.Start(start.NcFile("part.nc"));
                RibbonPanel panel = Get<RibbonPanel>(jm, "ScriptPanel");
                foreach (string name in new[] { "Red", "Upper" }) Click(panel.Items.Cast<RibbonItem>().Single(b => b.Text == name));
                Assert.All(Current(jm).MoveList, m => Assert.Equal(System.Drawing.Color.Red.ToArgb(), m.CustomColor.ToArgb()));
                Assert.Contains("X44", Current(jm).TextForm.Editor.Text);

                // A colour script that returns too few colours, an output script that throws: each is reported.
                File.WriteAllText(Path.Combine(scripts, "Few.txt"), "using System.Collections.Generic; using System.Drawing; using BeldeNiaLib;\n"
                    + "public class S { public List<Color> ScriptEngine_ColorScript(List<API.Move> moves) { return new List<Color> { Color.Blue }; } }");
                File.WriteAllText(Path.Combine(scripts, "Out.txt"), "using System.Collections.Generic; using BeldeNiaLib;\n"
                    + "public class S { public void ScriptEngine_OutputScript(List<API.Move> moves) { throw new System.IO.IOException(\"disk full\"); } }");
                // Started again so the panel lists the two new files.
                jm = start.Start(start.NcFile("part.nc"));
                panel = Get<RibbonPanel>(jm, "ScriptPanel");
                foreach (string name in new[] { "Few", "Out" })
                {
                    Func<bool> asked = StartTests.Answer("OK");
                    Click(panel.Items.Cast<RibbonItem>().Single(b => b.Text == name));
                    // The name tells which script went unreported.
                    Assert.True(asked(), name);
                }
            }
            finally { Directory.Delete(scripts, true); }
        }

        [Fact]
        public void ThePostWritesTheJobsOutputAndAPostFileThatCannotBeReadIsReported()
        {
            JobManager jm = start.Start(start.NcFile("part.nc"));
            Machine machine = Machines(jm)[0];
            machine.MachParams.PostFile = start.NcFile("post.cs", "using System.Collections.Generic; using BeldeNiaLib;\n"
                + "public class P { public void Post_Process(List<API.Move> moves, API.MachineConfig config) { API.WriteLine(\"N\" + moves.Count); } }");
            Current(jm).PostProcess(machine);
            // WriteLine ends with \n, and 5 is part.nc's move count.
            Assert.Equal("N5\n", Current(jm).Output);

            // A post file that is missing is reported through a message, answered OK.
            machine.MachParams.PostFile = Path.Combine(start.dir, "missing.cs");
            Func<bool> asked = StartTests.Answer("OK");
            Current(jm).PostProcess(machine);
            Assert.True(asked());
        }

        [Fact]
        public void AToolAddedEditedAndDroppedOnAProgramToolIsUsedByAReprocessedJob()
        {
            JobManager jm = start.Start(start.NcFile("part.nc"));
            ToolsForm tools = Get<ToolsForm>(jm, "ToolsForm");
            PropertyForm grid = Get<PropertyForm>(jm, "PropertyForm");
            // The tree is only reachable once the pane is shown.
            if (tools.IsHidden) Click(jm, "ToolsFormPaneButton");
            // Tree node 0 holds the program's tools, node 1 the tool database.
            tools.Tree.SelectedNode = tools.Tree.Nodes[0].Nodes[0];
            Answer<Form>(f =>
            {
                // The dialog picks the type of tool to add.
                f.Controls.OfType<ComboBox>().Single().SelectedItem = Tool.ToolType.BALL_MILL;
                f.Controls.OfType<Button>().Single().PerformClick();
            });
            grid.AddButton.PerformClick();
            // Lets queued messages run before the grid's selected object is read.
            Application.DoEvents();
            System.ComponentModel.TypeDescriptor.GetProperties(grid.Grid.SelectedObject).Cast<System.ComponentModel.PropertyDescriptor>()
                .First(p => p.DisplayName.EndsWith("Name")).SetValue(grid.Grid.SelectedObject, "BALL_6");
            grid.ApplyButton.PerformClick();
            TreeNode ball = tools.Tree.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text.Contains("BALL_6"));
            // ToolDbt is keyed by the node's Name.
            Assert.IsType<BallMill>(tools.ToolDbt[ball.Name]);

            // Dragged onto the program's tool.
            TreeNode target = tools.Tree.Nodes[0].Nodes[0];
            // DragEventArgs takes screen coordinates, and 2 pixels in lands on the target node.
            System.Drawing.Point at = tools.Tree.PointToScreen(new System.Drawing.Point(target.Bounds.X + 2, target.Bounds.Y + 2));
            // Calls the protected OnDragDrop so that no real drag has to run.
            void Drop(object data) => typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(tools.Tree, new object[] { new DragEventArgs(new DataObject(data), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move) });
            Drop(ball);
            Click(jm, "ReprocessButton");
            Assert.All(Current(jm).MoveList, m => Assert.Equal("BALL_6", m.Tool));

            // Text dragged in from another program and dropped on the same tool changes nothing.
            Drop("T1 from another program");
            Click(jm, "ReprocessButton");
            Assert.All(Current(jm).MoveList, m => Assert.Equal("BALL_6", m.Tool));
            // Nor does a rule dragged from the open lexer dialog.
            Click(jm, "LexerOptionsButton");
            Drop(Get<LexerOptions>(jm, "LexerOptions").Tree.Nodes[0]);
            Click(jm, "ReprocessButton");
            Assert.All(Current(jm).MoveList, m => Assert.Equal("BALL_6", m.Tool));
        }

        [Fact]
        public void AVariableAddedAndSetInTheGridIsInTheMachineAndRemovedAgain()
        {
            JobManager jm = start.Start();
            PropertyForm grid = Get<PropertyForm>(jm, "PropertyForm");
            // Read through the machine list each time rather than held.
            List<FAO.Var> vars() => Machines(jm)[0].MachParams.Vars;
            int count = vars().Count;
            Click(jm, "VarsOptions");
            Answer<Form>(f =>
            {
                f.Controls.OfType<TextBox>().Single().Text = "DEPTH";
                f.Controls.OfType<Button>().Single().PerformClick();
            });
            grid.AddButton.PerformClick();
            System.ComponentModel.TypeDescriptor.GetProperties(grid.Grid.SelectedObject).Cast<System.ComponentModel.PropertyDescriptor>()
                .Last(p => p.Category.StartsWith("DEPTH")).SetValue(grid.Grid.SelectedObject, "5");
            grid.ApplyButton.PerformClick();
            Assert.Equal("5", vars().Single(v => v.Name == "DEPTH").Value);

            Answer<Form>(f =>
            {
                // The removal list names each variable with its index. The count before the add is
                // DEPTH's index, since it went last.
                f.Controls.OfType<ComboBox>().Single().SelectedItem = "DEPTH [" + count + "]";
                f.Controls.OfType<Button>().Single().PerformClick();
            });
            grid.RemoveButton.PerformClick();
            Assert.DoesNotContain(vars(), v => v.Name == "DEPTH");
        }

        [Fact]
        public void AKinematicsElementAddedFromAnStlShowsInTheViewAndIsRemoved()
        {
            string stl = Stl();
            JobManager jm = start.Start();
            PropertyForm grid = Get<PropertyForm>(jm, "PropertyForm");
            Click(jm, "KinOptions");
            grid.AddButton.PerformClick();
            System.ComponentModel.TypeDescriptor.GetProperties(grid.Grid.SelectedObject).Cast<System.ComponentModel.PropertyDescriptor>()
                .First(p => p.Category.StartsWith("[0]")).SetValue(grid.Grid.SelectedObject, stl);
            grid.ApplyButton.PerformClick();
            Assert.Equal(stl, Machines(jm)[0].Kin.Elements.Single().GeoFile);
            Assert.Equal(stl, Get<ViewForm>(jm, "ViewForm").ObjCollection.KinList.Single().StlPath);

            Answer<Form>(f =>
            {
                f.Controls.OfType<ComboBox>().Single().SelectedIndex = 0;
                f.Controls.OfType<Button>().Single().PerformClick();
            });
            grid.RemoveButton.PerformClick();
            Assert.Empty(Machines(jm)[0].Kin.Elements);
            Assert.Empty(Get<ViewForm>(jm, "ViewForm").ObjCollection.KinList);
        }

        private string Stl()
        {
            string stl = Path.Combine(start.dir, "block.stl");
            // A single-triangle ASCII STL.
            File.WriteAllText(stl, "solid b\nfacet normal 0 0 1\nouter loop\nvertex 0 0 0\nvertex 10 0 0\nvertex 0 10 0\nendloop\nendfacet\nendsolid b\n");
            return stl;
        }

        [Fact]
        public void AnStlPartAddedAtTheOffsetsShowsInTreeAndViewTakesItsPoseHidesAndGoes()
        {
            string stl = Stl();
            JobManager jm = start.Start(start.NcFile("part.nc"));
            Machines(jm)[0].MachParams.OffSetTables[0].Active = true;
            // With G54 active at X100, a part added now sits at DX 100.
            Machines(jm)[0].MachParams.OffSetTables[0].XYZOffset.X = 100;
            PropertyForm grid = Get<PropertyForm>(jm, "PropertyForm");
            TreeView tree = Get<TreeForm>(jm, "TreeForm").Tree;
            List<CAO.SolidObject> view = Get<ViewForm>(jm, "ViewForm").ObjCollection.PartObjList;
            AnswerFile(stl, "Open");
            Click(jm, "AddPartButton");
            Assert.Equal(100, Current(jm).SolidList.Single().DX);
            Assert.Equal(stl, tree.Nodes[0].Nodes.Cast<TreeNode>().Last().Name);
            Assert.Equal(stl, view.Single().StlPath);

            System.ComponentModel.TypeDescriptor.GetProperties(grid.Grid.SelectedObject).Cast<System.ComponentModel.PropertyDescriptor>()
                .First(p => p.DisplayName.EndsWith("DZ")).SetValue(grid.Grid.SelectedObject, 7.0);
            grid.ApplyButton.PerformClick();
            Assert.Equal(7, Current(jm).SolidList.Single().DZ);
            // The pose's M43 carries the DZ of 7.
            Assert.Equal(7, view.Single().Pose.M43, 6);

            TreeNode node = tree.Nodes[0].Nodes.Cast<TreeNode>().Last();
            node.Checked = false;
            // As a click on its box does.
            typeof(TreeView).GetMethod("OnAfterCheck", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeViewEventArgs(node, TreeViewAction.ByMouse) });
            Assert.True(view.Single().Hide);
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Last();
            grid.RemoveButton.PerformClick();
            Assert.Empty(Current(jm).SolidList);
            Assert.Empty(view);

            // Added again, then the ribbon's Remove Part with no node selected: the job's parts go.
            AnswerFile(stl, "Open");
            Click(jm, "AddPartButton");
            // With no node selected, the ribbon's Remove takes all of the current job's parts.
            tree.SelectedNode = null;
            Click(jm, "RemovePartButton");
            Assert.Empty(Current(jm).SolidList);
            Assert.Empty(view);

            // The part of a job that is not current, selected in the tree and removed, leaves that job:
            // through the pane's Remove, then the ribbon's.
            JobManager two = start.Start(start.NcFile("first.nc"));
            string other = Path.Combine(start.dir, "other.stl");
            File.Copy(stl, other);
            foreach (string part in new[] { stl, other })
            {
                AnswerFile(part, "Open");
                Click(two, "AddPartButton");
            }
            AnswerFile(start.NcFile("second.nc"), "Open");
            Click(two, "OpenButton");
            // The opened file becomes the current job, while the first job's parts stay under tree
            // node 0.
            Assert.Equal(Jobs(two)[1], Current(two));
            tree = Get<TreeForm>(two, "TreeForm").Tree;
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Last();
            // Removes other.stl, the last part added.
            Get<PropertyForm>(two, "PropertyForm").RemoveButton.PerformClick();
            Assert.Equal(stl, Jobs(two)[0].SolidList.Single().STL);
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Last();
            Click(two, "RemovePartButton");
            Assert.Empty(Jobs(two)[0].SolidList);
            Assert.Empty(tree.Nodes[0].Nodes);
            Assert.Empty(Get<ViewForm>(two, "ViewForm").ObjCollection.PartObjList);

            // Closing the job that is not current keeps the current job's part in the view.
            AnswerFile(stl, "Open");
            Click(two, "AddPartButton");
            Jobs(two)[0].TextForm.Close();
            // Lets the close run before the view is read.
            Application.DoEvents();
            // Parts in the view are tagged with their job's name.
            Assert.Equal(Current(two).Name, Get<ViewForm>(two, "ViewForm").ObjCollection.PartObjList.Single().ObjId);
        }

        [Fact]
        public void ACopyDataMessageWithAPathOpensThatFile()
        {
            string path = start.NcFile("sent.nc");
            JobManager jm = start.Start();
            // As Program.cs sends it from a second start.
            NativeMethods.COPYDATASTRUCT cds = new NativeMethods.COPYDATASTRUCT { lpData = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(path), cbData = path.Length };
            IntPtr data = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(cds));
            System.Runtime.InteropServices.Marshal.StructureToPtr(cds, data, false);
            // Calls the protected WndProc with WM_COPYDATA, its lParam pointing to the struct.
            typeof(JobManager).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(jm, new object[] { Message.Create(jm.Handle, NativeMethods.WM_COPYDATA, IntPtr.Zero, data) });
            Assert.Equal(path, Current(jm).Name);
            Assert.Equal(5, Current(jm).MoveList.Count);
        }

        [Fact]
        public void ALexerRuleEditedAndAppliedIsUsedByTheReprocessAndADiscardDropsAnEdit()
        {
            JobManager jm = start.Start(start.NcFile("part.nc"));
            LexerOptions lexer = Get<LexerOptions>(jm, "LexerOptions");
            Click(jm, "LexerOptionsButton");
            void SetKeys(string style, string keys)
            {
                if (style != null) lexer.Tree.SelectedNode = lexer.Tree.Nodes.Cast<TreeNode>().Single(n => n.Text == style);
                // A private field. OnValidating is what leaving the box raises, and it puts the
                // text into the rule.
                TextBox box = (TextBox)typeof(LexerOptions).GetField("RegExTextBox", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(lexer);
                box.Text = keys;
                typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(box, new object[] { new System.ComponentModel.CancelEventArgs() });
            }
            // The rule selected on opening (X) takes the edit: X no longer read.
            SetKeys(null, "(?!)");
            lexer.SaveButton.PerformClick();
            Click(jm, "ReprocessButton");
            Assert.DoesNotContain(Current(jm).MoveList, mv => mv.P.X == 40);

            // G1 no longer read: the feed moves stay rapid.
            SetKeys("Linear Move", "(?!)");
            lexer.SaveButton.PerformClick();
            Click(jm, "ReprocessButton");
            Assert.Equal(FAO.MoveType.Rapid, Current(jm).MoveList[2].Type);

            SetKeys("Rapid Move", "(?!)");
            lexer.DiscardButton.PerformClick();
            // Discard drops the unsaved Rapid edit, and the saved Linear edit stays.
            Assert.NotEqual("(?!)", lexer.LexerDefinition.LexerStyles.Single(st => st.CmdName == "Rapid Move").Keys);
            Assert.Equal("(?!)", lexer.LexerDefinition.LexerStyles.Single(st => st.CmdName == "Linear Move").Keys);

            // The last rule dropped below the first rule's option stays last, in the list and the tree.
            string[] order = lexer.LexerDefinition.LexerStyles.Select(st => st.CmdName).ToArray();
            lexer.Tree.Nodes[0].Expand();
            TreeNode option = lexer.Tree.Nodes[0].Nodes[0];
            // The drop point is near the bottom of the first option's node.
            System.Drawing.Point at = lexer.Tree.PointToScreen(new System.Drawing.Point(option.Bounds.X + 2, option.Bounds.Bottom - 2));
            typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(lexer.Tree, new object[] { new DragEventArgs(new DataObject(lexer.Tree.Nodes[order.Length - 1]), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move) });
            Assert.Equal(order, lexer.LexerDefinition.LexerStyles.Select(st => st.CmdName));
            Assert.Equal(order, lexer.Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        private static string Serialized(Machine m)
        {
            System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(typeof(Machine));
            using (StringWriter text = new StringWriter()) { writer.Serialize(text, m); return text.ToString(); }
        }
    }
}
