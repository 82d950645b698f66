using System.Drawing;
using System.Windows.Forms;

namespace BeldeNia
{
    /// <summary>State, size and place of the main window, saved as Layout.xml.</summary>
    public class FormLayout
    {
        public FormWindowState MainFormWindowState = FormWindowState.Normal;
        public Size MainFormSize = new Size(1280, 800);
        public Point MainFormLocation = new Point(0, 0);
    }
}
