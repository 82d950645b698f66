using CustomControls;
using static BeldeNia.Language;

namespace BeldeNia
{
    public partial class PropertyForm
    {
        /// <summary>A part (STL solid) of the job and its pose; a part just added has no Remove.</summary>
        public void PopulateGrid(Job.JobSolid part, bool added)
        {
            NewGrid(true, false, !added);
            string cat = Key(LanguageOptions.StrKey.PART_PANEL);
            Row(cat, "\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.MACH_KIN_FILE), part.STL, CustomProperty.Type.FILE, v => part.STL = (string)v);
            Row(cat, "\t\t\t\t\tDX", part.DX, CustomProperty.Type.DBL, v => part.DX = (double)v);
            Row(cat, "\t\t\t\tDY", part.DY, CustomProperty.Type.DBL, v => part.DY = (double)v);
            Row(cat, "\t\t\tDZ", part.DZ, CustomProperty.Type.DBL, v => part.DZ = (double)v);
            Row(cat, "\t\tRX", part.RX, CustomProperty.Type.DBL, v => part.RX = (double)v);
            Row(cat, "\tRY", part.RY, CustomProperty.Type.DBL, v => part.RY = (double)v);
            Row(cat, "RZ", part.RZ, CustomProperty.Type.DBL, v => part.RZ = (double)v);
            ShowGrid();
        }

        public void SaveProperties(ref Job.JobSolid part)
        {
            SaveRows();
        }
    }
}
