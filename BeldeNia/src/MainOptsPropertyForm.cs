/*
 * Shows the main program options for editing in a PropertyGrid and writes the edited values back.
 * The constructor localizes the window and buttons from the LanguageOptions it is given.
 * PopulateGrid copies a MainOptions into CClass, one CustomProperty per MainOptsProperty slot, and
 * binds CClass to the grid. SaveProperties reads the same slots back into a MainOptions, casting
 * each value to the type stored for it, so it needs PopulateGrid to have run first. The language
 * choices come from the first line of RSC/languages.txt, with a single "EN" entry as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace BeldeNia
{
    public partial class MainOptsPropertyForm : Form
    {
        /// <summary>
        /// Each member's value is the index of its slot in CClass. LANGUAGE is 0 and the rest
        /// follow in order, so DEF9 is 24. The number of names sizes CClass, so a new member also
        /// needs matching lines in both PopulateGrid and SaveProperties.
        /// </summary>
        public enum MainOptsProperty { LANGUAGE=0, REFRESHTIME, HIGHLIGHT, ARCSECTORS, STIPPLE, RAPID, SEL, OVER, BCKBOT, BCKTOP, MAT, XAXIS, YAXIS, ZAXIS, SOLID, DEF0, DEF1, DEF2, DEF3, DEF4, DEF5, DEF6, DEF7, DEF8, DEF9}

        /// <summary>
        /// Set once in the constructor. Supplies the window caption, the button texts, every grid
        /// label and the language-change notice.
        /// </summary>
        Language.LanguageOptions LanguageOptions;

        /// <summary>
        /// Object shown by the grid. It is null until PopulateGrid runs, and each PopulateGrid call
        /// replaces it, which drops any unsaved edits.
        /// </summary>
        CustomControls.CustomClass CClass;

        public MainOptsPropertyForm(Language.LanguageOptions opts)
        {
            // The icon path is built from the application base directory, so it does not depend on
            // the current working directory.
            this.Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "RSC/icon.ico");
            InitializeComponent();
            LanguageOptions = opts;
            // These localized texts replace the "Options", "Save" and "Discrad" strings set by
            // InitializeComponent, so they must come after that call.
            Text = LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.OPTS];
            // No minimize or maximize box, no taskbar entry and a fixed border keep the window at
            // the size laid out by the designer.
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Grid.Font = Misc.DefaultFont;
            SaveButton.Text = LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.SAVE];
            DiscardButton.Text = LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.DISCARD];
        }

        public void PopulateGrid(Misc.MainOptions opts)
        {
            var keys = LanguageOptions.StrKeys;

            // The count passed to AddRange is the number of MainOptsProperty names, so every enum
            // value has a slot that the indexer assignments below can fill.
            CClass = new CustomControls.CustomClass();
            CClass.AddRange(Enum.GetNames(typeof(MainOptsProperty)).Length, new CustomControls.CustomProperty());

            ///lang
            var lpr = new CustomControls.StrList(0, new List<string>() { "EN" });
            // Stays as the single "EN" entry with ID 0 when the file is missing or its first line
            // has no ';'.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "RSC/languages.txt"))
            {
                using(StreamReader sr = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "RSC/languages.txt"))
                {
                    // Only the first line is read. An empty file gives null, which becomes "" and
                    // splits into one token, so the default list is kept.
                    var str = (sr.ReadLine() ?? "").Trim();
                    var spl = str.Split(';');
                    // Token 0 is skipped and the rest are the choices. For example, "x;EN;DE"
                    // gives the options EN and DE; if opts.Language is "DE", ID becomes 2 - 1 = 1.
                    if(spl.Length > 1)
                    {
                        lpr = new CustomControls.StrList(0, new List<string>());
                        for (int i = 1; i < spl.Length; i++)
                        {
                            lpr.Options.Add(spl[i].Trim());
                            // If no token matches, ID stays 0 and the first listed language is
                            // preselected. If a name appears twice, the later match sets ID.
                            if (opts.Language == spl[i].Trim())
                            {
                                lpr.ID = i - 1;
                            }
                        }
                    }
                }
            }
            // The group names get three, two, one and then no leading tabs. A tab sorts before
            // printable characters, so a name with more tabs sorts ahead of one with fewer.
            var spc = "\t\t\t";
            CClass[(int)MainOptsProperty.LANGUAGE] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAINOPTS_LANGUAGE], keys[Language.LanguageOptions.StrKey.MAINOPTS_LANGUAGE], lpr, CustomControls.CustomProperty.Type.STRLLIST);
            
            ///graphics
            spc = "\t\t";
            //RefreshTime
            CClass[(int)MainOptsProperty.REFRESHTIME] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.GRAPHICS], keys[Language.LanguageOptions.StrKey.GRAPHICS_REFRESHTIME], opts.GraphicOpts.RefreshTime, CustomControls.CustomProperty.Type.RTIME);
            // The CHECK type is given the bool HighLight. SaveProperties unboxes this slot as
            // bool.
            CClass[(int)MainOptsProperty.HIGHLIGHT] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.GRAPHICS], keys[Language.LanguageOptions.StrKey.GRAPHICS_HIGHLIGHT], opts.GraphicOpts.HighLight, CustomControls.CustomProperty.Type.CHECK);
            // The PINT type is given ArcsSectors, which is read back with an int cast, so the
            // stored value must stay an int.
            CClass[(int)MainOptsProperty.ARCSECTORS] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.GRAPHICS], keys[Language.LanguageOptions.StrKey.GRAPHICS_ARCSECTORS], opts.GraphicOpts.ArcsSectors, CustomControls.CustomProperty.Type.PINT);
            CClass[(int)MainOptsProperty.STIPPLE] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.GRAPHICS], keys[Language.LanguageOptions.StrKey.GRAPHICS_RAPID_STIPPLE], opts.GraphicOpts.RapidStipple, CustomControls.CustomProperty.Type.CHECK);

            // Shared by every color entry below. Each of those slots is read back with a Color
            // cast.
            var tp = CustomControls.CustomProperty.Type.COLOR;
            //Rapid
            spc = "\t";
            // All ten entries in this group use the one-tab MAIN_COLORS group name, so they are
            // listed together.
            CClass[(int)MainOptsProperty.RAPID] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_RAPID], opts.GraphicOpts.RapidColor, tp);
            CClass[(int)MainOptsProperty.SEL] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_SEL], opts.GraphicOpts.SelectionColor, tp);
            CClass[(int)MainOptsProperty.OVER] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_OVER], opts.GraphicOpts.OverColor, tp);
            CClass[(int)MainOptsProperty.BCKBOT] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_BCKBOT], opts.GraphicOpts.BackGroundColorBot, tp);
            CClass[(int)MainOptsProperty.BCKTOP] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_BCKTOP], opts.GraphicOpts.BackGroundColorTop, tp);
            CClass[(int)MainOptsProperty.MAT] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_MAT], opts.GraphicOpts.MatColor, tp);
            CClass[(int)MainOptsProperty.XAXIS] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_XAXIS], opts.GraphicOpts.XAxisColor, tp);
            CClass[(int)MainOptsProperty.YAXIS] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_YAXIS], opts.GraphicOpts.YAxisColor, tp);
            CClass[(int)MainOptsProperty.ZAXIS] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_ZAXIS], opts.GraphicOpts.ZAxisColor, tp);
            CClass[(int)MainOptsProperty.SOLID] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.MAIN_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_SOLID], opts.GraphicOpts.SolidColor, tp);

            //DefaultMoveColors[10]
            spc = "";
            // Labels are the GRAPHICS_DEF text plus the index, e.g. "... 3" for MoveColors[3].
            // MoveColors must have at least ten elements, or these lines throw
            // IndexOutOfRangeException.
            CClass[(int)MainOptsProperty.DEF0] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 0", opts.GraphicOpts.MoveColors[0], tp);
            CClass[(int)MainOptsProperty.DEF1] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 1", opts.GraphicOpts.MoveColors[1], tp);
            CClass[(int)MainOptsProperty.DEF2] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 2", opts.GraphicOpts.MoveColors[2], tp);
            CClass[(int)MainOptsProperty.DEF3] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 3", opts.GraphicOpts.MoveColors[3], tp);
            CClass[(int)MainOptsProperty.DEF4] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 4", opts.GraphicOpts.MoveColors[4], tp);
            CClass[(int)MainOptsProperty.DEF5] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 5", opts.GraphicOpts.MoveColors[5], tp);
            CClass[(int)MainOptsProperty.DEF6] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 6", opts.GraphicOpts.MoveColors[6], tp);
            CClass[(int)MainOptsProperty.DEF7] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 7", opts.GraphicOpts.MoveColors[7], tp);
            CClass[(int)MainOptsProperty.DEF8] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 8", opts.GraphicOpts.MoveColors[8], tp);
            CClass[(int)MainOptsProperty.DEF9] = new CustomControls.CustomProperty(spc + keys[Language.LanguageOptions.StrKey.DEFAULT_COLORS], keys[Language.LanguageOptions.StrKey.GRAPHICS_DEF] + " 9", opts.GraphicOpts.MoveColors[9], tp);


            // From here the grid edits CClass. SaveProperties reads the edited values back from
            // the PropertyValue of each slot.
            Grid.SelectedObject = CClass;
        }

        /// <summary>
        /// opts is passed by ref, so the assignments reach the caller's variable even if
        /// MainOptions is a value type.
        /// </summary>
        public void SaveProperties(ref Misc.MainOptions opts)
        {
            //lang
            var llp = opts.Language;
            // CClass must already hold the slots built by PopulateGrid. If it is still null, this
            // line throws a NullReferenceException.
            var lpr = (CustomControls.StrList)CClass[(int)MainOptsProperty.LANGUAGE].PropertyValue;
            if(lpr != null)
            {
                // The selected ID indexes the option list. The notice appears only when the chosen
                // name differs from the previous one, e.g. from "EN" to "DE".
                opts.Language = lpr.Options[lpr.ID];
                if (opts.Language != llp) MessageBox.Show(LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.MAINOPTS_LANGUAGE_CHANGE]);
            }
            //graphics
            opts.GraphicOpts.RefreshTime = (double)CClass[(int)MainOptsProperty.REFRESHTIME].PropertyValue;
            // These are unboxing casts, so each slot must still hold exactly the type PopulateGrid
            // stored: double for RefreshTime, bool for the checks, int for ArcsSectors. Any other
            // type throws InvalidCastException.
            opts.GraphicOpts.HighLight = (bool)CClass[(int)MainOptsProperty.HIGHLIGHT].PropertyValue;
            opts.GraphicOpts.ArcsSectors = (int)CClass[(int)MainOptsProperty.ARCSECTORS].PropertyValue;
            opts.GraphicOpts.RapidStipple = (bool)CClass[(int)MainOptsProperty.STIPPLE].PropertyValue;
            opts.GraphicOpts.RapidColor = (Color)CClass[(int)MainOptsProperty.RAPID].PropertyValue;
            opts.GraphicOpts.SelectionColor = (Color)CClass[(int)MainOptsProperty.SEL].PropertyValue;
            opts.GraphicOpts.OverColor = (Color)CClass[(int)MainOptsProperty.OVER].PropertyValue;
            opts.GraphicOpts.BackGroundColorBot = (Color)CClass[(int)MainOptsProperty.BCKBOT].PropertyValue;
            opts.GraphicOpts.BackGroundColorTop = (Color)CClass[(int)MainOptsProperty.BCKTOP].PropertyValue;
            opts.GraphicOpts.MatColor = (Color)CClass[(int)MainOptsProperty.MAT].PropertyValue;
            opts.GraphicOpts.XAxisColor = (Color)CClass[(int)MainOptsProperty.XAXIS].PropertyValue;
            opts.GraphicOpts.YAxisColor = (Color)CClass[(int)MainOptsProperty.YAXIS].PropertyValue;
            opts.GraphicOpts.ZAxisColor = (Color)CClass[(int)MainOptsProperty.ZAXIS].PropertyValue;
            opts.GraphicOpts.SolidColor = (Color)CClass[(int)MainOptsProperty.SOLID].PropertyValue;
            // Writes into the existing MoveColors array element by element rather than assigning a
            // new array, in the same index order as the DEF0 to DEF9 entries.
            opts.GraphicOpts.MoveColors[0] = (Color)CClass[(int)MainOptsProperty.DEF0].PropertyValue;
            opts.GraphicOpts.MoveColors[1] = (Color)CClass[(int)MainOptsProperty.DEF1].PropertyValue;
            opts.GraphicOpts.MoveColors[2] = (Color)CClass[(int)MainOptsProperty.DEF2].PropertyValue;
            opts.GraphicOpts.MoveColors[3] = (Color)CClass[(int)MainOptsProperty.DEF3].PropertyValue;
            opts.GraphicOpts.MoveColors[4] = (Color)CClass[(int)MainOptsProperty.DEF4].PropertyValue;
            opts.GraphicOpts.MoveColors[5] = (Color)CClass[(int)MainOptsProperty.DEF5].PropertyValue;
            opts.GraphicOpts.MoveColors[6] = (Color)CClass[(int)MainOptsProperty.DEF6].PropertyValue;
            opts.GraphicOpts.MoveColors[7] = (Color)CClass[(int)MainOptsProperty.DEF7].PropertyValue;
            opts.GraphicOpts.MoveColors[8] = (Color)CClass[(int)MainOptsProperty.DEF8].PropertyValue;
            opts.GraphicOpts.MoveColors[9] = (Color)CClass[(int)MainOptsProperty.DEF9].PropertyValue;
        }
    }
}
