/*
 * Builds and returns a Machine set up to recognise ISO-style G-code. It replaces the default
 * tools, seeds spindle and coolant state variables, and for a lathe switches the view and working
 * plane to XZ. It then assembles an ordered list of lexer styles: each pairs a display color and a
 * name with a case-insensitive verbose regex, and carries match options that tie the matched word,
 * or a value pulled from it, to a Parser.CommandLink. The four flags decide which styles exist and
 * which links shared letters get. The list is stored on LexerDefinition just before returning.
 */
using static BeldeNiaLib.FAO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BeldeNiaLib
{
    public partial class Machine
    {
        /// <summary>
        /// create a parser for iso gcode ...
        /// this configuration can be used as a template or sample to build custom gcode parser
        /// </summary>
        public static Machine IsoGcode(bool extended, bool lathe, bool bmacros, bool fiveaxis)
        {
            // A fresh Machine starts with its default parameters; everything below overrides or
            // extends them on this one instance, and this same instance is the value returned at
            // the end.
            Machine gcodemach = new Machine();

            //override default tooldatabase
            gcodemach.MachParams.ToolDataBase = new List<Tool>();
            // The empty list assigned just above replaces the default database, so after these
            // five Adds the machine holds only these flat mills; each gets a name, a display color
            // and numeric arguments whose meaning is defined by FlatMill.
            gcodemach.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D8", 21, Color.Cyan, 60, 8, 20));
            gcodemach.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D12", 22, Color.Yellow, 60, 12, 30));
            gcodemach.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D6", 23, Color.Lime, 60, 6, 30));
            gcodemach.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D20", 24, Color.LightPink, 60, 20, 20));
            gcodemach.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D4", 25, Color.Orange, 40, 4, 15));


            // some default variables to be able to track some machine states in addition to cartesian coordinates and feedrate ...
            gcodemach.MachParams.Vars.Add(new Var("MIST COOLANT", "OFF"));
            // State variables start with the values given here; the spindle and coolant styles
            // further down write to them by these exact name strings, so renaming one here means
            // renaming it in those match options too.
            gcodemach.MachParams.Vars.Add(new Var("FLOOD COOLANT", "OFF"));
            // The initial spindle value is the same string that the M3 style assigns, so the
            // variable holds identical text before and after an M3 word.
            gcodemach.MachParams.Vars.Add(new Var("SPINDLE", "CW (M3)"));

            // Lathe mode changes only MachParams in this block; further down the same flag removes
            // the G17/G18/G19 plane styles, adds lathe cycle, U/V/W and Q words, and changes how
            // X, Z, R and P are linked.
            if (lathe)
            {
                gcodemach.MachParams.Type = Machine.MachineType.Lathe;
                gcodemach.MachParams.CamIsFlipped = true;
                gcodemach.MachParams.CamPitch = MachineParams.CameraPitch.p270;
                gcodemach.MachParams.CamPlane = MachineParams.CameraPlane.XZ;
                // The working plane is set directly to XZ because, with lathe set, no
                // plane-selection style is added below to change it.
                gcodemach.MachParams.WorkPlane = WorkingPlane.XZ;
            }

            // Styles accumulate in insertion order and the whole list is handed to the
            // LexerDefinition at the end; every LexerStyles.Last() call below configures the style
            // added immediately before it, so an Add and its MatchOptions line must stay together.
            List<Parser.LexerStyle> LexerStyles = new List<Parser.LexerStyle>();

            // (?i) makes letters case-insensitive and (?x) makes the engine ignore unescaped
            // pattern whitespace and treat # to end of line as a comment. Because this fragment
            // ends in such a comment, whatever is concatenated after it must begin on a new line,
            // which is why every pattern below continues after a line break inside its verbatim
            // string.
            string ModifiersRegEx = @"(?i)(?x)	# MODIFIERS"; // case insensitive + ignore whitespaces ...
            // Ends in a # comment as well, so the next fragment must again start on a new line;
            // \s* is needed because (?x) discards literal spaces, and it lets 'G 0 2' and 'G02'
            // both match.
            string AllowWhiteSpacesRegex = @"\s*	# ALLOW SPACES"; // some keywords can allow spaces in the middle like G 0 2 ... wich is equivalent to G02  ...
            // Used alone as a match-option pattern, without the modifiers, so it is not in verbose
            // mode: optional leading spaces, an optional sign, then digits, dots and spaces, for
            // example ' -12.5' or '1 000.5'.
            string DoubleRegex = @"\s*[+-]?[0-9.\s]+"; // a double or an interger allowing leading whitespaces ...
            // No sign and no leading whitespace, so a value captured with it never contains a
            // minus; F, L and the uniform scale P use it.
            string DoubleStrictRegex = @"[0-9.\s]+"; // a double or an interger without leaading white spaces ...
            // Accepts digits and whitespace only, with neither sign nor decimal point; the
            // tool-number extraction uses it.
            string IntegerRegex = @"[0-9\s]+"; // a double or an interger without leaading white spaces and sign ...
            // The first character must be 1-9, so leading zeros are never part of a match: a
            // search in 'N0010' yields '10', and a number made only of zeros yields no match at
            // all.
            string UnsignedIntRegex = @"[1-9]([0-9]+)?"; // the minimum digits for a uint

            // Reassigned before each group of styles; each LexerStyle receives whatever value is
            // current when it is constructed.
            Color color = Color.Black;

            ////////////////////
            //block start 
            //line number
            color = Color.FromArgb(140, 140, 140);
            //....................................................
            LexerStyles.Add(new Parser.LexerStyle(color, "Line number",
              ModifiersRegEx + @"
N	# LINE NUMBER CHAR
" + AllowWhiteSpacesRegex + @"
[0-9]+	# LINE NUMBER"));
            // The extraction pattern repeats the modifiers because it is a separate regex; through
            // UnsignedIntRegex the word 'N0010' is linked to BlockNumber as '10', the same form
            // GOTO targets are read in below.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption( ModifiersRegEx + @"
" + UnsignedIntRegex + @"	# LINE NUMBER", Parser.CommandLink.BlockNumber, true, 0) };
            //....................................................
            LexerStyles.Add(new Parser.LexerStyle(color, "Brackets Comment",
             ModifiersRegEx + @"
[(<]	# OPEN BRACKETS
[^()]+	# MATCH ANYTHING EXCEPT BRACKETS
[>)]	# CLOSE BRACKETS"));
            // Comments are coloured but linked to CommandLink.None. The body may not contain '('
            // or ')', so in '(a (b) c)' only '(b)' matches, and either opener '(' or '<' may be
            // closed by either ')' or '>'.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.None, true, 0) };
            //....................................................
            LexerStyles.Add(new Parser.LexerStyle(color, "In-Line Comment",
              ModifiersRegEx + @"
[;']	# START COMMENT CHARS
.+	# MATCH ANYTHING"));
            // Starts at ';' or an apostrophe and takes the rest of the line with .+, which needs
            // at least one character after the marker; linked to None like the bracket comment.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.None, true, 0) };





            //....................................................
            //tool ...
            color = Color.FromArgb(236, 155, 172);
            // Accepts M6 or M06 before or after the T word and an optional H word, so phrases such
            // as 'M6 T3 H3' or 'T03 M06' are matched as one tool call.
            LexerStyles.Add(new Parser.LexerStyle(color, "Tool Call",
              ModifiersRegEx + @"
(M\s*0?6)?
" + AllowWhiteSpacesRegex + @"
T
" + AllowWhiteSpacesRegex + @"
[0-9]+
" + AllowWhiteSpacesRegex + @"
(M\s*0?6)?" + AllowWhiteSpacesRegex + @"
(H\s*[0-9]+)?"));
            // The lookbehind takes the digits right after T; the class spells both cases because
            // this pattern has no (?i) prefix. In 'T12 H12' the captured text is '12 ' with the
            // trailing space IntegerRegex allows, and the H number is not read.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(@"(?<=[Tt])" + IntegerRegex, Parser.CommandLink.ToolCallByNumber, true, 0) };

            //....................................................
            //Linear
            color = Color.FromArgb(255, 105, 0);
            // Motion words carry only a CommandLink with an empty extraction string; their
            // coordinates come from the separate axis styles further down. 0?1 accepts both G1 and
            // G01.
            LexerStyles.Add(new Parser.LexerStyle(color, "Linear Move", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
0?1	# LINEAR (WITH OR WITHOUT LEADING 0)"));
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.Linear, true, 0) };
            //....................................................
            //CircCW
            LexerStyles.Add(new Parser.LexerStyle(color, "Circular CW Move", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
0?2	# CIRCULAR CW (WITH OR WITHOUT LEADING 0)"));
            // G2 and G02 both link to CircularCW; arc geometry comes from the I, J, K or R styles
            // below.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.CircularCW, true, 0) };
            //....................................................
            //CircCCW
            LexerStyles.Add(new Parser.LexerStyle(color, "Circular CCW Move", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
0?3	# CIRCULAR CCW (WITH OR WITHOUT LEADING 0)"));
            // G3 and G03 link to CircularCCW, with the same arc words as G2.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.CircularCCW, true, 0) };
            //....................................................
            //Rapid
            LexerStyles.Add(new Parser.LexerStyle(color, "Rapid Move", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
0?0	# RAPID (WITH OR WITHOUT LEADING 0)"));
            // G0 and G00 link to Rapid; the same link is also attached to G80 below.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.Rapid, true, 0) };
            //....................................................
            //Absolute
            LexerStyles.Add(new Parser.LexerStyle(color, "Absolute coordinates", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
90	# ABSOLUTE COORDINATES"));
            // With fiveaxis, G90 carries both SetXYZAbsolute and SetRotAbsolute, so rotary and
            // linear modes are linked by one word; without it only the XYZ link is present.
            if (fiveaxis)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetXYZAbsolute, true, 0),
                                                                                   new Parser.MatchOption("", Parser.CommandLink.SetRotAbsolute, true, 0)};
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetXYZAbsolute, true, 0) };
            }
            //....................................................
            //Rel
            LexerStyles.Add(new Parser.LexerStyle(color, "Relative coordinates", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
91	# RELATIVE COORDINATES"));
            // Relative counterpart of the block above: SetXYZRelative always, SetRotRelative only
            // with fiveaxis.
            if (fiveaxis)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetXYZRelative, true, 0),
                                                                                   new Parser.MatchOption("", Parser.CommandLink.SetRotRelative, true, 0)};
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetXYZRelative, true, 0) };
            }
            //....................................................
            //Absolute
            LexerStyles.Add(new Parser.LexerStyle(color, "Absolute IJK coordinates", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
90
" + AllowWhiteSpacesRegex + @"
\." + AllowWhiteSpacesRegex + @"
1	# ABSOLUTE COORDINATES"));
            // G90.1 tolerates spaces around the dot, as in 'G 90 . 1'; the dot is escaped because
            // a bare dot matches any character. It links to the IJK mode only, independent of the
            // G90 XYZ mode.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetIJKAbsolute, true, 0) };
            //....................................................
            //Rel
            LexerStyles.Add(new Parser.LexerStyle(color, "Relative IJK coordinates", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
91
" + AllowWhiteSpacesRegex + @"
\." + AllowWhiteSpacesRegex + @"
1	# RELATIVE COORDINATES"));
            // Relative counterpart of G90.1, with the same spacing rules around the dot.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetIJKRelative, true, 0) };

            //....................................................
            //XY planes
            if (!lathe)
            {
                // Plane selection exists only for mills; on a lathe the plane was fixed to XZ
                // above. G17, G18 and G19 each link to one plane.
                LexerStyles.Add(new Parser.LexerStyle(color, "Select Plane XY", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
17	# XY PLANE"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetWorkingPlaneXY, true, 0) };
                LexerStyles.Add(new Parser.LexerStyle(color, "Select Plane XZ", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
18	# XZ PLANE"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetWorkingPlaneXZ, true, 0) };
                LexerStyles.Add(new Parser.LexerStyle(color, "Select Plane YZ", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
19	# YZ PLANE"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetWorkingPlaneYZ, true, 0) };
            }

            //....................................................
            //Side of material ...
            //....................................................
            LexerStyles.Add(new Parser.LexerStyle(color, "Material side None", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
40	# MATERIAL SIDE NONE"));
            // G40, G41 and G42 each link to one material-side setting, with no value extracted
            // from the word itself.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.MatSideNone, true, 0) };
            //....................................................
            LexerStyles.Add(new Parser.LexerStyle(color, "Material side Left", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
41	# MATERIAL SIDE LEFT"));
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.MatSideLeft, true, 0) };
            //....................................................
            LexerStyles.Add(new Parser.LexerStyle(color, "Material side Right", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
42	# MATERIAL SIDE RIGHT"));
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.MatSideRight, true, 0) };
            //....................................................


            //....................................................
            //Homing ...
            //....................................................
            LexerStyles.Add(new Parser.LexerStyle(color, "Set Home", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
28" + AllowWhiteSpacesRegex + @"
\." + AllowWhiteSpacesRegex + @"
1	# SET HOME"));
            // G28.1 requires the '.1' with spaces allowed around the dot, while the bare G28
            // pattern registered next also matches the text 'G28'; this entry comes first in the
            // list.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetHome, true, 0) };
            LexerStyles.Add(new Parser.LexerStyle(color, "Goto home", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
28	# HOME"));
            // G28 links to Home with no extracted value; any coordinates on the block come from
            // the axis styles.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.Home, true, 0) };
            LexerStyles.Add(new Parser.LexerStyle(color, "Goto home by point", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
29	# HOME"));
            // G29 links to HomeByPoint, again without a value of its own.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.HomeByPoint, true, 0) };
            //....................................................
            //Coordinates
            //....................................................
            LexerStyles.Add(new Parser.LexerStyle(color, "Set Reference", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
92	# SET COORDINATES REFERENCE"));
            // G92 links to SetReference; the dotted G92.1 entry follows.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetReference, true, 0) };
            //....................................................

            LexerStyles.Add(new Parser.LexerStyle(color, "Reset Reference", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
92" + AllowWhiteSpacesRegex + @"
\." + AllowWhiteSpacesRegex + @"
1	# RESSET COORDINATES REFERENCE"));
            // G92.1 links to ResetReference, with spaces allowed around the dot like G28.1.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.ResetReference, true, 0) };
            //....................................................

            LexerStyles.Add(new Parser.LexerStyle(color, "Set Offset", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
52	# SET OFFSET"));
            // G52 links to WorkOffset and G53 below to MachPos; neither is part of the numbered
            // offset tables built in the loop further down.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.WorkOffset, true, 0) };
            //....................................................

            LexerStyles.Add(new Parser.LexerStyle(color, "Machine Datum", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
53	# MACH DATUM"));
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.MachPos, true, 0) };
            //....................................................


            //....................................................
            //feedrate
            //....................................................
            LexerStyles.Add(new Parser.LexerStyle(color, "Feed mode normal", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
93	# FEED MODE NORMAL"));
            // G93 links to SetFeedRateModeNormal; no other feed-mode word is defined in this
            // configuration.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetFeedRateModeNormal, true, 0) };


            //....................................................
            //tables
            //....................................................
            for (int i = 1; i <= 6; i++)
            {
                // For i = 1 to 6 this creates tables G54 through G59; the parentheses around 3 + i
                // force numeric addition, since "G5" + 3 + i would concatenate to 'G531' for i =
                // 1.
                gcodemach.MachParams.OffSetTables.Add(new OffsetTable("G5" + (3 + i), false));

                // Display name such as 'G54 Offset'; it is built with the same addition as the
                // table name.
                string name = "G5" + (3 + i) + " Offset";
                // The pattern is G, optional spaces, then '54' to '59'; the digit string again
                // follows the comment-ending fragment on a new line.
                string regEx = ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
5" + (3 + i) + @"	# CALL OFFSET";
                LexerStyles.Add(new Parser.LexerStyle(color, name, regEx));
                // The option string is the table index itself, '1' for G54 up to '6' for G59,
                // rather than a pattern, and the third argument is false, as with the other
                // literal-value options in this method.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("" + i, Parser.CommandLink.WorkOffsetFromTable, false, 0) };
            }



            //extented commands ...
            //....................................................
            if (extended && !lathe)
            {
                // These milling extensions are skipped on a lathe even when extended is set, yet
                // the I/J/K, R and L links further down are chosen by extended alone, so a lathe
                // with extended still gets the scale and rotate links on those letters.
                LexerStyles.Add(new Parser.LexerStyle(color, "Scale", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
51	# SCALE"));
                // G51 links to Scale; its factors come from the I, J, K and P links added further
                // down.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.Scale, true, 0) };
                LexerStyles.Add(new Parser.LexerStyle(color, "Reset Scale", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
50	# RESET SCALE"));
                // G50 links to ResetScale with no value.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.ResetScale, true, 0) };
                //....................................................
                //rotate
                LexerStyles.Add(new Parser.LexerStyle(color, "Rotate", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
68	# ROTATE"));
                // G68 links to Rotate; the angle comes from the R word's RotateAngle link.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.Rotate, true, 0) };
                LexerStyles.Add(new Parser.LexerStyle(color, "Reset Rotate", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
69	# RESET ROTATE"));
                // G69 links to ResetRotate with no value.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.ResetRotate, true, 0) };
                //....................................................
                //Drills
                LexerStyles.Add(new Parser.LexerStyle(color, "Drill Cycle", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
8[1-9]+ 	# DRILL CYCLES 81->89"));
                // The pattern above is 8 followed by one or more digits 1-9, covering G81 to G89;
                // G80 is outside it because 0 is not in the class, and has its own entry below.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.DrillCycle, true, 0) };
                //.......................................
                LexerStyles.Add(new Parser.LexerStyle(color, "Drill Cycle Retraction Ini", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
98 	# DRILL CYCLE RETRACTION TO Z INI"));
                // G98 and G99 link to the two drill-cycle retraction choices; the R value itself
                // comes from the R style.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.DrillCycleRetractionIni, true, 0) };
                //.......................................
                LexerStyles.Add(new Parser.LexerStyle(color, "Drill Cycle Retraction R", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
99 	# DRILL CYCLE RETRACTION TO R"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.DrillCycleRetractionR, true, 0) };
                //.......................................
                LexerStyles.Add(new Parser.LexerStyle(color, "Reset Drill Cycle", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
80 	# RESET DRILL CYCLE"));
                // G80 carries the DrillCycle link as well as DrillCycleReset, plus Rapid for the
                // reason noted on it.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.DrillCycle, true, 0),
                                                                                   new Parser.MatchOption("", Parser.CommandLink.DrillCycleReset, true, 0),
                                                                                   new Parser.MatchOption("", Parser.CommandLink.Rapid, true, 0)// sometime Bcode generator leaves a rapid command from drill cycle ... we have to remove it or ignore it
                                                                                   };
                //....................................................
            }

            // Lathe cycles: G70, G71 and G72 each get one link, and 7 followed by digits 4-8
            // covers G74 to G78 as lathe drill cycles; their P, Q, U, W and R values come from the
            // letter styles below.
            if (lathe)
            {

                LexerStyles.Add(new Parser.LexerStyle(color, "Lathe finishing cycle", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
70 	# LATHE FINISHING CYCLE"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.LatheCycleFinishing, true, 0) };
                //.......................................
                LexerStyles.Add(new Parser.LexerStyle(color, "Lathe roughing cycle", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
71 	# LATHE ROUGHING CYCLE"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.LatheCycleRoughing, true, 0) };
                //.......................................
                LexerStyles.Add(new Parser.LexerStyle(color, "Lathe facing cycle", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
72 	# LATHE FACING CYCLE"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.LatheCycleFacing, true, 0) };
                //.......................................
                LexerStyles.Add(new Parser.LexerStyle(color, "Drill Cycle", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
7[4-8]+ 	# DRILL CYCLES 74->78"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.LatheCycleDrill, true, 0) };
            }

            //....................................................
            //axis values in pure format ...
            //....................................................

            //X Axis
            color = Color.FromArgb(255, 0, 0);
            LexerStyles.Add(new Parser.LexerStyle(color, "PX",
              ModifiersRegEx + @"
X"));
            if (lathe)
            {
                // On a lathe the X word first gets a NextIsScaled option holding the literal 0.5,
                // then the usual AxisX value; the literal carries false as its third argument like
                // the other fixed values.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("0.5", Parser.CommandLink.NextIsScaled, false, 0),new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisX, true, 0) };
            }
            else
            {
                // With or without extended, the X style gets the same single AxisX option, so that
                // flag makes no difference to X.
                if (extended)
                {
                    LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisX, true, 0) };
                }
                else
                {
                    LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisX, true, 0) };
                }
            }

            if (fiveaxis)
            {
                //rotation A
                LexerStyles.Add(new Parser.LexerStyle(color, "A",
                  ModifiersRegEx + @"
A"));
                // With fiveaxis, A links to Rot1 using the signed number pattern.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.Rot1, true, 0) };
            }

            //Y Axis
            color = Color.FromArgb(0, 128, 0);
            LexerStyles.Add(new Parser.LexerStyle(color, "PY",
              ModifiersRegEx + @"
Y"));
            // As for X, both branches give Y the same single AxisY option.
            if (extended)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisY, true, 0) };
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisY, true, 0) };
            }

            if (fiveaxis)
            {
                //rotation B
                LexerStyles.Add(new Parser.LexerStyle(color, "B",
                   ModifiersRegEx + @"
B"));
                // With fiveaxis, B links to Rot2; no other rotary letter is defined.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.Rot2, true, 0) };
            }

            //Z Axis
            color = Color.FromArgb(0, 0, 255);
            LexerStyles.Add(new Parser.LexerStyle(color, "PZ",
              ModifiersRegEx + @"
Z"));
            // Extended wins over lathe here: with both flags set, Z links to DrillCycleDepth and
            // never to LatheCycleDepth. The same else-if order decides R and P further down.
            if (extended)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisZ, true, 0),
                                                                                   new Parser.MatchOption(DoubleRegex, Parser.CommandLink.DrillCycleDepth, true, 0)};
            }
            else if (lathe)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisZ, true, 0),
                                                                                   new Parser.MatchOption(DoubleRegex, Parser.CommandLink.LatheCycleDepth, true, 0)};
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisZ, true, 0) };
            }
            //....................................................
            //secondary channel
            if (lathe)
            {
                //X sec
                color = Color.FromArgb(255, 0, 0);
                // On a lathe U, V and W link to the relative X, Y and Z axis commands; U also
                // links to lathe cycle depth, and all three link to a finishing offset, so one
                // value can feed several links.
                LexerStyles.Add(new Parser.LexerStyle(color, "U",
                ModifiersRegEx + @"
U"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisXRel, true, 0), new Parser.MatchOption(DoubleRegex, Parser.CommandLink.LatheCycleDepth, true, 0), new Parser.MatchOption(DoubleRegex, Parser.CommandLink.LatheCycleFinishingOffsetX, true, 0) }; ;
                //Y sec
                color = Color.FromArgb(0, 128, 0);
                LexerStyles.Add(new Parser.LexerStyle(color, "V",
                  ModifiersRegEx + @"
V"));
                // V carries the relative Y link and the Y finishing offset, but no cycle depth.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisYRel, true, 0), new Parser.MatchOption(DoubleRegex, Parser.CommandLink.LatheCycleFinishingOffsetY, true, 0) }; ;

                //Z Axis
                color = Color.FromArgb(0, 0, 255);
                LexerStyles.Add(new Parser.LexerStyle(color, "W",
                ModifiersRegEx + @"
W"));
                // W carries the relative Z link and the Z finishing offset.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.AxisZRel, true, 0), new Parser.MatchOption(DoubleRegex, Parser.CommandLink.LatheCycleFinishingOffsetZ, true, 0) }; ;
            }
            //....................................................

            //....................................................
            //I
            color = Color.FromArgb(255, 0, 0);
            // I, J and K link to arc center components; with extended they also link to ScaleX,
            // ScaleY and ScaleZ, read with the same signed pattern.
            LexerStyles.Add(new Parser.LexerStyle(color, "CX",
              ModifiersRegEx + @"
I"));
            if (extended)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ArcCenterX, true, 0),
                                                                                   new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ScaleX, true, 0)};
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ArcCenterX, true, 0) };
            }

            //J
            color = Color.FromArgb(0, 128, 0);
            // J follows the same rule as I, for the Y components.
            LexerStyles.Add(new Parser.LexerStyle(color, "CY",
              ModifiersRegEx + @"
J"));
            if (extended)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ArcCenterY, true, 0),
                                                                                   new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ScaleY, true, 0)};
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ArcCenterY, true, 0) };
            }
            //K
            color = Color.FromArgb(0, 0, 255);
            // K follows the same rule as I, for the Z components.
            LexerStyles.Add(new Parser.LexerStyle(color, "CZ",
              ModifiersRegEx + @"
K"));
            if (extended)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ArcCenterZ, true, 0),
                                                                                   new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ScaleZ, true, 0)};
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ArcCenterZ, true, 0) };
            }
            //R
            color = Color.FromArgb(255, 0, 255);
            LexerStyles.Add(new Parser.LexerStyle(color, "R",
              ModifiersRegEx + @"
R"));
            // R has up to three meanings: arc radius always, then rotation angle with extended or
            // lathe cycle retraction with lathe, and drill retraction value in both of those
            // modes; plain mills get only the radius.
            if (extended)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ArcRadius, true, 0),
                                                                                       new Parser.MatchOption(DoubleRegex, Parser.CommandLink.RotateAngle, true, 0),
                                                                                       new Parser.MatchOption(DoubleRegex, Parser.CommandLink.DrillCycleRetractionValue, true, 0)};
            }
            else if (lathe)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ArcRadius, true, 0),
                                                                                       new Parser.MatchOption(DoubleRegex, Parser.CommandLink.LatheCycleRetraction, true, 0),
                                                                                       new Parser.MatchOption(DoubleRegex, Parser.CommandLink.DrillCycleRetractionValue, true, 0)};
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.ArcRadius, true, 0) };
            }
            LexerStyles.Add(new Parser.LexerStyle(color, "L",
              ModifiersRegEx + @"
L"));
            // L values use the strict pattern: digits, dots and spaces with no sign or leading
            // space; with extended the same value also links to drill-cycle repetitions.
            if (extended)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleStrictRegex, Parser.CommandLink.SubRepetitions, true, 0),
                                                                                   new Parser.MatchOption(DoubleStrictRegex, Parser.CommandLink.DrillCycleRepetitions, true, 0)};
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleStrictRegex, Parser.CommandLink.SubRepetitions, true, 0) };
            }
            LexerStyles.Add(new Parser.LexerStyle(color, "P",
              ModifiersRegEx + @"
P"));
            // P as a subprogram name drops leading zeros through UnsignedIntRegex, so 'P0100'
            // gives '100'; with extended it may also be a uniform scale read with the strict
            // decimal pattern, and on a lathe a cycle start block.
            if (extended)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(UnsignedIntRegex, Parser.CommandLink.SubName, true, 0),
                                                                                   new Parser.MatchOption(DoubleStrictRegex, Parser.CommandLink.ScaleUniform, true, 0)};
            }
            else if (lathe)
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(UnsignedIntRegex, Parser.CommandLink.SubName, true, 0),
                                                                                   new Parser.MatchOption(UnsignedIntRegex, Parser.CommandLink.LatheCycleStartBlock, true, 0)};
            }
            else
            {
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(UnsignedIntRegex, Parser.CommandLink.SubName, true, 0) };
            }
            if (lathe)
            {
                // Q exists only on a lathe, as the cycle end block, read with leading zeros
                // dropped like P.
                LexerStyles.Add(new Parser.LexerStyle(color, "Q",
                  ModifiersRegEx + @"
Q"));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(UnsignedIntRegex, Parser.CommandLink.LatheCycleEndBlock, true, 0) };
            }
            //F
            color = Color.FromArgb(128, 128, 0);
            LexerStyles.Add(new Parser.LexerStyle(color, "F",
              ModifiersRegEx + @"
F"));
            // F uses the strict pattern, so no sign is captured in a feed rate.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleStrictRegex, Parser.CommandLink.SetFeedRate, true, 0) };
            //S
            LexerStyles.Add(new Parser.LexerStyle(color, "S",
              ModifiersRegEx + @"
S"));
            // S uses the signed pattern, unlike F, so a sign in a spindle speed is kept in the
            // captured text.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(DoubleRegex, Parser.CommandLink.SetSpindleSpeed, true, 0) };
            //....................................................


            //....................................................
            if (bmacros)
            {
                // variables ...
                color = Color.FromArgb(90, 180, 180);
                // Assignment of the form '#n = expression': the value runs up to a comment opener,
                // quote, semicolon, tab or line break, so a trailing '(…)' comment is left for the
                // comment styles.
                LexerStyles.Add(new Parser.LexerStyle(color, "Set Variable", ModifiersRegEx + @"
\#[0-9]+	# VARIABLE NAME (#XXX)
" + AllowWhiteSpacesRegex + @"
\=
" + AllowWhiteSpacesRegex + @"
[^();'\t\r\n]+	# MATCH ANYTHING EXCLUDING COMMENTS AND UNWANTED TRAILING CHARS"));
                // Three options split one assignment: SetVar for the whole match, SetVarName takes
                // '#digits', and SetVarExpression takes the tail after the last '='. For '#5 = #1
                // + 2' the name is '#5' and the expression ' #1 + 2', keeping the space after '='.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SetVar, true, 0),// set a var with name and ecpression ...
                                                                                    new Parser.MatchOption(ModifiersRegEx + @"
\#[0-9]+	# VARIABLE NAME (#XXX)", Parser.CommandLink.SetVarName, true, 0),// find only name inside a single word  ...
                                                                                    new Parser.MatchOption(ModifiersRegEx + @"
[^=]*$	# MATCH STRING NOT STARTING WITH '='", Parser.CommandLink.SetVarExpression, true, 0)// find only expression string  ...
                                                                                   };

                //....................................................
                //X Axis
                color = Color.FromArgb(255, 0, 0);
                // Expression forms of the axis and parameter letters: each style's pattern and
                // value pattern come from AxisExpressionRegex and AxisExpressionValueRegex for its
                // letter, and NextIsExpression is listed before the value link.
                LexerStyles.Add(new Parser.LexerStyle(color, "PX#", AxisExpressionRegex("X")));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("X"), Parser.CommandLink.AxisX, true, 0) };

                //Y Axis
                color = Color.FromArgb(0, 128, 0);
                LexerStyles.Add(new Parser.LexerStyle(color, "PY#", AxisExpressionRegex("Y")));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("Y"), Parser.CommandLink.AxisY, true, 0) };

                //Z Axis
                color = Color.FromArgb(0, 0, 255);
                LexerStyles.Add(new Parser.LexerStyle(color, "PZ#", AxisExpressionRegex("Z")));
                // Unlike the plain Z style, the expression form always carries DrillCycleDepth,
                // whatever extended and lathe are set to.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("Z"), Parser.CommandLink.AxisZ, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("Z"), Parser.CommandLink.DrillCycleDepth, true, 0)};
                //....................................................
                //I
                color = Color.FromArgb(255, 0, 0);
                LexerStyles.Add(new Parser.LexerStyle(color, "CX#", AxisExpressionRegex("I")));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("I"), Parser.CommandLink.ArcCenterX, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("I"), Parser.CommandLink.ScaleX, true, 0)};
                //J
                color = Color.FromArgb(0, 128, 0);
                LexerStyles.Add(new Parser.LexerStyle(color, "CY#", AxisExpressionRegex("J")));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("J"), Parser.CommandLink.ArcCenterY, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("J"), Parser.CommandLink.ScaleY, true, 0)};
                //K
                color = Color.FromArgb(0, 0, 255);
                LexerStyles.Add(new Parser.LexerStyle(color, "CZ#", AxisExpressionRegex("K")));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("K"), Parser.CommandLink.ArcCenterZ, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("K"), Parser.CommandLink.ScaleZ, true, 0)};
                //R
                color = Color.FromArgb(255, 0, 255);
                LexerStyles.Add(new Parser.LexerStyle(color, "R#", AxisExpressionRegex("R")));
                // R# always carries the radius, rotate-angle and drill-retraction links; it has no
                // lathe retraction link.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("R"), Parser.CommandLink.ArcRadius, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("R"), Parser.CommandLink.RotateAngle, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("R"), Parser.CommandLink.DrillCycleRetractionValue, true, 0)};
                //P
                LexerStyles.Add(new Parser.LexerStyle(color, "P#", AxisExpressionRegex("P")));
                // P# links only to ScaleUniform; a subprogram name is not read from an expression.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("P"), Parser.CommandLink.ScaleUniform, true, 0)};
                //L
                LexerStyles.Add(new Parser.LexerStyle(color, "L#", AxisExpressionRegex("L")));
                // L# links to both repetition counts regardless of extended.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("L"), Parser.CommandLink.SubRepetitions, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("L"), Parser.CommandLink.DrillCycleRepetitions, true, 0)};
                //F
                color = Color.FromArgb(128, 128, 0);
                LexerStyles.Add(new Parser.LexerStyle(color, "F#", AxisExpressionRegex("F")));
                // F# and S# mirror the plain F and S links, with the value taken as an expression.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("F"), Parser.CommandLink.SetFeedRate, true, 0) };
                //S
                LexerStyles.Add(new Parser.LexerStyle(color, "S#", AxisExpressionRegex("S")));
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0),
                                                                                   new Parser.MatchOption(AxisExpressionValueRegex("S"), Parser.CommandLink.SetSpindleSpeed, true, 0) };

            }

            //....................................................
            //subs ...
            if (extended)
            {
                // Subprogram words need extended; control-flow and G65 words below additionally
                // need bmacros.
                color = Color.FromArgb(100, 50, 100);
                LexerStyles.Add(new Parser.LexerStyle(color, "Sub Call",
                  ModifiersRegEx + @"
M	# MISC FUNCTIONS CHAR
" + AllowWhiteSpacesRegex + @"
98"));
                // M98 links to SubCall; the subprogram name comes from the P word on the same
                // block.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SubCall, true, 0) };

                LexerStyles.Add(new Parser.LexerStyle(color, "Sub End",
                  ModifiersRegEx + @"
M
" + AllowWhiteSpacesRegex + @"
((30)|(99)|(0?2))"));
                // Sub End accepts M30, M99, M2 and M02.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SubEnd, true, 0) };

                color = Color.FromArgb(88, 155, 172);
                LexerStyles.Add(new Parser.LexerStyle(color, "Sub Start",
                  ModifiersRegEx + @"
O
" + AllowWhiteSpacesRegex + @"
[0-9]+"));
                // An O number links to SubStart plus a SubName with leading zeros dropped, so
                // 'O0100' and the 'P0100' of an M98 block both yield '100'.
                LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.SubStart, true, 0),
                                                                                   new Parser.MatchOption(UnsignedIntRegex, Parser.CommandLink.SubName, true, 0) };

                if (bmacros)
                {
                    // GOTO is followed by a block number read with UnsignedIntRegex, so 'GOTO
                    // 0120' targets '120', which lines up with the way N numbers are extracted
                    // above.
                    LexerStyles.Add(new Parser.LexerStyle(color, "GoTo", ModifiersRegEx + @"
GOTO
" + AllowWhiteSpacesRegex + @"
([0-9]+)"));
                    //add options...
                    LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption(UnsignedIntRegex, Parser.CommandLink.Goto, true, 0) };
                    // The condition must be a bracketed group: the named group 'open' pushes on
                    // '[' and (?<-open>\]) pops it, and (?(open)(?!)) fails the match if any push
                    // is left. THEN is optional.
                    LexerStyles.Add(new Parser.LexerStyle(color, "If", ModifiersRegEx + @"
IF" + AllowWhiteSpacesRegex + @"
(\[(?:[^\[\[]|(?<open>\[)|(?<-open>\]))+(?(open)(?!))\])	#MATCH BALANCED BRACKETS CONDITIONS :
" + AllowWhiteSpacesRegex + @"
(THEN)?"));
                    // ControlCondition re-extracts greedily from the first '[' to the last ']', so
                    // 'IF [#1 GT [#2]] THEN' yields '[#1 GT [#2]]'; only IF carries
                    // ControlEndAtLineEnd, WHILE does not.
                    LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.ControlIf, true, 0),
                                                                                       new Parser.MatchOption(@"(\[).+(\])", Parser.CommandLink.ControlCondition, true, 0),
                                                                                       new Parser.MatchOption("", Parser.CommandLink.ControlEndAtLineEnd, true, 0) };
                    // WHILE uses the same bracket pattern for its condition and requires DO
                    // followed by a label.
                    LexerStyles.Add(new Parser.LexerStyle(color, "While", ModifiersRegEx + @"
WHILE" + AllowWhiteSpacesRegex + @"
(\[(?:[^\[\[]|(?<open>\[)|(?<-open>\]))+(?(open)(?!))\])	#MATCH BALANCED BRACKETS CONDITIONS :
" + AllowWhiteSpacesRegex + @"
DO" + AllowWhiteSpacesRegex + @"
[1-3]"));
                    LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.ControlWhile, true, 0),
                                                                                       new Parser.MatchOption(@"(\[).+(\])", Parser.CommandLink.ControlCondition, true, 0) };
                    LexerStyles.Add(new Parser.LexerStyle(color, "End While", ModifiersRegEx + @"
END" + AllowWhiteSpacesRegex + @"
[1-3]"));
                    // Labels are limited to 1, 2 and 3 by [1-3], in both DO and END.
                    LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.ControlEndWhile, true, 0) };

                    //G65
                    color = Color.FromArgb(50, 200, 90);
                    // G65 consumes everything up to a comment or line break, its arguments
                    // included; unlike the other entries it appends to the MatchOptions list the
                    // new LexerStyle already holds instead of assigning a new list.
                    LexerStyles.Add(new Parser.LexerStyle(color, "G65", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
65" + AllowWhiteSpacesRegex + @"
[^();'\t\r\n]+	# MATCH ANYTHING EXCLUDING COMMENTS AND UNWANTED TRAILING CHARS"));
                    // The BindToSubArgList calls that follow bind 22 argument letters: A, B, C to
                    // #1-#3, I, J, K to #4-#6, D, E, F to #7-#9, H to #11, L and M to #12 and #13,
                    // Q to #17, and R to Z to #18-#26. G, N, O and P get no binding, and no letter
                    // maps to #10 or #14-#16.
                    LexerStyles.Last().MatchOptions.Add(new Parser.MatchOption("", Parser.CommandLink.NextIsExpression, true, 0));

                    //argument list for sub ...
                    BindToSubArgList("A", "#1", LexerStyles);
                    BindToSubArgList("B", "#2", LexerStyles);
                    BindToSubArgList("C", "#3", LexerStyles);
                    BindToSubArgList("D", "#7", LexerStyles);
                    BindToSubArgList("E", "#8", LexerStyles);
                    BindToSubArgList("F", "#9", LexerStyles);
                    BindToSubArgList("H", "#11", LexerStyles);
                    BindToSubArgList("I", "#4", LexerStyles);
                    BindToSubArgList("J", "#5", LexerStyles);
                    BindToSubArgList("K", "#6", LexerStyles);
                    BindToSubArgList("L", "#12", LexerStyles);
                    BindToSubArgList("M", "#13", LexerStyles);
                    BindToSubArgList("Q", "#17", LexerStyles);
                    BindToSubArgList("R", "#18", LexerStyles);
                    BindToSubArgList("S", "#19", LexerStyles);
                    BindToSubArgList("T", "#20", LexerStyles);
                    BindToSubArgList("U", "#21", LexerStyles);
                    BindToSubArgList("V", "#22", LexerStyles);
                    BindToSubArgList("W", "#23", LexerStyles);
                    BindToSubArgList("X", "#24", LexerStyles);
                    BindToSubArgList("Y", "#25", LexerStyles);
                    BindToSubArgList("Z", "#26", LexerStyles);
                    // Last() here is whichever style is last after the binding calls, and it
                    // receives SubCall plus a SubName read from P.
                    LexerStyles.Last().MatchOptions.Add(new Parser.MatchOption("", Parser.CommandLink.SubCall, true, 0));
                    // The lookbehind skips 'P' and any zeros, so 'G65 P0100 A1' gives '100'; this
                    // pattern has no (?i) prefix, so only an uppercase P is recognised.
                    LexerStyles.Last().MatchOptions.Add(new Parser.MatchOption(@"(?<=P([0]+)?)([1-9]([0-9]+)?)", Parser.CommandLink.SubName, true, 0));
                }
            }


            //....................................................
            //Get spindle state in var ...
            //....................................................

            //....................................................
            //spindle CW
            color = Color.FromArgb(100, 50, 100);
            LexerStyles.Add(new Parser.LexerStyle(color, "SPINDLE CW",
              ModifiersRegEx + @"
M" + AllowWhiteSpacesRegex + @"
3"));
            // M3 sets SPINDLE to 'CW (M3)' through a SetVar, SetVarName, SetVarValue triple; name
            // and value are literal strings, hence false as the third argument.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() {new Parser.MatchOption("", Parser.CommandLink.SetVar, true, 0),
                                                                             new Parser.MatchOption("SPINDLE", Parser.CommandLink.SetVarName, false, 0),
                                                                             new Parser.MatchOption("CW (M3)", Parser.CommandLink.SetVarValue, false, 0) };
            //-----------------------------------
            //spindle CCW
            LexerStyles.Add(new Parser.LexerStyle(color, "SPINDLE CCW",
              ModifiersRegEx + @"
M" + AllowWhiteSpacesRegex + @"
4"));
            // M4 writes the same SPINDLE variable with 'CCW (M4)'.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() {new Parser.MatchOption("", Parser.CommandLink.SetVar, true, 0),
                                                                             new Parser.MatchOption("SPINDLE", Parser.CommandLink.SetVarName, false, 0),
                                                                             new Parser.MatchOption("CCW (M4)", Parser.CommandLink.SetVarValue, false, 0) };
            //-----------------------------------
            //coolant mist ON
            LexerStyles.Add(new Parser.LexerStyle(color, "MIST COOLANT ON",
              ModifiersRegEx + @"
M" + AllowWhiteSpacesRegex + @"
7"));
            // M7 sets only MIST COOLANT to ON; flood coolant is left as it was.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() {new Parser.MatchOption("", Parser.CommandLink.SetVar, true, 0),
                                                                             new Parser.MatchOption("MIST COOLANT", Parser.CommandLink.SetVarName, false, 0),
                                                                             new Parser.MatchOption("ON", Parser.CommandLink.SetVarValue, false, 0) };
            //-----------------------------------
            //colant flood ON
            LexerStyles.Add(new Parser.LexerStyle(color, "FLOOD COOLANT ON",
             ModifiersRegEx + @"
M" + AllowWhiteSpacesRegex + @"
8"));
            // M8 sets only FLOOD COOLANT to ON.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() {new Parser.MatchOption("", Parser.CommandLink.SetVar, true, 0),
                                                                             new Parser.MatchOption("FLOOD COOLANT", Parser.CommandLink.SetVarName, false, 0),
                                                                             new Parser.MatchOption("ON", Parser.CommandLink.SetVarValue, false, 0) };
            //-----------------------------------
            //coolant OFF
            LexerStyles.Add(new Parser.LexerStyle(color, "COOLANT OFF",
             ModifiersRegEx + @"
M" + AllowWhiteSpacesRegex + @"
9"));
            // M9 carries two triples, so one word sets both FLOOD COOLANT and MIST COOLANT to OFF.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() {new Parser.MatchOption("", Parser.CommandLink.SetVar, true, 0),
                                                                             new Parser.MatchOption("FLOOD COOLANT", Parser.CommandLink.SetVarName, false, 0),
                                                                             new Parser.MatchOption("OFF", Parser.CommandLink.SetVarValue, false, 0),
                                                                             new Parser.MatchOption("", Parser.CommandLink.SetVar, true, 0),
                                                                             new Parser.MatchOption("MIST COOLANT", Parser.CommandLink.SetVarName, false, 0),
                                                                             new Parser.MatchOption("OFF", Parser.CommandLink.SetVarValue, false, 0)
                                                                            };

            //-----------------------------------

            //....................................................
            //Other misccodes and numers in general...

            color = Color.FromArgb(100, 50, 100);
            LexerStyles.Add(new Parser.LexerStyle(color, "Other Misc functions",
              ModifiersRegEx + @"
M" + AllowWhiteSpacesRegex + @"
[0-9]+"));
            // Catch-all for any M number, linked to None so it is coloured without a command; it
            // is added after all the specific M styles.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.None, true, 0) };

            //....................................................
            //....................................................




            color = Color.FromArgb(255, 105, 0);
            LexerStyles.Add(new Parser.LexerStyle(color, "Other Geometric functions", ModifiersRegEx + @"
G" + AllowWhiteSpacesRegex + @"
[0-9]+"));
            // Catch-all for any G number, linked to None; like the M catch-all it comes after
            // every specific G style in the list.
            LexerStyles.Last().MatchOptions = new List<Parser.MatchOption>() { new Parser.MatchOption("", Parser.CommandLink.None, true, 0) };




            // The list replaces the LexerDefinition's styles as a whole, so the definition holds
            // the styles in exactly the order they were added above.
            gcodemach.LexerDefinition.LexerStyles = LexerStyles;
            return gcodemach;
        }

    }
}
