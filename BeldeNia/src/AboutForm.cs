using System;
using System.Drawing;
using System.Windows.Forms;

namespace BeldeNia
{
    /// <summary>The About dialog: program name and version, contact and notices (texts set by the caller).</summary>
    public class AboutForm : Form
    {
        internal Label ContactLabel;
        internal Label NoticeLabel;

        public AboutForm()
        {
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Font = Misc.DefaultFont;

            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
            Label versionLabel = new Label { AutoSize = true, Text = "BeldeNia " + GetType().Assembly.GetName().Version };
            ContactLabel = new Label { AutoSize = true, MaximumSize = new Size(480, 0) };
            NoticeLabel = new Label { AutoSize = true, MaximumSize = new Size(480, 0) };
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            panel.Controls.AddRange(new Control[] { versionLabel, ContactLabel, NoticeLabel, okButton });
            Controls.Add(panel);
            AcceptButton = okButton;
        }
    }
}
