using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BeldeNia {
    /// <summary>
    /// This class carries no state of its own; the texts live in LanguageOptions.
    /// </summary>
    public class Language
    {
        public Language()
        {
            
        }










        /// <summary>
        /// Language options
        /// </summary>
        public class LanguageOptions
        {

            /// <summary>
            /// After construction this holds the English defaults with any file overrides applied
            /// on top. It is a public field, so any caller can change or replace it.
            /// </summary>
            public Dictionary<StrKey, string> StrKeys;

            /// <summary>
            /// String keys
            /// </summary>
            public enum StrKey
            {
                // RIBBON TABS
                FILE_TAB,
                /// <summary>
                /// FILE_TAB above is 0 and each later member is one more, in declaration order.
                /// Inserting a member shifts the value of every member after it, which changes what
                /// a numeric first cell in the file refers to.
                /// </summary>
                VIEW_TAB,
                TOOLS_TAB,
                MACHINING_TAB,

                // RIBBON PANELS
                FILE_PANEL,
                JOB_PANEL,
                EDIT_PANEL,
                MACHINE_PANEL,
                ABOUT_PANEL,
                SIMULATION_PANEL,
                CAMERA_PANEL,
                TREE_PANEL,
                SHOW_HIDE_PANEL,
                PANES_PANEL,
                FILE_OPTS_PANEL,
                MAIN_OPTS_PANEL,
                REPORT_PANEL,
                SCRIPT_PANEL,
                TOOL_PANEL,
                PART_PANEL,
                OFFSET_PANEL,
                JOG_PANEL,
                POST_PANEL,

                // PANES LABELS
                EDITOR,
                TREE,
                PROPERTIES,
                TOOLS,

                // FILE COMMANDS LABELS
                FILE_NEW,
                FILE_OPEN,
                FILE_SAVE,
                FILE_SAVE_AS,
                FILE_SAVE_ALL,
                FILE_CLOSE,
                FILE_CLOSE_ALL,
                FILE_REPROCESS,
                FILE_RELOAD,
                CREATE_JOB_FILE,

                // EDIT COMMNDS LABELS
                UNDO,
                REDO,
                COPY,
                CUT,
                PASTE,
                SEARCH,
                REPLACE,

                // MACHINE COMMANDS LABELS
                MACH_OPTS,
                LEXER_OPTS,
                VAR_OPTS,
                KIN_OPTS,
                MACH,
                MACH_ADD,
                MACH_REMOVE,
                MACH_IMPORT,
                MACH_EXPORT,

                // ABOUT COMMANDS LABELS
                ABOUT,

                // PLAYBACK BUTTONS LABELS
                PLAY_X1,
                PLAY_X2,
                PLAY_X4,
                PLAY_X8,
                STOP,
                BREAK,
                PREVIOUS,
                NEXT,
                RECENTER,

                // CAMERA BUTTONS LABELS
                VIEW_XY,
                VIEW_XZ,
                VIEW_YZ,
                PITCH_0,
                PITCH_90,
                PITCH_180,
                PITCH_270,
                FLIPPED,
                FILTER_NONE,
                FILTER_SUB,
                FILTER_TOOL,

                // SHOW BUTTONS LABELS
                SHOW_MAT,
                SHOW_AXIS,
                SHOW_REF,
                SHOW_TOOL,
                SHOW_DEPTH,
                SHOW_RAPID,
                SHOW_MACH,
                MULTI_FILES,
                ACTIVE_ONLY,
                STYLING,

                // TREE COMMANDS LABELS
                MAIN_OPTS,

                // PART COMMANDS LABELS
                PART_ADD,
                PART_REMOVE,
                PART_PREVIEW,
                PART_LOAD,

                // REPORT LABELS
                REPORT_NEW,

                // JOG LABELS
                JOG,

                // OFFSET LABELS
                SET_OFFSET,
                CLEAR_OFFSET,

                // OUT LABELS
                OUT,

                // POST LABELS
                POST,

                // OPTIONS COMMANDS
                OPTS,

                // ABOUT
                ABOUT_CONTACT,
                ABOUT_NOTICES,

                // MACH
                MACH_NEW_NAME,
                MACH_NEW_TYPE,

                // PROPERTIES
                PROPERTY_CAT_CYCLE,
                PROPERTY_CAT_XYZ,
                PROPERTY_CAT_IJK,
                PROPERTY_CAT_ROT,
                PROPERTY_CAT_INFOS,
                PROPERTY_CAT_MOVE,
                PROPERTY_CAT_SPEVARS,
                PROPERTY_CAT_VARS,
                PROPERTY_CYCLE_PROGRESS,
                PROPERTY_CYCLE_LENGTH,
                PROPERTY_CYCLE_TIME,
                PROPERTY_X,
                PROPERTY_Y,
                PROPERTY_Z,
                PROPERTY_ROT_1,
                PROPERTY_ROT_2,
                PROPERTY_I,
                PROPERTY_J,
                PROPERTY_K,
                PROPERTY_F,
                PROPERTY_S,
                PROPERTY_E,
                PROPERTY_L,
                PROPERTY_R,
                PROPERTY_TOOL,
                PROPERTY_SUB,
                PROPERTY_TYPE,
                PROPERTY_PLANE,
                PROPERTY_MATSIDE,

                PROPERTY_FILE_TOT_LENGTH,
                PROPERTY_FILE_RAPID_LENGTH,
                PROPERTY_FILE_FEED_LENGTH,
                PROPERTY_FILE_TOT_TIME,
                PROPERTY_FILE_RAPID_TIME,
                PROPERTY_FILE_FEED_TIME,
                PROPERTY_FILE_MIN_PT,
                PROPERTY_FILE_MAX_PT,
                PROPERTY_FILE_MIN_PT_FEED,
                PROPERTY_FILE_MAX_PT_FEED,




                APPLY,
                DISCARD,
                PREVIEW,
                

                // OPTIONS
                MAINOPTS_LANGUAGE_CHANGE,
                MAINOPTS_LANGUAGE,        
                GRAPHICS,
                MAIN_COLORS,
                DEFAULT_COLORS,
                INPUTS,
                COORD_MODE,

                GRAPHICS_REFRESHTIME,
                GRAPHICS_ARCSECTORS,
                GRAPHICS_RAPID,
                GRAPHICS_BCKBOT,
                GRAPHICS_BCKTOP,
                GRAPHICS_MAT,
                GRAPHICS_XAXIS,
                GRAPHICS_YAXIS,
                GRAPHICS_ZAXIS,
                GRAPHICS_SOLID,
                GRAPHICS_DEF,

                INPUT_ZOOM,
                INPUT_PAN,
                INPUT_ROTATE,
                INPUT_RECENTER,

                LEXER_MAIN,
                LEXER_LEXING,
                LEXER_EXT,

                LEXER_MATCH_ID,

                LEXER_MATCH_EXTRACT,

                LEXER_KEEP,
                LEXER_NAME,
                LEXER_REGEX,
                LEXER_CMD,

                TOOL_CURRENT_FILE,
                TOOL_MACH_DBT,
                TOOL_MAIN_PARAMS,
                TOOL_NAME,
                TOOL_TYPE,
                TOOL_COLOR,
                TOOL_MOUNTING_PARAM,
                TOOL_NUMBER,
                TOOL_AXIS,
                TOOL_FLIP_XY,
                TOOL_FLIP_XZ,
                TOOL_FLIP_YZ,
                TOOL_GEO_PARAMS,
                TOOL_DEFAULT_FEED,
                TOOL_DEFAULT_SPINDLE,
                TOOL_HOLDER_STL,
                TOOL_HOLDER_ZCOMP,

                MACH_MACH_TAB,
                MACH_CONVERSION_TAB,
                MACH_MULTI_AXIS_TAB,
                MACH_DEFAULT_TAB,
                MACH_OFFSET_TAB,
                MACH_VARS_TAB,
                MACH_SPEVARS_TAB,
                MACH_KIN_TAB,

                MACH_MAIN,
                MACH_CIRCULAR,
                MACH_ABSREL,
                MACH_PROPERTIES,

                MACH_POLAR,
                MACH_ORI,
                MACH_HOME,
                MACH_MAT_DIM,
                MACH_TOOL,
                MACH_PRINT,

                MACH_CONVERSION_ABC,
                MACH_HOME_ABC,
                MACH_ROT,

                MACH_KIN_MAIN,
                MACH_POST,



                MACH_TYPE,
                MACH_MAIN_AXIS,
                MACH_PLANE,
                MACH_TOL,
                MACH_IJKTYPE,

                MACH_CIRC_AUTO,
                MACH_CIRC_COR,

                MACH_XYZREL,
                MACH_ABCREL,

                MACH_DEF_TOOL,
                MACH_DEF_RAPIDF,
                MACH_DEF_RAPIDFCONV,
                MACH_DEF_FILDIAM,

                MACH_OFFSET_NAME,
                MACH_OFFSET_ID,
                MACH_VAR_NAME,
                MACH_VAR_LINK,
                MACH_VAR_DEF,
                MACH_SPEVAR_NAME,
                MACH_SPEVAR_DEF,
                MACH_COORD_DEF,

                MACH_ROT_TYPE,
                MACH_ROT_TYPE_NONE,
                MACH_ROT_TYPE_4A,
                MACH_ROT_TYPE_4AH,
                MACH_ROT_TYPE_5A,
                MACH_ROT_TYPE_5AH,
                MACH_ROT_TYPE_5AHH,

                MACH_KIN_FILE,
                MACH_KIN_COLOR,
                MACH_KIN_TYPE,
                MACH_KIN_WIREFRAME,
                MACH_KIN_TABLE_X,
                MACH_KIN_TABLE_Y,
                MACH_KIN_TABLE_Z,
                MACH_KIN_TABLE_COMP_AXIS,

                MACH_POST_ENABLED,
                MACH_POST_LIB,
                MACH_POST_FOLDER,
                MACH_POST_EXT,

                MACH_CM_ADD,
                MACH_CM_REMOVE,
                MACH_CM_REMOVE_ALL,
                MACH_CM_RESET,

                WIZARD_MAIN,
                WIZARD_KIN,
                WIZARD_NAME,
                WIZARD_AXIS_TYPE,
                WIZARD_KIN_TYPE,
                WIZARD_AXIS_CONFIG,
                WIZARD_ISO_TYPE,
                WIZARD_LATHE_DIAM_DEF,
                WIZARD_INCLUDE_KIN,
                WIZARD_INV_ROT1,
                WIZARD_INV_ROT2,

                FILE_ASK_SAVE_CHANGE,
                MACH_ASK_REMOVE_MACH,
                TOOL_ASK_REMOVE_TOOL,

                SELECTION,
                ADD,
                REMOVE,

                // USED BY THE OPTION AND MACHINE DIALOGS
                SAVE,
                GRAPHICS_HIGHLIGHT,
                GRAPHICS_RAPID_STIPPLE,
                GRAPHICS_SEL,
                GRAPHICS_OVER,
                MACH_ROT_A,
                MACH_ROT_B,
                MACH_ROT_C,
                MACH_ORI_A,
                MACH_ORI_B,
                MACH_ORI_C,
                MACH_ORI_XYZ,
                MACH_KIN_STATION_ID,
                MACH_IS_RCP
            }






            /// <summary>
            /// l selects the column of the translation file to use. The file is read once, here,
            /// and nothing in this class reads it again, so the texts stay fixed for this instance.
            /// </summary>
            public LanguageOptions(string l)
            {

                // Default values (EN)
                StrKeys = new Dictionary<StrKey, string>();
                // Add throws on a key already present, so each member may appear only once in this
                // block; a repeat would stop the constructor. A member with no line here has no
                // entry unless the file supplies one.
                StrKeys.Add(StrKey.FILE_TAB, "File");
                StrKeys.Add(StrKey.VIEW_TAB, "View");
                StrKeys.Add(StrKey.TOOLS_TAB, "Tools");
                StrKeys.Add(StrKey.MACHINING_TAB, "Machining");
                StrKeys.Add(StrKey.FILE_PANEL, "File");
                StrKeys.Add(StrKey.JOB_PANEL, "Job");
                StrKeys.Add(StrKey.EDIT_PANEL, "Edit");
                StrKeys.Add(StrKey.MACHINE_PANEL, "Machine");
                StrKeys.Add(StrKey.ABOUT_PANEL, "About");
                StrKeys.Add(StrKey.SIMULATION_PANEL, "Simulation");
                StrKeys.Add(StrKey.CAMERA_PANEL, "Camera");
                StrKeys.Add(StrKey.TREE_PANEL, "Tree");
                StrKeys.Add(StrKey.SHOW_HIDE_PANEL, "Show/Hide");
                StrKeys.Add(StrKey.PANES_PANEL, "Panes");
                StrKeys.Add(StrKey.FILE_OPTS_PANEL, "Files");
                StrKeys.Add(StrKey.MAIN_OPTS_PANEL, "Options");
                StrKeys.Add(StrKey.REPORT_PANEL, "Report");
                StrKeys.Add(StrKey.SCRIPT_PANEL, "Scripts");
                StrKeys.Add(StrKey.PART_PANEL, "Part");
                StrKeys.Add(StrKey.TOOL_PANEL, "Tools");
                StrKeys.Add(StrKey.OFFSET_PANEL, "Offsets");
                StrKeys.Add(StrKey.JOG_PANEL, "Jog");
                StrKeys.Add(StrKey.POST_PANEL, "PostPro");
                StrKeys.Add(StrKey.EDITOR, "Editor");
                StrKeys.Add(StrKey.TREE, "Tree");
                StrKeys.Add(StrKey.PROPERTIES, "Properties");
                StrKeys.Add(StrKey.TOOLS, "Tools");
                StrKeys.Add(StrKey.FILE_NEW, "New");
                StrKeys.Add(StrKey.FILE_OPEN, "Open");
                StrKeys.Add(StrKey.FILE_SAVE, "Save");
                StrKeys.Add(StrKey.FILE_SAVE_AS, "Save as");
                StrKeys.Add(StrKey.FILE_SAVE_ALL, "Save all");
                StrKeys.Add(StrKey.FILE_CLOSE, "Close");
                StrKeys.Add(StrKey.FILE_CLOSE_ALL, "Close all");
                StrKeys.Add(StrKey.FILE_REPROCESS, "Reprocess");
                StrKeys.Add(StrKey.FILE_RELOAD, "ReLoad");
                StrKeys.Add(StrKey.CREATE_JOB_FILE, "Create");
                StrKeys.Add(StrKey.UNDO, "Undo");
                StrKeys.Add(StrKey.REDO, "Redo");
                StrKeys.Add(StrKey.COPY, "Copy");
                StrKeys.Add(StrKey.CUT, "Cut");
                StrKeys.Add(StrKey.PASTE, "Paste");
                StrKeys.Add(StrKey.SEARCH, "Search");
                StrKeys.Add(StrKey.REPLACE, "Replace");
                StrKeys.Add(StrKey.MACH_OPTS, "Machine options");
                StrKeys.Add(StrKey.LEXER_OPTS, "Lexer options");
                StrKeys.Add(StrKey.VAR_OPTS, "Variables");
                StrKeys.Add(StrKey.KIN_OPTS, "Kinematics");
                StrKeys.Add(StrKey.MACH, "Machine");
                StrKeys.Add(StrKey.MACH_ADD, "Add machine");
                StrKeys.Add(StrKey.MACH_REMOVE, "Remove machine");
                StrKeys.Add(StrKey.MACH_IMPORT, "Import machine");
                StrKeys.Add(StrKey.MACH_EXPORT, "Export machine");
                // ABOUT, MAIN_OPTS and REPORT_NEW default to empty text, so their lookups succeed
                // but yield nothing unless the file gives a text.
                StrKeys.Add(StrKey.ABOUT, "");
                StrKeys.Add(StrKey.PLAY_X1, "Play x1");
                StrKeys.Add(StrKey.PLAY_X2, "Play x2");
                StrKeys.Add(StrKey.PLAY_X4, "Play x4");
                StrKeys.Add(StrKey.PLAY_X8, "Play x8");
                StrKeys.Add(StrKey.STOP, "Stop");
                StrKeys.Add(StrKey.BREAK, "Break");
                StrKeys.Add(StrKey.PREVIOUS, "Previous");
                StrKeys.Add(StrKey.NEXT, "Next");
                StrKeys.Add(StrKey.RECENTER, "Recenter");
                StrKeys.Add(StrKey.VIEW_XY, "XY");
                StrKeys.Add(StrKey.VIEW_XZ, "XZ");
                StrKeys.Add(StrKey.VIEW_YZ, "YZ");
                StrKeys.Add(StrKey.PITCH_0, "Pitch 0");
                StrKeys.Add(StrKey.PITCH_90, "Pitch 90");
                StrKeys.Add(StrKey.PITCH_180, "Pitch 180");
                StrKeys.Add(StrKey.PITCH_270, "Pitch 270");
                StrKeys.Add(StrKey.FLIPPED, "Flipped");
                StrKeys.Add(StrKey.FILTER_NONE, "No filter");
                StrKeys.Add(StrKey.FILTER_SUB, "Sub filter");
                StrKeys.Add(StrKey.FILTER_TOOL, "Tool filter");
                StrKeys.Add(StrKey.SHOW_MAT, "Material");
                StrKeys.Add(StrKey.SHOW_AXIS, "Axis");
                StrKeys.Add(StrKey.SHOW_REF, "Reference");
                StrKeys.Add(StrKey.SHOW_TOOL, "Tool");
                StrKeys.Add(StrKey.SHOW_DEPTH, "Depth");
                StrKeys.Add(StrKey.SHOW_RAPID, "Rapid");
                StrKeys.Add(StrKey.SHOW_MACH, "Machine");
                StrKeys.Add(StrKey.MULTI_FILES, "Multi files");
                StrKeys.Add(StrKey.ACTIVE_ONLY, "Active only");
                StrKeys.Add(StrKey.STYLING, "Styling");
                StrKeys.Add(StrKey.MAIN_OPTS, "");
                StrKeys.Add(StrKey.PART_ADD, "Add part");
                StrKeys.Add(StrKey.PART_REMOVE, "Remove part");
                StrKeys.Add(StrKey.PART_PREVIEW, "Preview");
                StrKeys.Add(StrKey.PART_LOAD, "Load STL part");
                StrKeys.Add(StrKey.REPORT_NEW, "");
                StrKeys.Add(StrKey.JOG, "Jog");
                StrKeys.Add(StrKey.SET_OFFSET, "Set");
                StrKeys.Add(StrKey.CLEAR_OFFSET, "Clear");
                StrKeys.Add(StrKey.OUT, "Output");
                StrKeys.Add(StrKey.POST, "Post");
                StrKeys.Add(StrKey.OPTS, "Options");
                StrKeys.Add(StrKey.ABOUT_CONTACT, "Contact :");
                StrKeys.Add(StrKey.ABOUT_NOTICES, "Notices :");
                StrKeys.Add(StrKey.MACH_NEW_NAME, "Machine name :");
                StrKeys.Add(StrKey.MACH_NEW_TYPE, "Machine type :");
                StrKeys.Add(StrKey.PROPERTY_CAT_CYCLE, "Cycle");
                StrKeys.Add(StrKey.PROPERTY_CAT_XYZ, "XYZ");
                StrKeys.Add(StrKey.PROPERTY_CAT_IJK, "IJK");
                StrKeys.Add(StrKey.PROPERTY_CAT_ROT, "ROT");
                StrKeys.Add(StrKey.PROPERTY_CAT_INFOS, "Infos");
                StrKeys.Add(StrKey.PROPERTY_CAT_MOVE, "Move");
                StrKeys.Add(StrKey.PROPERTY_CAT_SPEVARS, "Specific params");
                StrKeys.Add(StrKey.PROPERTY_CAT_VARS, "Variables");
                StrKeys.Add(StrKey.PROPERTY_CYCLE_PROGRESS, "Cycle progress (%)");
                StrKeys.Add(StrKey.PROPERTY_CYCLE_LENGTH, "Cycle length");
                StrKeys.Add(StrKey.PROPERTY_CYCLE_TIME, "Cycle time");
                StrKeys.Add(StrKey.PROPERTY_X, "X");
                StrKeys.Add(StrKey.PROPERTY_Y, "Y");
                StrKeys.Add(StrKey.PROPERTY_Z, "Z");
                StrKeys.Add(StrKey.PROPERTY_ROT_1, "ROT_1");
                StrKeys.Add(StrKey.PROPERTY_ROT_2, "ROT_2");
                StrKeys.Add(StrKey.PROPERTY_I, "I");
                StrKeys.Add(StrKey.PROPERTY_J, "J");
                StrKeys.Add(StrKey.PROPERTY_K, "K");
                StrKeys.Add(StrKey.PROPERTY_F, "F");
                StrKeys.Add(StrKey.PROPERTY_S, "S");
                StrKeys.Add(StrKey.PROPERTY_E, "E");
                StrKeys.Add(StrKey.PROPERTY_L, "L");
                StrKeys.Add(StrKey.PROPERTY_R, "R");
                StrKeys.Add(StrKey.PROPERTY_TOOL, "Tool");
                StrKeys.Add(StrKey.PROPERTY_SUB, "Sub");
                StrKeys.Add(StrKey.PROPERTY_TYPE, "Type");
                StrKeys.Add(StrKey.PROPERTY_PLANE, "Work plane");
                StrKeys.Add(StrKey.PROPERTY_MATSIDE, "Material side");
                StrKeys.Add(StrKey.PROPERTY_FILE_TOT_LENGTH, "Total length");
                StrKeys.Add(StrKey.PROPERTY_FILE_RAPID_LENGTH, "Rapid length");
                StrKeys.Add(StrKey.PROPERTY_FILE_FEED_LENGTH, "Feed length");
                StrKeys.Add(StrKey.PROPERTY_FILE_TOT_TIME, "Total time");
                StrKeys.Add(StrKey.PROPERTY_FILE_RAPID_TIME, "Rapid time");
                StrKeys.Add(StrKey.PROPERTY_FILE_FEED_TIME, "Feed time");
                StrKeys.Add(StrKey.PROPERTY_FILE_MIN_PT, "Min point");
                StrKeys.Add(StrKey.PROPERTY_FILE_MAX_PT, "Max point");
                StrKeys.Add(StrKey.PROPERTY_FILE_MIN_PT_FEED, "Min point feed");
                StrKeys.Add(StrKey.PROPERTY_FILE_MAX_PT_FEED, "Max point feed");
                StrKeys.Add(StrKey.APPLY, "Apply");
                StrKeys.Add(StrKey.DISCARD, "Discard");
                StrKeys.Add(StrKey.PREVIEW, "Preview");
                StrKeys.Add(StrKey.MAINOPTS_LANGUAGE_CHANGE, "Please restart the application to change language");
                StrKeys.Add(StrKey.MAINOPTS_LANGUAGE, "Language");
                StrKeys.Add(StrKey.GRAPHICS, "Graphics");
                StrKeys.Add(StrKey.MAIN_COLORS, "Main Colors");
                StrKeys.Add(StrKey.DEFAULT_COLORS, "Default Colors");
                StrKeys.Add(StrKey.INPUTS, "Inputs");
                StrKeys.Add(StrKey.COORD_MODE, "Coordinates display mode");
                // These ranges exist only in the label text and nothing in this class checks them.
                // A translated row replaces the whole text, numbers included.
                StrKeys.Add(StrKey.GRAPHICS_REFRESHTIME, "Refresh Time (from 15 to 120 ms)");
                StrKeys.Add(StrKey.GRAPHICS_ARCSECTORS, "Arc sectors (from 16 to 512)");
                StrKeys.Add(StrKey.GRAPHICS_RAPID, "Rapid Color");
                StrKeys.Add(StrKey.GRAPHICS_BCKBOT, "Background bot Color");
                StrKeys.Add(StrKey.GRAPHICS_BCKTOP, "Background top Color");
                StrKeys.Add(StrKey.GRAPHICS_MAT, "Material Color");
                StrKeys.Add(StrKey.GRAPHICS_XAXIS, "X Axis Color");
                StrKeys.Add(StrKey.GRAPHICS_YAXIS, "Y Axis Color");
                StrKeys.Add(StrKey.GRAPHICS_ZAXIS, "Z Axis Color");
                StrKeys.Add(StrKey.GRAPHICS_SOLID, "Solid Color");
                StrKeys.Add(StrKey.GRAPHICS_DEF, "Default Colors");
                StrKeys.Add(StrKey.INPUT_ZOOM, "Zoom");
                StrKeys.Add(StrKey.INPUT_PAN, "Pan");
                StrKeys.Add(StrKey.INPUT_ROTATE, "Rotate");
                StrKeys.Add(StrKey.INPUT_RECENTER, "Recenter");
                StrKeys.Add(StrKey.LEXER_MAIN, "Main");
                StrKeys.Add(StrKey.LEXER_LEXING, "Styles");
                StrKeys.Add(StrKey.LEXER_EXT, "Extensions");
                StrKeys.Add(StrKey.LEXER_MATCH_ID, "Match Index");
                StrKeys.Add(StrKey.LEXER_MATCH_EXTRACT, "Match extract");
                StrKeys.Add(StrKey.LEXER_KEEP, "Keep if found");
                StrKeys.Add(StrKey.LEXER_NAME, "Name");
                StrKeys.Add(StrKey.LEXER_REGEX, "Match Patern");
                StrKeys.Add(StrKey.LEXER_CMD, "Command");
                StrKeys.Add(StrKey.TOOL_CURRENT_FILE, "Current file");
                StrKeys.Add(StrKey.TOOL_MACH_DBT, "Tool database");
                StrKeys.Add(StrKey.TOOL_MAIN_PARAMS, "Main");
                StrKeys.Add(StrKey.TOOL_NAME, "Name");
                StrKeys.Add(StrKey.TOOL_TYPE, "Type");
                StrKeys.Add(StrKey.TOOL_COLOR, "Color");
                StrKeys.Add(StrKey.TOOL_MOUNTING_PARAM, "Mounting");
                StrKeys.Add(StrKey.TOOL_NUMBER, "Number");
                StrKeys.Add(StrKey.TOOL_AXIS, "Axis");
                StrKeys.Add(StrKey.TOOL_FLIP_XY, "Flip XY");
                StrKeys.Add(StrKey.TOOL_FLIP_XZ, "Flip XZ");
                StrKeys.Add(StrKey.TOOL_FLIP_YZ, "Flip YZ");
                StrKeys.Add(StrKey.TOOL_GEO_PARAMS, "Geometry");
                StrKeys.Add(StrKey.TOOL_DEFAULT_FEED, "Default feed rate");
                StrKeys.Add(StrKey.TOOL_DEFAULT_SPINDLE, "Default spindle speed");
                StrKeys.Add(StrKey.TOOL_HOLDER_STL, "Tool holder file");
                StrKeys.Add(StrKey.TOOL_HOLDER_ZCOMP, "Tool holder height compensation");
                StrKeys.Add(StrKey.MACH_MACH_TAB, "Machine");
                StrKeys.Add(StrKey.MACH_CONVERSION_TAB, "Conversion");
                StrKeys.Add(StrKey.MACH_MULTI_AXIS_TAB, "4-5 Axis");
                StrKeys.Add(StrKey.MACH_DEFAULT_TAB, "Default");
                StrKeys.Add(StrKey.MACH_OFFSET_TAB, "Offsets");
                StrKeys.Add(StrKey.MACH_VARS_TAB, "Variables");
                StrKeys.Add(StrKey.MACH_SPEVARS_TAB, "Specific variables");
                StrKeys.Add(StrKey.MACH_KIN_TAB, "Kinematics");
                StrKeys.Add(StrKey.MACH_MAIN, "General");
                StrKeys.Add(StrKey.MACH_CIRCULAR, "Circular Moves");
                StrKeys.Add(StrKey.MACH_ABSREL, "Absolute/Relative");
                StrKeys.Add(StrKey.MACH_PROPERTIES, "Properties");
                StrKeys.Add(StrKey.MACH_POLAR, "Polar");
                StrKeys.Add(StrKey.MACH_ORI, "Origin");
                StrKeys.Add(StrKey.MACH_HOME, "Home Position");
                StrKeys.Add(StrKey.MACH_MAT_DIM, "Material Dimensions");
                StrKeys.Add(StrKey.MACH_TOOL, "Tool");
                StrKeys.Add(StrKey.MACH_PRINT, "Print");
                StrKeys.Add(StrKey.MACH_CONVERSION_ABC, "Conversion");
                StrKeys.Add(StrKey.MACH_HOME_ABC, "Home Position");
                StrKeys.Add(StrKey.MACH_ROT, "Rotations");
                StrKeys.Add(StrKey.MACH_KIN_MAIN, "Main");
                StrKeys.Add(StrKey.MACH_POST, "Post-processor");
                StrKeys.Add(StrKey.MACH_TYPE, "Machine Type");
                StrKeys.Add(StrKey.MACH_MAIN_AXIS, "Main Axis");
                StrKeys.Add(StrKey.MACH_PLANE, "Working Plane");
                StrKeys.Add(StrKey.MACH_TOL, "Tolerance");
                StrKeys.Add(StrKey.MACH_IJKTYPE, "IJK Type");
                StrKeys.Add(StrKey.MACH_CIRC_AUTO, "Circular Mode Auto-Detect");
                StrKeys.Add(StrKey.MACH_CIRC_COR, "Circular Moves Auto-Correction");
                StrKeys.Add(StrKey.MACH_XYZREL, "XYZ Relative");
                StrKeys.Add(StrKey.MACH_ABCREL, "ABC Relative");
                StrKeys.Add(StrKey.MACH_DEF_TOOL, "Default Tool");
                StrKeys.Add(StrKey.MACH_DEF_RAPIDF, "Rapid FeedRate");
                StrKeys.Add(StrKey.MACH_DEF_RAPIDFCONV, "Convert To Rapid If Larger");
                StrKeys.Add(StrKey.MACH_DEF_FILDIAM, "Filament Diameter");
                StrKeys.Add(StrKey.MACH_OFFSET_NAME, "Name");
                StrKeys.Add(StrKey.MACH_OFFSET_ID, "ID");
                StrKeys.Add(StrKey.MACH_VAR_NAME, "Name");
                StrKeys.Add(StrKey.MACH_VAR_LINK, "Link");
                StrKeys.Add(StrKey.MACH_VAR_DEF, "Default value");
                StrKeys.Add(StrKey.MACH_SPEVAR_NAME, "Name");
                StrKeys.Add(StrKey.MACH_SPEVAR_DEF, "Default value");
                StrKeys.Add(StrKey.MACH_COORD_DEF, "Coord Definition");
                StrKeys.Add(StrKey.MACH_ROT_TYPE, "Rotation Type");
                StrKeys.Add(StrKey.MACH_ROT_TYPE_NONE, "None");
                StrKeys.Add(StrKey.MACH_ROT_TYPE_4A, "4 axis table");
                StrKeys.Add(StrKey.MACH_ROT_TYPE_4AH, "4 axis head");
                StrKeys.Add(StrKey.MACH_ROT_TYPE_5A, "5 axis table-table");
                StrKeys.Add(StrKey.MACH_ROT_TYPE_5AH, "5 axis table-head");
                StrKeys.Add(StrKey.MACH_ROT_TYPE_5AHH, "5 axis head-head");
                StrKeys.Add(StrKey.MACH_KIN_FILE, "File");
                StrKeys.Add(StrKey.MACH_KIN_COLOR, "Color");
                StrKeys.Add(StrKey.MACH_KIN_TYPE, "Type");
                StrKeys.Add(StrKey.MACH_KIN_WIREFRAME, "Transparent");
                StrKeys.Add(StrKey.MACH_KIN_TABLE_X, "X Table");
                StrKeys.Add(StrKey.MACH_KIN_TABLE_Y, "Y Table");
                StrKeys.Add(StrKey.MACH_KIN_TABLE_Z, "Z Table");
                StrKeys.Add(StrKey.MACH_KIN_TABLE_COMP_AXIS, "Tool Compensation Axis");
                StrKeys.Add(StrKey.MACH_POST_ENABLED, "Active");
                StrKeys.Add(StrKey.MACH_POST_LIB, "Lib");
                StrKeys.Add(StrKey.MACH_POST_FOLDER, "Folder");
                StrKeys.Add(StrKey.MACH_POST_EXT, "Extension");
                StrKeys.Add(StrKey.WIZARD_MAIN, "Main");
                StrKeys.Add(StrKey.WIZARD_KIN, "Kinematics");
                StrKeys.Add(StrKey.WIZARD_NAME, "Name");
                StrKeys.Add(StrKey.WIZARD_AXIS_TYPE, "Axis system type");
                StrKeys.Add(StrKey.WIZARD_KIN_TYPE, "Kinematic system type");
                StrKeys.Add(StrKey.WIZARD_AXIS_CONFIG, "Axis configuration");
                StrKeys.Add(StrKey.WIZARD_ISO_TYPE, "File type");
                StrKeys.Add(StrKey.WIZARD_LATHE_DIAM_DEF, "Diameter mode");
                StrKeys.Add(StrKey.WIZARD_INCLUDE_KIN, "Include 3D model");
                StrKeys.Add(StrKey.WIZARD_INV_ROT1, "Inverted ROT_1");
                StrKeys.Add(StrKey.WIZARD_INV_ROT2, "Inverted ROT_2");
                StrKeys.Add(StrKey.MACH_CM_ADD, "Add");
                StrKeys.Add(StrKey.MACH_CM_REMOVE, "Remove");
                StrKeys.Add(StrKey.MACH_CM_REMOVE_ALL, "Remove all");
                StrKeys.Add(StrKey.MACH_CM_RESET, "Reset");
                StrKeys.Add(StrKey.FILE_ASK_SAVE_CHANGE, " : Save changes ?");
                StrKeys.Add(StrKey.MACH_ASK_REMOVE_MACH, " : Remove Machine ?");
                StrKeys.Add(StrKey.TOOL_ASK_REMOVE_TOOL, " : Remove Tool ?");
                StrKeys.Add(StrKey.SELECTION, "Selection");
                StrKeys.Add(StrKey.ADD, "Add");
                StrKeys.Add(StrKey.REMOVE, "Remove");
                StrKeys.Add(StrKey.SAVE, "Save");
                StrKeys.Add(StrKey.GRAPHICS_HIGHLIGHT, "Highlight");
                StrKeys.Add(StrKey.GRAPHICS_RAPID_STIPPLE, "Rapid stipple");
                StrKeys.Add(StrKey.GRAPHICS_SEL, "Selection color");
                StrKeys.Add(StrKey.GRAPHICS_OVER, "Over color");
                StrKeys.Add(StrKey.MACH_ROT_A, "Rotation A");
                StrKeys.Add(StrKey.MACH_ROT_B, "Rotation B");
                StrKeys.Add(StrKey.MACH_ROT_C, "Rotation C");
                StrKeys.Add(StrKey.MACH_ORI_A, "Origin A");
                StrKeys.Add(StrKey.MACH_ORI_B, "Origin B");
                StrKeys.Add(StrKey.MACH_ORI_C, "Origin C");
                StrKeys.Add(StrKey.MACH_ORI_XYZ, "Origin");
                StrKeys.Add(StrKey.MACH_KIN_STATION_ID, "Station ID");
                StrKeys.Add(StrKey.MACH_IS_RCP, "RCP");



                // Load userlands languages
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "RSC/languages.txt"))
                {
                    // The path is built from the application base directory, so the file is looked
                    // up next to the executable whatever the working directory is. StreamReader
                    // reads UTF-8 unless a byte order mark names another encoding, and the using
                    // block closes the file even if reading throws.
                    using(StreamReader sr = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "RSC/languages.txt"))
                    {
                        // Find language
                        string line = (sr.ReadLine() ?? "").Trim();
                        // The first line is a header: column 0 sits over the key names and each
                        // later cell names a language. For example, with the header "KEY;en;fr"
                        // and l = "fr", l_ind becomes 2, and the row "FILE_TAB;File;Fichier" sets
                        // StrKeys[FILE_TAB] to "Fichier".
                        string[] split = line.Split(';');
                        int l_ind = 0;
                        // If no header cell equals l, the loop leaves l_ind equal to the column
                        // count. Every row's split[l_ind] is then out of range, the catch below
                        // swallows it, and all English defaults stay.
                        for(l_ind = 0; l_ind < split.Count(); l_ind++)
                        {
                            // This is an exact, case-sensitive comparison of trimmed text, and the
                            // first matching column wins. Column 0 holds the key names, so a
                            // language equal to the first header cell would set each text to its
                            // own key name.
                            if (split[l_ind].Trim() == l)
                                break;
                        }

                        // Load strings
                        while(!sr.EndOfStream)
                        {
                            // The line is trimmed before the split and each cell after it, so
                            // spaces around ';' reach neither the key lookup nor the text.
                            line = sr.ReadLine().Trim();
                            // Cells are split on every ';' with no quoting, so a translated text
                            // cannot contain a semicolon. An extra one shifts all later cells of
                            // that row by one column.
                            split = line.Split(';');
                            try
                            {
                                // A row that fails here leaves the current text unchanged. That
                                // covers a first cell naming no StrKey member, a blank line (a
                                // single empty cell), and a row with fewer than l_ind + 1 cells.
                                // Enum.Parse is case-sensitive and matches member names exactly,
                                // so renaming a member makes older rows for it stop matching
                                // without any error. A first cell holding a number is also
                                // accepted and is taken as the member's value. The indexer
                                // overwrites rather than adds, so a key listed twice gets the text
                                // of its last row. An empty cell in the chosen column is still
                                // applied and replaces the default with an empty string.
                                StrKeys[(StrKey)Enum.Parse(typeof(StrKey), split[0].Trim())] = split[l_ind].Trim();
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
        }
    }
}
