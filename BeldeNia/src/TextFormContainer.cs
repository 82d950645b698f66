using System;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BeldeNia
{
    /// <summary>The editor pane: a dock panel of its own whose documents are the jobs' editor tabs.</summary>
    public class TextFormContainer : DockContent
    {
        public DockPanel TextDockPanel;

        public TextFormContainer()
        {
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document | DockAreas.Float;
            // A dock panel shows content only once it has a theme.
            TextDockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow, Theme = new VS2015LightTheme() };
            Controls.Add(TextDockPanel);
        }
    }
}
