/*
 * Shows a form where a machine is described in a property grid, with a picture of the chosen
 * machine layout beside it. The grid rows live in a CustomClass that PopulateGrid rebuilds from
 * the index fields and wParams. Each value change in the grid runs the handler set up by
 * IniEvents. That handler copies the grid back through wParamsUpDate, rebuilds the grid so its
 * lists and hidden rows fit the axis type, then redraws the picture for the resulting machine
 * type. The index fields and wParams are the state shared by these steps and what survives each
 * rebuild, so wParams and the language options must be set before the first PopulateGrid, and
 * CClass must exist before wParamsUpDate runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static BeldeNia.Language;
using static BeldeNiaLib.Machine;
using CustomControls;

namespace BeldeNia
{
    public partial class MachWizard : Form
    {        
        /// <summary>
        /// Row identifiers for the grid. The values run 0 to 11 with no gaps, and each is used
        /// directly as a slot index into CClass, so the count of names is also the number of slots
        /// PopulateGrid creates. A new member must be appended at the end and given a row in
        /// PopulateGrid, or the indexed assignments would not line up.
        /// </summary>
        public enum WizardProperty
        {
            NAME = 0,
            AXIS_TYPE = NAME + 1,
            KIN_TYPE = AXIS_TYPE + 1,
            AXIS_CONFIG = KIN_TYPE + 1,
            ISO_TYPE = AXIS_CONFIG + 1,
            LATHE_DIAMETER_DEF = ISO_TYPE + 1,
            INCLUDE_KIN = LATHE_DIAMETER_DEF + 1,
            TABLE_X = INCLUDE_KIN + 1,
            TABLE_Y = TABLE_X + 1,
            TABLE_Z = TABLE_Y + 1,
            INV_ROT1 = TABLE_Z + 1,
            INV_ROT2 = INV_ROT1 + 1
        }

        /// <summary>
        /// Holds the values last copied out of the grid by wParamsUpDate. The handler replaces it
        /// with a fresh instance, keeping only the name, when the axis type changes, and
        /// PopulateGrid reads its name and check values back into the rows.
        /// </summary>
        public WizardParams wParams;
        private LanguageOptions LanguageOptions;
        /// <summary>
        /// Rebuilt from scratch by each PopulateGrid call, so any reference to an earlier instance
        /// no longer reflects what the grid shows.
        /// </summary>
        private CustomControls.CustomClass CClass;
        /// <summary>
        /// These four fields keep the selected list indices across rebuilds, because PopulateGrid
        /// creates new StrList objects each time and seeds them from here. IsoType starts at 1, so
        /// the ISO list first shows its second entry, "GCODE EXTENDED".
        /// </summary>
        private int AxisType = 0;
        private int KinType = 0;
        private int AxisConfig = 0;
        private int IsoType = 1;

        public MachWizard(LanguageOptions opts)
        {
            // The path is built from the application's base directory, not the current working
            // directory, so the icon is found however the program was started.
            Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            InitializeComponent();
            
            LanguageOptions = opts;
            wParams = new WizardParams();

            // The starting picture is 441 px, larger than the 353 by 426 box, and CenterImage
            // shows its middle and clips the edges on both axes instead of scaling it down.
            ImgBox.SizeMode = PictureBoxSizeMode.CenterImage;
            // Same glyph and size the handler uses for w3A, matching the starting AxisType
            // of 0. The size is 1.25 times the box width, so the 353 px box gives (int)441.25 =
            // 441.
            ImgBox.Image = Misc.DrawStylingIcon((int)(1.25*ImgBox.Width), Convert.ToChar(0xE97F).ToString(), "", Color.Black, Color.Black);

            // The designer captions are replaced here by the strings of the current language.
            ApplyButton.Text = LanguageOptions.StrKeys[LanguageOptions.StrKey.APPLY];
            DiscardButton.Text = LanguageOptions.StrKeys[LanguageOptions.StrKey.DISCARD];

            // Both calls need LanguageOptions and wParams assigned above, because PopulateGrid
            // reads them at once. Subscribing first does no harm, because the handler only runs on
            // an edit, and no edit can happen before PopulateGrid gives the grid its object.
            IniEvents();
            PopulateGrid();
        }

        /// <summary>
        /// Call this once per form. Each call adds another handler, and each handler would copy,
        /// rebuild and redraw on every edit.
        /// </summary>
        public void IniEvents()
        {
            // Steps in order: detect an axis type change, copy the grid into the fields and
            // wParams, rebuild the grid from them, then pick the picture from the machine type
            // just computed.
            Grid.PropertyValueChanged += delegate (object s, PropertyValueChangedEventArgs ea)
            {
                // The name is read before a possible reset, so a typed name survives a change of
                // axis type.
                string machname = (string)CClass[(int)WizardProperty.NAME].PropertyValue;
                StrList AxisTypeSL = (StrList)CClass[(int)WizardProperty.AXIS_TYPE].PropertyValue;
                // AxisType still holds the selection from the previous update at this point, so a
                // difference means this edit changed the axis type.
                if (AxisTypeSL.ID != AxisType)
                { 
                    AxisType = AxisTypeSL.ID;
                    wParams = new WizardParams();
                    wParams.Name = machname;
                    // The kinematics and layout indices point into the old type's lists, which
                    // may be longer than the new ones, so both start again at the first entry.
                    ((StrList)CClass[(int)WizardProperty.KIN_TYPE].PropertyValue).ID = 0;
                    ((StrList)CClass[(int)WizardProperty.AXIS_CONFIG].PropertyValue).ID = 0;
                }
    
                // The copy must come before the rebuild. PopulateGrid builds its rows from the
                // fields and wParams, so rebuilding first would overwrite the edit with the
                // previous values.
                wParamsUpDate();
                PopulateGrid();

                // Kept so the previous bitmap can be released once the new one is in place.
                Image oldimage = ImgBox.Image;
                // Each case draws one glyph at the same size as the constructor's picture. w5A_AB
                // and w5A_BA share a glyph, as do w5AHH_AB and w5AHH_BA. A type that matches no
                // case leaves the picture as it is.
                switch (wParams.MachType)
                {
                    case WizardMachType.w3A: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE97F).ToString(), "", Color.Black, Color.Black); 
                        break;
                    
                    case WizardMachType.w4A_A: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE991).ToString(), "", Color.Black, Color.Black); 
                        break;
                    
                    case WizardMachType.w4A_B: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE990).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w4A_C: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE98F).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w4AH_A: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE98E).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w4AH_B: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE98D).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w4AH_C: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE98C).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w5A_AB: 
                    case WizardMachType.w5A_BA: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE98B).ToString(), "", Color.Black, Color.Black);
                        break;

                    case WizardMachType.w5A_CA:
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE98A).ToString(), "", Color.Black, Color.Black);
                        break;

                    case WizardMachType.w5A_CB: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE989).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w5AH_AB: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE985).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w5AH_BA: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE984).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w5AH_CA: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE983).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w5AH_CB: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE982).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w5AHH_AB:
                    case WizardMachType.w5AHH_BA: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE988).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w5AHH_AC: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE987).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.w5AHH_BC: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE986).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.wLth_ZX: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE981).ToString(), "", Color.Black, Color.Black); 
                        break;

                    case WizardMachType.wLth_ZY: 
                        ImgBox.Image = Misc.DrawStylingIcon((int)(1.25 * ImgBox.Width), Convert.ToChar(0xE980).ToString(), "", Color.Black, Color.Black); 
                        break;
                }                
                // The replaced picture is released, so a new bitmap per edit does not pile up.
                if (ImgBox.Image != oldimage)
                {
                    // Only reached when a case above assigned a new bitmap, so the picture still
                    // on screen is never disposed.
                    oldimage.Dispose();
                }
            };
        }

        /// <summary>
        /// Builds a new set of rows from the index fields and wParams, shapes the lists and visible
        /// rows to AxisType, and hands the result to the grid. Both the constructor and the edit
        /// handler call it, and each call discards the previous CClass.
        /// </summary>
        public void PopulateGrid()
        {
            Dictionary<LanguageOptions.StrKey, string> StrKeys = LanguageOptions.StrKeys;

            CClass = new CustomControls.CustomClass();
            // One slot per enum name, twelve in all. Each slot is then replaced below by its own
            // property at the enum's index.
            CClass.AddRange(Enum.GetNames(typeof(WizardProperty)).Length, new CustomControls.CustomProperty());

            // The leading tabs order the categories and rows, since the grid sorts by text. The
            // main category gets one tab so it comes before the kinematics category. Within it,
            // row prefixes count down from five tabs for the name to none for the ISO type, which
            // keeps the rows in this order.
            string mainCat = "\t";
            CClass[(int)WizardProperty.NAME] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_MAIN],
                                                                                 "\t\t\t\t\t" + StrKeys[LanguageOptions.StrKey.WIZARD_NAME],
                                                                                 wParams.Name,
                                                                                 CustomControls.CustomProperty.Type.NONE);
            // The four entries are indexed 0 to 3, and these indices are the case labels in both
            // switches below and in wParamsUpDate.
            StrList AxisTypeSL = new StrList(AxisType, new List<string> { "3 AXIS", "4 AXIS", "5 AXIS", "LATHE (2 AXIS)" });
            CClass[(int)WizardProperty.AXIS_TYPE] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_MAIN],
                                                                                      "\t\t\t\t" + StrKeys[LanguageOptions.StrKey.WIZARD_AXIS_TYPE],
                                                                                      AxisTypeSL,
                                                                                      CustomControls.CustomProperty.Type.STRLLIST);

            // Placeholder lists for the 3 axis case, where both rows are hidden. The selected
            // index still comes from the fields, so it is kept across rebuilds.
            StrList KinTypeSL = new StrList(KinType, new List<string> { "" });
            StrList AxisCongigSL = new StrList(AxisConfig, new List<string> { "XYZ" });
            CClass[(int)WizardProperty.KIN_TYPE] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_MAIN],
                                                                                     "\t\t\t" + StrKeys[LanguageOptions.StrKey.WIZARD_KIN_TYPE],
                                                                                     KinTypeSL,
                                                                                     CustomControls.CustomProperty.Type.STRLLIST);
            CClass[(int)WizardProperty.AXIS_CONFIG] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_MAIN],
                                                                                        "\t\t" + StrKeys[LanguageOptions.StrKey.WIZARD_AXIS_CONFIG],
                                                                                        AxisCongigSL,
                                                                                        CustomControls.CustomProperty.Type.STRLLIST);

            // Replaces the placeholder lists with the choices for the current axis type, keeping
            // the stored indices. The lathe keeps the one-entry kinematics list because that row
            // is hidden.
            switch (AxisType)
            {
                case 0:
                    break;

                case 1:
                    CClass[(int)WizardProperty.KIN_TYPE].PropertyValue = new StrList(KinType, new List<string> { "TABLE", "HEAD" });
                    CClass[(int)WizardProperty.AXIS_CONFIG].PropertyValue = new StrList(AxisConfig, new List<string> { "XYZ_A", "XYZ_B", "XYZ_C" });
                    break;

                case 2:
                    CClass[(int)WizardProperty.KIN_TYPE].PropertyValue = new StrList(KinType, new List<string> { "TABLE-TABLE", "TABLE-HEAD", "HEAD-HEAD" });
                    CClass[(int)WizardProperty.AXIS_CONFIG].PropertyValue = new StrList(AxisConfig, new List<string> { "XYZ_AB", "XYZ_BA", "XYZ_AC", "XYZ_BC" });
                    break;

                case 3:
                    CClass[(int)WizardProperty.AXIS_CONFIG].PropertyValue = new StrList(AxisConfig, new List<string> { "ZX", "ZY" });
                    break;
            }

            // Filled from wParams, which holds true here only for a lathe (see wParamsUpDate), so
            // for the other types the row starts unchecked.
            CClass[(int)WizardProperty.LATHE_DIAMETER_DEF] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_MAIN],
                                                                                               "\t" + StrKeys[LanguageOptions.StrKey.WIZARD_LATHE_DIAM_DEF],
                                                                                               wParams.LatheDiameterDef,
                                                                                               CustomControls.CustomProperty.Type.CHECK);
            
            // The list index is what wParamsUpDate casts into WizardIsoType, so these five entries
            // must stay in the enum's order.
            StrList IsoTypeSL = new StrList(IsoType, new List<string> { "GCODE LIGHT", "GCODE EXTENDED", "GCODE BMACROS", "CL_DATA", "TABLE_TCP" });
            CClass[(int)WizardProperty.ISO_TYPE] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_MAIN],
                                                                                     "" + StrKeys[LanguageOptions.StrKey.WIZARD_ISO_TYPE],
                                                                                     IsoTypeSL,
                                                                                     CustomControls.CustomProperty.Type.STRLLIST);

            // No tab prefix, so the kinematics category sorts after the main one.
            mainCat = "";
            CClass[(int)WizardProperty.INCLUDE_KIN] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_KIN],
                                                                                        "\t\t\t\t\t" + StrKeys[LanguageOptions.StrKey.WIZARD_INCLUDE_KIN],
                                                                                        wParams.IncludeKin,
                                                                                        CustomControls.CustomProperty.Type.CHECK);

            CClass[(int)WizardProperty.TABLE_X] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_KIN],
                                                                                    "\t\t\t\t" + StrKeys[LanguageOptions.StrKey.MACH_KIN_TABLE_X],
                                                                                    wParams.TableX,
                                                                                    CustomControls.CustomProperty.Type.CHECK);

            CClass[(int)WizardProperty.TABLE_Y] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_KIN],
                                                                                    "\t\t\t" + StrKeys[LanguageOptions.StrKey.MACH_KIN_TABLE_Y],
                                                                                    wParams.TableY,
                                                                                    CustomControls.CustomProperty.Type.CHECK);

            CClass[(int)WizardProperty.TABLE_Z] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_KIN],
                                                                                    "\t\t" + StrKeys[LanguageOptions.StrKey.MACH_KIN_TABLE_Z],
                                                                                    wParams.TableZ,
                                                                                    CustomControls.CustomProperty.Type.CHECK);

            CClass[(int)WizardProperty.INV_ROT1] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_KIN],
                                                                                     "\t" + StrKeys[LanguageOptions.StrKey.WIZARD_INV_ROT1],
                                                                                     wParams.InvRot1,
                                                                                     CustomControls.CustomProperty.Type.CHECK);

            CClass[(int)WizardProperty.INV_ROT2] = new CustomControls.CustomProperty(mainCat + StrKeys[LanguageOptions.StrKey.WIZARD_KIN],
                                                                                     "" + StrKeys[LanguageOptions.StrKey.WIZARD_INV_ROT2],
                                                                                     wParams.InvRot2,
                                                                                     CustomControls.CustomProperty.Type.CHECK);
            
            // Hides the rows that do not apply to the axis type. 3 axis hides kinematics, layout,
            // both rotary inversions and the lathe option. 4 axis hides the second inversion and
            // the lathe option. 5 axis hides only the lathe option. The lathe hides kinematics,
            // ISO type and every row in the kinematics category.
            switch (AxisType)
            {
                case 0:
                    CClass[(int)WizardProperty.KIN_TYPE].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.AXIS_CONFIG].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.INV_ROT1].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.INV_ROT2].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.LATHE_DIAMETER_DEF].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    break;

                case 1:
                    CClass[(int)WizardProperty.INV_ROT2].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.LATHE_DIAMETER_DEF].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    break;

                case 2:
                    CClass[(int)WizardProperty.LATHE_DIAMETER_DEF].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    break;

                case 3:
                    CClass[(int)WizardProperty.KIN_TYPE].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.ISO_TYPE].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.INCLUDE_KIN].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.TABLE_X].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.TABLE_Y].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.TABLE_Z].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.INV_ROT1].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    CClass[(int)WizardProperty.INV_ROT2].PropertyType = CustomControls.CustomProperty.Type.HIDE;
                    break;
            }

            // Assigned last, so the grid first shows CClass only once all rows and visibility are
            // set.
            Grid.SelectedObject = CClass;
        }

        /// <summary>
        /// Copies the grid's current values into the index fields and wParams and derives the
        /// machine type from the three list indices. CClass must already be built. Each cast relies
        /// on the value types PopulateGrid put into the rows: string for the name, StrList for the
        /// lists and bool for the checks.
        /// </summary>
        public void wParamsUpDate()
        {
            wParams.Name = (string)CClass[(int)WizardProperty.NAME].PropertyValue;
            
            StrList AxisTypeSL = (StrList)CClass[(int)WizardProperty.AXIS_TYPE].PropertyValue;
            // The stored indices feed the next PopulateGrid, which is how the selections survive
            // the rebuild.
            AxisType = AxisTypeSL.ID;

            StrList KinTypeSL = (StrList)CClass[(int)WizardProperty.KIN_TYPE].PropertyValue;
            KinType = KinTypeSL.ID;

            StrList AxisConfigSL = (StrList)CClass[(int)WizardProperty.AXIS_CONFIG].PropertyValue;
            AxisConfig = AxisConfigSL.ID;

            StrList IsoTypeSL = (StrList)CClass[(int)WizardProperty.ISO_TYPE].PropertyValue;
            IsoType = IsoTypeSL.ID;

            // The list index is cast straight to the enum, so index 1 gives the enum member with
            // value 1.
            wParams.IsoType = (WizardIsoType)IsoTypeSL.ID;
            // Cleared here and read from the grid only in the lathe case below, where that row is
            // visible.
            wParams.LatheDiameterDef = false;
            wParams.IncludeKin = (bool)CClass[(int)WizardProperty.INCLUDE_KIN].PropertyValue;
            wParams.TableX = (bool)CClass[(int)WizardProperty.TABLE_X].PropertyValue;
            wParams.TableY = (bool)CClass[(int)WizardProperty.TABLE_Y].PropertyValue;
            wParams.TableZ = (bool)CClass[(int)WizardProperty.TABLE_Z].PropertyValue;
            wParams.InvRot1 = (bool)CClass[(int)WizardProperty.INV_ROT1].PropertyValue;
            wParams.InvRot2 = (bool)CClass[(int)WizardProperty.INV_ROT2].PropertyValue;

            // If the indices match no combination in a case, MachType keeps the value it had
            // before.
            switch (AxisTypeSL.ID)
            {
                case 0:
                    wParams.MachType = WizardMachType.w3A;
                    break;

                // Example: HEAD (index 1) with XYZ_B (index 1) fails the three tests on index 0
                // and gives w4AH_B.
                case 1:
                    // For 4 axis, kinematics index 0 (TABLE) gives the w4A types and 1 (HEAD) the
                    // w4AH types. Layout index 0 to 2 picks the rotary axis A, B or C.
                    if (KinTypeSL.ID == 0 && AxisConfigSL.ID == 0)
                        wParams.MachType = WizardMachType.w4A_A;
                    else if (KinTypeSL.ID == 0 && AxisConfigSL.ID == 1)
                        wParams.MachType = WizardMachType.w4A_B;
                    else if (KinTypeSL.ID == 0 && AxisConfigSL.ID == 2)
                        wParams.MachType = WizardMachType.w4A_C;
                    else if (KinTypeSL.ID == 1 && AxisConfigSL.ID == 0)
                        wParams.MachType = WizardMachType.w4AH_A;
                    else if (KinTypeSL.ID == 1 && AxisConfigSL.ID == 1)
                        wParams.MachType = WizardMachType.w4AH_B;
                    else if (KinTypeSL.ID == 1 && AxisConfigSL.ID == 2)
                        wParams.MachType = WizardMachType.w4AH_C;
                    break;

                case 2:
                    // For 5 axis, the kinematics index picks the family (0 TABLE-TABLE the w5A types,
                    // 1 TABLE-HEAD the w5AH types, 2 HEAD-HEAD the w5AHH types) and the layout
                    // index picks the member in the enum's order.
                    // The chains are not linked by else, but only one kinematics index can match.
                    if (KinTypeSL.ID == 0 && AxisConfigSL.ID == 0)
                        wParams.MachType = WizardMachType.w5A_AB;
                    else if (KinTypeSL.ID == 0 && AxisConfigSL.ID == 1)
                        wParams.MachType = WizardMachType.w5A_BA;
                    else if (KinTypeSL.ID == 0 && AxisConfigSL.ID == 2)
                        wParams.MachType = WizardMachType.w5A_CA;
                    else if (KinTypeSL.ID == 0 && AxisConfigSL.ID == 3)
                        wParams.MachType = WizardMachType.w5A_CB;
                    // Example: TABLE-HEAD (1) with layout index 2 matches none of the tests above,
                    // then hits the third test here and gives w5AH_CA.
                    if (KinTypeSL.ID == 1 && AxisConfigSL.ID == 0)
                        wParams.MachType = WizardMachType.w5AH_AB;
                    else if (KinTypeSL.ID == 1 && AxisConfigSL.ID == 1)
                        wParams.MachType = WizardMachType.w5AH_BA;
                    else if (KinTypeSL.ID == 1 && AxisConfigSL.ID == 2)
                        wParams.MachType = WizardMachType.w5AH_CA;
                    else if (KinTypeSL.ID == 1 && AxisConfigSL.ID == 3)
                        wParams.MachType = WizardMachType.w5AH_CB;
                    // Example: HEAD-HEAD (2) with layout index 3 gives w5AHH_BC.
                    if (KinTypeSL.ID == 2 && AxisConfigSL.ID == 0)
                        wParams.MachType = WizardMachType.w5AHH_AB;
                    else if (KinTypeSL.ID == 2 && AxisConfigSL.ID == 1)
                        wParams.MachType = WizardMachType.w5AHH_BA;
                    else if (KinTypeSL.ID == 2 && AxisConfigSL.ID == 2)
                        wParams.MachType = WizardMachType.w5AHH_AC;
                    else if (KinTypeSL.ID == 2 && AxisConfigSL.ID == 3)
                        wParams.MachType = WizardMachType.w5AHH_BC;
                    break;

                // For a lathe the grid's check value is taken, while the ISO type and all
                // kinematics values are reset. The rows for these are hidden, so their grid values
                // add nothing to the parameters. The IsoType field still keeps the last grid
                // index.
                case 3:
                    wParams.LatheDiameterDef = (bool)CClass[(int)WizardProperty.LATHE_DIAMETER_DEF].PropertyValue;
                    wParams.IsoType = default(WizardIsoType);
                    wParams.IncludeKin = false;
                    wParams.TableX = false;
                    wParams.TableY = false;
                    wParams.TableZ = false;
                    wParams.InvRot1 = false;
                    wParams.InvRot2 = false;
                    // Layout ZX (0) gives wLth_ZX and ZY (1) gives wLth_ZY.
                    if (AxisConfigSL.ID == 0)
                        wParams.MachType = WizardMachType.wLth_ZX;
                    else if (AxisConfigSL.ID == 1)
                        wParams.MachType = WizardMachType.wLth_ZY;
                    break;
            }
        }
    }
}
