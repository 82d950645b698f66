/*
 * Drives two user-script hooks and the ribbon's labels for the JobManager form. RunOutputScript
 * and RunColorScript compile C# text with CS-Script, hand the compiled object cloned moves from
 * CurrentJob.MoveList, and report any failure in a message box. RunOutputScript discards the
 * script's result. RunColorScript writes the returned colors back onto the job's moves, then
 * resets the tree filter and redraws. InitializeRibbonDisplay fills every tab, panel and button
 * with localized text from MainOpts.LanguageOptions and with glyph icons, and appends shortcut
 * text to the File and Edit buttons' tooltips.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BeldeNiaLib;
using static BeldeNia.Language;
using static BeldeNiaLib.FAO;
using static BeldeNia.Misc.KeyBindingsOptions;

namespace BeldeNia
{
    public partial class JobManager
    {

        /// <summary>
        /// Compiles the user script and runs its ScriptEngine_OutputScript on a copy of the job's
        /// toolpath. Any failure, whether a compile error, a script with no such method or an
        /// exception thrown inside it, is shown in a message box.
        /// </summary>
        private void RunOutputScript(string script)
        {
            // The whole run sits in one try, so a script error leaves the job's moves untouched;
            // only clones are handed to the script.
            try
            {
                // LoadCode compiles the script text and CreateObject("*") lets CS-Script choose a
                // class from the result. Because the object is dynamic, ScriptEngine_OutputScript
                // is bound only when it is called, so a missing or mis-typed method fails as a
                // runtime exception caught below.
                dynamic newEngine = CSScriptLibrary.CSScript.LoadCode(script).CreateObject("*");
                // The script gets copies built here rather than the job's own Move objects.
                List<Move> moves = new List<Move>();
                foreach(Move move in CurrentJob.MoveList)
                {
                    // Arcs are handed over as the pieces PolygonizeArc returns, each cloned again,
                    // and every other move type passes through one-for-one. For a job of line,
                    // arc, line where the arc yields n pieces, the script receives n + 2 moves, so
                    // its indices no longer match MoveList.
                    if (move.Type == MoveType.CircularCCW || move.Type == MoveType.CircularCW)
                    {
                        foreach (Move m in PolygonizeArc(move.Clone(), 4, true))
                            moves.Add(m.Clone());
                    }
                    else
                        moves.Add(move.Clone());
                }
                // API.GetMoves converts the list into the argument the script method takes. Any
                // return value is ignored, so the script's only effect is what it does itself.
                newEngine.ScriptEngine_OutputScript(API.GetMoves(moves));
            }
            catch (System.Exception ex)
            {
                // Only the exception message is shown.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs ScriptEngine_ColorScript from the user script and stores the returned colors on the
        /// job's moves. As in RunOutputScript, every failure is shown in a message box.
        /// </summary>
        private void RunColorScript(string script)
        {
            try
            {
                // The script is compiled again on every call; no engine is kept between runs.
                dynamic newEngine = CSScriptLibrary.CSScript.LoadCode(script).CreateObject("*");
                // Unlike RunOutputScript, arcs are not split here. The cloned list therefore lines
                // up index for index with CurrentJob.MoveList, which is what lets colors[i] be
                // written to move i below.
                List<Move> moves = new List<Move>();
                foreach (Move move in CurrentJob.MoveList)
                {
                        moves.Add(move.Clone());
                }
                // The script must return at least one color per move. With 10 moves and 8 colors,
                // moves 0 to 7 are recolored and index 8 throws. The catch reports it and leaves
                // those eight colors in place, and the filter reset and the redraw below are
                // skipped. Extra colors are ignored.
                List<Color> colors = newEngine.ScriptEngine_ColorScript(API.GetMoves(moves));
                // The loop is bounded by the job's move count, not by colors.Count.
                for (int i = 0; i < CurrentJob.MoveList.Count(); i++)
                    CurrentJob.MoveList[i].CustomColor = colors[i];
                // Custom colors are shown unfiltered, so the filter is set to NONE. The three
                // filter buttons are set so that only the None button stays checked, matching that
                // state.
                MainOpts.Filter = Misc.MainOptions.FilterType.NONE;
                this.FilterNoneButton.Checked = true;
                FilterToolButton.Checked = false;
                FilterSubButton.Checked = false;
                // Redraws the view so the new CustomColor values become visible. This happens only
                // when every move received a color.
                UpdateViewForm(false, false);
            }
            catch (System.Exception ex)
            {
                // If the failure came from compiling or binding, no move was recolored.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sets up the ribbon in one pass. For each panel it sets a localized title and an icon
        /// drawn from a font glyph at Misc.FormIconsSize. For each button it calls SetupButton with
        /// a label, a glyph, a tint and the button field by ref. Only the File and Edit panel
        /// buttons get shortcut text in their tooltips, and the jog controls end up disabled.
        /// </summary>
        private void InitializeRibbonDisplay()
        {

            // Maps each Functions value to its key binding; GetShortCutKey turns an entry into the
            // text added to a tooltip.
            var key = MainOpts.KeysOpts.KeysBinddings;

            // Localized strings looked up by LanguageOptions.StrKey; each label below comes from
            // here, except the jog direction buttons.
            var str = MainOpts.LanguageOptions.StrKeys;

            #region TABS

            FileTab.Text = str[LanguageOptions.StrKey.FILE_TAB];
            ViewTab.Text = str[LanguageOptions.StrKey.VIEW_TAB];
            ToolsTab.Text = str[LanguageOptions.StrKey.TOOLS_TAB];
            MachiningTab.Text = str[LanguageOptions.StrKey.MACHINING_TAB];


            #endregion

            #region FILE PANEL

            FilePanel.Text = str[LanguageOptions.StrKey.FILE_PANEL];
            // The glyph char is turned into a string, which is the form BmpFromVectorFromFont
            // takes.
            FilePanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE90F'.ToString(), Color.Black);

            // The button is passed by ref, so SetupButton works on the form's field itself.
            this.SetupButton(str[LanguageOptions.StrKey.FILE_NEW], '\uE919', Color.Black, ref NewButton);
            // The shortcut text is appended only after SetupButton has run, so it follows whatever
            // tooltip SetupButton leaves.
            NewButton.ToolTip += GetShortCutKey(key[Functions.New]);
            this.SetupButton(str[LanguageOptions.StrKey.FILE_OPEN], '\uE913', Color.Black, ref OpenButton);
            OpenButton.ToolTip += GetShortCutKey(key[Functions.Open]);
            this.SetupButton(str[LanguageOptions.StrKey.FILE_SAVE], '\uE925', Color.Black, ref SaveButton);
            SaveButton.ToolTip += GetShortCutKey(key[Functions.Save]);
            this.SetupButton(str[LanguageOptions.StrKey.FILE_SAVE_AS], '\uE931', Color.Black, ref SaveAsButton);
            SaveAsButton.ToolTip += GetShortCutKey(key[Functions.SaveAs]);
            this.SetupButton(str[LanguageOptions.StrKey.FILE_SAVE_ALL], '\uE926', Color.Black, ref SaveAllButton);
            SaveAllButton.ToolTip += GetShortCutKey(key[Functions.SaveAll]);
            this.SetupButton(str[LanguageOptions.StrKey.FILE_CLOSE], '\uE90A', Color.Black, ref CloseButton);
            CloseButton.ToolTip += GetShortCutKey(key[Functions.Close]);
            this.SetupButton(str[LanguageOptions.StrKey.FILE_CLOSE_ALL], '\uE90B', Color.Black, ref CloseAllButton);
            CloseAllButton.ToolTip += GetShortCutKey(key[Functions.CloseAll]);
            this.SetupButton(str[LanguageOptions.StrKey.FILE_REPROCESS], '\uE923', Color.Black, ref ReprocessButton);
            ReprocessButton.ToolTip += GetShortCutKey(key[Functions.Reprocess]);
            this.SetupButton(str[LanguageOptions.StrKey.FILE_RELOAD], '\uE946', Color.Black, ref ReloadButton);
            ReloadButton.ToolTip += GetShortCutKey(key[Functions.Reload]);
            #endregion
            
            #region EDIT PANEL
            
            EditPanel.Text = str[LanguageOptions.StrKey.EDIT_PANEL];
            // The Edit panel uses the same glyph as the File panel.
            EditPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE90F'.ToString(), Color.Black);

            this.SetupButton(str[LanguageOptions.StrKey.UNDO], '\uE92C', Color.Black, ref UndoButton);
            UndoButton.ToolTip += GetShortCutKey(key[Functions.UnDo]);
            this.SetupButton(str[LanguageOptions.StrKey.REDO], '\uE922', Color.Black, ref RedoButton);
            RedoButton.ToolTip += GetShortCutKey(key[Functions.ReDo]);
            this.SetupButton(str[LanguageOptions.StrKey.CUT], '\uE90D', Color.Black, ref CutButton);
            CutButton.ToolTip += GetShortCutKey(key[Functions.Cut]);
            this.SetupButton(str[LanguageOptions.StrKey.COPY], '\uE90C', Color.Black, ref CopyButton);
            CopyButton.ToolTip += GetShortCutKey(key[Functions.Copy]);
            this.SetupButton(str[LanguageOptions.StrKey.PASTE], '\uE91C', Color.Black, ref PasteButton);
            PasteButton.ToolTip += GetShortCutKey(key[Functions.Paste]);
            this.SetupButton(str[LanguageOptions.StrKey.SEARCH], '\uE927', Color.Black, ref SearchButton);
            SearchButton.ToolTip += GetShortCutKey(key[Functions.Search]);
            this.SetupButton(str[LanguageOptions.StrKey.REPLACE], '\uE924', Color.Black, ref ReplaceButton);
            ReplaceButton.ToolTip += GetShortCutKey(key[Functions.Replace]);
            #endregion

            #region MACHINE PANEL

            MachinePanel.Text = str[LanguageOptions.StrKey.MACHINE_PANEL];
            MachinePanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE942'.ToString(), Color.Black);
            // Machine panel buttons get no shortcut text in their tooltips.
            this.SetupButton(str[LanguageOptions.StrKey.MACH_OPTS], '\uE937', Color.Black, ref MachineOptionsButton);
            this.SetupButton(str[LanguageOptions.StrKey.LEXER_OPTS], '\uE939', Color.Black, ref LexerOptionsButton);
            this.SetupButton(str[LanguageOptions.StrKey.VAR_OPTS], '\uE97A', Color.Black, ref VarsOptions);
            this.SetupButton(str[LanguageOptions.StrKey.KIN_OPTS], '\uE979', Color.Black, ref KinOptions);
            this.SetupButton(str[LanguageOptions.StrKey.MACH_ADD], '\uE94F', Color.Black, ref MachineAddButton);
            this.SetupButton(str[LanguageOptions.StrKey.MACH_REMOVE], '\uE94E', Color.Black, ref MachineRemoveButton);
            this.SetupButton(str[LanguageOptions.StrKey.MACH_IMPORT], '\uE950', Color.Black, ref MachineImportButton);
            this.SetupButton(str[LanguageOptions.StrKey.MACH_EXPORT], '\uE951', Color.Black, ref MachineExportButton);
            #endregion

            #region ABOUT PANEL

            AboutPanel.Text = str[LanguageOptions.StrKey.ABOUT_PANEL];
            AboutPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE957'.ToString(), Color.Black);
            // The About button reuses its panel's glyph.
            this.SetupButton(str[LanguageOptions.StrKey.ABOUT], '\uE957', Color.Black, ref AboutButton);

            #endregion

            #region SIMULATION PANEL

            SimulationPanel.Text = str[LanguageOptions.StrKey.SIMULATION_PANEL];
            SimulationPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE921'.ToString(), Color.Black);
            // The four play buttons share one glyph and differ only in tint, from green to red as
            // the speed key rises from X1 to X8.
            this.SetupButton(str[LanguageOptions.StrKey.PLAY_X1], '\uE921', Color.Green, ref Play1Button);
            this.SetupButton(str[LanguageOptions.StrKey.PLAY_X2], '\uE921', Color.Gold, ref Play2Button);
            this.SetupButton(str[LanguageOptions.StrKey.PLAY_X4], '\uE921', Color.Orange, ref Play3Button);
            this.SetupButton(str[LanguageOptions.StrKey.PLAY_X8], '\uE921', Color.Red, ref Play4Button);
            // Stop, Break, Previous and Next get a black tint like the rest of the ribbon.
            this.SetupButton(str[LanguageOptions.StrKey.STOP], '\uE929', Color.Black, ref StopButton);
            this.SetupButton(str[LanguageOptions.StrKey.BREAK], '\uE902', Color.Black, ref BreakButton);
            this.SetupButton(str[LanguageOptions.StrKey.PREVIOUS], '\uE944', Color.Black, ref PreviousButton);
            this.SetupButton(str[LanguageOptions.StrKey.NEXT], '\uE945', Color.Black, ref NextButton);
            #endregion

            #region CAMERA PANEL

            CameraPanel.Text = str[LanguageOptions.StrKey.CAMERA_PANEL];
            CameraPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE93C'.ToString(), Color.Black);
            // Camera buttons get labels and icons only; none gets a shortcut suffix.
            this.SetupButton(str[LanguageOptions.StrKey.RECENTER], '\uE92F', Color.Black, ref ViewRecenterButton);
            this.SetupButton(str[LanguageOptions.StrKey.VIEW_XY], '\uE905', Color.Black, ref CameraXYButton);
            this.SetupButton(str[LanguageOptions.StrKey.VIEW_XZ], '\uE906', Color.Black, ref CameraXZButton);
            this.SetupButton(str[LanguageOptions.StrKey.VIEW_YZ], '\uE907', Color.Black, ref CameraYZButton);
            this.SetupButton(str[LanguageOptions.StrKey.PITCH_0], '\uE91D', Color.Black, ref Pitch0Button);
            this.SetupButton(str[LanguageOptions.StrKey.PITCH_90], '\uE91E', Color.Black, ref Pitch90Button);
            this.SetupButton(str[LanguageOptions.StrKey.PITCH_180], '\uE91F', Color.Black, ref Pitch180Button);
            this.SetupButton(str[LanguageOptions.StrKey.PITCH_270], '\uE920', Color.Black, ref Pitch270Button);
            this.SetupButton(str[LanguageOptions.StrKey.FLIPPED], '\uE904', Color.Black, ref CameraFlippedButton);
            #endregion

            #region SHOW & HIDE PANEL

            ShowHidePanel.Text = str[LanguageOptions.StrKey.SHOW_HIDE_PANEL];
            ShowHidePanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE93E'.ToString(), Color.Black);

            // Show and hide toggles are set up the same way as command buttons; their checked
            // state is not touched here.
            this.SetupButton(str[LanguageOptions.StrKey.SHOW_MAT], '\uE947', Color.Black, ref ShowMatButton);
            this.SetupButton(str[LanguageOptions.StrKey.SHOW_AXIS], '\uE93D', Color.Black, ref ShowAxisButton);
            this.SetupButton(str[LanguageOptions.StrKey.SHOW_REF], '\uE934', Color.Black, ref ShowRefButton);
            
            this.SetupButton(str[LanguageOptions.StrKey.SHOW_TOOL], '\uE942', Color.Black, ref ShowToolButton);
            this.SetupButton(str[LanguageOptions.StrKey.SHOW_DEPTH], '\uE932', Color.Black, ref ShowDepthButton);
            this.SetupButton(str[LanguageOptions.StrKey.SHOW_RAPID], '\uE948', Color.Black, ref ShowRapidButton);
            #endregion


            #region PANES 

            PanePanel.Text = str[LanguageOptions.StrKey.PANES_PANEL];
            PanePanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE935'.ToString(), Color.Black);

            // The pane buttons reuse several panel glyphs, such as the editor glyph shared with
            // the File panel.
            this.SetupButton(str[LanguageOptions.StrKey.EDITOR], '\uE90F', Color.Black, ref TextFormPaneButton);
            this.SetupButton(str[LanguageOptions.StrKey.TREE], '\uE92B', Color.Black, ref TreeFormPaneButton);
            this.SetupButton(str[LanguageOptions.StrKey.PROPERTIES], '\uE936', Color.Black, ref MoveFormPaneButton);
            this.SetupButton(str[LanguageOptions.StrKey.TOOLS], '\uE942', Color.Black, ref ToolsFormPaneButton);
            #endregion

            #region TREE PANEL

            TreePanel.Text = str[LanguageOptions.StrKey.TREE];
            TreePanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE92B'.ToString(), Color.Black);
            // These are the three filter buttons whose Checked state RunColorScript resets.
            this.SetupButton(str[LanguageOptions.StrKey.FILTER_NONE], '\uE910', Color.Black, ref FilterNoneButton);
            this.SetupButton(str[LanguageOptions.StrKey.FILTER_SUB], '\uE911', Color.Black, ref FilterSubButton);
            this.SetupButton(str[LanguageOptions.StrKey.FILTER_TOOL], '\uE912', Color.Black, ref FilterToolButton);
            #endregion
            #region FILES PANEL

            // The Files panel title uses the same FILE_PANEL key as the File panel.
            FilesPanel.Text = str[LanguageOptions.StrKey.FILE_PANEL];
            FilesPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE90F'.ToString(), Color.Black);
            this.SetupButton(str[LanguageOptions.StrKey.MULTI_FILES], '\uE90C', Color.Black, ref MultiFileButton);
            this.SetupButton(str[LanguageOptions.StrKey.ACTIVE_ONLY], '\uE949', Color.Black, ref ActiveOnlyButton);
            #endregion 
            #region REPORT PANEL

            ReportPanel.Text = str[LanguageOptions.StrKey.REPORT_PANEL];
            ReportPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE90F'.ToString(), Color.Black);

            // The report button uses its panel's glyph.
            this.SetupButton(str[LanguageOptions.StrKey.REPORT_NEW], '\uE90F', Color.Black, ref ReportButton);

            #endregion

            #region OPTIONS PANEL

            OptionsPanel.Text = str[LanguageOptions.StrKey.MAIN_OPTS_PANEL];
            OptionsPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE91A'.ToString(), Color.Black);
            this.SetupButton(str[LanguageOptions.StrKey.MAIN_OPTS], '\uE91A', Color.Black, ref OptionsButton);
            #endregion

            // MachiningTab.Text is written again with the same key as in the TABS region, so it
            // has the same value.
            MachiningTab.Text = str[LanguageOptions.StrKey.MACHINING_TAB];

            #region OFFSET PANEL

            // The Set and Clear offset buttons each get their own glyph; the panel reuses the Set
            // glyph.
            OffsetPanel.Text = str[LanguageOptions.StrKey.OFFSET_PANEL];
            OffsetPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE968'.ToString(), Color.Black);
            this.SetupButton(str[LanguageOptions.StrKey.SET_OFFSET], '\uE968', Color.Black, ref SetOffsetButton);
            this.SetupButton(str[LanguageOptions.StrKey.CLEAR_OFFSET], '\uE969', Color.Black, ref ClearOffsetButton);
            #endregion

            #region PART PANEL

            PartPanel.Text = str[LanguageOptions.StrKey.PART_PANEL];
            PartPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE955'.ToString(), Color.Black);
            // The Add and Remove part buttons get no shortcut text.
            this.SetupButton(str[LanguageOptions.StrKey.PART_ADD], '\uE956', Color.Black, ref AddPartButton);
            this.SetupButton(str[LanguageOptions.StrKey.PART_REMOVE], '\uE954', Color.Black, ref RemovePartButton);
            #endregion

            #region JOG PANEL

            JogPanel.Text = str[LanguageOptions.StrKey.JOG_PANEL];
            JogPanel.Image = Misc.BmpFromVectorFromFont(Misc.FormIconsSize, '\uE967'.ToString(), Color.Black);
            // JogButton is not in the disable list below, so it keeps whatever enabled state
            // SetupButton leaves.
            this.SetupButton(str[LanguageOptions.StrKey.JOG], '\uE974', Color.Black, ref JogButton);
            
            // The minus-direction buttons get literal labels, not localized ones, so they read the
            // same in every language.
            this.SetupButton("X-", '\uE96B', Color.Black, ref XM);
            this.SetupButton("Y-", '\uE96D', Color.Black, ref YM);
            this.SetupButton("Z-", '\uE96F', Color.Black, ref ZM);
            this.SetupButton("ROT_1-", '\uE97D', Color.Black, ref ROT_1M);
            this.SetupButton("ROT_2-", '\uE97B', Color.Black, ref ROT_2M);

            // The plus-direction buttons mirror the minus set above, each with its own glyph.
            this.SetupButton("X+", '\uE96A', Color.Black, ref XP);
            this.SetupButton("Y+", '\uE96C', Color.Black, ref YP);
            this.SetupButton("Z+", '\uE96E', Color.Black, ref ZP);
            this.SetupButton("ROT_1+", '\uE97C', Color.Black, ref ROT_1P);
            this.SetupButton("ROT_2+", '\uE97E', Color.Black, ref ROT_2P);

            this.SetupButton(str[LanguageOptions.StrKey.OPTS], '\uE975', Color.Black, ref JogOptionsButton);

            // Every jog direction button and the jog options button start disabled; nothing in
            // this method enables them again.
            JogOptionsButton.Enabled = false;
            XP.Enabled = false;
            YP.Enabled = false;
            ZP.Enabled = false;
            ROT_1P.Enabled = false;
            ROT_2P.Enabled = false;
            XM.Enabled = false;
            YM.Enabled = false;
            ZM.Enabled = false;
            ROT_1M.Enabled = false;
            ROT_2M.Enabled = false;
            #endregion
        }

    }
}
