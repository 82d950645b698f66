using System;
using System.Drawing;
using System.Windows.Forms;

namespace BeldeNia
{
    /// <summary>Modal progress of a long job: one bar for the parsing, one for the computing of the moves.</summary>
    public class ProgressForm : Form
    {
        private readonly ProgressBar ParsingBar = new ProgressBar { Width = 360 };
        private readonly ProgressBar ComputingBar = new ProgressBar { Width = 360 };

        public ProgressForm()
        {
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            ControlBox = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
            panel.Controls.AddRange(new Control[] { ParsingBar, ComputingBar });
            Controls.Add(panel);
        }

        /// <summary>Percent (0 to 100) of the lexing done.</summary>
        public void ReportParsingProgress(int percent)
        {
            ParsingBar.Value = Math.Max(0, Math.Min(100, percent));
        }

        /// <summary>Percent (0 to 100) of the moves computed.</summary>
        public void ReportComputingProgress(int percent)
        {
            ComputingBar.Value = Math.Max(0, Math.Min(100, percent));
        }
    }
}
