/*
 * Edits a machine's parameter set and, when one is present, its kinematic chain through a tabbed
 * dialog of property grids. PopulateGrid copies values from MachineParams and Kin into one
 * CustomClass per tab. Fixed rows sit at their enum index, and list entries (offset tables,
 * variables, specific variables, kinematic elements) sit at fixed strides of 5, 3, 2 and 11
 * properties. SaveProperty reads the same slots back, converts them, writes them into
 * MachineParams and Kin, and then rebuilds every grid, while context-menu handlers attached once
 * in the constructor change the lists in MachineParams or Kin at once and rebuild only their own
 * grid. The caller must set MachineParams, and Kin if there is one, before PopulateGrid, and
 * PopulateGrid must have run before SaveProperty reads the classes. The order of rows and groups
 * on screen comes from leading tab characters in names and categories, not from the slot order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using static BeldeNia.Language;
using BeldeNiaLib;
using static BeldeNiaLib.Machine;
using static BeldeNiaLib.FAO;

namespace BeldeNia
{
    /// <summary>
    /// Edited values live in the per-tab CustomClass objects until SaveProperty copies them out.
    /// Add, remove, reset and rename actions from the context menus bypass that and change the
    /// lists in MachineParams or Kin immediately.
    /// </summary>
    public class MachinePropertyForm : Form
    {
        /// <summary>
        /// Parameter set shown and edited by the form. It must be assigned before PopulateGrid.
        /// SaveProperty writes every read-back value into this same object, so whoever holds the
        /// reference sees the result without any return value.
        /// </summary>
        public MachineParams MachineParams;
        /// <summary>
        /// Kinematic chain for the kinematics tab, and it may be null. When it is null,
        /// PopulateGrid removes the tab and SaveProperty skips the chain. The kinematics add and
        /// remove menu items change its Elements list at once, before any save.
        /// </summary>
        public Kinematics Kin;
        /// <summary>
        /// Source of every localized tab title, group title, row label and menu caption. The
        /// constructor assigns it before calling the IniEvents methods, which read its StrKeys to
        /// caption the menu items.
        /// </summary>
        private LanguageOptions LanguageOptions;
        /// <summary>
        /// Each of these per-tab containers is recreated by PopulateGrid, or by its own populate
        /// method, and bound to one grid as SelectedObject. SaveProperty reads it back by position,
        /// and because each rebuild replaces the reference, a reference kept from before a rebuild
        /// points at stale values.
        /// </summary>
        private CustomControls.CustomClass MachineCClass;
        private CustomControls.CustomClass ConversionCClass;
        private CustomControls.CustomClass DefaultCClass;
        private CustomControls.CustomClass MultiAxisCClass;
        /// <summary>
        /// Holds five properties per offset table, then one final ACTIVE_OFFSET selector. It is
        /// rebuilt by PopulateOffsetsGrid, which the offset menu handlers call after every list
        /// change.
        /// </summary>
        private CustomControls.CustomClass OffsetTablesCClass;
        private CustomControls.CustomClass VarsCClass;
        private CustomControls.CustomClass SpeVarsCClass;
        /// <summary>
        /// Holds 11 properties per kinematic element, followed by a trailing block of six main
        /// properties. SaveProperty derives the element count from that layout instead of reading
        /// it from Kin.
        /// </summary>
        private CustomControls.CustomClass KinematicsCClass;
        /// <summary>
        /// Filled on every PopulateGrid call whatever the mode, but SaveProperty reads it back only
        /// when MachineParams.Mode is Stations.
        /// </summary>
        private CustomControls.CustomClass StationsCClass;
        /// <summary>
        /// Each menu is built once by its IniEvents method and assigned to its grid. Rebuilding a
        /// grid only replaces SelectedObject, so these menus and their handlers stay attached for
        /// the life of the form.
        /// </summary>
        private ContextMenu OffsetTablesCM;
        private ContextMenu VarsCM;
        private ContextMenu SpeVarsCM;
        private ContextMenu KinematicsCM;
        /// <summary>
        /// Both buttons get localized captions in the constructor. This class attaches no Click
        /// handler to either of them, and SaveProperty is public so it can be called from outside.
        /// </summary>
        internal Button DiscardButton;
        internal Button SaveButton;
        internal TabPage SpeVarsTabs;
        private PropertyGrid SpeVarsGrid;
        internal TabPage VarsTab;
        private PropertyGrid VarsGrid;
        internal TabPage WorkOffsetsTab;
        private PropertyGrid OffsetsGrid;
        private TabPage MultiAxisTab;
        private PropertyGrid MultiAxisGrid;
        internal TabPage DefaultTab;
        private PropertyGrid DefaultGrid;
        internal TabPage ConversionTab;
        private PropertyGrid ConversionGrid;
        internal TabPage MachineTab;
        private PropertyGrid MachineGrid;
        private TabControl TabControl;
        private TabPage KinematicsTab;
        private PropertyGrid KinematicsGrid;
        private TabPage StationsTab;
        /// <summary>
        /// Grid on the stations tab, with the control name "BevelGrid" set in InitializeComponent.
        /// It is bound to StationsCClass, and its tab is taken out of the TabControl on every
        /// PopulateGrid call.
        /// </summary>
        private PropertyGrid SationsGrid;
        /// <summary>
        /// InitializeComponent never adds anything to this container, so it stays null and Dispose
        /// goes straight to base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Each member's value is the slot index of a row in MachineCClass, and the member count
        /// sets how many placeholders are reserved. PopulateGrid and SaveProperty both index by
        /// these names, so reordering members keeps both sides in step. The order shown on screen
        /// is set by the tab prefixes, not by this enum.
        /// </summary>
        public enum MachineProperty
        {
            POSTENABLED,
            POSTLIB,
            POSTEXT,
            POSTFOLDER,
            TYPE,
            PLANE,
            TOL,
            CAUTO,
            CCOR,
            IJKTYPE,
            XYZREL,
            ABCREL,
        }
        /// <summary>
        /// Slot indices for ConversionCClass. The S slot always exists, even when its row is
        /// hidden, because SaveProperty reads it unconditionally.
        /// </summary>
        public enum ConversionProperty
        {
            X,
            Y,
            Z,
            I,
            J,
            K,
            R,
            F,
            S,
            APOLAR,
            RPOLAR,
        }
        /// <summary>
        /// Slot indices for DefaultCClass. The HOME members come first here while the origin group
        /// is displayed first, which shows that this order only fixes positions and does not decide
        /// what the user sees.
        /// </summary>
        public enum DefaultProperty
        {
            HOMEX,
            HOMEY,
            HOMEZ,
            ORIGINX,
            ORIGINY,
            ORIGINZ,
            MATXMIN,
            MATYMIN,
            MATZMIN,
            MATXMAX,
            MATYMAX,
            MATZMAX,
            TOOL,
            RAPIDF,
            RAPIDFCONV,
        }
        /// <summary>
        /// Twenty-four slots in MultiAxisCClass: conversion and home factors for A, B and C, then
        /// the Rot and Ori vectors for A, B and C. Every C entry is created hidden.
        /// </summary>
        public enum MultiAxisProperty
        {
            CONVA,
            CONVB,
            CONVC,
            HOMEA,
            HOMEB,
            HOMEC,
            ROTAX,
            ROTAY,
            ROTAZ,
            ROTBX,
            ROTBY,
            ROTBZ,
            ROTCX,
            ROTCY,
            ROTCZ,
            ORIAX,
            ORIAY,
            ORIAZ,
            ORIBX,
            ORIBY,
            ORIBZ,
            ORICX,
            ORICY,
            ORICZ,
        }
        /// <summary>
        /// Slot indices for StationsCClass. Their values are copied back into MachineParams only in
        /// Stations mode.
        /// </summary>
        public enum BevelMultiProperty
        {
            STATION_NB,
            STATION_MASTER,
            STATION_ID_SHIFT,
            STATION_AXIS,
            STATION_OFFSET_CONV,
        }

        /// <summary>
        /// The order of the calls matters. InitializeComponent must run before any control is
        /// touched, and LanguageOptions must be stored before the IniEvents calls, which look up
        /// their menu captions through it. No grid content is built here, so PopulateGrid must
        /// still be called before the form is shown.
        /// </summary>
        public MachinePropertyForm(LanguageOptions opts)
        {
            // The icon is loaded from the RSC folder next to the executable, so a missing file
            // throws before the form is built.
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            InitializeComponent();
            // This assignment overrides the fixed "Options" caption that InitializeComponent sets,
            // because it runs afterwards. Likewise, the two button captions replace the designer
            // texts.
            Text = opts.StrKeys[LanguageOptions.StrKey.OPTS];
            SaveButton.Text = opts.StrKeys[LanguageOptions.StrKey.SAVE];
            DiscardButton.Text = opts.StrKeys[LanguageOptions.StrKey.DISCARD];
            // With a fixed single border and no minimize or maximize box, the window keeps the 488
            // by 569 client area from InitializeComponent, whose tabs, grids and buttons are
            // placed at absolute positions and sizes.
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MachineGrid.Font = Misc.DefaultFont;
            ConversionGrid.Font = Misc.DefaultFont;
            DefaultGrid.Font = Misc.DefaultFont;
            LanguageOptions = opts;
            // The context menus and rename handlers are attached once here. The populate methods
            // only replace SelectedObject, so the handlers survive each rebuild.
            IniEventsOffsetGrid();
            IniEventsVarsGrid();
            IniEventsSpeVarsGrid();
            IniEventsKinematicsGrid();
            // The S row is the only one that depends on the type: an edited type, kept in the
            // CustomClass until SaveProperty, shows or hides it in place, so the unsaved edits of
            // every tab stay and Discard still leaves MachineParams as it was.
            MachineGrid.PropertyValueChanged += (object d, PropertyValueChangedEventArgs e) =>
            {
                // The type is read from the edited MachineCClass slot, not from MachineParams, so
                // the S row follows a choice that has not been saved yet. The handler fires for a
                // change to any row of the machine grid, which is harmless because it only sets
                // the S row type again.
                MachineType type = (MachineType)MachineCClass[(int)MachineProperty.TYPE].PropertyValue;
                // Example: changing the type from Mill to any type other than Mill or Lathe sets
                // the S row to HIDE. Its value stays in the slot, so SaveProperty still writes the
                // last S factor back. Switching back to Lathe shows the row again with that same
                // value.
                ConversionCClass[(int)ConversionProperty.S].PropertyType = type == MachineType.Mill || type == MachineType.Lathe ? CustomControls.CustomProperty.Type.DBL : CustomControls.CustomProperty.Type.HIDE;
                // Refresh makes the conversion grid query ConversionCClass again, so the changed
                // row type shows without rebuilding the class and without losing the other edits
                // on that tab.
                ConversionGrid.Refresh();
            };
        }
        /// <summary>
        /// Builds every grid from MachineParams and Kin, so both must be set before this is called.
        /// It is also called again after saving.
        /// </summary>
        public void PopulateGrid()
        {
            // StationsTab is removed on every rebuild, and nothing shown adds it back, so the
            // stations grid is filled but never shown.
            TabControl.TabPages.Remove(StationsTab);
            // TmpStr is the same dictionary as LanguageOptions.StrKeys. Every key read below must
            // be present, otherwise the indexer throws KeyNotFoundException partway through and
            // leaves some grids built from the old classes.
            Dictionary<LanguageOptions.StrKey, string> TmpStr = LanguageOptions.StrKeys;
            MachineTab.Text = TmpStr[LanguageOptions.StrKey.MACH_MACH_TAB];
            ConversionTab.Text = TmpStr[LanguageOptions.StrKey.MACH_CONVERSION_TAB];
            DefaultTab.Text = TmpStr[LanguageOptions.StrKey.MACH_DEFAULT_TAB];
            WorkOffsetsTab.Text = TmpStr[LanguageOptions.StrKey.MACH_OFFSET_TAB];
            VarsTab.Text = TmpStr[LanguageOptions.StrKey.MACH_VARS_TAB];
            SpeVarsTabs.Text = TmpStr[LanguageOptions.StrKey.MACH_SPEVARS_TAB];
            KinematicsTab.Text = TmpStr[LanguageOptions.StrKey.MACH_KIN_TAB];
            // This is the only tab title that is a fixed string instead of a localized one.
            StationsTab.Text = "STATIONS";

            // Each call creates new CustomClass objects. Calling PopulateGrid without SaveProperty
            // first therefore throws away every unsaved edit on all tabs and shows the stored
            // values again.
            MachineCClass = new CustomControls.CustomClass();
            // Filling the class with placeholders first lets each property be assigned by its enum
            // index below. The enum order must therefore match these indices and the reads in
            // SaveProperty.
            MachineCClass.AddRange(Enum.GetNames(typeof(MachineProperty)).Length, new CustomControls.CustomProperty());

            // Leading tabs in categories and names are never displayed by the PropertyGrid, but
            // they sort earlier. More tabs place an entry higher, which forces the order of the
            // groups and rows.
            string Tab = "\t\t\t";
            // Worked order for the main group: Type has three name tabs, Plane has one and Tol has
            // none, so the rows appear as Type, Plane, Tol. The group itself has three category
            // tabs and shows above the other machine groups.
            MachineCClass[(int)MachineProperty.TYPE] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_MAIN],
                "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_TYPE],
                MachineParams.Type,
                CustomControls.CustomProperty.Type.NONE
            );
            MachineCClass[(int)MachineProperty.PLANE] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_MAIN],
                "\t" + TmpStr[LanguageOptions.StrKey.MACH_PLANE],
                MachineParams.WorkPlane,
                CustomControls.CustomProperty.Type.NONE
            );
            // The tolerance is passed with the PDBL type, and SaveProperty unboxes it with a
            // (double) cast. Whatever editor that type uses must therefore leave a double in the
            // slot.
            MachineCClass[(int)MachineProperty.TOL] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_MAIN],
                TmpStr[LanguageOptions.StrKey.MACH_TOL],
                MachineParams.Tol,
                CustomControls.CustomProperty.Type.PDBL
            );

            // The circular group uses two category tabs, so it comes after the main group. Inside
            // it, the name tabs two, one and none order the rows as IJK type, auto-detect,
            // correction.
            Tab = "\t\t";
            MachineCClass[(int)MachineProperty.IJKTYPE] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_CIRCULAR],
                "\t\t" + TmpStr[LanguageOptions.StrKey.MACH_IJKTYPE],
                MachineParams.IJKType,
                CustomControls.CustomProperty.Type.NONE
            );
            MachineCClass[(int)MachineProperty.CAUTO] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_CIRCULAR],
                "\t" + TmpStr[LanguageOptions.StrKey.MACH_CIRC_AUTO],
                MachineParams.IJKModeAutoDetect,
                CustomControls.CustomProperty.Type.CHECK
            );
            MachineCClass[(int)MachineProperty.CCOR] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_CIRCULAR],
                TmpStr[LanguageOptions.StrKey.MACH_CIRC_COR],
                MachineParams.CircularMoveCorrection,
                CustomControls.CustomProperty.Type.CHECK
            );
            // With one tab, the absolute/relative group comes third. XYZ has three name tabs and
            // ABC has none, so XYZ is listed first.
            Tab = "\t";
            MachineCClass[(int)MachineProperty.XYZREL] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ABSREL],
                "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_XYZREL],
                MachineParams.XYZRelative,
                CustomControls.CustomProperty.Type.CHECK
            );
            MachineCClass[(int)MachineProperty.ABCREL] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ABSREL],
                TmpStr[LanguageOptions.StrKey.MACH_ABCREL],
                MachineParams.ABCRelative,
                CustomControls.CustomProperty.Type.CHECK
            );
            // With no category tab, the post group sorts after the three groups above it. Its four
            // rows use three, two, one and zero name tabs: enabled, library, folder, extension.
            Tab = "";
            MachineCClass[(int)MachineProperty.POSTENABLED] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_POST],
                "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_POST_ENABLED],
                MachineParams.PostMode,
                CustomControls.CustomProperty.Type.CHECK
            );
            MachineCClass[(int)MachineProperty.POSTLIB] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_POST],
                "\t\t" + TmpStr[LanguageOptions.StrKey.MACH_POST_LIB],
                MachineParams.PostFile,
                CustomControls.CustomProperty.Type.FILE
            );
            MachineCClass[(int)MachineProperty.POSTFOLDER] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_POST],
                "\t" + TmpStr[LanguageOptions.StrKey.MACH_POST_FOLDER],
                MachineParams.PostFolder,
                CustomControls.CustomProperty.Type.FOLDER
            );
            // The ?? "" guard only covers a key that maps to a null string. A key missing from the
            // dictionary still throws before this point is reached.
            MachineCClass[(int)MachineProperty.POSTEXT] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_POST],
                TmpStr[LanguageOptions.StrKey.MACH_POST_EXT] ?? "",
                MachineParams.PostExtension,
                CustomControls.CustomProperty.Type.NONE
            );
            // Every one of the twelve slots has been overwritten above before this binding, so the
            // grid never shows a placeholder property.
            MachineGrid.SelectedObject = MachineCClass;

            ConversionCClass = new CustomControls.CustomClass();
            // Same placeholder-then-assign pattern as the machine tab. Here the class is sized
            // from ConversionProperty, whose eleven members must all be assigned below.
            ConversionCClass.AddRange(Enum.GetNames(typeof(ConversionProperty)).Length, new CustomControls.CustomProperty());

            Tab = "\t\t\t";
            // The XYZ factors come from the X, Y and Z of XYZConversionFactor. The group title is
            // a fixed "XYZ" and not a localized key, and its three tabs make it the first group.
            ConversionCClass[(int)ConversionProperty.X] = new
            CustomControls.CustomProperty
            (
                Tab + "XYZ",
                "X",
                MachineParams.XYZConversionFactor.X,
                CustomControls.CustomProperty.Type.DBL
            );
            ConversionCClass[(int)ConversionProperty.Y] = new
            CustomControls.CustomProperty
            (
                Tab + "XYZ",
                "Y",
                MachineParams.XYZConversionFactor.Y,
                CustomControls.CustomProperty.Type.DBL
            );
            ConversionCClass[(int)ConversionProperty.Z] = new
            CustomControls.CustomProperty
            (
                Tab + "XYZ",
                "Z",
                MachineParams.XYZConversionFactor.Z,
                CustomControls.CustomProperty.Type.DBL
            );

            Tab = "\t\t";
            // I, J and K map to the X, Y and Z of IJKConversionFactor. The arc R factor below
            // shares this two-tab group, and all four rows have no name tabs, so they are ordered
            // by their letters.
            ConversionCClass[(int)ConversionProperty.I] = new
            CustomControls.CustomProperty
            (
                Tab + "IJK",
                "I",
                MachineParams.IJKConversionFactor.X,
                CustomControls.CustomProperty.Type.DBL
            );
            ConversionCClass[(int)ConversionProperty.J] = new
            CustomControls.CustomProperty
            (
                Tab + "IJK",
                "J",
                MachineParams.IJKConversionFactor.Y,
                CustomControls.CustomProperty.Type.DBL
            );
            ConversionCClass[(int)ConversionProperty.K] = new
            CustomControls.CustomProperty
            (
                Tab + "IJK",
                "K",
                MachineParams.IJKConversionFactor.Z,
                CustomControls.CustomProperty.Type.DBL
            );
            ConversionCClass[(int)ConversionProperty.R] = new
            CustomControls.CustomProperty
            (
                Tab + "IJK",
                "R",
                MachineParams.RConversionFactor,
                CustomControls.CustomProperty.Type.DBL
            );

            Tab = "\t";
            // F, and S right below it, sit in the one-tab properties group. Whether S is visible
            // depends on the type, as handled below.
            ConversionCClass[(int)ConversionProperty.F] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_PROPERTIES],
                "F",
                MachineParams.FConversionFactor,
                CustomControls.CustomProperty.Type.DBL
            );
            // The S factor is shown only for Mill and Lathe. In other modes it stays in the
            // class, hidden, because SaveProperty still reads it by index.
            if (MachineParams.Type == MachineType.Mill || MachineParams.Type == MachineType.Lathe)
            {
                ConversionCClass[(int)ConversionProperty.S] = new
                CustomControls.CustomProperty
                (
                    Tab + TmpStr[LanguageOptions.StrKey.MACH_PROPERTIES],
                    "S",
                    MachineParams.SConversionFactor,
                    CustomControls.CustomProperty.Type.DBL
                );
            }
            else
            {
                ConversionCClass[(int)ConversionProperty.S] = new
                CustomControls.CustomProperty
                (
                    Tab + TmpStr[LanguageOptions.StrKey.MACH_PROPERTIES],
                    "S",
                    MachineParams.SConversionFactor,
                    CustomControls.CustomProperty.Type.HIDE
                );
            }

            Tab = "";
            // The polar A and R rows form the last group, with no tab. This R is a separate slot
            // from the arc R at ConversionProperty.R, even though both rows are labelled "R".
            ConversionCClass[(int)ConversionProperty.APOLAR] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_POLAR],
                "A",
                MachineParams.APolarConversionFactor,
                CustomControls.CustomProperty.Type.DBL
            );
            ConversionCClass[(int)ConversionProperty.RPOLAR] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_POLAR],
                "R",
                MachineParams.RPolarConversionFactor,
                CustomControls.CustomProperty.Type.DBL
            );
            ConversionGrid.SelectedObject = ConversionCClass;

            // The multi-axis class has eight groups whose category tabs run from seven down to
            // none: conversion, home, rotation A, rotation B, rotation C, origin A, origin B,
            // origin C. That sequence is the order shown on screen.
            MultiAxisCClass = new CustomControls.CustomClass();
            MultiAxisCClass.AddRange(Enum.GetNames(typeof(MultiAxisProperty)).Length, new CustomControls.CustomProperty());
            Tab = "\t\t\t\t\t\t\t";
            // A and B map to the X and Y of ABCConversionFactor, and C maps to its Z.
            MultiAxisCClass[(int)MultiAxisProperty.CONVA] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_CONVERSION_ABC],
                "A",
                MachineParams.ABCConversionFactor.X,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.CONVB] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_CONVERSION_ABC],
                "B",
                MachineParams.ABCConversionFactor.Y,
                CustomControls.CustomProperty.Type.DBL
            );
            // The C axis entries are created hidden, but still saved back with their unchanged
            // values.
            MultiAxisCClass[(int)MultiAxisProperty.CONVC] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_CONVERSION_ABC],
                "C",
                MachineParams.ABCConversionFactor.Z,
                CustomControls.CustomProperty.Type.HIDE
            );

            Tab = "\t\t\t\t\t\t";
            // The home group, with six tabs, follows the conversion group. As with conversion,
            // only its A and B rows are visible.
            MultiAxisCClass[(int)MultiAxisProperty.HOMEA] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_HOME_ABC],
                "A",
                MachineParams.HomePosABC.X,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.HOMEB] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_HOME_ABC],
                "B",
                MachineParams.HomePosABC.Y,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.HOMEC] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_HOME_ABC],
                "C",
                MachineParams.HomePosABC.Z,
                CustomControls.CustomProperty.Type.HIDE
            );

            Tab = "\t\t\t\t\t";
            // Rot[0], Rot[1] and Rot[2] feed the rotation A, B and C groups. Rot must therefore
            // hold at least three entries, or the index throws here and again in SaveProperty.
            MultiAxisCClass[(int)MultiAxisProperty.ROTAX] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ROT_A],
                "X",
                MachineParams.Rot[0].X,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.ROTAY] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ROT_A],
                "Y",
                MachineParams.Rot[0].Y,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.ROTAZ] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ROT_A],
                "Z",
                MachineParams.Rot[0].Z,
                CustomControls.CustomProperty.Type.DBL
            );

            Tab = "\t\t\t\t";
            MultiAxisCClass[(int)MultiAxisProperty.ROTBX] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ROT_B],
                "X",
                MachineParams.Rot[1].X,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.ROTBY] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ROT_B],
                "Y",
                MachineParams.Rot[1].Y,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.ROTBZ] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ROT_B],
                "Z",
                MachineParams.Rot[1].Z,
                CustomControls.CustomProperty.Type.DBL
            );

            Tab = "\t\t\t";
            // The C rotation rows are hidden like the C conversion and home rows, which leaves
            // only A and B editable on this tab.
            MultiAxisCClass[(int)MultiAxisProperty.ROTCX] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ROT_C],
                "X",
                MachineParams.Rot[2].X,
                CustomControls.CustomProperty.Type.HIDE
            );
            MultiAxisCClass[(int)MultiAxisProperty.ROTCY] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ROT_C],
                "Y",
                MachineParams.Rot[2].Y,
                CustomControls.CustomProperty.Type.HIDE
            );
            MultiAxisCClass[(int)MultiAxisProperty.ROTCZ] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ROT_C],
                "Z",
                MachineParams.Rot[2].Z,
                CustomControls.CustomProperty.Type.HIDE
            );

            Tab = "\t\t";
            // Ori[0] to Ori[2] feed the origin A, B and C groups and share the three-entry
            // requirement stated for Rot.
            MultiAxisCClass[(int)MultiAxisProperty.ORIAX] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_A],
                "X",
                MachineParams.Ori[0].X,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.ORIAY] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_A],
                "Y",
                MachineParams.Ori[0].Y,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.ORIAZ] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_A],
                "Z",
                MachineParams.Ori[0].Z,
                CustomControls.CustomProperty.Type.DBL
            );

            Tab = "\t";
            MultiAxisCClass[(int)MultiAxisProperty.ORIBX] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_B],
                "X",
                MachineParams.Ori[1].X,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.ORIBY] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_B],
                "Y",
                MachineParams.Ori[1].Y,
                CustomControls.CustomProperty.Type.DBL
            );
            MultiAxisCClass[(int)MultiAxisProperty.ORIBZ] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_B],
                "Z",
                MachineParams.Ori[1].Z,
                CustomControls.CustomProperty.Type.DBL
            );

            Tab = "";
            MultiAxisCClass[(int)MultiAxisProperty.ORICX] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_C],
                "X",
                MachineParams.Ori[2].X,
                CustomControls.CustomProperty.Type.HIDE
            );
            MultiAxisCClass[(int)MultiAxisProperty.ORICY] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_C],
                "Y",
                MachineParams.Ori[2].Y,
                CustomControls.CustomProperty.Type.HIDE
            );
            MultiAxisCClass[(int)MultiAxisProperty.ORICZ] = new
            CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_C],
                "Z",
                MachineParams.Ori[2].Z,
                CustomControls.CustomProperty.Type.HIDE
            );
            MultiAxisGrid.SelectedObject = MultiAxisCClass;
            
            // The stations class is filled from DefaultStationsParams and two MachineParams fields
            // in every mode, even though its tab is removed at the start of each rebuild.
            StationsCClass = new CustomControls.CustomClass();
            StationsCClass.AddRange(Enum.GetNames(typeof(BevelMultiProperty)).Length, new CustomControls.CustomProperty());
            Tab = "\t";
            // NB and MASTER use the PINT type and ID_SHIFT uses INT. SaveProperty unboxes all
            // three with an (int) cast, so their editors must keep an int in the slot.
            StationsCClass[(int)BevelMultiProperty.STATION_NB] = new CustomControls.CustomProperty
            (
                Tab + "STATION",
                "NB",
                MachineParams.DefaultStationsParams.Nb ,
                CustomControls.CustomProperty.Type.PINT
            );
            StationsCClass[(int)BevelMultiProperty.STATION_MASTER] = new CustomControls.CustomProperty
            (
                Tab + "STATION",
                "MASTER",
                MachineParams.DefaultStationsParams.Master,
                CustomControls.CustomProperty.Type.PINT
            );
            StationsCClass[(int)BevelMultiProperty.STATION_ID_SHIFT] = new CustomControls.CustomProperty
            (
                Tab + "STATION",
                "ID_SHIFT",
                MachineParams.StationIdShift,
                CustomControls.CustomProperty.Type.INT
            );
            // The axis row holds a StationsParams.StationAxis value with the NONE type, and
            // SaveProperty casts it back to that enum.
            StationsCClass[(int)BevelMultiProperty.STATION_AXIS] = new CustomControls.CustomProperty
            (
                Tab + "STATION",
                "AXIS",
                MachineParams.DefaultStationsParams.Axis,
                CustomControls.CustomProperty.Type.NONE
            );
            StationsCClass[(int)BevelMultiProperty.STATION_OFFSET_CONV] = new CustomControls.CustomProperty
            (
                Tab + "STATION",
                "OFFSET_CONVERSION_FACTOR",
                MachineParams.StationOffsetConversionFactor,
                CustomControls.CustomProperty.Type.DBL
            );
            SationsGrid.SelectedObject = StationsCClass;


            // The default tab covers origin, home, the default material box and the tool defaults,
            // fifteen slots in all.
            DefaultCClass = new CustomControls.CustomClass();
            DefaultCClass.AddRange(Enum.GetNames(typeof(DefaultProperty)).Length, new CustomControls.CustomProperty());
            Tab = "\t";
            // The origin group has one tab and is shown first. The home, material and tool groups
            // have no tab, so among themselves they are ordered by their localized titles.
            DefaultCClass[(int)DefaultProperty.ORIGINX] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_XYZ],
                "X",
                MachineParams.XYZReference.X,
                CustomControls.CustomProperty.Type.DBL
            );
            DefaultCClass[(int)DefaultProperty.ORIGINY] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_XYZ],
                "Y",
                MachineParams.XYZReference.Y,
                CustomControls.CustomProperty.Type.DBL
            );
            DefaultCClass[(int)DefaultProperty.ORIGINZ] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_ORI_XYZ],
                "Z",
                MachineParams.XYZReference.Z,
                CustomControls.CustomProperty.Type.DBL
            );

            Tab = "";
            DefaultCClass[(int)DefaultProperty.HOMEX] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_HOME],
                "X",
                MachineParams.HomePosXYZ.X,
                CustomControls.CustomProperty.Type.DBL
            );
            DefaultCClass[(int)DefaultProperty.HOMEY] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_HOME],
                "Y",
                MachineParams.HomePosXYZ.Y,
                CustomControls.CustomProperty.Type.DBL
            );
            DefaultCClass[(int)DefaultProperty.HOMEZ] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_HOME],
                "Z",
                MachineParams.HomePosXYZ.Z,
                CustomControls.CustomProperty.Type.DBL
            );

            Tab = "";
            // The material rows get five tabs for X Min down to none for Z Max, so they show as X
            // Min, Y Min, Z Min, X Max, Y Max, Z Max rather than in alphabetical order.
            DefaultCClass[(int)DefaultProperty.MATXMIN] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_MAT_DIM],
                "\t\t\t\t\tX Min",
                MachineParams.DefaultMatMin.X,
                CustomControls.CustomProperty.Type.DBL
            );
            DefaultCClass[(int)DefaultProperty.MATYMIN] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_MAT_DIM],
                "\t\t\t\tY Min",
                MachineParams.DefaultMatMin.Y,
                CustomControls.CustomProperty.Type.DBL
            );
            DefaultCClass[(int)DefaultProperty.MATZMIN] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_MAT_DIM],
                "\t\t\tZ Min",
                MachineParams.DefaultMatMin.Z,
                CustomControls.CustomProperty.Type.DBL
            );
            DefaultCClass[(int)DefaultProperty.MATXMAX] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_MAT_DIM],
                "\t\tX Max",
                MachineParams.DefaultMatMax.X,
                CustomControls.CustomProperty.Type.DBL
            );
            DefaultCClass[(int)DefaultProperty.MATYMAX] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_MAT_DIM],
                "\tY Max",
                MachineParams.DefaultMatMax.Y,
                CustomControls.CustomProperty.Type.DBL
            );
            DefaultCClass[(int)DefaultProperty.MATZMAX] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_MAT_DIM],
                "Z Max",
                MachineParams.DefaultMatMax.Z,
                CustomControls.CustomProperty.Type.DBL
            );

            Tab = "";
            // Inside the tool group, the name tabs two, one and none order the rows as default
            // tool, rapid feed, convert-to-rapid.
            DefaultCClass[(int)DefaultProperty.TOOL] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_TOOL],
                "\t\t" + TmpStr[LanguageOptions.StrKey.MACH_DEF_TOOL],
                MachineParams.DefaultTool,
                CustomControls.CustomProperty.Type.NONE
            );
            DefaultCClass[(int)DefaultProperty.RAPIDF] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_TOOL],
                "\t" + TmpStr[LanguageOptions.StrKey.MACH_DEF_RAPIDF],
                MachineParams.DefaultRapidFeed,
                CustomControls.CustomProperty.Type.PDBL
            );
            DefaultCClass[(int)DefaultProperty.RAPIDFCONV] = new CustomControls.CustomProperty
            (
                Tab + TmpStr[LanguageOptions.StrKey.MACH_TOOL],
                TmpStr[LanguageOptions.StrKey.MACH_DEF_RAPIDFCONV],
                MachineParams.ConvertToRapidAtRapidFeed,
                CustomControls.CustomProperty.Type.CHECK
            );
            DefaultGrid.SelectedObject = DefaultCClass;

            // The list tabs are built by separate methods that the context-menu handlers also
            // call. A menu action therefore rebuilds only its own grid from the list in
            // MachineParams, which leaves unsaved edits on the other tabs intact but replaces
            // unsaved value edits in that same grid with the stored values.
            PopulateOffsetsGrid(MachineParams.OffSetTables);
            PopulateVarsGrid(MachineParams.Vars);
            PopulateSpeVarsGrid(MachineParams.SpecificVars);
            // Without a Kinematics object the tab is removed, and SaveProperty skips the kinematic
            // read-back.
            if (Kin != null)
                PopulateKinematicsGrid(Kin);
            else
                TabControl.TabPages.Remove(KinematicsTab);
        }
        /// <summary>
        /// Rebuilds the offset grid from the list. The 5-per-table order (name, id, X, Y, Z) is
        /// what SaveProperty indexes by.
        /// </summary>
        private void PopulateOffsetsGrid(List<OffsetTable> offsettables)
        {
            Dictionary<LanguageOptions.StrKey, string> TmpStr = LanguageOptions.StrKeys;
            // Every table's rows use its Name as category, so its five rows group together. The
            // rename, remove and reset handlers find the table in MachineParams by matching that
            // category.
            OffsetTablesCClass = new CustomControls.CustomClass();
            // Option 0 is "NONE", and ID stays 0 unless a visible table is marked Active.
            CustomControls.StrList StrList = new CustomControls.StrList(0, new List<string> { "NONE" });

            for (int i = 0; i < offsettables.Count(); i++)
            {
                // Hidden tables still get their 5 properties, with the HIDE type, so the i * 5
                // indexing in SaveProperty holds for every table.
                if (!(offsettables[i].Hide))
                {
                    // The name row uses the NONE type and is editable. An edit to it is caught by
                    // the PropertyValueChanged handler from IniEventsOffsetGrid, which renames the
                    // table in MachineParams at once instead of waiting for SaveProperty.
                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "\t\t" + TmpStr[LanguageOptions.StrKey.MACH_OFFSET_NAME],
                        offsettables[i].Name,
                        CustomControls.CustomProperty.Type.NONE
                    ));
                    // The ID row shows i, the table's position in the full list including hidden
                    // tables, as a string. Because it is READONLY, SaveProperty skips it.
                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "\t" + TmpStr[LanguageOptions.StrKey.MACH_OFFSET_ID],
                        i.ToString(),
                        CustomControls.CustomProperty.Type.READONLY
                    ));
                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "X",
                        offsettables[i].XYZOffset.X,
                        CustomControls.CustomProperty.Type.DBL
                    ));

                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "Y",
                        offsettables[i].XYZOffset.Y,
                        CustomControls.CustomProperty.Type.DBL
                    ));
                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "Z",
                        offsettables[i].XYZOffset.Z,
                        CustomControls.CustomProperty.Type.DBL
                    ));
                    // Example: tables [A hidden, B, C active] give the options ["NONE", "B", "C"]
                    // with ID 2. Option positions differ from table positions whenever tables are
                    // hidden, which is why SaveProperty matches the choice by name.
                    StrList.Options.Add(offsettables[i].Name);

                    // If more than one visible table is marked Active, the last one in list order
                    // decides ID, because each match overwrites it.
                    if (offsettables[i].Active)
                    {
                        // ID is the option just added: Options only grows for visible tables.
                        StrList.ID = StrList.Options.Count - 1;
                    }
                }
                else
                {
                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "\t\t" + TmpStr[LanguageOptions.StrKey.MACH_OFFSET_NAME],
                        offsettables[i].Name,
                        CustomControls.CustomProperty.Type.HIDE
                    ));
                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "\t" + TmpStr[LanguageOptions.StrKey.MACH_OFFSET_ID],
                        i.ToString(),
                        CustomControls.CustomProperty.Type.HIDE
                    ));
                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "X",
                        offsettables[i].XYZOffset.X,
                        CustomControls.CustomProperty.Type.HIDE
                    ));

                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "Y",
                        offsettables[i].XYZOffset.Y,
                        CustomControls.CustomProperty.Type.HIDE
                    ));
                    OffsetTablesCClass.Add(new CustomControls.CustomProperty
                    (
                        offsettables[i].Name,
                        "Z",
                        offsettables[i].XYZOffset.Z,
                        CustomControls.CustomProperty.Type.HIDE
                    ));
                }
            }
            // Added after all tables so it is the last property, which SaveProperty reads at Count
            // - 1.
            OffsetTablesCClass.Add(new CustomControls.CustomProperty
            (
                "\tMAIN",
                "ACTIVE_OFFSET",
                StrList,
                CustomControls.CustomProperty.Type.STRLLIST
            ));
            // The selector is the final property added, so after binding the grid shows it under
            // the "\tMAIN" group, which has one tab and so sits above the table groups whose names
            // have none.
            OffsetsGrid.SelectedObject = OffsetTablesCClass;
        }
        /// <summary>
        /// Each variable gets three rows grouped under its Name: name, link and value. Only the
        /// name row has a tab prefix, so it shows first in its group.
        /// </summary>
        private void PopulateVarsGrid(List<Var> Vars)
        {
            Dictionary<LanguageOptions.StrKey, string> TmpStr = LanguageOptions.StrKeys;
            VarsCClass = new CustomControls.CustomClass();
            // The variable names act as category keys. Two variables with the same name would fall
            // into one group and make the name-based lookups in the handlers hit only the first,
            // so the add and rename handlers keep names distinct.
            for (int i = 0; i < Vars.Count(); i++)
            {
                // Hidden variables keep their 3 slots so that index i * 3 stays aligned.
                if (!(Vars[i].Hide))
                {
                    VarsCClass.Add(new CustomControls.CustomProperty
                    (
                        Vars[i].Name,
                        "\t\t" + TmpStr[LanguageOptions.StrKey.MACH_VAR_NAME],
                        Vars[i].Name,
                        CustomControls.CustomProperty.Type.NONE
                    ));
                    // The link row holds a Var.VarLink value with the NONE type, and SaveProperty
                    // casts it straight back to that enum.
                    VarsCClass.Add(new CustomControls.CustomProperty
                    (
                        Vars[i].Name,
                        TmpStr[LanguageOptions.StrKey.MACH_VAR_LINK],
                        Vars[i].Link,
                        CustomControls.CustomProperty.Type.NONE
                    ));
                    // Example: a stored "2.5" parses to the double 2.5 and is shown as a number.
                    // SaveProperty turns it back into "2.5" with the invariant culture, so the
                    // stored text keeps a dot whatever the user's locale is.
                    VarsCClass.Add(new CustomControls.CustomProperty
                    (
                        Vars[i].Name,
                        TmpStr[LanguageOptions.StrKey.MACH_VAR_DEF],
                        // A value that is not a number (e.g. "OFF") is shown and saved as text.
                        double.TryParse(Vars[i].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? (object)v : Vars[i].Value,
                        CustomControls.CustomProperty.Type.DBL
                    ));
                }
                else
                {
                    VarsCClass.Add(new CustomControls.CustomProperty
                    (
                        Vars[i].Name,
                        "\t\t" + TmpStr[LanguageOptions.StrKey.MACH_VAR_NAME],
                        Vars[i].Name,
                        CustomControls.CustomProperty.Type.HIDE
                    ));
                    VarsCClass.Add(new CustomControls.CustomProperty
                    (
                        Vars[i].Name,
                        TmpStr[LanguageOptions.StrKey.MACH_VAR_LINK],
                        Vars[i].Link,
                        CustomControls.CustomProperty.Type.HIDE
                    ));
                    // The hidden value row keeps the raw string without trying to parse it.
                    // Convert.ToString in SaveProperty then returns that same string, so hidden
                    // values round-trip unchanged.
                    VarsCClass.Add(new CustomControls.CustomProperty
                    (
                        Vars[i].Name,
                        TmpStr[LanguageOptions.StrKey.MACH_VAR_DEF],
                        Vars[i].Value,
                        CustomControls.CustomProperty.Type.HIDE
                    ));
                }
            }
            VarsGrid.SelectedObject = VarsCClass;
        }
        /// <summary>
        /// Each specific variable gets two rows under its Name: name and value. Both use the NONE
        /// type and hold strings, which is why SaveProperty reads both with a (string) cast.
        /// </summary>
        private void PopulateSpeVarsGrid(List<Var> SpeVars)
        {
            Dictionary<LanguageOptions.StrKey, string> TmpStr = LanguageOptions.StrKeys;
            SpeVarsCClass = new CustomControls.CustomClass();
            for (int i = 0; i < SpeVars.Count(); i++)
            {
                // Hidden entries keep their 2 slots so that index i * 2 stays aligned.
                if (!(SpeVars[i].Hide))
                {
                    SpeVarsCClass.Add(new CustomControls.CustomProperty
                    (
                        SpeVars[i].Name,
                        "\t\t" + TmpStr[LanguageOptions.StrKey.MACH_SPEVAR_NAME],
                        SpeVars[i].Name,
                        CustomControls.CustomProperty.Type.NONE
                    ));
                    SpeVarsCClass.Add(new CustomControls.CustomProperty
                    (
                        SpeVars[i].Name,
                        TmpStr[LanguageOptions.StrKey.MACH_SPEVAR_DEF],
                        SpeVars[i].Value,
                        CustomControls.CustomProperty.Type.NONE
                    ));
                }
                else
                {
                    SpeVarsCClass.Add(new CustomControls.CustomProperty
                    (
                        SpeVars[i].Name,
                        "\t\t" + TmpStr[LanguageOptions.StrKey.MACH_SPEVAR_NAME],
                        SpeVars[i].Name,
                        CustomControls.CustomProperty.Type.HIDE
                    ));
                    SpeVarsCClass.Add(new CustomControls.CustomProperty
                    (
                        SpeVars[i].Name,
                        TmpStr[LanguageOptions.StrKey.MACH_SPEVAR_DEF],
                        SpeVars[i].Value,
                        CustomControls.CustomProperty.Type.HIDE
                    ));
                }
            }
            SpeVarsGrid.SelectedObject = SpeVarsCClass;
        }
        /// <summary>
        /// Builds one category per kinematic element plus a main category. The order of the
        /// properties added here defines the layout SaveProperty reads.
        /// </summary>
        private void PopulateKinematicsGrid(Kinematics kin)
        {
            Dictionary<LanguageOptions.StrKey, string> TmpStr = LanguageOptions.StrKeys;
            // The class is rebuilt from Kin.Elements on every call. After an add or remove the
            // grid matches the list at once, and any unsaved edits on this tab are replaced by the
            // stored element values.
            KinematicsCClass = new CustomControls.CustomClass();
            // The loop iterates over the Kin field, not the kin parameter. Every caller shown
            // passes Kin.
            for (int i = 0; i < Kin.Elements.Count(); i++)
            {
                // The category is the element index as text, and the remove menu parses it back
                // into an index.
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\t\t\t\t\t\t\t\t\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_FILE],
                    Kin.Elements[i].GeoFile,
                    CustomControls.CustomProperty.Type.FILE
                ));
                // The station id is hidden but still added, so the 11-property stride per element
                // that SaveProperty relies on is kept.
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\t\t\t\t\t\t\t\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_STATION_ID],
                    Kin.Elements[i].ToolStation,
                    CustomControls.CustomProperty.Type.HIDE
                ));
                // The element type is an enum value with the NONE type, and SaveProperty casts it
                // to Kinematics.ElementType.
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\t\t\t\t\t\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_TYPE],
                    Kin.Elements[i].Type,
                    CustomControls.CustomProperty.Type.NONE
                ));
                // Name tabs drop from eleven on the file row to none on RZ, with nine skipped. The
                // rows therefore stay in add order: file, station, type, color, wireframe, DX, DY,
                // DZ, RX, RY, RZ.
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\t\t\t\t\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_COLOR],
                    Kin.Elements[i].Color,
                    CustomControls.CustomProperty.Type.COLOR
                ));
                // The wireframe row shows the element's transparent flag, and SaveProperty passes
                // it back to the Element constructor at the same position.
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\t\t\t\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_WIREFRAME],
                    Kin.Elements[i].transparent,
                    CustomControls.CustomProperty.Type.CHECK
                ));
                // DX, DY and DZ go through unchanged in both directions, unlike the three
                // rotations below.
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\t\t\t\t\tDX",
                    Kin.Elements[i].DX,
                    CustomControls.CustomProperty.Type.DBL
                ));

                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\t\t\t\tDY",
                    Kin.Elements[i].DY,
                    CustomControls.CustomProperty.Type.DBL
                ));
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\t\t\tDZ",
                    Kin.Elements[i].DZ,
                    CustomControls.CustomProperty.Type.DBL
                ));

                // Rotations are stored in radians and shown in degrees. For example, RX = π/2 is
                // displayed as 90. SaveProperty converts them back.
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\t\tRX",
                    (Kin.Elements[i].RX * 180) / Math.PI,
                    CustomControls.CustomProperty.Type.DBL
                ));
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "\tRY",
                    (Kin.Elements[i].RY * 180) / Math.PI,
                    CustomControls.CustomProperty.Type.DBL
                ));
                // Example: RZ = π is shown as 180. A 45 typed into the grid is saved as π/4, about
                // 0.785.
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    i.ToString(),
                    "RZ",
                    ((Kin.Elements[i].RZ * 180) / Math.PI),
                    CustomControls.CustomProperty.Type.DBL
                ));
            }
            // In STATIONS mode the main kinematic properties are still added, but hidden, so the
            // trailing block is always 6 entries long. SaveProperty's "Count - 12" bound and
            // j-based reads depend on that count.
            if (MachineParams.Mode != MachiningMode.Stations)
            {
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_KIN_TABLE_X],
                    Kin.TableX,
                    CustomControls.CustomProperty.Type.CHECK
                ));
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_KIN_TABLE_Y],
                    Kin.TableY,
                    CustomControls.CustomProperty.Type.CHECK
                ));
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_KIN_TABLE_Z],
                    Kin.TableZ,
                    CustomControls.CustomProperty.Type.CHECK
                ));
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_IS_RCP],
                    MachineParams.IsRCP,
                    CustomControls.CustomProperty.Type.CHECK
                ));
                // The StrList starts at the integer value of the current mode. The six options
                // must stay in the MachiningMode order, because that integer becomes the selected
                // index and the chosen index is cast back to a mode on save.
                CustomControls.StrList StrList = new CustomControls.StrList((int)MachineParams.Mode, new List<string> { TmpStr[LanguageOptions.StrKey.MACH_ROT_TYPE_NONE], TmpStr[LanguageOptions.StrKey.MACH_ROT_TYPE_4A], TmpStr[LanguageOptions.StrKey.MACH_ROT_TYPE_4AH], TmpStr[LanguageOptions.StrKey.MACH_ROT_TYPE_5A], TmpStr[LanguageOptions.StrKey.MACH_ROT_TYPE_5AH], TmpStr[LanguageOptions.StrKey.MACH_ROT_TYPE_5AHH] });
                // Like the three table flags and RCP before it, this row has no name tab, so those
                // five rows sort among themselves by their labels. Reverse Kinematics, which has
                // two name tabs, is shown above them.
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_ROT_TYPE],
                    StrList,
                    CustomControls.CustomProperty.Type.STRLLIST
                ));
            }
            else
            {
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_KIN_TABLE_X],
                    Kin.TableX,
                    CustomControls.CustomProperty.Type.HIDE
                ));
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_KIN_TABLE_Y],
                    Kin.TableY,
                    CustomControls.CustomProperty.Type.HIDE
                ));
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_KIN_TABLE_Z],
                    Kin.TableZ,
                    CustomControls.CustomProperty.Type.HIDE
                ));
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_IS_RCP],
                    MachineParams.IsRCP,
                    CustomControls.CustomProperty.Type.HIDE
                ));
                KinematicsCClass.Add(new CustomControls.CustomProperty
                (
                    "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                    TmpStr[LanguageOptions.StrKey.MACH_ROT_TYPE],
                    MachineParams.Mode,
                    CustomControls.CustomProperty.Type.HIDE
                ));
            }
            // Reverse Kinematics is added in both modes and must remain the last property, at j +
            // 5 in SaveProperty.
            KinematicsCClass.Add(new CustomControls.CustomProperty
            (
                "\t\t\t" + TmpStr[LanguageOptions.StrKey.MACH_KIN_MAIN],
                "\t\tReverse Kinematics",
                MachineParams.ReverseKin,
                CustomControls.CustomProperty.Type.CHECK
            ));
            // Binding the new class replaces whatever element the user had selected. Index-based
            // removal always refers to the list as it was just built.
            KinematicsGrid.SelectedObject = KinematicsCClass;
        }
        /// <summary>
        /// Copies every grid value back into MachineParams and Kin. The casts assume each property
        /// still holds the type it was created with, so a property whose value type changed throws
        /// InvalidCastException here.
        /// </summary>
        public void SaveProperty()
        {
            // The machine tab is read first. Each slot is unboxed to the exact type its populate
            // call stored, so an enum, bool or double stays valid only while the editor for that
            // row keeps the same type.
            MachineParams.PostMode = (bool)MachineCClass[(int)MachineProperty.POSTENABLED].PropertyValue;
            MachineParams.PostFile = (string)MachineCClass[(int)MachineProperty.POSTLIB].PropertyValue;
            MachineParams.PostFolder = (string)MachineCClass[(int)MachineProperty.POSTFOLDER].PropertyValue;
            MachineParams.PostExtension = (string)MachineCClass[(int)MachineProperty.POSTEXT].PropertyValue;

            // The type is saved here, so on the rebuild at the end the S row is shown or hidden
            // according to the saved type, the same choice the constructor's handler made live.
            MachineParams.Type = (MachineType)MachineCClass[(int)MachineProperty.TYPE].PropertyValue;
            MachineParams.WorkPlane = (WorkingPlane)MachineCClass[(int)MachineProperty.PLANE].PropertyValue;
            MachineParams.Tol = (double)MachineCClass[(int)MachineProperty.TOL].PropertyValue;
            MachineParams.IJKType = (ArcType)MachineCClass[(int)MachineProperty.IJKTYPE].PropertyValue;
            MachineParams.IJKModeAutoDetect = (bool)MachineCClass[(int)MachineProperty.CAUTO].PropertyValue;
            MachineParams.CircularMoveCorrection = (bool)MachineCClass[(int)MachineProperty.CCOR].PropertyValue;
            MachineParams.XYZRelative = (bool)MachineCClass[(int)MachineProperty.XYZREL].PropertyValue;
            MachineParams.ABCRelative = (bool)MachineCClass[(int)MachineProperty.ABCREL].PropertyValue;

            MachineParams.XYZConversionFactor.X = (double)ConversionCClass[(int)ConversionProperty.X].PropertyValue;
            MachineParams.XYZConversionFactor.Y = (double)ConversionCClass[(int)ConversionProperty.Y].PropertyValue;
            MachineParams.XYZConversionFactor.Z = (double)ConversionCClass[(int)ConversionProperty.Z].PropertyValue;
            MachineParams.IJKConversionFactor.X = (double)ConversionCClass[(int)ConversionProperty.I].PropertyValue;
            MachineParams.IJKConversionFactor.Y = (double)ConversionCClass[(int)ConversionProperty.J].PropertyValue;
            MachineParams.IJKConversionFactor.Z = (double)ConversionCClass[(int)ConversionProperty.K].PropertyValue;
            MachineParams.RConversionFactor = (double)ConversionCClass[(int)ConversionProperty.R].PropertyValue;
            MachineParams.FConversionFactor = (double)ConversionCClass[(int)ConversionProperty.F].PropertyValue;
            // S is written even when its row is hidden. It keeps the value it was created with, or
            // the last value edited while the row was visible.
            MachineParams.SConversionFactor = (double)ConversionCClass[(int)ConversionProperty.S].PropertyValue;
            MachineParams.APolarConversionFactor = (double)ConversionCClass[(int)ConversionProperty.APOLAR].PropertyValue;
            MachineParams.RPolarConversionFactor = (double)ConversionCClass[(int)ConversionProperty.RPOLAR].PropertyValue;

            MachineParams.XYZReference.X = (double)DefaultCClass[(int)DefaultProperty.ORIGINX].PropertyValue;
            MachineParams.XYZReference.Y = (double)DefaultCClass[(int)DefaultProperty.ORIGINY].PropertyValue;
            MachineParams.XYZReference.Z = (double)DefaultCClass[(int)DefaultProperty.ORIGINZ].PropertyValue;
            MachineParams.HomePosXYZ.X = (double)DefaultCClass[(int)DefaultProperty.HOMEX].PropertyValue;
            MachineParams.HomePosXYZ.Y = (double)DefaultCClass[(int)DefaultProperty.HOMEY].PropertyValue;
            MachineParams.HomePosXYZ.Z = (double)DefaultCClass[(int)DefaultProperty.HOMEZ].PropertyValue;
            MachineParams.DefaultMatMin.X = (double)DefaultCClass[(int)DefaultProperty.MATXMIN].PropertyValue;
            MachineParams.DefaultMatMin.Y = (double)DefaultCClass[(int)DefaultProperty.MATYMIN].PropertyValue;
            MachineParams.DefaultMatMin.Z = (double)DefaultCClass[(int)DefaultProperty.MATZMIN].PropertyValue;
            MachineParams.DefaultMatMax.X = (double)DefaultCClass[(int)DefaultProperty.MATXMAX].PropertyValue;
            MachineParams.DefaultMatMax.Y = (double)DefaultCClass[(int)DefaultProperty.MATYMAX].PropertyValue;
            MachineParams.DefaultMatMax.Z = (double)DefaultCClass[(int)DefaultProperty.MATZMAX].PropertyValue;
            MachineParams.DefaultTool = (string)DefaultCClass[(int)DefaultProperty.TOOL].PropertyValue;
            MachineParams.DefaultRapidFeed = (double)DefaultCClass[(int)DefaultProperty.RAPIDF].PropertyValue;
            MachineParams.ConvertToRapidAtRapidFeed = (bool)DefaultCClass[(int)DefaultProperty.RAPIDFCONV].PropertyValue;

            MachineParams.ABCConversionFactor.X = (double)MultiAxisCClass[(int)MultiAxisProperty.CONVA].PropertyValue;
            MachineParams.ABCConversionFactor.Y = (double)MultiAxisCClass[(int)MultiAxisProperty.CONVB].PropertyValue;
            MachineParams.ABCConversionFactor.Z = (double)MultiAxisCClass[(int)MultiAxisProperty.CONVC].PropertyValue;
            MachineParams.HomePosABC.X = (double)MultiAxisCClass[(int)MultiAxisProperty.HOMEA].PropertyValue;
            MachineParams.HomePosABC.Y = (double)MultiAxisCClass[(int)MultiAxisProperty.HOMEB].PropertyValue;
            MachineParams.HomePosABC.Z = (double)MultiAxisCClass[(int)MultiAxisProperty.HOMEC].PropertyValue;
            // Rot and Ori must still hold at least three entries, exactly as PopulateGrid
            // required.
            MachineParams.Rot[0].X = (double)MultiAxisCClass[(int)MultiAxisProperty.ROTAX].PropertyValue;
            MachineParams.Rot[0].Y = (double)MultiAxisCClass[(int)MultiAxisProperty.ROTAY].PropertyValue;
            MachineParams.Rot[0].Z = (double)MultiAxisCClass[(int)MultiAxisProperty.ROTAZ].PropertyValue;
            MachineParams.Rot[1].X = (double)MultiAxisCClass[(int)MultiAxisProperty.ROTBX].PropertyValue;
            MachineParams.Rot[1].Y = (double)MultiAxisCClass[(int)MultiAxisProperty.ROTBY].PropertyValue;
            MachineParams.Rot[1].Z = (double)MultiAxisCClass[(int)MultiAxisProperty.ROTBZ].PropertyValue;
            MachineParams.Rot[2].X = (double)MultiAxisCClass[(int)MultiAxisProperty.ROTCX].PropertyValue;
            MachineParams.Rot[2].Y = (double)MultiAxisCClass[(int)MultiAxisProperty.ROTCY].PropertyValue;
            MachineParams.Rot[2].Z = (double)MultiAxisCClass[(int)MultiAxisProperty.ROTCZ].PropertyValue;
            MachineParams.Ori[0].X = (double)MultiAxisCClass[(int)MultiAxisProperty.ORIAX].PropertyValue;
            MachineParams.Ori[0].Y = (double)MultiAxisCClass[(int)MultiAxisProperty.ORIAY].PropertyValue;
            MachineParams.Ori[0].Z = (double)MultiAxisCClass[(int)MultiAxisProperty.ORIAZ].PropertyValue;
            MachineParams.Ori[1].X = (double)MultiAxisCClass[(int)MultiAxisProperty.ORIBX].PropertyValue;
            MachineParams.Ori[1].Y = (double)MultiAxisCClass[(int)MultiAxisProperty.ORIBY].PropertyValue;
            MachineParams.Ori[1].Z = (double)MultiAxisCClass[(int)MultiAxisProperty.ORIBZ].PropertyValue;
            MachineParams.Ori[2].X = (double)MultiAxisCClass[(int)MultiAxisProperty.ORICX].PropertyValue;
            MachineParams.Ori[2].Y = (double)MultiAxisCClass[(int)MultiAxisProperty.ORICY].PropertyValue;
            MachineParams.Ori[2].Z = (double)MultiAxisCClass[(int)MultiAxisProperty.ORICZ].PropertyValue;

            // The stations grid is read back only in STATIONS mode. In any other mode, edits on
            // that tab are discarded.
            if (MachineParams.Mode == MachiningMode.Stations)
            {
                MachineParams.DefaultStationsParams.Nb = (int)StationsCClass[(int)BevelMultiProperty.STATION_NB].PropertyValue;
                MachineParams.DefaultStationsParams.Master = (int)StationsCClass[(int)BevelMultiProperty.STATION_MASTER].PropertyValue;
                MachineParams.StationIdShift = (int)StationsCClass[(int)BevelMultiProperty.STATION_ID_SHIFT].PropertyValue;
                MachineParams.DefaultStationsParams.Axis = (StationsParams.StationAxis)StationsCClass[(int)BevelMultiProperty.STATION_AXIS].PropertyValue;
                MachineParams.StationOffsetConversionFactor = (double)StationsCClass[(int)BevelMultiProperty.STATION_OFFSET_CONV].PropertyValue;
            }

            // The loop bound is MachineParams.OffSetTables.Count, not the property count. The two
            // agree because every menu action that changes the list rebuilds the offsets grid
            // right after it.
            for (int i = 0; i < MachineParams.OffSetTables.Count; i++)
            {
                // Offset tables take 5 properties each (name, id, X, Y, Z), and hidden tables are
                // added too, so index i * 5 lines up with table i. The id at i * 5 + 1 is
                // read-only and is not read back.
                MachineParams.OffSetTables[i].Name = (string)OffsetTablesCClass[i * 5].PropertyValue;
                MachineParams.OffSetTables[i].XYZOffset.X = (double)OffsetTablesCClass[i * 5 + 2].PropertyValue;
                MachineParams.OffSetTables[i].XYZOffset.Y = (double)OffsetTablesCClass[i * 5 + 3].PropertyValue;
                MachineParams.OffSetTables[i].XYZOffset.Z = (double)OffsetTablesCClass[i * 5 + 4].PropertyValue;
            }
            // The active-offset selector is always added last by PopulateOffsetsGrid, so it sits
            // at Count - 1.
            CustomControls.StrList tmp = (CustomControls.StrList)OffsetTablesCClass[OffsetTablesCClass.Count - 1].PropertyValue;
            // A null selector leaves every Active flag as it was.
            if (tmp != null)
            {
                foreach (OffsetTable offtab in MachineParams.OffSetTables)
                {
                    // Options[0] is "NONE" and each visible table's name follows it.
                    if (offtab.Name == tmp.Options[tmp.ID])
                    {
                        // Example: with ID 0 the target is "NONE", so every table with any other
                        // name ends up inactive. A named choice sets Active on each table with
                        // that name, which is exactly one table while names stay unique.
                        offtab.Active = true;
                    }
                    else
                    {
                        offtab.Active = false;
                    }
                }
            }

            // The bound is MachineParams.Vars.Count. It matches the grid because add, remove and
            // remove-all each rebuild the variables grid immediately.
            for (int i = 0; i < MachineParams.Vars.Count; i++)
            {
                // Each variable takes 3 properties (name, link, value), hidden or not, so index i
                // * 3 addresses variable i.
                MachineParams.Vars[i].Name = (string)VarsCClass[i * 3].PropertyValue;
                MachineParams.Vars[i].Link = (Var.VarLink)VarsCClass[i * 3 + 1].PropertyValue;
                MachineParams.Vars[i].Value = Convert.ToString(VarsCClass[i * 3 + 2].PropertyValue, CultureInfo.InvariantCulture);
            }

            for (int i = 0; i < MachineParams.SpecificVars.Count; i++)
            {
                // Each specific variable takes 2 properties (name, value), so index i * 2
                // addresses entry i.
                MachineParams.SpecificVars[i].Name = (string)SpeVarsCClass[i * 2].PropertyValue;
                MachineParams.SpecificVars[i].Value = (string)SpeVarsCClass[i * 2 + 1].PropertyValue;
            }

            if (Kin != null)
            {
                // Elements is replaced by a new list built only from the grid, so element objects
                // added to Kin elsewhere since the last rebuild are dropped here.
                Kin.Elements = new List<Kinematics.Element>();
                // With no elements, Count is 6, the loop condition 0 < -6 fails, j stays 0, and
                // the trailing reads start at slot 0.
                int j;
                // Each kinematic element occupies 11 consecutive properties (file, station, type,
                // color, wireframe, DX, DY, DZ, RX, RY, RZ), followed by 6 trailing main
                // properties (table X, Y, Z, RCP, rotation type, reverse). When the loop stops, j
                // points at the first trailing property. For example, with 2 elements Count is 28
                // and the loop runs for j = 0 and 11, stopping at j = 22.
                for (j = 0; j < KinematicsCClass.Count - 12; j += 11)
                {
                    // The station id comes from the hidden slot and so passes through unchanged.
                    // The three rotation slots are converted back from degrees to radians, the
                    // reverse of PopulateKinematicsGrid.
                    Kin.Elements.Add(new Kinematics.Element
                    (
                        (string)KinematicsCClass[j].PropertyValue,
                        (int)KinematicsCClass[j + 1].PropertyValue,
                        (Kinematics.ElementType)KinematicsCClass[j + 2].PropertyValue,
                        (Color)KinematicsCClass[j + 3].PropertyValue,
                        (bool)KinematicsCClass[j + 4].PropertyValue,
                        (double)KinematicsCClass[j + 5].PropertyValue,
                        (double)KinematicsCClass[j + 6].PropertyValue,
                        (double)KinematicsCClass[j + 7].PropertyValue,
                        ((double)KinematicsCClass[j + 8].PropertyValue * Math.PI) / 180,
                        ((double)KinematicsCClass[j + 9].PropertyValue * Math.PI) / 180,
                        ((double)KinematicsCClass[j + 10].PropertyValue * Math.PI) / 180
                    ));
                }
                // The elements are reordered by tool station only after the loop has read them, so
                // the positions in the grid match Kin.Elements only until the next PopulateGrid.
                Kin.Elements = Kin.Elements.OrderBy(el => el.ToolStation).ToList();
                // These reads rely on j having stopped exactly at the first main property. Adding
                // or removing a per-element property without updating the stride of 11 would shift
                // every one of these indices.
                Kin.TableX = (bool)KinematicsCClass[j].PropertyValue;
                Kin.TableY = (bool)KinematicsCClass[j + 1].PropertyValue;
                Kin.TableZ = (bool)KinematicsCClass[j + 2].PropertyValue;
                // IsRCP is written back in every mode. In Stations mode it comes from a hidden
                // slot and so keeps its earlier value.
                MachineParams.IsRCP = (bool)KinematicsCClass[j + 3].PropertyValue;
                // The rotation type is a StrList only when the mode is not STATIONS. In STATIONS
                // mode the hidden property holds the raw mode instead, so the "as" cast yields
                // null and Mode is left unchanged.
                CustomControls.StrList tmp2 = KinematicsCClass[j + 4].PropertyValue as CustomControls.StrList;
                if (tmp2 != null)
                {
                    try
                    {
                        // The StrList index maps directly onto the MachiningMode values: the six
                        // rotation types are listed in the order of that enum, from Standard.
                        MachineParams.Mode = (MachiningMode)tmp2.ID;
                    }
                    catch
                    {
                        MachineParams.Mode = default(MachiningMode);
                    }
                }
                // Reverse Kinematics is read in every mode, because both branches of
                // PopulateKinematicsGrid add it visible and last.
                MachineParams.ReverseKin = (bool)KinematicsCClass[j + 5].PropertyValue;
            }
            // Rebuilding the grids after writing back discards the old CustomClass objects, so
            // later reads come from the saved MachineParams.
            PopulateGrid();
        }
        /// <summary>
        /// Builds the offset menu with add, remove, remove-all and reset items, plus a rename
        /// handler. Every action edits MachineParams.OffSetTables directly and then rebuilds only
        /// the offsets grid.
        /// </summary>
        private void IniEventsOffsetGrid()
        {
            Dictionary<LanguageOptions.StrKey, string> TmpStr = LanguageOptions.StrKeys;
            OffsetTablesCM = new ContextMenu();
            OffsetTablesCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_ADD], new EventHandler((object s, EventArgs ea) =>
            {
                int i = 0;
                // Example: with OffsetTable0 and OffsetTable1 taken, the loop stops at
                // OffsetTable2. A gap, such as a missing OffsetTable1, is filled first.
                string name = "OffsetTable" + i.ToString();
                // Picks the first unused name "OffsetTable0", "OffsetTable1" and so on, so that
                // categories, which are keyed by name, stay unique.
                while (MachineParams.OffSetTables.Find(x => x.Name == name) != null)
                {
                    i++;
                    name = "OffsetTable" + i.ToString();
                }
                // The new table is appended, so it takes the last five slots just before the
                // selector, and its ID row shows its new list position.
                MachineParams.OffSetTables.Add(new OffsetTable(name, false));
                PopulateOffsetsGrid(MachineParams.OffSetTables);
            }));
            OffsetTablesCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_REMOVE], new EventHandler((object s, EventArgs ea) =>
            {
                // A selected group header has no PropertyDescriptor, so right-clicking a category
                // row removes nothing.
                if (OffsetsGrid.SelectedGridItem?.PropertyDescriptor != null)
                {
                    // Tables are found by matching the grid category to the table name, which only
                    // works because names are kept unique.
                    OffsetTable op = MachineParams.OffSetTables.Find(x => x.Name == OffsetsGrid.SelectedGridItem.PropertyDescriptor.Category);
                    if (op != null)
                    {
                        // FindIndex repeats the same category lookup. Since op was just found, the
                        // index is valid and the first table with that name is removed.
                        MachineParams.OffSetTables.RemoveAt(MachineParams.OffSetTables.FindIndex(x => x.Name == OffsetsGrid.SelectedGridItem.PropertyDescriptor.Category));
                        PopulateOffsetsGrid(MachineParams.OffSetTables);
                    }
                }
            }));
            OffsetTablesCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_REMOVE_ALL], new EventHandler((object s, EventArgs ea) =>
            {
                // Remove-all keeps a single active "\tOrigin" table, so the list never becomes
                // empty and something always stays selectable.
                MachineParams.OffSetTables = new List<OffsetTable>()
                {
                    new OffsetTable("\tOrigin", true),
                };
                PopulateOffsetsGrid(MachineParams.OffSetTables);
            }));
            OffsetTablesCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_RESET], new EventHandler((object s, EventArgs ea) =>
            {
                if (OffsetsGrid.SelectedGridItem?.PropertyDescriptor != null)
                {
                    // Reset is found through the selected row's category, the same way as remove.
                    // Selecting the "\tMAIN" selector row matches no table, so nothing is reset.
                    OffsetTable op = MachineParams.OffSetTables.Find(x => x.Name == OffsetsGrid.SelectedGridItem.PropertyDescriptor.Category);
                    if (op != null)
                    {
                        // Only the offset values are reset. The name and the active flag stay as
                        // they are.
                        MachineParams.OffSetTables.Find(x => x.Name == OffsetsGrid.SelectedGridItem.PropertyDescriptor.Category).XYZOffset = new Coord(0, 0, 0);
                        PopulateOffsetsGrid(MachineParams.OffSetTables);
                    }
                }
            }));
            OffsetsGrid.ContextMenu = OffsetTablesCM;
            // Only value changes in the offsets grid reach this handler. Add, remove and reset are
            // handled by the menu items above.
            OffsetsGrid.PropertyValueChanged += (object s, PropertyValueChangedEventArgs ea) =>
            {
                // The name row is the one labelled "\t\t" and the localized MACH_OFFSET_NAME (under
                // Mono the grid shows those tabs as zero-width spaces).
                if (ea.ChangedItem.PropertyDescriptor.DisplayName.Replace('\u200B', '\t') == "\t\t" + LanguageOptions.StrKeys[LanguageOptions.StrKey.MACH_OFFSET_NAME])
                {
                    // The lookup uses the category, which still holds the old name, so it must run
                    // before the name is replaced.
                    OffsetTable op = MachineParams.OffSetTables.Find(x => x.Name == ea.ChangedItem.PropertyDescriptor.Category);
                    if (op != null)
                    {
                        // A rename to a name that is already taken is ignored, and the rebuild
                        // below restores the old name in the grid.
                        if (MachineParams.OffSetTables.Find(x => x.Name == (string)ea.ChangedItem.Value) == null)
                        {
                            MachineParams.OffSetTables.Find(x => x.Name == ea.ChangedItem.PropertyDescriptor.Category).Name = (string)ea.ChangedItem.Value;
                        }
                    }
                    // Rebuilding after every name edit re-keys the rows' categories to the new
                    // name. The next rename, remove or reset then finds the table under that name.
                    PopulateOffsetsGrid(MachineParams.OffSetTables);
                }
            };
        }
        /// <summary>
        /// Same pattern as the offsets menu, applied to MachineParams.Vars: add, remove, remove-all
        /// and a rename handler, with no reset item.
        /// </summary>
        private void IniEventsVarsGrid()
        {
            Dictionary<LanguageOptions.StrKey, string> TmpStr = LanguageOptions.StrKeys;
            VarsCM = new ContextMenu();
            VarsCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_ADD], new EventHandler((object s, EventArgs ea) =>
            {

                // Variable names start at "#1" and use the first free number.
                int i = 1;
                // Example: with #1 and #3 taken, the loop stops at #2, so the lowest free number
                // is used.
                string name = "#" + i.ToString();
                while (MachineParams.Vars.Find(x => x.Name == name) != null)
                {
                    i++;
                    name = "#" + i.ToString();
                }
                // The new variable is appended with link NONE, so it fills the last three slots of
                // the rebuilt grid.
                MachineParams.Vars.Add(new Var(name, 0, Var.VarLink.NONE, false));
                PopulateVarsGrid(MachineParams.Vars);
            }));
            VarsCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_REMOVE], new EventHandler((object s, EventArgs ea) =>
            {
                // As with offsets, a group header has no PropertyDescriptor and removes nothing.
                // Otherwise the variable is found by its name through the category.
                if (VarsGrid.SelectedGridItem?.PropertyDescriptor != null)
                {
                    Var op = MachineParams.Vars.Find(x => x.Name == VarsGrid.SelectedGridItem.PropertyDescriptor.Category);
                    if (op != null)
                    {
                        MachineParams.Vars.RemoveAt(MachineParams.Vars.FindIndex(x => x.Name == VarsGrid.SelectedGridItem.PropertyDescriptor.Category));
                        PopulateVarsGrid(MachineParams.Vars);
                    }
                }
            }));
            VarsCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_REMOVE_ALL], new EventHandler((object s, EventArgs ea) =>
            {
                // Unlike offsets, variables may be cleared to an empty list.
                MachineParams.Vars = new List<Var>();
                PopulateVarsGrid(MachineParams.Vars);
            }));
            VarsGrid.ContextMenu = VarsCM;
            VarsGrid.PropertyValueChanged += (object s, PropertyValueChangedEventArgs ea) =>
            {
                // Only an edit to the name row triggers a rename. Edits to the link and value stay
                // in VarsCClass until SaveProperty.
                if (ea.ChangedItem.PropertyDescriptor.DisplayName.Replace('\u200B', '\t') == "\t\t" + LanguageOptions.StrKeys[LanguageOptions.StrKey.MACH_VAR_NAME])
                {
                    Var op = MachineParams.Vars.Find(x => x.Name == ea.ChangedItem.PropertyDescriptor.Category);
                    if (op != null)
                    {
                        if (MachineParams.Vars.Find(x => x.Name == (string)ea.ChangedItem.Value) == null)
                        {
                            MachineParams.Vars.Find(x => x.Name == ea.ChangedItem.PropertyDescriptor.Category).Name = (string)ea.ChangedItem.Value;
                        }
                    }
                    // The rebuild restores the old name in the grid when the new one was already
                    // in use, and regroups the rows under the new name when it was free.
                    PopulateVarsGrid(MachineParams.Vars);
                }
            };
        }
        /// <summary>
        /// Same add, remove, remove-all and rename pattern again, for MachineParams.SpecificVars.
        /// </summary>
        private void IniEventsSpeVarsGrid()
        {
            Dictionary<LanguageOptions.StrKey, string> TmpStr = LanguageOptions.StrKeys;
            SpeVarsCM = new ContextMenu();
            SpeVarsCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_ADD], new EventHandler((object s, EventArgs ea) =>
            {

                // The first free name is "SPEVAR_1", "SPEVAR_2" and so on, and new entries start
                // with an empty value.
                int i = 1;
                // Example: with SPEVAR_1 and SPEVAR_2 taken, the new entry is SPEVAR_3.
                string name = "SPEVAR_" + i.ToString();
                while (MachineParams.SpecificVars.Find(x => x.Name == name) != null)
                {
                    i++;
                    name = "SPEVAR_" + i.ToString();
                }
                MachineParams.SpecificVars.Add(new Var(name, ""));
                PopulateSpeVarsGrid(MachineParams.SpecificVars);
            }));
            SpeVarsCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_REMOVE], new EventHandler((object s, EventArgs ea) =>
            {
                if (SpeVarsGrid.SelectedGridItem?.PropertyDescriptor != null)
                {
                    Var op = MachineParams.SpecificVars.Find(x => x.Name == SpeVarsGrid.SelectedGridItem.PropertyDescriptor.Category);
                    if (op != null)
                    {
                        MachineParams.SpecificVars.RemoveAt(MachineParams.SpecificVars.FindIndex(x => x.Name == SpeVarsGrid.SelectedGridItem.PropertyDescriptor.Category));
                        PopulateSpeVarsGrid(MachineParams.SpecificVars);
                    }
                }
            }));
            SpeVarsCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_REMOVE_ALL], new EventHandler((object s, EventArgs ea) =>
            {
                MachineParams.SpecificVars = new List<Var>();
                PopulateSpeVarsGrid(MachineParams.SpecificVars);
            }));
            SpeVarsGrid.ContextMenu = SpeVarsCM;
            SpeVarsGrid.PropertyValueChanged += (object s, PropertyValueChangedEventArgs ea) =>
            {
                // The test matches the name row by its full display label. A localized value label
                // that happened to equal the tab-prefixed name label would also trigger a rename.
                if (ea.ChangedItem.PropertyDescriptor.DisplayName.Replace('\u200B', '\t') == "\t\t" + LanguageOptions.StrKeys[LanguageOptions.StrKey.MACH_SPEVAR_NAME])
                {
                    Var op = MachineParams.SpecificVars.Find(x => x.Name == ea.ChangedItem.PropertyDescriptor.Category);
                    if (op != null)
                    {
                        if (MachineParams.SpecificVars.Find(x => x.Name == (string)ea.ChangedItem.Value) == null)
                        {
                            MachineParams.SpecificVars.Find(x => x.Name == ea.ChangedItem.PropertyDescriptor.Category).Name = (string)ea.ChangedItem.Value;
                        }
                    }
                    PopulateSpeVarsGrid(MachineParams.SpecificVars);
                }
            };
        }
        /// <summary>
        /// The kinematics menu has only add and remove. Both change Kin.Elements at once and
        /// rebuild only the kinematics grid.
        /// </summary>
        private void IniEventsKinematicsGrid()
        {
            Dictionary<LanguageOptions.StrKey, string> TmpStr = LanguageOptions.StrKeys;
            KinematicsCM = new ContextMenu();
            KinematicsCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_ADD], new EventHandler((object s, EventArgs ea) =>
            {
                using OpenFileDialog OFD = new OpenFileDialog();
                OFD.Multiselect = false;
                // Cancelling the dialog leaves Kin.Elements untouched. On OK, the chosen file path
                // becomes the new element's geometry file.
                if (OFD.ShowDialog() == DialogResult.OK)
                {
                    // A new element starts with station -1, so the ordering by station on save
                    // puts it first.
                    Kin.Elements.Add(new Kinematics.Element(OFD.FileName, -1, Kinematics.ElementType.O, Color.Red, false, 0, 0, 0, 0, 0, 0));
                    // The new element is appended, so until the next save it is the last category.
                    // The reorder by station happens only in SaveProperty.
                    PopulateKinematicsGrid(Kin);
                }
            }));
            KinematicsCM.MenuItems.Add(TmpStr[LanguageOptions.StrKey.MACH_CM_REMOVE], new EventHandler((object s, EventArgs ea) =>
            {
                // A selected group header has a null PropertyDescriptor. Reading its Category then
                // throws inside the try and is ignored, so nothing is removed.
                if (KinematicsGrid.SelectedGridItem != null)
                {
                    try
                    {
                        int cat;
                        // Only element categories parse as integers. The main category does not,
                        // so selecting a main property removes nothing.
                        if (int.TryParse(KinematicsGrid.SelectedGridItem.PropertyDescriptor.Category, out cat))
                        {
                            // cat indexes Kin.Elements directly, which holds because the
                            // categories were built from the current list on the last rebuild. If
                            // RemoveAt throws for an index out of range, the surrounding catch
                            // leaves the list and the grid as they were.
                            Kin.Elements.RemoveAt(cat);
                            PopulateKinematicsGrid(Kin);
                        }
                    }
                    catch { }
                }
            }));
            KinematicsGrid.ContextMenu = KinematicsCM;
        }
        /// <summary>
        /// Child controls belong to the form's Controls collection, so base.Dispose releases the
        /// tabs, grids and buttons. The components check only matters if a designer container is
        /// ever created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates nine tabs, each holding one docked property grid with the toolbar and help pane
        /// hidden, plus the two buttons below them, all at fixed positions. PopulateGrid later
        /// removes the stations tab and, when Kin is null, the kinematics tab.
        /// </summary>
        private void InitializeComponent()
        {
            this.DiscardButton = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.SpeVarsTabs = new System.Windows.Forms.TabPage();
            this.SpeVarsGrid = new System.Windows.Forms.PropertyGrid();
            this.VarsTab = new System.Windows.Forms.TabPage();
            this.VarsGrid = new System.Windows.Forms.PropertyGrid();
            this.WorkOffsetsTab = new System.Windows.Forms.TabPage();
            this.OffsetsGrid = new System.Windows.Forms.PropertyGrid();
            this.MultiAxisTab = new System.Windows.Forms.TabPage();
            this.MultiAxisGrid = new System.Windows.Forms.PropertyGrid();
            this.DefaultTab = new System.Windows.Forms.TabPage();
            this.DefaultGrid = new System.Windows.Forms.PropertyGrid();
            this.ConversionTab = new System.Windows.Forms.TabPage();
            this.ConversionGrid = new System.Windows.Forms.PropertyGrid();
            this.MachineTab = new System.Windows.Forms.TabPage();
            this.MachineGrid = new System.Windows.Forms.PropertyGrid();
            this.TabControl = new System.Windows.Forms.TabControl();
            this.KinematicsTab = new System.Windows.Forms.TabPage();
            this.KinematicsGrid = new System.Windows.Forms.PropertyGrid();
            this.StationsTab = new System.Windows.Forms.TabPage();
            this.SationsGrid = new System.Windows.Forms.PropertyGrid();
            this.SpeVarsTabs.SuspendLayout();
            this.VarsTab.SuspendLayout();
            this.WorkOffsetsTab.SuspendLayout();
            this.MultiAxisTab.SuspendLayout();
            this.DefaultTab.SuspendLayout();
            this.ConversionTab.SuspendLayout();
            this.MachineTab.SuspendLayout();
            this.TabControl.SuspendLayout();
            this.KinematicsTab.SuspendLayout();
            this.StationsTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // DiscardButton
            // 
            this.DiscardButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DiscardButton.Location = new System.Drawing.Point(143, 539);
            this.DiscardButton.Name = "DiscardButton";
            this.DiscardButton.Size = new System.Drawing.Size(125, 23);
            this.DiscardButton.TabIndex = 8;
            this.DiscardButton.Text = "Discrad";
            this.DiscardButton.UseVisualStyleBackColor = true;
            // 
            // SaveButton
            // 
            this.SaveButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SaveButton.Location = new System.Drawing.Point(12, 539);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(125, 23);
            this.SaveButton.TabIndex = 7;
            this.SaveButton.Text = "Save";
            this.SaveButton.UseVisualStyleBackColor = true;
            // 
            // SpeVarsTabs
            // 
            this.SpeVarsTabs.Controls.Add(this.SpeVarsGrid);
            this.SpeVarsTabs.Location = new System.Drawing.Point(4, 22);
            this.SpeVarsTabs.Name = "SpeVarsTabs";
            this.SpeVarsTabs.Size = new System.Drawing.Size(480, 507);
            this.SpeVarsTabs.TabIndex = 7;
            this.SpeVarsTabs.Text = "Specific Variables";
            this.SpeVarsTabs.UseVisualStyleBackColor = true;
            // 
            // SpeVarsGrid
            // 
            this.SpeVarsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SpeVarsGrid.HelpVisible = false;
            this.SpeVarsGrid.LineColor = System.Drawing.Color.White;
            this.SpeVarsGrid.Location = new System.Drawing.Point(0, 0);
            this.SpeVarsGrid.Name = "SpeVarsGrid";
            this.SpeVarsGrid.Size = new System.Drawing.Size(480, 507);
            this.SpeVarsGrid.TabIndex = 13;
            this.SpeVarsGrid.ToolbarVisible = false;
            // 
            // VarsTab
            // 
            this.VarsTab.Controls.Add(this.VarsGrid);
            this.VarsTab.Location = new System.Drawing.Point(4, 22);
            this.VarsTab.Name = "VarsTab";
            this.VarsTab.Size = new System.Drawing.Size(480, 507);
            this.VarsTab.TabIndex = 6;
            this.VarsTab.Text = "Variables";
            this.VarsTab.UseVisualStyleBackColor = true;
            // 
            // VarsGrid
            // 
            this.VarsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VarsGrid.HelpVisible = false;
            this.VarsGrid.LineColor = System.Drawing.Color.White;
            this.VarsGrid.Location = new System.Drawing.Point(0, 0);
            this.VarsGrid.Name = "VarsGrid";
            this.VarsGrid.Size = new System.Drawing.Size(480, 507);
            this.VarsGrid.TabIndex = 12;
            this.VarsGrid.ToolbarVisible = false;
            // 
            // WorkOffsetsTab
            // 
            this.WorkOffsetsTab.Controls.Add(this.OffsetsGrid);
            this.WorkOffsetsTab.Location = new System.Drawing.Point(4, 22);
            this.WorkOffsetsTab.Name = "WorkOffsetsTab";
            this.WorkOffsetsTab.Size = new System.Drawing.Size(480, 507);
            this.WorkOffsetsTab.TabIndex = 5;
            this.WorkOffsetsTab.Text = "Work Offsets";
            this.WorkOffsetsTab.UseVisualStyleBackColor = true;
            // 
            // OffsetsGrid
            // 
            this.OffsetsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OffsetsGrid.HelpVisible = false;
            this.OffsetsGrid.LineColor = System.Drawing.Color.White;
            this.OffsetsGrid.Location = new System.Drawing.Point(0, 0);
            this.OffsetsGrid.Name = "OffsetsGrid";
            this.OffsetsGrid.Size = new System.Drawing.Size(480, 507);
            this.OffsetsGrid.TabIndex = 11;
            this.OffsetsGrid.ToolbarVisible = false;
            // 
            // MultiAxisTab
            // 
            this.MultiAxisTab.Controls.Add(this.MultiAxisGrid);
            this.MultiAxisTab.Location = new System.Drawing.Point(4, 22);
            this.MultiAxisTab.Name = "MultiAxisTab";
            this.MultiAxisTab.Size = new System.Drawing.Size(480, 507);
            this.MultiAxisTab.TabIndex = 8;
            this.MultiAxisTab.Text = "4-5 Axis";
            this.MultiAxisTab.UseVisualStyleBackColor = true;
            // 
            // MultiAxisGrid
            // 
            this.MultiAxisGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MultiAxisGrid.HelpVisible = false;
            this.MultiAxisGrid.LineColor = System.Drawing.Color.White;
            this.MultiAxisGrid.Location = new System.Drawing.Point(0, 0);
            this.MultiAxisGrid.Name = "MultiAxisGrid";
            this.MultiAxisGrid.Size = new System.Drawing.Size(480, 507);
            this.MultiAxisGrid.TabIndex = 3;
            this.MultiAxisGrid.ToolbarVisible = false;
            // 
            // DefaultTab
            // 
            this.DefaultTab.Controls.Add(this.DefaultGrid);
            this.DefaultTab.Location = new System.Drawing.Point(4, 22);
            this.DefaultTab.Name = "DefaultTab";
            this.DefaultTab.Size = new System.Drawing.Size(480, 507);
            this.DefaultTab.TabIndex = 3;
            this.DefaultTab.Text = "Default";
            this.DefaultTab.UseVisualStyleBackColor = true;
            // 
            // DefaultGrid
            // 
            this.DefaultGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DefaultGrid.HelpVisible = false;
            this.DefaultGrid.LineColor = System.Drawing.Color.White;
            this.DefaultGrid.Location = new System.Drawing.Point(0, 0);
            this.DefaultGrid.Name = "DefaultGrid";
            this.DefaultGrid.Size = new System.Drawing.Size(480, 507);
            this.DefaultGrid.TabIndex = 2;
            this.DefaultGrid.ToolbarVisible = false;
            // 
            // ConversionTab
            // 
            this.ConversionTab.Controls.Add(this.ConversionGrid);
            this.ConversionTab.Location = new System.Drawing.Point(4, 22);
            this.ConversionTab.Name = "ConversionTab";
            this.ConversionTab.Size = new System.Drawing.Size(480, 507);
            this.ConversionTab.TabIndex = 1;
            this.ConversionTab.Text = "Conversion";
            this.ConversionTab.UseVisualStyleBackColor = true;
            // 
            // ConversionGrid
            // 
            this.ConversionGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConversionGrid.HelpVisible = false;
            this.ConversionGrid.LineColor = System.Drawing.Color.White;
            this.ConversionGrid.Location = new System.Drawing.Point(0, 0);
            this.ConversionGrid.Name = "ConversionGrid";
            this.ConversionGrid.Size = new System.Drawing.Size(480, 507);
            this.ConversionGrid.TabIndex = 2;
            this.ConversionGrid.ToolbarVisible = false;
            // 
            // MachineTab
            // 
            this.MachineTab.Controls.Add(this.MachineGrid);
            this.MachineTab.Location = new System.Drawing.Point(4, 40);
            this.MachineTab.Name = "MachineTab";
            this.MachineTab.Size = new System.Drawing.Size(480, 489);
            this.MachineTab.TabIndex = 0;
            this.MachineTab.Text = "Machine";
            this.MachineTab.UseVisualStyleBackColor = true;
            // 
            // MachineGrid
            // 
            this.MachineGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MachineGrid.HelpVisible = false;
            this.MachineGrid.LineColor = System.Drawing.Color.White;
            this.MachineGrid.Location = new System.Drawing.Point(0, 0);
            this.MachineGrid.Name = "MachineGrid";
            this.MachineGrid.Size = new System.Drawing.Size(480, 489);
            this.MachineGrid.TabIndex = 1;
            this.MachineGrid.ToolbarVisible = false;
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.MachineTab);
            this.TabControl.Controls.Add(this.ConversionTab);
            this.TabControl.Controls.Add(this.DefaultTab);
            this.TabControl.Controls.Add(this.MultiAxisTab);
            this.TabControl.Controls.Add(this.WorkOffsetsTab);
            this.TabControl.Controls.Add(this.VarsTab);
            this.TabControl.Controls.Add(this.SpeVarsTabs);
            this.TabControl.Controls.Add(this.KinematicsTab);
            this.TabControl.Controls.Add(this.StationsTab);
            this.TabControl.Location = new System.Drawing.Point(0, 0);
            this.TabControl.Multiline = true;
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.Size = new System.Drawing.Size(488, 533);
            this.TabControl.TabIndex = 0;
            // 
            // KinematicsTab
            // 
            this.KinematicsTab.Controls.Add(this.KinematicsGrid);
            this.KinematicsTab.Location = new System.Drawing.Point(4, 40);
            this.KinematicsTab.Name = "KinematicsTab";
            this.KinematicsTab.Size = new System.Drawing.Size(480, 489);
            this.KinematicsTab.TabIndex = 9;
            this.KinematicsTab.Text = "Kinematics";
            this.KinematicsTab.UseVisualStyleBackColor = true;
            // 
            // KinematicsGrid
            // 
            this.KinematicsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KinematicsGrid.HelpVisible = false;
            this.KinematicsGrid.LineColor = System.Drawing.Color.White;
            this.KinematicsGrid.Location = new System.Drawing.Point(0, 0);
            this.KinematicsGrid.Name = "KinematicsGrid";
            this.KinematicsGrid.Size = new System.Drawing.Size(480, 489);
            this.KinematicsGrid.TabIndex = 15;
            this.KinematicsGrid.ToolbarVisible = false;
            // 
            // StationsTab
            // 
            this.StationsTab.Controls.Add(this.SationsGrid);
            this.StationsTab.Location = new System.Drawing.Point(4, 40);
            this.StationsTab.Name = "StationsTab";
            this.StationsTab.Size = new System.Drawing.Size(480, 489);
            this.StationsTab.TabIndex = 10;
            this.StationsTab.Text = "Stations";
            this.StationsTab.UseVisualStyleBackColor = true;
            // 
            // BevelGrid
            // 
            this.SationsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SationsGrid.HelpVisible = false;
            this.SationsGrid.LineColor = System.Drawing.Color.White;
            this.SationsGrid.Location = new System.Drawing.Point(0, 0);
            this.SationsGrid.Name = "BevelGrid";
            this.SationsGrid.Size = new System.Drawing.Size(480, 489);
            this.SationsGrid.TabIndex = 16;
            this.SationsGrid.ToolbarVisible = false;
            // 
            // MachinePropertyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(488, 569);
            this.Controls.Add(this.DiscardButton);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.TabControl);
            this.Name = "MachinePropertyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.SpeVarsTabs.ResumeLayout(false);
            this.VarsTab.ResumeLayout(false);
            this.WorkOffsetsTab.ResumeLayout(false);
            this.MultiAxisTab.ResumeLayout(false);
            this.DefaultTab.ResumeLayout(false);
            this.ConversionTab.ResumeLayout(false);
            this.MachineTab.ResumeLayout(false);
            this.TabControl.ResumeLayout(false);
            this.KinematicsTab.ResumeLayout(false);
            this.StationsTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
