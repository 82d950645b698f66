using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static BeldeNiaLib.FAO;

namespace BeldeNia.Tests
{
    /// <summary>
    /// The program as Program.Main makes it: a JobManager given the files to open. Its settings go
    /// to a temporary application-data folder (Mono reads XDG_CONFIG_HOME for it). Its members are
    /// private, so the tests reach its ribbon buttons and lists by name.
    /// </summary>
    public class StartTests : IDisposable
    {
        private const string Program = "G90 G17\r\nT21 M6\r\nG0 X0 Y0 Z5\r\nG1 Z-1 F200\r\nX40\r\nY30\r\nG0 Z5\r\nM30";
        internal readonly string dir = Path.Combine(Path.GetTempPath(), "BeldeNiaStart" + Guid.NewGuid().ToString("N"));
        private readonly List<JobManager> started = new List<JobManager>();

        public StartTests()
        {
            // Reading a static member of Gui runs its type initialization before any JobManager is
            // built.
            _ = Gui.English;
            Directory.CreateDirectory(dir);
            // Set before any Start, so every JobManager in this test reads and writes its settings
            // under dir. The options test expects dir/BeldeNia/MainOptions.xml.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        }

        public void Dispose()
        {
            // The managers are disposed before their settings folder is deleted.
            foreach (JobManager jm in started) jm.Dispose();
            Directory.Delete(dir, true);
        }

        internal string NcFile(string name, string text = Program)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        internal JobManager Start(params string[] files)
        {
            JobManager jm = new JobManager(files);
            started.Add(jm);
            // Runs the window messages queued while the manager was built, so the tests read
            // settled state.
            Application.DoEvents();
            return jm;
        }

        /// <summary>
        /// A wrong field name makes GetField return null and GetValue throw. A wrong T fails at the
        /// cast.
        /// </summary>
        internal static T Get<T>(JobManager jm, string name) => (T)typeof(JobManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(jm);
        internal static List<Job> Jobs(JobManager jm) => Get<List<Job>>(jm, "JobList");
        /// <summary>
        /// CurrentJobId is an index into JobList, not an id stored on the Job.
        /// </summary>
        internal static Job Current(JobManager jm) => Jobs(jm)[Get<int>(jm, "CurrentJobId")];

        internal static void Click(JobManager jm, string button) => Click(Get<RibbonItem>(jm, button));

        internal static void Click(RibbonItem item)
        {
            // PerformClick takes one argument, passed as null.
            typeof(RibbonItem).GetMethod("PerformClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { null });
            Application.DoEvents();
        }

        /// <summary>Types over the first occurrence of a text in the job's editor.</summary>
        private static void Edit(Job job, string from, string to)
        {
            job.TextForm.Editor.Select(job.TextForm.Editor.Text.IndexOf(from), from.Length);
            job.TextForm.Editor.SelectedText = to;
        }

        /// <summary>Answers the next modal form with the button of that text, after filling it in; tells whether one was shown.</summary>
        internal static Func<bool> Answer(string button, Action<Form> fill = null)
        {
            bool asked = false;
            // A Forms timer ticks on the UI thread, so it still fires inside the message loop of a
            // modal box that Click is blocked on. That is why Answer must be armed before the
            // click.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Until a modal form with that button is open, each tick returns and the timer
                // keeps polling.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Controls.OfType<Button>().Any(b => b.Text == button));
                if (box == null) return;
                // Disposed before the click so it answers one form only. A fill can arm another
                // Answer for the form that follows.
                timer.Dispose();
                asked = true;
                fill?.Invoke(box);
                box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            };
            timer.Start();
            return () => asked;
        }

        internal static void Waits(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Gives up after 10 seconds, and the assert below then fails.
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(done());
        }

        [Fact]
        public void StartedWithAFileItsMovesFollowTheProgramAndTheTreeListsIt()
        {
            string path = NcFile("part.nc");
            // The missing file opens no job, so only part.nc is listed.
            JobManager jm = Start(path, Path.Combine(dir, "missing.nc"));
            Job job = Jobs(jm).Single();
            Assert.Equal(path, job.Name);
            Assert.Equal(Program, job.TextForm.Editor.Text);
            Assert.Equal(new[] { "0 0 5", "0 0 -1", "40 0 -1", "40 30 -1", "40 30 5" }, job.MoveList.Select(m => m.P.X + " " + m.P.Y + " " + m.P.Z));
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, job.MoveList.Select(m => m.Line));
            TreeView tree = Get<TreeForm>(jm, "TreeForm").Tree;
            Assert.Equal(path, tree.Nodes[0].Name);
            Assert.True(tree.Nodes[0].Checked);
        }

        [Fact]
        public void AnEditThenSaveWritesExactlyTheEditorText()
        {
            string path = NcFile("part.nc");
            JobManager jm = Start(path);
            Edit(Current(jm), "X40", "X45");
            Assert.True(Current(jm).IsModified);
            Click(jm, "SaveButton");
            Assert.Equal(Current(jm).TextForm.Editor.Text, File.ReadAllText(path));
            Assert.Contains("X45", File.ReadAllText(path));
            Assert.False(Current(jm).IsModified);
        }

        [Fact]
        public void ReprocessAfterAnEditChangesTheMoves()
        {
            JobManager jm = Start(NcFile("part.nc"));
            Edit(Current(jm), "X40", "X50");
            // Editing alone leaves the moves as they were until Reprocess.
            Assert.Equal(40, Current(jm).MoveList[2].P.X);
            Click(jm, "ReprocessButton");
            Assert.Equal(50, Current(jm).MoveList[2].P.X);
            // Move 3 is the Y30 line, which keeps the modal X of 50.
            Assert.Equal(50, Current(jm).MoveList[3].P.X);

            // Typed into the new file of a start without a file: the reprocessed path lies inside the view.
            JobManager typed = Start();
            // A start without files holds one new empty job.
            Current(typed).TextForm.Editor.SelectedText = Program;
            Click(typed, "ReprocessButton");
            CAO.Camera cam = Get<ViewForm>(typed, "ViewForm").MainCam;
            Assert.Equal(5, Current(typed).MoveList.Count);
            Assert.All(Current(typed).MoveList, m =>
            {
                System.Drawing.PointF p = cam.ToScreen(new OpenTK.Vector3d(m.P.X, m.P.Y, m.P.Z));
                Assert.InRange(p.X, 0, cam.Size.Width);
                Assert.InRange(p.Y, 0, cam.Size.Height);
            });

            // A long program (read behind the progress dialog) that the macro machine fails to read is reported.
            Get<List<BeldeNiaLib.Machine>>(jm, "MachineList")[0] = MachineTests.Wizard(BeldeNiaLib.Machine.WizardMachType.w3A, BeldeNiaLib.Machine.WizardIsoType.GCODE_BMACROS);
            // Only the first line is a move. The 20000 comment lines make the program long.
            Current(jm).TextForm.Editor.Text = "G1 X#99999999999\r\n" + string.Concat(Enumerable.Repeat("(LONG PROGRAM)\r\n", 20000));
            // Armed before the click, because Click blocks while the error box is open.
            Func<bool> asked = Answer("OK");
            Click(jm, "ReprocessButton");
            Assert.True(asked());
            Assert.Empty(Current(jm).MoveList);
        }

        [Fact]
        public void FilterToolListsTheJobsTools()
        {
            // Inserts a second tool change before Y30, so the job uses two tools, listed in the
            // order they are used.
            JobManager jm = Start(NcFile("part.nc", Program.Replace("Y30", "T22 M6\r\nY30")));
            Click(jm, "FilterToolButton");
            Assert.True(Get<RibbonItem>(jm, "FilterToolButton").Checked);
            Assert.False(Get<RibbonItem>(jm, "FilterNoneButton").Checked);
            TreeNode job = Get<TreeForm>(jm, "TreeForm").Tree.Nodes[0];
            Assert.Equal(new[] { "FLAT_MILL_D8", "FLAT_MILL_D12" }, job.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void ClosingAChangedJobAsksToSaveIt()
        {
            string path = NcFile("part.nc");
            JobManager jm = Start(path);
            Edit(Current(jm), "X40", "X41");
            Func<bool> asked = Answer("Yes");
            Click(jm, "CloseButton");
            Assert.True(asked());
            Assert.Contains("X41", File.ReadAllText(path));
            // The last job closed, an empty one takes its place.
            Assert.StartsWith("NewFile", Path.GetFileName(Jobs(jm).Single().Name));

            // Typed into that untitled job, Yes, then Save As cancelled: the job stays open with its text.
            Current(jm).TextForm.Editor.SelectedText = Program;
            Func<bool> cancelled = null;
            // The Cancel answer is armed inside fill, after the Yes box is open and before Yes is
            // pressed. It is already polling when the Save As dialog follows.
            asked = Answer("Yes", box => cancelled = Answer("Cancel"));
            Click(jm, "CloseButton");
            Assert.True(asked());
            Assert.True(cancelled());
            Assert.Equal(Program, Jobs(jm).Single().TextForm.Editor.Text);
            Assert.True(Current(jm).IsModified);
        }

        [Fact]
        public void ClosingAJobThatIsNotCurrentAsksAboutThatJob()
        {
            string first = NcFile("first.nc"), second = NcFile("second.nc");
            JobManager jm = Start(first, second);
            Job job = Jobs(jm)[0];
            // The last file opened is the current job.
            Assert.Equal(second, Current(jm).Name);
            Edit(job, "X40", "X42");
            Func<bool> asked = Answer("Yes");
            // Closes the editor form directly, not through CloseButton, so the question must name
            // this job and not the current one.
            job.TextForm.Close();
            Application.DoEvents();
            Assert.True(asked());
            Assert.Contains("X42", File.ReadAllText(first));
            Assert.Equal(second, Jobs(jm).Single().Name);
            Assert.Equal(second, Current(jm).Name);

            // After a new file in single-file mode, back in multi-file mode, a job that is not current still closes.
            Click(jm, "MultiFileButton");
            Click(jm, "NewButton");
            Click(jm, "MultiFileButton");
            Click(jm, "NewButton");
            Assert.Equal(2, Jobs(jm).Count);
            Jobs(jm)[0].TextForm.Close();
            Application.DoEvents();
            Assert.Single(Jobs(jm));
        }

        [Fact]
        public void PlayAdvancesTheCurrentMoveAndStopReturnsToTheStart()
        {
            JobManager jm = Start(NcFile("part.nc"));
            Scroller scroller = Get<Scroller>(jm, "Scroller");
            Click(jm, "Play4Button");
            Assert.True(scroller.ScrollTimer.Enabled);
            // Waits pumps messages, so the scroll timer gets its ticks.
            Waits(() => scroller.CurrentMoveId >= 2);
            Assert.Equal(Current(jm).MoveList[scroller.CurrentMoveId].MoveGuid, Get<ViewForm>(jm, "ViewForm").ObjCollection.SelectedMoveGuid);
            Click(jm, "StopButton");
            Assert.False(scroller.ScrollTimer.Enabled);
            Assert.Equal(0, scroller.CurrentMoveId);
            Assert.Equal(0, scroller.CurrentMoveProgress);
            Assert.Equal(string.Empty, Get<ViewForm>(jm, "ViewForm").ObjCollection.SelectedMoveGuid);
            Click(jm, "NextButton");
            // After Stop, the first Next selects move 0 without advancing. The next one moves to
            // 1.
            Assert.Equal(0, scroller.CurrentMoveId);
            Assert.Equal(Current(jm).MoveList[0].MoveGuid, Get<ViewForm>(jm, "ViewForm").ObjCollection.SelectedMoveGuid);
            Click(jm, "NextButton");
            Assert.Equal(1, scroller.CurrentMoveId);

            // With rapids hidden, Next and Previous pass over 25000 rapids to the cuts on either side.
            JobManager many = Start(NcFile("rapids.nc", "G90 G17\r\nT21 M6\r\nG1 X0 Y0 Z0 F200\r\n" + string.Concat(Enumerable.Repeat("G0 X1\r\nX0\r\n", 12500)) + "G1 Y10\r\nM30"));
            Click(many, "ShowRapidButton");
            Click(many, "NextButton");
            // The first Next selects move 0. The second passes the rapids to the last cut.
            Click(many, "NextButton");
            Assert.Equal(Current(many).MoveList.Last().MoveGuid, Get<ViewForm>(many, "ViewForm").ObjCollection.SelectedMoveGuid);
            Click(many, "PreviousButton");
            Assert.Equal(Current(many).MoveList[0].MoveGuid, Get<ViewForm>(many, "ViewForm").ObjCollection.SelectedMoveGuid);
        }

        [Fact]
        public void OptionsChangedInTheGridAreReadBackAtTheNextStart()
        {
            JobManager jm = Start(NcFile("part.nc"));
            Click(jm, "OptionsButton");
            PropertyForm grid = Get<PropertyForm>(jm, "PropertyForm");
            System.ComponentModel.PropertyDescriptor row = System.ComponentModel.TypeDescriptor.GetProperties(grid.Grid.SelectedObject)
                .Cast<System.ComponentModel.PropertyDescriptor>().First(p => p.DisplayName.StartsWith("Arc sectors"));
            // Set through the property descriptor, as the grid does. Apply then copies it into
            // MainOpts.
            row.SetValue(grid.Grid.SelectedObject, 32);
            grid.ApplyButton.PerformClick();
            Assert.Equal(32, Get<Misc.MainOptions>(jm, "MainOpts").GraphicOpts.ArcsSectors);
            // Closing writes the options file that the next start reads.
            jm.Close();
            Assert.True(File.Exists(Path.Combine(dir, "BeldeNia", "MainOptions.xml")));

            JobManager next = Start();
            Assert.Equal(32, Get<Misc.MainOptions>(next, "MainOpts").GraphicOpts.ArcsSectors);
        }
    }
}
