using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BeldeNiaLib;
using CustomControls;
using WeifenLuo.WinFormsUI.Docking;
using static BeldeNia.Language;
using static BeldeNiaLib.FAO;

namespace BeldeNia
{
    /// <summary>
    /// A button whose Click handlers can all be dropped: the property pane's callers attach new
    /// handlers each time they fill the grid.
    /// </summary>
    public class GridButton : Button
    {
        private EventHandler click;

        public new event EventHandler Click
        {
            add { click += value; }
            remove { click -= value; }
        }

        protected override void OnClick(EventArgs e)
        {
            click?.Invoke(this, e);
        }

        public void ClearClick()
        {
            click = null;
        }
    }

    /// <summary>
    /// The property pane: one grid showing what was picked (machine, variables, offsets,
    /// kinematics, tool, part, move, program figures or the options). Each PopulateGrid drops the
    /// buttons' earlier Click handlers and shows the buttons its grid uses; the matching
    /// SaveProperties writes the edited rows back into the objects that were shown.
    /// </summary>
    public partial class PropertyForm : DockContent
    {
        internal PropertyGrid Grid;
        internal GridButton ApplyButton;
        internal GridButton DiscardButton;
        internal GridButton AddButton;
        internal GridButton RemoveButton;

        private readonly LanguageOptions LanguageOptions;
        /// <summary>Builds and reads back the options grid.</summary>
        private readonly MainOptsPropertyForm OptsForm;
        private CustomClass CClass;
        /// <summary>One per editable row: writes the row's value into the object it was read from.</summary>
        private readonly List<Action> Savers = new List<Action>();
        private CustomProperty NameRow;

        public PropertyForm(LanguageOptions opts)
        {
            LanguageOptions = opts;
            OptsForm = new MainOptsPropertyForm(opts);
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Float;
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            Text = opts.StrKeys[LanguageOptions.StrKey.PROPERTIES];

            Grid = new PropertyGrid { Dock = DockStyle.Fill, HelpVisible = false, ToolbarVisible = false, Font = Misc.DefaultFont, LineColor = Color.White };
            ApplyButton = new GridButton { Text = opts.StrKeys[LanguageOptions.StrKey.APPLY], AutoSize = true };
            DiscardButton = new GridButton { Text = opts.StrKeys[LanguageOptions.StrKey.DISCARD], AutoSize = true };
            AddButton = new GridButton { Text = opts.StrKeys[LanguageOptions.StrKey.ADD], AutoSize = true };
            RemoveButton = new GridButton { Text = opts.StrKeys[LanguageOptions.StrKey.REMOVE], AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { ApplyButton, DiscardButton, AddButton, RemoveButton });
            Controls.Add(Grid);
            Controls.Add(buttons);
        }

        private string Key(LanguageOptions.StrKey k) => LanguageOptions.StrKeys[k];

        /// <summary>Starts a new grid: drops all button handlers and shows the buttons it uses.</summary>
        private void NewGrid(bool apply, bool add, bool remove)
        {
            foreach (GridButton b in new[] { ApplyButton, DiscardButton, AddButton, RemoveButton }) b.ClearClick();
            ApplyButton.Visible = DiscardButton.Visible = apply;
            AddButton.Visible = add;
            RemoveButton.Visible = remove;
            CClass = new CustomClass { ReadOnly = !apply };
            Savers.Clear();
        }

        private CustomProperty Row(string category, string name, object value, CustomProperty.Type type, Action<object> save = null)
        {
            CustomProperty p = new CustomProperty(category, name, value, type);
            CClass.Add(p);
            if (save != null) Savers.Add(() => save(p.PropertyValue));
            return p;
        }

        private void CoordRows(string category, Coord c, string names = "XYZ")
        {
            Row(category, names.Substring(0, 1), c.X, CustomProperty.Type.DBL, v => c.X = (double)v);
            Row(category, names.Substring(1, 1), c.Y, CustomProperty.Type.DBL, v => c.Y = (double)v);
            Row(category, names.Substring(2, 1), c.Z, CustomProperty.Type.DBL, v => c.Z = (double)v);
        }

        private static string Num(double d) => d.ToString(Misc.MainOptions.NumberFormat);
        private static string Pt(Coord c) => Num(c.X) + " ; " + Num(c.Y) + " ; " + Num(c.Z);
        private static string Time(double minutes) => TimeSpan.FromMinutes(minutes).ToString(Misc.MainOptions.TimeFormat);

        private void ShowGrid()
        {
            Grid.SelectedObject = CClass;
        }

        private void SaveRows()
        {
            foreach (Action save in Savers) save();
        }

        /// <summary>The machine's parameters; read-only rows and no Apply while readOnly.</summary>
        public void PopulateGrid(string machineName, Machine.MachineParams mp, bool readOnly)
        {
            NewGrid(!readOnly, false, false);
            string cat = "\t\t\t\t" + Key(LanguageOptions.StrKey.MACH_MAIN);
            NameRow = Row(cat, "\t\t\t" + Key(LanguageOptions.StrKey.MACH_NEW_NAME).TrimEnd(' ', ':'), machineName, CustomProperty.Type.NONE);
            Row(cat, "\t\t" + Key(LanguageOptions.StrKey.MACH_TYPE), mp.Type, CustomProperty.Type.NONE, v => mp.Type = (Machine.MachineType)v);
            Row(cat, "\t" + Key(LanguageOptions.StrKey.MACH_PLANE), mp.WorkPlane, CustomProperty.Type.NONE, v => mp.WorkPlane = (WorkingPlane)v);
            Row(cat, Key(LanguageOptions.StrKey.MACH_TOL), mp.Tol, CustomProperty.Type.PDBL, v => mp.Tol = (double)v);
            Row(cat, Key(LanguageOptions.StrKey.MACH_COORD_DEF), mp.CoordDef, CustomProperty.Type.NONE, v => mp.CoordDef = (CoordDefinition)v);
            Row(cat, Key(LanguageOptions.StrKey.MACH_ROT_TYPE), mp.Mode, CustomProperty.Type.NONE, v => mp.Mode = (MachiningMode)v);
            Row(cat, Key(LanguageOptions.StrKey.MACH_IS_RCP), mp.IsRCP, CustomProperty.Type.CHECK, v => mp.IsRCP = (bool)v);

            cat = "\t\t\t" + Key(LanguageOptions.StrKey.MACH_CIRCULAR);
            Row(cat, "\t" + Key(LanguageOptions.StrKey.MACH_IJKTYPE), mp.IJKType, CustomProperty.Type.NONE, v => mp.IJKType = (ArcType)v);
            Row(cat, Key(LanguageOptions.StrKey.MACH_CIRC_AUTO), mp.IJKModeAutoDetect, CustomProperty.Type.CHECK, v => mp.IJKModeAutoDetect = (bool)v);
            Row(cat, Key(LanguageOptions.StrKey.MACH_CIRC_COR), mp.CircularMoveCorrection, CustomProperty.Type.CHECK, v => mp.CircularMoveCorrection = (bool)v);
            cat = "\t\t\t" + Key(LanguageOptions.StrKey.MACH_ABSREL);
            Row(cat, Key(LanguageOptions.StrKey.MACH_XYZREL), mp.XYZRelative, CustomProperty.Type.CHECK, v => mp.XYZRelative = (bool)v);
            Row(cat, Key(LanguageOptions.StrKey.MACH_ABCREL), mp.ABCRelative, CustomProperty.Type.CHECK, v => mp.ABCRelative = (bool)v);

            cat = "\t\t" + Key(LanguageOptions.StrKey.MACH_CONVERSION_TAB);
            CoordRows(cat, mp.XYZConversionFactor);
            CoordRows(cat, mp.IJKConversionFactor, "IJK");
            CoordRows(cat, mp.ABCConversionFactor, "ABC");
            Row(cat, "R", mp.RConversionFactor, CustomProperty.Type.DBL, v => mp.RConversionFactor = (double)v);
            Row(cat, "F", mp.FConversionFactor, CustomProperty.Type.DBL, v => mp.FConversionFactor = (double)v);
            Row(cat, "S", mp.SConversionFactor, CustomProperty.Type.DBL, v => mp.SConversionFactor = (double)v);
            cat = "\t\t" + Key(LanguageOptions.StrKey.MACH_POLAR);
            Row(cat, "A", mp.APolarConversionFactor, CustomProperty.Type.DBL, v => mp.APolarConversionFactor = (double)v);
            Row(cat, "R", mp.RPolarConversionFactor, CustomProperty.Type.DBL, v => mp.RPolarConversionFactor = (double)v);

            cat = "\t" + Key(LanguageOptions.StrKey.MACH_HOME);
            CoordRows(cat, mp.HomePosXYZ);
            CoordRows(cat, mp.HomePosABC, "ABC");
            cat = "\t" + Key(LanguageOptions.StrKey.MACH_MAT_DIM);
            CoordRows(cat + " Min", mp.DefaultMatMin);
            CoordRows(cat + " Max", mp.DefaultMatMax);
            cat = "\t" + Key(LanguageOptions.StrKey.MACH_TOOL);
            Row(cat, "\t\t" + Key(LanguageOptions.StrKey.MACH_DEF_TOOL), mp.DefaultTool, CustomProperty.Type.NONE, v => mp.DefaultTool = (string)v);
            Row(cat, "\t" + Key(LanguageOptions.StrKey.MACH_DEF_RAPIDF), mp.DefaultRapidFeed, CustomProperty.Type.PDBL, v => mp.DefaultRapidFeed = (double)v);
            Row(cat, Key(LanguageOptions.StrKey.MACH_DEF_RAPIDFCONV), mp.ConvertToRapidAtRapidFeed, CustomProperty.Type.CHECK, v => mp.ConvertToRapidAtRapidFeed = (bool)v);

            LanguageOptions.StrKey[] rot = { LanguageOptions.StrKey.MACH_ROT_A, LanguageOptions.StrKey.MACH_ROT_B, LanguageOptions.StrKey.MACH_ROT_C };
            LanguageOptions.StrKey[] ori = { LanguageOptions.StrKey.MACH_ORI_A, LanguageOptions.StrKey.MACH_ORI_B, LanguageOptions.StrKey.MACH_ORI_C };
            for (int i = 0; i < Math.Min(3, mp.Rot.Length); i++) CoordRows(Key(rot[i]), mp.Rot[i]);
            for (int i = 0; i < Math.Min(3, mp.Ori.Length); i++) CoordRows(Key(ori[i]), mp.Ori[i]);

            cat = Key(LanguageOptions.StrKey.MACH_POST);
            Row(cat, "\t\t\t" + Key(LanguageOptions.StrKey.MACH_POST_ENABLED), mp.PostMode, CustomProperty.Type.CHECK, v => mp.PostMode = (bool)v);
            Row(cat, "\t\t" + Key(LanguageOptions.StrKey.MACH_POST_LIB), mp.PostFile, CustomProperty.Type.FILE, v => mp.PostFile = (string)v);
            Row(cat, "\t" + Key(LanguageOptions.StrKey.MACH_POST_FOLDER), mp.PostFolder, CustomProperty.Type.FOLDER, v => mp.PostFolder = (string)v);
            Row(cat, Key(LanguageOptions.StrKey.MACH_POST_EXT), mp.PostExtension, CustomProperty.Type.NONE, v => mp.PostExtension = (string)v);
            ShowGrid();
        }

        public void SaveProperties(ref string machineName, ref Machine.MachineParams mp)
        {
            machineName = (string)NameRow.PropertyValue;
            SaveRows();
        }

        /// <summary>The machine's variables that are not hidden, one category "Name [index]" each.</summary>
        public void PopulateGrid(List<Var> vars)
        {
            NewGrid(true, true, true);
            for (int i = 0; i < vars.Count; i++)
            {
                Var var = vars[i];
                if (var.Hide) continue;
                string cat = var.Name + " [" + i + "]";
                Row(cat, "\t" + Key(LanguageOptions.StrKey.MACH_VAR_NAME), var.Name, CustomProperty.Type.NONE, v => var.Name = (string)v);
                Row(cat, Key(LanguageOptions.StrKey.MACH_VAR_DEF), var.Value, CustomProperty.Type.NONE, v => var.Value = (string)v);
            }
            ShowGrid();
        }

        public void SaveProperties(ref List<Var> vars)
        {
            SaveRows();
        }

        /// <summary>The offset tables that are not hidden, then the XYZ and ABC references.</summary>
        public void PopulateGrid(List<OffsetTable> tables, Coord xyzRef, Coord abcRef, bool readOnly)
        {
            NewGrid(!readOnly, !readOnly, !readOnly);
            for (int i = 0; i < tables.Count; i++)
            {
                OffsetTable table = tables[i];
                if (table.Hide) continue;
                string cat = table.Name + " [" + i + "]";
                Row(cat, "\t\t" + Key(LanguageOptions.StrKey.MACH_OFFSET_NAME), table.Name, CustomProperty.Type.NONE, v => table.Name = (string)v);
                Row(cat, "\t" + Key(LanguageOptions.StrKey.MACH_POST_ENABLED), table.Active, CustomProperty.Type.CHECK, v => table.Active = (bool)v);
                CoordRows(cat, table.XYZOffset);
            }
            CoordRows("\t" + Key(LanguageOptions.StrKey.MACH_ORI_XYZ), xyzRef);
            CoordRows("\t" + Key(LanguageOptions.StrKey.MACH_ORI_XYZ), abcRef, "ABC");
            ShowGrid();
        }

        public void SaveProperties(ref List<OffsetTable> tables, ref Coord xyzRef, ref Coord abcRef)
        {
            SaveRows();
        }

        /// <summary>One category per element ("[index] file"), rotations shown in degrees, then the table axes.</summary>
        public void PopulateGrid(Kinematics kin)
        {
            NewGrid(true, true, true);
            for (int i = 0; i < kin.Elements.Count; i++)
            {
                Kinematics.Element e = kin.Elements[i];
                string cat = "[" + i + "] " + System.IO.Path.GetFileName(e.GeoFile);
                Row(cat, "\t\t\t\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.MACH_KIN_FILE), e.GeoFile, CustomProperty.Type.FILE, v => e.GeoFile = (string)v);
                Row(cat, "\t\t\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.MACH_KIN_TYPE), e.Type, CustomProperty.Type.NONE, v => e.Type = (Kinematics.ElementType)v);
                Row(cat, "\t\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.MACH_KIN_COLOR), e.Color, CustomProperty.Type.COLOR, v => e.Color = (Color)v);
                Row(cat, "\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.MACH_KIN_WIREFRAME), e.transparent, CustomProperty.Type.CHECK, v => e.transparent = (bool)v);
                Row(cat, "\t\t\t\t\tDX", e.DX, CustomProperty.Type.DBL, v => e.DX = (double)v);
                Row(cat, "\t\t\t\tDY", e.DY, CustomProperty.Type.DBL, v => e.DY = (double)v);
                Row(cat, "\t\t\tDZ", e.DZ, CustomProperty.Type.DBL, v => e.DZ = (double)v);
                Row(cat, "\t\tRX", e.RX * 180 / Math.PI, CustomProperty.Type.DBL, v => e.RX = (double)v * Math.PI / 180);
                Row(cat, "\tRY", e.RY * 180 / Math.PI, CustomProperty.Type.DBL, v => e.RY = (double)v * Math.PI / 180);
                Row(cat, "RZ", e.RZ * 180 / Math.PI, CustomProperty.Type.DBL, v => e.RZ = (double)v * Math.PI / 180);
            }
            string main = "\t" + Key(LanguageOptions.StrKey.MACH_KIN_MAIN);
            Row(main, Key(LanguageOptions.StrKey.MACH_KIN_TABLE_X), kin.TableX, CustomProperty.Type.CHECK, v => kin.TableX = (bool)v);
            Row(main, Key(LanguageOptions.StrKey.MACH_KIN_TABLE_Y), kin.TableY, CustomProperty.Type.CHECK, v => kin.TableY = (bool)v);
            Row(main, Key(LanguageOptions.StrKey.MACH_KIN_TABLE_Z), kin.TableZ, CustomProperty.Type.CHECK, v => kin.TableZ = (bool)v);
            ShowGrid();
        }

        public void SaveProperties(ref Kinematics kin)
        {
            SaveRows();
        }

        /// <summary>A tool of the machine's database; its type is fixed (a new type is a new tool).</summary>
        public void PopulateGrid(Tool tool)
        {
            NewGrid(true, true, true);
            string cat = "\t\t" + Key(LanguageOptions.StrKey.TOOL_MAIN_PARAMS);
            Row(cat, "\t\t\t" + Key(LanguageOptions.StrKey.TOOL_NAME), tool.ToolName, CustomProperty.Type.NONE, v => tool.ToolName = (string)v);
            Row(cat, "\t\t" + Key(LanguageOptions.StrKey.TOOL_TYPE), tool.Type, CustomProperty.Type.READONLY);
            Row(cat, "\t" + Key(LanguageOptions.StrKey.TOOL_COLOR), tool.ToolColor, CustomProperty.Type.COLOR, v => tool.ToolColor = (Color)v);
            Row(cat, "Mode", tool.Mode, CustomProperty.Type.NONE, v => tool.Mode = (Tool.ToolMode)v);

            cat = "\t" + Key(LanguageOptions.StrKey.TOOL_MOUNTING_PARAM);
            Row(cat, "\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.TOOL_NUMBER), tool.ToolNb, CustomProperty.Type.INT, v => tool.ToolNb = (int)v);
            Row(cat, "\t\t\t\t\t" + Key(LanguageOptions.StrKey.TOOL_AXIS), tool.Axis, CustomProperty.Type.NONE, v => tool.Axis = (Tool.RefAxis)v);
            Row(cat, "\t\t\t\tφ", tool.Rot, CustomProperty.Type.DBL, v => tool.Rot = (double)v);
            Row(cat, "\t\t\t" + Key(LanguageOptions.StrKey.TOOL_DEFAULT_FEED), tool.DefaultFeed, CustomProperty.Type.PDBL, v => tool.DefaultFeed = (double)v);
            Row(cat, "\t\t" + Key(LanguageOptions.StrKey.TOOL_DEFAULT_SPINDLE), tool.DefaultSpindle, CustomProperty.Type.PDBL, v => tool.DefaultSpindle = (double)v);
            Row(cat, "\t" + Key(LanguageOptions.StrKey.TOOL_HOLDER_STL), tool.HolderStlPath, CustomProperty.Type.FILE, v => tool.HolderStlPath = (string)v);
            Row(cat, Key(LanguageOptions.StrKey.TOOL_HOLDER_ZCOMP), tool.HolderCompZ, CustomProperty.Type.DBL, v => tool.HolderCompZ = (double)v);

            cat = Key(LanguageOptions.StrKey.TOOL_GEO_PARAMS);
            Row(cat, "\t\t\tL0", tool.L0, CustomProperty.Type.PDBL, v => tool.L0 = (double)v);
            Row(cat, "\t\tD", tool.D, CustomProperty.Type.PDBL, v => tool.D = (double)v);
            Row(cat, "\tL", tool.L, CustomProperty.Type.PDBL, v => tool.L = (double)v);
            if (tool is BullMill bull) Row(cat, "R", bull.R, CustomProperty.Type.PDBL, v => bull.R = (double)v);
            if (tool is TaperBallMill taperBall) Row(cat, "R", taperBall.R, CustomProperty.Type.PDBL, v => taperBall.R = (double)v);
            if (tool is TaperFlatMill taperFlat) Row(cat, "d", taperFlat.d, CustomProperty.Type.PDBL, v => taperFlat.d = (double)v);
            if (tool is TaperMill taper) Row(cat, "α", taper.Alpha, CustomProperty.Type.PDBL, v => taper.Alpha = (double)v);
            if (tool is TaperFlatMill taperFlatA) Row(cat, "α", taperFlatA.Alpha, CustomProperty.Type.PDBL, v => taperFlatA.Alpha = (double)v);
            if (tool is TaperBallMill taperBallA) Row(cat, "α", taperBallA.Alpha, CustomProperty.Type.PDBL, v => taperBallA.Alpha = (double)v);
            if (tool is SlotMill slot) Row(cat, "D0", slot.D0, CustomProperty.Type.PDBL, v => slot.D0 = (double)v);
            if (tool is Beam beam) Row(cat, "D0", beam.D0, CustomProperty.Type.PDBL, v => beam.D0 = (double)v);
            if (tool is STL stl) Row(cat, Key(LanguageOptions.StrKey.MACH_KIN_FILE), stl.StlPath, CustomProperty.Type.FILE, v => stl.StlPath = (string)v);
            ShowGrid();
        }

        /// <summary>Writes the rows into the tool, then lets the tool correct its geometry.</summary>
        public void SaveProperties(ref Tool tool)
        {
            SaveRows();
            tool.CheckGeo();
        }

        /// <summary>A move as the program gives it (read-only); mode RELATIVE shows XYZ as the step from the start point.</summary>
        public void PopulateGrid(Move move, Misc.MainOptions.CoordModeType mode)
        {
            NewGrid(false, false, false);
            string cat = "\t\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_CAT_MOVE);
            Row(cat, "\t\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_TYPE), move.Type, CustomProperty.Type.READONLY);
            Row(cat, "\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_TOOL), move.Tool, CustomProperty.Type.READONLY);
            Row(cat, "\t\t" + Key(LanguageOptions.StrKey.PROPERTY_SUB), move.Sub, CustomProperty.Type.READONLY);
            Row(cat, "\t" + Key(LanguageOptions.StrKey.PROPERTY_F), Num(move.F), CustomProperty.Type.READONLY);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_S), Num(move.S), CustomProperty.Type.READONLY);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_PLANE), move.Plane, CustomProperty.Type.READONLY);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_MATSIDE), move.MatSide, CustomProperty.Type.READONLY);

            Coord p = mode == Misc.MainOptions.CoordModeType.RELATIVE ? new Coord(move.P.X - move.P0.X, move.P.Y - move.P0.Y, move.P.Z - move.P0.Z) : move.P;
            cat = "\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_CAT_XYZ);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_X), Num(p.X), CustomProperty.Type.READONLY);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_Y), Num(p.Y), CustomProperty.Type.READONLY);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_Z), Num(p.Z), CustomProperty.Type.READONLY);
            cat = "\t\t" + Key(LanguageOptions.StrKey.PROPERTY_CAT_ROT);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_ROT_1), Num(move.A.X), CustomProperty.Type.READONLY);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_ROT_2), Num(move.A.Y), CustomProperty.Type.READONLY);
            if (move.Type == MoveType.CircularCW || move.Type == MoveType.CircularCCW)
            {
                cat = "\t" + Key(LanguageOptions.StrKey.PROPERTY_CAT_IJK);
                Row(cat, Key(LanguageOptions.StrKey.PROPERTY_I), Num(move.C.X), CustomProperty.Type.READONLY);
                Row(cat, Key(LanguageOptions.StrKey.PROPERTY_J), Num(move.C.Y), CustomProperty.Type.READONLY);
                Row(cat, Key(LanguageOptions.StrKey.PROPERTY_K), Num(move.C.Z), CustomProperty.Type.READONLY);
                Row(cat, Key(LanguageOptions.StrKey.PROPERTY_R), Num(move.R), CustomProperty.Type.READONLY);
            }
            cat = Key(LanguageOptions.StrKey.PROPERTY_CAT_CYCLE);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_CYCLE_PROGRESS), Num(100 * move.c1), CustomProperty.Type.READONLY);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_CYCLE_LENGTH), Num(move.Length), CustomProperty.Type.READONLY);
            Row(cat, Key(LanguageOptions.StrKey.PROPERTY_CYCLE_TIME), Time(move.Time), CustomProperty.Type.READONLY);
            ShowGrid();
        }

        /// <summary>Lengths, times and extreme points of the program, or of each sub or tool given (read-only).</summary>
        public void PopulateGrid(List<string> names, List<SubParams> values)
        {
            NewGrid(false, false, false);
            for (int i = 0; i < Math.Min(names.Count, values.Count); i++)
            {
                SubParams s = values[i];
                string cat = names[i];
                Row(cat, "\t\t\t\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_FILE_TOT_LENGTH), Num(s.TotalLength), CustomProperty.Type.READONLY);
                Row(cat, "\t\t\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_FILE_RAPID_LENGTH), Num(s.RapidLength), CustomProperty.Type.READONLY);
                Row(cat, "\t\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_FILE_FEED_LENGTH), Num(s.FeedLength), CustomProperty.Type.READONLY);
                Row(cat, "\t\t\t\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_FILE_TOT_TIME), Time(s.TotalTime), CustomProperty.Type.READONLY);
                Row(cat, "\t\t\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_FILE_RAPID_TIME), Time(s.RapidTime), CustomProperty.Type.READONLY);
                Row(cat, "\t\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_FILE_FEED_TIME), Time(s.FeedTime), CustomProperty.Type.READONLY);
                Row(cat, "\t\t\t" + Key(LanguageOptions.StrKey.PROPERTY_FILE_MIN_PT), Pt(s.MinPoint), CustomProperty.Type.READONLY);
                Row(cat, "\t\t" + Key(LanguageOptions.StrKey.PROPERTY_FILE_MAX_PT), Pt(s.MaxPoint), CustomProperty.Type.READONLY);
                Row(cat, "\t" + Key(LanguageOptions.StrKey.PROPERTY_FILE_MIN_PT_FEED), Pt(s.MinPointFeed), CustomProperty.Type.READONLY);
                Row(cat, Key(LanguageOptions.StrKey.PROPERTY_FILE_MAX_PT_FEED), Pt(s.MaxPointFeed), CustomProperty.Type.READONLY);
            }
            ShowGrid();
        }

        /// <summary>The options, through the rows of the options dialog.</summary>
        public void PopulateGrid(Misc.MainOptions opts)
        {
            NewGrid(true, false, false);
            OptsForm.PopulateGrid(opts);
            CClass = (CustomClass)OptsForm.Grid.SelectedObject;
            ShowGrid();
        }

        public void SaveProperties(ref Misc.MainOptions opts)
        {
            OptsForm.SaveProperties(ref opts);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) OptsForm.Dispose();
            base.Dispose(disposing);
        }
    }
}
