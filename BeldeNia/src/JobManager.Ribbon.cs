using BeldeNiaLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using static BeldeNia.Language;

namespace BeldeNia
{
    public partial class JobManager : Form
    {
        /// <summary>
        /// The move the scroller is on, in the current job.
        /// </summary>
        private FAO.Move CurrentMove => CurrentJob.MoveList[Scroller.CurrentMoveId];

        /// <summary>
        /// Gives a ribbon button its text and tooltip and its small and large images, the glyph of
        /// the icon font drawn in the colour.
        /// </summary>
        private void SetupButton(string text, char glyph, Color color, ref RibbonButton button)
        {
            button.Text = text;
            button.ToolTip = text;
            button.SmallImage = Misc.BmpFromVectorFromFont(Misc.RibbonSmallIconsSize, glyph.ToString(), color);
            button.LargeImage = Misc.BmpFromVectorFromFont(Misc.RibbonLargeIconsSize, glyph.ToString(), color);
            button.Image = button.LargeImage;
        }

        /// <summary>
        /// Sets the camera plane of the current machine, checks its button and recentres the view.
        /// </summary>
        private void SetCamera(Machine.MachineParams.CameraPlane plane)
        {
            CurrentMachine.MachParams.CamPlane = plane;
            InitializeRibbonControls(false, true);
            ViewForm.MainCam.Plane = plane;
            ViewForm.ViewReCenter();
        }

        /// <summary>
        /// Sets the camera pitch of the current machine, checks its button and recentres the view.
        /// </summary>
        private void SetCameraPitch(Machine.MachineParams.CameraPitch pitch)
        {
            CurrentMachine.MachParams.CamPitch = pitch;
            InitializeRibbonControls(false, true);
            ViewForm.MainCam.Pitch = pitch;
            ViewForm.ViewReCenter();
        }

        /// <summary>
        /// Sets the tree filter, checks its button, and refills the tree, the grid and the view
        /// (moves coloured by sub or tool).
        /// </summary>
        private void ApplyFilter(Misc.MainOptions.FilterType filter)
        {
            MainOpts.Filter = filter;
            InitializeRibbonControls(true, false);
            if (!TreeForm.IsHidden) TreeForm.PopulateTree(JobList, CurrentMachine.Name, CurrentMachine.Kin, CurrentJobId, MainOpts);
            PopulateFilePropertyGrid();
            UpdateViewForm(false, false);
        }

        /// <summary>
        /// Scroller tick: the tool moves on by minutes of machine time over the program's time,
        /// goes to the next shown move past the end of each move and stops at the last one.
        /// Nothing moves while paused, nor on a tick that was already queued when the timer stopped.
        /// </summary>
        private void ScrollerAdvance(double minutes)
        {
            if (Scroller.Paused || !Scroller.ScrollTimer.Enabled || !CurrentJob.MoveList.Any()) return;
            double total = CurrentJob.MoveList.Sum(m => m.Time);
            Scroller.CurrentMoveProgress += total > 0 ? minutes / total : 1;
            while (Scroller.CurrentMoveProgress > CurrentMove.c1 || ViewForm.ObjCollection.MoveObjList[Scroller.CurrentMoveStart + Scroller.CurrentMoveId].Hide)
            {
                if (Scroller.CurrentMoveId + 1 >= CurrentJob.MoveList.Count)
                {
                    Scroller.ScrollTimer.Stop();
                    break;
                }
                Scroller.CurrentMoveId++;
            }
            ScrollerSelect();
        }

        /// <summary>
        /// Receives what a second start of the program sends (Program.Main): "show me" brings the
        /// window back, each WM_COPYDATA carries one file to open.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == NativeMethods.WM_SHOWME)
            {
                this.Restore();
                Activate();
            }
            else if (m.Msg == NativeMethods.WM_COPYDATA)
            {
                var cds = Marshal.PtrToStructure<NativeMethods.COPYDATASTRUCT>(m.LParam);
                LoadFile(new List<string> { Marshal.PtrToStringAnsi(cds.lpData, cds.cbData) });
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Machining tab: Set Offset opens the offset tables, Clear Offset zeroes the active ones;
        /// Jog switches manual mode, in which the axis buttons move the machine state by the jog
        /// steps that Jog Options sets.
        /// </summary>
        private void InitializeMachRibbonEvents()
        {
            SetOffsetButton.Click += (s, ea) => PopulateOffsetPropertyGrid();
            ClearOffsetButton.Click += (s, ea) =>
            {
                foreach (FAO.OffsetTable table in CurrentMachine.MachParams.OffSetTables.Where(t => t.Active)) table.XYZOffset = new FAO.Coord(0, 0, 0);
                ReprocessFile("", -1);
            };
            JogButton.Click += (s, ea) =>
            {
                if (Scroller.ScrollTimer.Enabled) ScrollerStop();
                OpMode = OpMode == OperatingMode.File ? OperatingMode.Manual : OperatingMode.File;
                JogButton.Checked = OpMode == OperatingMode.Manual;
                foreach (RibbonButton b in new[] { JogOptionsButton, XP, YP, ZP, ROT_1P, ROT_2P, XM, YM, ZM, ROT_1M, ROT_2M }) b.Enabled = JogButton.Checked;
                ScrollerSelect(OpMode == OperatingMode.File);
            };
            // Each axis button: the axis it moves (0..2 linear X, Y, Z; 3, 4 the rotaries ROT_1,
            // ROT_2, stepped in the machine's ABC unit) and its direction.
            var axes = new Dictionary<RibbonButton, (int, int)> { { XP, (0, 1) }, { XM, (0, -1) }, { YP, (1, 1) }, { YM, (1, -1) }, { ZP, (2, 1) }, { ZM, (2, -1) }, { ROT_1P, (3, 1) }, { ROT_1M, (3, -1) }, { ROT_2P, (4, 1) }, { ROT_2M, (4, -1) } };
            foreach (var axis in axes)
            {
                axis.Key.Click += (s, ea) =>
                {
                    FAO.Move state = CurrentMachine.Kin.CurrentState;
                    FAO.Coord f = CurrentMachine.MachParams.ABCConversionFactor;
                    double d = axis.Value.Item2 * (axis.Value.Item1 < 3 ? JogStepXYZ : JogStepABC);
                    state.P0 = state.P.Clone();
                    state.A0 = state.A.Clone();
                    if (axis.Value.Item1 == 0) state.P.X += d;
                    else if (axis.Value.Item1 == 1) state.P.Y += d;
                    else if (axis.Value.Item1 == 2) state.P.Z += d;
                    else if (axis.Value.Item1 == 3) state.A.X += d * f.X;
                    else state.A.Y += d * f.Y;
                    ScrollerSelect();
                };
            }
            JogOptionsButton.Click += (s, ea) =>
            {
                using (Form form = new Form())
                {
                    form.Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.OPTS];
                    form.Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
                    form.Size = new Size(350, 140);
                    form.MinimizeBox = false;
                    form.MaximizeBox = false;
                    form.ShowInTaskbar = false;
                    form.FormBorderStyle = FormBorderStyle.FixedSingle;
                    form.Controls.Add(new Label() { Text = "XYZ", AutoSize = true, Location = new Point(10, 10) });
                    form.Controls.Add(new Label() { Text = "ABC", AutoSize = true, Location = new Point(10, 37) });
                    NumericUpDown xyz = new NumericUpDown() { DecimalPlaces = 3, Maximum = 10000, Value = (decimal)JogStepXYZ, Width = 220, Location = new Point(100, 8) };
                    NumericUpDown abc = new NumericUpDown() { DecimalPlaces = 3, Maximum = 360, Value = (decimal)JogStepABC, Width = 220, Location = new Point(100, 35) };
                    Button ApplyButton = new Button() { Text = MainOpts.LanguageOptions.StrKeys[LanguageOptions.StrKey.APPLY], AutoSize = true, Location = new Point(10, 65) };
                    ApplyButton.Click += (ss, sea) =>
                    {
                        JogStepXYZ = (double)xyz.Value;
                        JogStepABC = (double)abc.Value;
                        form.Close();
                    };
                    form.Controls.AddRange(new Control[] { xyz, abc, ApplyButton });
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                }
            };
        }
    }
}
