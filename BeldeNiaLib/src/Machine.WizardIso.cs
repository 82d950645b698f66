/*
 * Builds the table of lexer styles that a Machine uses to recognise program text, choosing it from
 * the wizard's ISO type and machine type. One branch fills the list for CL data records (CUTTER,
 * LOAD, GOTO, MOVARC/CIRCLE, RAPID, FEDRAT, SPINDL). The other branch fills it for G-code: axis
 * letters, arc and cycle words, G and M functions, comments and, for the macro variant, variables,
 * control flow and G65 arguments. Each style pairs a colour, a name and a pattern with
 * MatchOptions that tie matched text to CommandLink actions. Along the way the method writes parts
 * of MachParams (coordinate definition, ABC factor, work plane, offset tables). At the end of
 * either branch it replaces LexerDefinition.LexerStyles with the finished list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static BeldeNiaLib.FAO;
using static BeldeNiaLib.Parser;

namespace BeldeNiaLib
{
    public partial class Machine
    {
        /// <summary>
        /// Rewrites LexerDefinition and parts of MachParams from the wizard choices, and can change
        /// wparams.IsoType on entry. The G-code branch tests MachType many times, so each style
        /// exists only for the machine types named in its condition. The two lathe types, wLth_ZX
        /// and wLth_ZY, get lathe-cycle words in place of the drill, scale and rotate words, and
        /// their work plane is set directly instead of through G17 to G19.
        /// </summary>
        private void WizardIso(WizardParams wparams)
        {
            // TABLE_TCP is treated as a coordinate mode on top of extended G-code. After this
            // block every later IsoType test sees GCODE_EXTENDED, so TABLE_TCP gets the same
            // scale, rotate, drill and sub-program styles. No later test names TABLE_TCP, so
            // dropping the reassignment would leave it with only the plain G-code set.
            if (wparams.IsoType == WizardIsoType.TABLE_TCP)
            {
                MachParams.CoordDef = CoordDefinition.TableTCP;
                wparams.IsoType = WizardIsoType.GCODE_EXTENDED;
            }

            // Styles are collected in the order they are added and are published only when the
            // list is assigned to LexerDefinition.LexerStyles at the end of the chosen branch. The
            // helper calls below take the list by ref, so they can read, and may change, what is
            // already in it.
            List<LexerStyle> list = new List<LexerStyle>();
            Color color = Color.Black;
            // (?i) makes matching case-insensitive and (?x) turns on pattern-whitespace mode, in
            // which unescaped spaces and line breaks are ignored and '#' starts a comment that
            // runs to the next newline. That is why every piece appended after a "\t# ..." text
            // begins with "\r\n"; without the newline, the next part of the pattern would become
            // comment text. It is also why a literal '#' in these patterns is written \#.
            string ModifiersRegEx = "(?i)(?x)" + "\t# MODIFIERS";
            // This piece carries its own trailing comment, so it works only inside a pattern that
            // starts with ModifiersRegEx and must be followed by "\r\n". Outside
            // pattern-whitespace mode, the tab and the comment text would have to match literally.
            string AllowWhiteSpacesRegex = "\\s*" + "\t# ALLOW SPACES";
            // An optional sign followed by digits and points, with no whitespace, used for the
            // comma-separated CL records. A comma or space ends the run, so "1.5,-2,10" gives
            // three separate runs.
            string PlainDoubleRegex = @"[+-]?[0-9.]+";
            // Leading whitespace and spaces between digits are accepted, so " - 12.5" and "1 000"
            // each match as a single run. Used for the axis, arc-centre, radius and spindle words.
            string DoubleRegex = "\\s*" + @"[+-]?[0-9.\s]+";
            // Has no sign, only digits, points and whitespace. Used for F, L, the uniform P scale
            // and the CUTTER fields.
            string DecimalRegex = @"[0-9.\s]+";
            // Digits and whitespace only, with no point or sign. Used after the T lookbehind to
            // read tool numbers.
            string IntRegex = @"[0-9\s]+";
            // A number that cannot begin with 0. In "N0050" or "P0100" the first match starts at
            // the first non-zero digit, giving "50" and "100"; text made only of zeros gives no
            // match.
            string BlockNumberRegex = @"[1-9]([0-9]+)?";

            // CL data path. Coordinates are read as direction vectors, ABCConversionFactor is set
            // to 1 on each of its three components, and records are recognised by keyword.
            if (wparams.IsoType == WizardIsoType.CL_DATA_FILE)
            {
                MachParams.CoordDef = CoordDefinition.DirVector;
                MachParams.ABCConversionFactor = new Coord(1, 1, 1);
                // The split key is a dollar sign, optional whitespace, then CRLF. It is set only
                // in this branch, so the G-code branch leaves whatever value LexerDefinition
                // already held.
                LexerDefinition.SplitKeys = @"\$\s*" + "\r\n";

                color = Color.FromArgb(240, 60, 60);
                // The first option has an empty pattern and a false flag; the others each take a
                // DecimalRegex run. Their trailing numbers are 0, 3, 4 and 6, so diameter, corner,
                // angle and cut length share the same pattern and differ only by that index. CL
                // patterns have no (?i)(?x) prefix of their own.
                list.Add(new LexerStyle(color, "CUTTER", "(CUTTER)(.+)", false));
                list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.SetTool, false, 0),
                        new MatchOption(DecimalRegex, CommandLink.SetToolDiameter, true, 0),
                        new MatchOption(DecimalRegex, CommandLink.SetToolZCorner, true, 3),
                        new MatchOption(DecimalRegex, CommandLink.SetToolAngle, true, 4),
                        new MatchOption(DecimalRegex, CommandLink.SetToolCutLength, true, 6),
                    };
                // Matches LOAD followed by either /TOOL or TL and the rest of the line. The option
                // takes the first digit run, so "LOAD/TOOL,5" yields "5".
                list.Add(new LexerStyle(color, "LOAD TOOL", @"LOAD((/TOOL.+)|(TL.+))", false));
                list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(@"[0-9]+", CommandLink.ToolCallByNumber, true, 0),
                    };

                color = Color.FromArgb(100, 50, 100);
                // MOVARC or CIRCLE. After the CircularAPT marker come six PlainDoubleRegex options
                // with indices 0 to 5: the centre X, Y and Z, then the vector X, Y and Z, in
                // record order.
                list.Add(new LexerStyle(color, "MOVARC", "((MOVARC)|(CIRCLE))(.+)", false));
                list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.CircularAPT, false, 0),
                        new MatchOption(PlainDoubleRegex, CommandLink.ArcCenterX, true, 0),
                        new MatchOption(PlainDoubleRegex, CommandLink.ArcCenterY, true, 1),
                        new MatchOption(PlainDoubleRegex, CommandLink.ArcCenterZ, true, 2),
                        new MatchOption(PlainDoubleRegex, CommandLink.ArcVecX, true, 3),
                        new MatchOption(PlainDoubleRegex, CommandLink.ArcVecY, true, 4),
                        new MatchOption(PlainDoubleRegex, CommandLink.ArcVecZ, true, 5)
                    };
                // The GOTO options run RapidOrLinear first, then X, Y, Z and three rotations with
                // indices 0 to 5, and end with Linear. Linear therefore comes after the
                // coordinates in the option order, not before them.
                list.Add(new LexerStyle(color, "GOTO", @"(GOTO)(.+)", false));
                list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.RapidOrLinear, false, 0),
                        new MatchOption(PlainDoubleRegex, CommandLink.AxisX, true, 0),
                        new MatchOption(PlainDoubleRegex, CommandLink.AxisY, true, 1),
                        new MatchOption(PlainDoubleRegex, CommandLink.AxisZ, true, 2),
                        new MatchOption(PlainDoubleRegex, CommandLink.Rot1, true, 3),
                        new MatchOption(PlainDoubleRegex, CommandLink.Rot2, true, 4),
                        new MatchOption(PlainDoubleRegex, CommandLink.Rot3, true, 5),
                        new MatchOption("", CommandLink.Linear, false, 0),
                    };
                // RAPID carries no values; its only option is the Rapid command.
                list.Add(new LexerStyle(color, "RAPID", @"RAPID", false));
                list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.Rapid, false, 0),
                    };

                color = Color.FromArgb(255, 105, 0);
                // FEDRAT and SPINDL each bind their first numeric run, so "FEDRAT/250" gives 250
                // as the feed rate. PlainDoubleRegex keeps a leading sign.
                list.Add(new LexerStyle(color, "FEED", @"(FEDRAT)(.+)", false));
                list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(PlainDoubleRegex, CommandLink.SetFeedRate, true, 0),
                    };
                list.Add(new LexerStyle(color, "SPINDLE", @"(SPINDL)(.+)", false));
                list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(PlainDoubleRegex, CommandLink.SetSpindleSpeed, true, 0),
                    };

                // KeepIfFound is set on every CL style once the list is complete. The G-code
                // styles never set it in this method.
                foreach (LexerStyle il in list)
                {
                    il.KeepIfFound = true;
                }

                // Replaces the previous style list as a whole rather than merging into it; the
                // G-code branch does the same at its end.
                LexerDefinition.LexerStyles = list;
            }
            else //CODIGO G
            {
                // G-code path. Data-word styles come first: X, U and the rotaries, then Y, V, Z,
                // W, I, J, K, R, L, P, F and S. After them come line numbers, comments, tool
                // calls, G words, macro words and finally the two catch-alls.
                color = Color.FromArgb(255, 0, 0);
                // For a ZY lathe this outer test passes but the inner ZX test does not, so that
                // type gets no X or U style. A ZX lathe gets X and U, and every other type gets a
                // plain X.
                if (wparams.MachType == WizardMachType.wLth_ZX || wparams.MachType == WizardMachType.wLth_ZY)
                {
                    if (wparams.MachType == WizardMachType.wLth_ZX)
                    {
                        // With diameter programming the X value is halved; otherwise it is used
                        // as written. For a diameter-defined lathe, X40 gives 20 on screen.
                        if (wparams.LatheDiameterDef == false)
                        {

                            // The axis-letter styles (X, U, Y, V, Z, W, A, B, C, I, J, K) pass
                            // true as the last constructor argument. R, L, P, F, S and all the
                            // word patterns pass false.
                            list.Add(new LexerStyle(color, "PX", GetChar("X", ref list), true));
                            list.Last().MatchOptions = new List<MatchOption>{
                                    new MatchOption(DoubleRegex, CommandLink.AxisX, true, 0),
                                };
                        }
                        else
                        {

                            // NextIsScaled is listed ahead of AxisX in the same style. Its string
                            // here is the factor 0.5 rather than a search pattern, and its flag is
                            // false like the other options whose string carries a value.
                            list.Add(new LexerStyle(color, "PX", GetChar("X", ref list), true));
                            list.Last().MatchOptions = new List<MatchOption>{
                                    new MatchOption("0.5", CommandLink.NextIsScaled, false, 0),
                                    new MatchOption(DoubleRegex, CommandLink.AxisX, true, 0),
                                };
                        }

                        // U on a ZX lathe binds one DoubleRegex value to three commands:
                        // incremental X, lathe cycle depth and the X finishing offset. All three
                        // options use index 0.
                        list.Add(new LexerStyle(color, "U", GetChar("U", ref list), true));
                        list.Last().MatchOptions = new List<MatchOption>{
                                new MatchOption(DoubleRegex, CommandLink.AxisXRel, true, 0),
                                new MatchOption(DoubleRegex, CommandLink.LatheCycleDepth, true, 0),
                                new MatchOption(DoubleRegex, CommandLink.LatheCycleFinishingOffsetX, true, 0),
                            };
                    }
                }
                else
                {
                    // On non-lathe types X is a plain absolute or relative axis value, with no
                    // scaling option.
                    list.Add(new LexerStyle(color, "PX", GetChar("X", ref list), true));
                    list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.AxisX, true, 0),
                        };
                }
                // Rotary letters follow their position in the type suffix. For every type named in
                // these conditions, the first letter after the underscore drives Rot1 and the
                // second drives Rot2. For example, w5AHH_AC puts A on Rot1 here and C on Rot2
                // further down.
                if (wparams.MachType == WizardMachType.w4AH_A || wparams.MachType == WizardMachType.w4A_A ||
                    wparams.MachType == WizardMachType.w5AHH_AB || wparams.MachType == WizardMachType.w5AHH_AC ||
                    wparams.MachType == WizardMachType.w5AH_AB || wparams.MachType == WizardMachType.w5A_AB)
                {
                    list.Add(new LexerStyle(color, "A", GetChar("A", ref list), true));
                    list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.Rot1, true, 0),
                        };
                }

                // These types have A as the second letter of their suffix, so A drives Rot2. For
                // w5A_BA, B drives Rot1 below and A drives Rot2 here.
                if (wparams.MachType == WizardMachType.w5AHH_BA ||
                    wparams.MachType == WizardMachType.w5AH_BA || wparams.MachType == WizardMachType.w5A_BA ||
                    wparams.MachType == WizardMachType.w5AH_CA || wparams.MachType == WizardMachType.w5A_CA)
                {
                    list.Add(new LexerStyle(color, "A", GetChar("A", ref list), true));
                    list.Last().MatchOptions = new List<MatchOption>{
                           new MatchOption(DoubleRegex, CommandLink.Rot2, true, 0),
                        };
                }

                // Green is used from here for the Y family and for B.
                color = Color.FromArgb(0, 128, 0);

                // Mirrors the X block. A ZY lathe gets Y and V, a ZX lathe gets neither, and every
                // other type gets a plain Y.
                if (wparams.MachType == WizardMachType.wLth_ZX || wparams.MachType == WizardMachType.wLth_ZY)
                {
                    if (wparams.MachType == WizardMachType.wLth_ZY)
                    {
                        if (wparams.LatheDiameterDef == false)
                        {

                            // A radius-programmed ZY lathe reads Y as written.
                            list.Add(new LexerStyle(color, "PY", GetChar("Y", ref list), true));
                            list.Last().MatchOptions = new List<MatchOption>{
                                    new MatchOption(DoubleRegex, CommandLink.AxisY, true, 0),
                                };
                        }
                        else
                        {

                            list.Add(new LexerStyle(color, "PY", GetChar("Y", ref list), true));
                            // Applies the same halving to Y as the diameter-defined ZX lathe
                            // applies to X, so Y40 gives 20.
                            list.Last().MatchOptions = new List<MatchOption>{
                                    new MatchOption("0.5", CommandLink.NextIsScaled, false, 0),
                                    new MatchOption(DoubleRegex, CommandLink.AxisY, true, 0),
                                };
                        }

                        // V on a ZY lathe is the Y counterpart of U: incremental Y, lathe cycle
                        // depth and the Y finishing offset, all from one value.
                        list.Add(new LexerStyle(color, "V", GetChar("V", ref list), true));
                        list.Last().MatchOptions = new List<MatchOption>{
                                new MatchOption(DoubleRegex, CommandLink.AxisYRel, true, 0),
                                new MatchOption(DoubleRegex, CommandLink.LatheCycleDepth, true, 0),
                                new MatchOption(DoubleRegex, CommandLink.LatheCycleFinishingOffsetY, true, 0),
                            };
                    }
                }
                else
                {
                    list.Add(new LexerStyle(color, "PY", GetChar("Y", ref list), true));
                    list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.AxisY, true, 0),
                        };
                }
                // These types have B as the first letter of their suffix, or are four-axis B
                // machines, so B drives Rot1.
                if (wparams.MachType == WizardMachType.w4AH_B || wparams.MachType == WizardMachType.w4A_B ||
                    wparams.MachType == WizardMachType.w5AHH_BA || wparams.MachType == WizardMachType.w5AHH_BC ||
                    wparams.MachType == WizardMachType.w5AH_BA || wparams.MachType == WizardMachType.w5A_BA)
                {
                    list.Add(new LexerStyle(color, "B", GetChar("B", ref list), true));
                    list.Last().MatchOptions = new List<MatchOption>{
                           new MatchOption(DoubleRegex, CommandLink.Rot1, true, 0),
                        };
                }
                // These types have B as the second letter of their suffix, so B drives Rot2. For
                // example, w5AH_CB has C on Rot1 and B here on Rot2.
                if (wparams.MachType == WizardMachType.w5AHH_AB ||
                    wparams.MachType == WizardMachType.w5AH_AB || wparams.MachType == WizardMachType.w5A_AB ||
                    wparams.MachType == WizardMachType.w5AH_CB || wparams.MachType == WizardMachType.w5A_CB)
                {
                    list.Add(new LexerStyle(color, "B", GetChar("B", ref list), true));
                    list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.Rot2, true, 0),
                        };
                }

                // Blue is used from here for Z, W, C and K.
                color = Color.FromArgb(0, 0, 255);

                // Z is the only axis letter added for every G-code type. Its options are attached
                // after this point because they depend on both the machine type and the ISO type.
                list.Add(new LexerStyle(color, "PZ", GetChar("Z", ref list), true));

                if (wparams.MachType != WizardMachType.wLth_ZX && wparams.MachType != WizardMachType.wLth_ZY)
                {
                    // On non-lathe types with extended or macro G-code, one Z value feeds both the
                    // axis target and the drill cycle depth. This lets Z-5 inside a G81 block set
                    // the hole bottom.
                    if (wparams.IsoType == WizardIsoType.GCODE_EXTENDED || wparams.IsoType == WizardIsoType.GCODE_BMACROS)
                    {
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.AxisZ, true, 0),
                            new MatchOption(DoubleRegex, CommandLink.DrillCycleDepth, true, 0),
                        };

                    }
                    else
                    {
                        list.Last().MatchOptions = new List<MatchOption>{
                                new MatchOption(DoubleRegex, CommandLink.AxisZ, true, 0),
                            };

                    }
                }
                else
                {
                    // On lathes Z also gives the lathe cycle depth, and W adds incremental Z
                    // together with the Z finishing offset.
                    list.Last().MatchOptions = new List<MatchOption>{
                                new MatchOption(DoubleRegex, CommandLink.AxisZ, true, 0),
                                new MatchOption(DoubleRegex, CommandLink.LatheCycleDepth, true, 0),

                            };
                    list.Add(new LexerStyle(color, "W", GetChar("W", ref list), true));
                    list.Last().MatchOptions = new List<MatchOption>{
                                (new MatchOption(DoubleRegex, CommandLink.AxisZRel, true, 0))
                                ,new MatchOption(DoubleRegex, CommandLink.LatheCycleFinishingOffsetZ, true, 0)
                            };
                }

                // C drives Rot1 on four-axis C machines and on the five-axis types whose suffix
                // starts with C.
                if(wparams.MachType == WizardMachType.w4AH_C || wparams.MachType == WizardMachType.w4A_C ||
                  wparams.MachType == WizardMachType.w5AH_CA || wparams.MachType == WizardMachType.w5AH_CB ||
                  wparams.MachType == WizardMachType.w5A_CA || wparams.MachType == WizardMachType.w5A_CB)
                {
                    list.Add(new LexerStyle(color, "C", GetChar("C", ref list), true));
                list.Last().MatchOptions = new List<MatchOption>{
                           new MatchOption(DoubleRegex, CommandLink.Rot1, true, 0),
                        };
                }
                // w5AHH_AC and w5AHH_BC are the only types here with C as the second letter of the
                // suffix, so only they send C to Rot2.
                if (wparams.MachType == WizardMachType.w5AHH_AC || wparams.MachType == WizardMachType.w5AHH_BC)
                {
                    list.Add(new LexerStyle(color, "C", GetChar("C", ref list), true));
                    list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.Rot2, true, 0),
                        };
                }

                color = Color.FromArgb(255, 0, 0);

                if (wparams.MachType != WizardMachType.wLth_ZY)
                {
                    list.Add(new LexerStyle(color, "CX", GetChar("I", ref list), true));

                    if ((wparams.IsoType == WizardIsoType.GCODE_EXTENDED || wparams.IsoType == WizardIsoType.GCODE_BMACROS) &&
                        wparams.MachType != WizardMachType.wLth_ZX && wparams.MachType != WizardMachType.wLth_ZY)
                    {
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.ArcCenterX, true, 0),
                            new MatchOption(DoubleRegex, CommandLink.ScaleX, true, 0),
                        };
                    }
                    else
                    {
                        list.Last().MatchOptions = new List<MatchOption>{
                                new MatchOption(DoubleRegex, CommandLink.ArcCenterX, true, 0),
                            };
                    }
                }

                if (wparams.MachType != WizardMachType.wLth_ZX)
                {
                    color = Color.FromArgb(0, 128, 0);
                    list.Add(new LexerStyle(color, "CY", GetChar("J", ref list), true));
                    // With extended or macro G-code on a non-lathe type, J supplies both the arc
                    // centre Y and the Y factor used by G51; otherwise it gives only the arc
                    // centre Y.
                    if ((wparams.IsoType == WizardIsoType.GCODE_EXTENDED || wparams.IsoType == WizardIsoType.GCODE_BMACROS) &&
                        wparams.MachType != WizardMachType.wLth_ZX && wparams.MachType != WizardMachType.wLth_ZY)
                    {
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.ArcCenterY, true, 0),
                            new MatchOption(DoubleRegex, CommandLink.ScaleY, true, 0),
                        };
                    }
                    else
                    {
                        list.Last().MatchOptions = new List<MatchOption>{
                                new MatchOption(DoubleRegex, CommandLink.ArcCenterY, true, 0),
                            };

                    }
                }

                color = Color.FromArgb(0, 0, 255);
                list.Add(new LexerStyle(color, "CZ", GetChar("K", ref list), true));
                if ((wparams.IsoType == WizardIsoType.GCODE_EXTENDED || wparams.IsoType == WizardIsoType.GCODE_BMACROS)
                    && wparams.MachType != WizardMachType.wLth_ZX && wparams.MachType != WizardMachType.wLth_ZY)
                {
                    list.Last().MatchOptions = new List<MatchOption>{
                    
                        new MatchOption(DoubleRegex, CommandLink.ArcCenterZ, true, 0),
                        new MatchOption(DoubleRegex, CommandLink.ScaleZ, true, 0),
                    };

                }
                else
                {
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(DoubleRegex, CommandLink.ArcCenterZ, true, 0),
                    };
                }
                color = Color.FromArgb(255, 0, 255);
                // R always gives the arc radius. With extended or macro G-code on non-lathe types
                // it also gives the G68 rotate angle and the drill retraction level; on lathes it
                // also gives the lathe cycle retraction.
                list.Add(new LexerStyle(color, "R", GetChar("R", ref list), false));
                if (wparams.MachType != WizardMachType.wLth_ZX && wparams.MachType != WizardMachType.wLth_ZY)
                {
                    if (wparams.IsoType == WizardIsoType.GCODE_EXTENDED || wparams.IsoType == WizardIsoType.GCODE_BMACROS)
                    {
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.ArcRadius, true, 0),
                            new MatchOption(DoubleRegex, CommandLink.RotateAngle, true, 0),
                            new MatchOption(DoubleRegex, CommandLink.DrillCycleRetractionValue, true, 0),
                        };
                    }
                    else
                    {
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.ArcRadius, true, 0),
                        };
                    }
                }
                else
                {
                    list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(DoubleRegex, CommandLink.ArcRadius, true, 0),
                            new MatchOption(DoubleRegex, CommandLink.LatheCycleRetraction, true, 0),
                        };
                }
                // L gives the sub-program repetitions, plus the drill cycle repetitions under
                // extended or macro G-code on non-lathe types. DecimalRegex has no sign, so a
                // repetition count is read unsigned.
                list.Add(new LexerStyle(color, "L", GetChar("L", ref list), false));
                if ((wparams.IsoType == WizardIsoType.GCODE_EXTENDED || wparams.IsoType == WizardIsoType.GCODE_BMACROS) &&
                    wparams.MachType != WizardMachType.wLth_ZX && wparams.MachType != WizardMachType.wLth_ZY)
                {
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(DecimalRegex, CommandLink.SubRepetitions, true, 0),
                        new MatchOption(DecimalRegex, CommandLink.DrillCycleRepetitions, true, 0),
                    };
                }
                else
                {
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(DecimalRegex, CommandLink.SubRepetitions, true, 0),
                    };
                }
                // P goes through BlockNumberRegex, so the sub name loses leading zeros ("P0100"
                // gives "100"). On lathes the same value is the start block of a cycle, paired
                // with Q further down for the end block.
                list.Add(new LexerStyle(color, "P", GetChar("P", ref list), false));
                if (wparams.MachType == WizardMachType.wLth_ZX || wparams.MachType == WizardMachType.wLth_ZY)
                {
                    list.Last().MatchOptions = new List<MatchOption>{
                        (new MatchOption(BlockNumberRegex, CommandLink.SubName, true, 0)),
                        (new MatchOption(BlockNumberRegex, CommandLink.LatheCycleStartBlock, true, 0)),
                    };
                }
                else
                {
                    if (wparams.IsoType == WizardIsoType.GCODE_EXTENDED || wparams.IsoType == WizardIsoType.GCODE_BMACROS)
                    {
                        // The uniform scale uses DecimalRegex, which keeps zeros and decimal
                        // points, so P0.5 can give a factor of 0.5. The sub name from the same
                        // word still skips the leading zero.
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(BlockNumberRegex, CommandLink.SubName, true, 0),
                             new MatchOption(DecimalRegex, CommandLink.ScaleUniform, true, 0),
                         
                        };
                    }
                    else
                    {
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption(BlockNumberRegex, CommandLink.SubName, true, 0),
                           
                        };
                    }
                }
                color = Color.FromArgb(128, 128, 0);
                // F uses the unsigned DecimalRegex. S uses DoubleRegex, which accepts a sign and
                // leading spaces.
                list.Add(new LexerStyle(color, "F", GetChar("F", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(DecimalRegex, CommandLink.SetFeedRate, true, 0),
                    };

                list.Add(new LexerStyle(color, "S", GetChar("S", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(DoubleRegex, CommandLink.SetSpindleSpeed, true, 0),
                    };

                color = Color.FromArgb(140, 140, 140);
                // A block number is N, optional spaces, then digits. The option takes
                // BlockNumberRegex, so "N 0050" gives block 50, and the (?i) prefix means "n10"
                // also matches.
                list.Add(new LexerStyle(color, "Line number", ModifiersRegEx
                    + "\r\n" + "N" + "\t# LINE NUMBER CHAR" +
                    "\r\n" + AllowWhiteSpacesRegex +
                    "\r\n" + @"[0-9]+" + "\t# LINE NUMBER", false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption(ModifiersRegEx
                    + "\r\n" + @"[1-9]([0-9]+)?" + "\t# LINE NUMBER"
                    , CommandLink.BlockNumber, true, 0),
                };
                // A comment opens with ( or <, holds a run with no parentheses, and closes with >
                // or ). For example, "(ROUGH PASS)" matches as a whole. The None option marks this
                // text without producing a command.
                list.Add(new LexerStyle(color, "Brackets Comment", ModifiersRegEx
                    + "\r\n" + @"[(<]" + "\t# OPEN BRACKETS" +
                    "\r\n" + @"[^()]+" + "\t# MATCH ANYTHING EXCEPT BRACKETS" +
                    "\r\n" + @"[>)]" + "\t# CLOSE BRACKETS", false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.None, true, 0),
                };
                // Starts at ; or ' and runs to the end of the line, because '.' does not match a
                // newline. Bound to None like the bracket comment.
                list.Add(new LexerStyle(color, "In-Line Comment", ModifiersRegEx
                    + "\r\n" + @"[;']" + "\t# START COMMENT CHARS" +
                    "\r\n" + @".+" + "\t# MATCH ANYTHING", false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.None, true, 0),
                };
                color = Color.FromArgb(236, 155, 172);
                // Optional M6 or M06 before or after "T<number>", an optional H offset word, and
                // spaces allowed between the parts. Both "M06 T3 H3" and "T12M6" match as one tool
                // call.
                list.Add(new LexerStyle(color, "Tool Call", ModifiersRegEx
                    + "\r\n" + @"(M\s*0?6)?" +
                    "\r\n" + AllowWhiteSpacesRegex +
                    "\r\n" + @"T" +
                    "\r\n" + AllowWhiteSpacesRegex +
                    "\r\n" + @"[0-9]+" +
                    "\r\n" + AllowWhiteSpacesRegex +
                    "\r\n" + @"(M\s*0?6)?" + AllowWhiteSpacesRegex +
                    "\r\n" + @"(H\s*[0-9]+)?", false));
                // The lookbehind requires T or t directly before the run. In "T 12" the run is "
                // 12", leading space included, and in "M06 T3 H3" only the 3 after T is taken.
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("(?<=[Tt])" + IntRegex,
                    CommandLink.ToolCallByNumber, true, 0),
                };

                color = Color.FromArgb(255, 105, 0);
                // GetGExpr builds each G word from the letter plus a number part that carries its
                // own "\t# ..." comment. "0?1" accepts both G1 and G01, and the motion words G0,
                // G2 and G3 below work the same way.
                list.Add(new LexerStyle(color, "Linear Move", GetGExpr("G", "0?1" + "\t# LINEAR (WITH OR WITHOUT LEADING 0)", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{ new MatchOption("", CommandLink.Linear, true, 0) };

                list.Add(new LexerStyle(color, "Circular CW Move", GetGExpr("G", "0?2" + "\t# CIRCULAR CW (WITH OR WITHOUT LEADING 0)", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{ new MatchOption("", CommandLink.CircularCW, true, 0) };

                list.Add(new LexerStyle(color, "Circular CCW Move", GetGExpr("G", "0?3" + "\t# CIRCULAR CCW (WITH OR WITHOUT LEADING 0)", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{ new MatchOption("", CommandLink.CircularCCW, true, 0) };

                list.Add(new LexerStyle(color, "Rapid Move", GetGExpr("G", "0?0" + "\t# RAPID (WITH OR WITHOUT LEADING 0)", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{ new MatchOption("", CommandLink.Rapid, true, 0) };

                list.Add(new LexerStyle(color, "Absolute coordinates", GetGExpr("G", "90" + "\t# ABSOLUTE COORDINATES", ref list), false));
                // One G90 or G91 word switches the linear axes and the rotary axes together.
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetXYZAbsolute, true, 0),
                    new MatchOption("", CommandLink.SetRotAbsolute, true, 0)
                };
                list.Add(new LexerStyle(color, "Relative coordinates", GetGExpr("G", "91" + "\t# RELATIVE COORDINATES", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetXYZRelative, true, 0),
                    new MatchOption("", CommandLink.SetRotRelative, true, 0)
                };

                // G90.1 and G91.1 allow spaces around the point and change only how I, J and K are
                // read.
                list.Add(new LexerStyle(color, "Absolute IJK coordinates", GetGExpr("G", @"90" + @"\s*" + @"\." + @"\s*" + "1\t# ABSOLUTE COORDINATES", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetIJKAbsolute, true, 0),
                };
                list.Add(new LexerStyle(color, "Relative IJK coordinates", GetGExpr("G", @"91"
                    + @"\s*" + @"\." + @"\s*" + "1\t# RELATIVE COORDINATES", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetIJKRelative, true, 0),
                };
                // Plane selection words exist only for non-lathe types; lathes get a fixed plane
                // below instead.
                if (wparams.MachType != WizardMachType.wLth_ZX && wparams.MachType != WizardMachType.wLth_ZY)
                {
                    list.Add(new LexerStyle(color, "Select Plane XY", GetGExpr("G", @"17" + "\t# XY PLANE", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetWorkingPlaneXY, true, 0),};
                    list.Add(new LexerStyle(color, "Select Plane XZ", GetGExpr("G", @"18" + "\t# XZ PLANE", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetWorkingPlaneXZ, true, 0),};
                    list.Add(new LexerStyle(color, "Select Plane YZ", GetGExpr("G", @"19" + "\t# YZ PLANE", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetWorkingPlaneYZ, true, 0),};
                }
                else if (wparams.MachType == WizardMachType.wLth_ZX)
                {
                    // No G17 to G19 style exists on lathes, so the plane is fixed here: XZ for a
                    // ZX lathe and YZ for a ZY lathe.
                    MachParams.WorkPlane = WorkingPlane.XZ;
                }
                else if (wparams.MachType == WizardMachType.wLth_ZY)
                {
                    MachParams.WorkPlane = WorkingPlane.YZ;
                }
                // G40, G41 and G42 set the material side to none, left or right.
                list.Add(new LexerStyle(color, "Material side None", GetGExpr("G", @"40" + "\t# MATERIAL SIDE NONE", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.MatSideNone, true, 0),
                };
                list.Add(new LexerStyle(color, "Material side Left", GetGExpr("G", @"41" + "\t# MATERIAL SIDE LEFT", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.MatSideLeft, true, 0),
                };
                list.Add(new LexerStyle(color, "Material side Right", GetGExpr("G", @"42" + "\t# MATERIAL SIDE RIGHT", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.MatSideRight, true, 0),
                };

                // G28.1 stores the home position, G28 goes home, and G29 goes home by point.
                list.Add(new LexerStyle(color, "Set Home", GetGExpr("G", @"28" + @"\s*" + @"\." + @"\s*" + "1" + "\t# SET HOME", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetHome, true, 0)};
                list.Add(new LexerStyle(color, "Goto home", GetGExpr("G", @"28" + "\t# HOME", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.Home, true, 0)};

                list.Add(new LexerStyle(color, "Goto home by point", GetGExpr("G", @"29" + "\t# HOME", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.HomeByPoint, true, 0)};

                // G92 sets the coordinate reference and G92.1 resets it; the second pattern allows
                // spaces around the point.
                list.Add(new LexerStyle(color, "Set Reference", GetGExpr("G", @"92" + "\t# SET COORDINATES REFERENCE", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetReference, true, 0)};
                list.Add(new LexerStyle(color, "Reset Reference", GetGExpr("G", @"92" + @"\s*" + @"\." + @"\s*" + "1" + "\t# RESSET COORDINATES REFERENCE", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.ResetReference, true, 0)};

                // G52 gives a work offset and G53 gives machine datum positioning.
                list.Add(new LexerStyle(color, "Set Offset", GetGExpr("G", @"52" + "\t# SET OFFSET", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.WorkOffset, true, 0)};

                list.Add(new LexerStyle(color, "Machine Datum", GetGExpr("G", @"53" + "\t# MACH DATUM", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.MachPos, true, 0)};

                // For i = 1, the name is "G5" + 4, giving "G54", and the option string is "1". For
                // i = 6 the result is G59 with "6". Each call of this method appends six more
                // OffsetTable entries to MachParams.OffSetTables, since nothing here clears that
                // list.
                for (int i = 1; i <= 6; i++)
                {
                    MachParams.OffSetTables.Add(new OffsetTable(@"G5" + (3 + i).ToString(), false));
                    string sName = @"G5" + (3 + i).ToString() + " Offset";
                    string sRegEx = GetGExpr("G", @"5" + (3 + i).ToString() + "\t# CALL OFFSET", ref list);
                    list.Add(new LexerStyle(color, sName, sRegEx, false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(i.ToString(), CommandLink.WorkOffsetFromTable, false, 0)};
                }

                // Scale, rotate and drill-cycle words are added only for non-lathe types with
                // extended or macro G-code; lathes get the lathe cycles in the else part.
                if (wparams.MachType != WizardMachType.wLth_ZX && wparams.MachType != WizardMachType.wLth_ZY)
                {
                    if (wparams.IsoType == WizardIsoType.GCODE_EXTENDED || wparams.IsoType == WizardIsoType.GCODE_BMACROS)
                    {
                        // G51 starts scaling, taking its factors from I, J and K or from the
                        // uniform P, and G50 resets it.
                        list.Add(new LexerStyle(color, "Scale", GetGExpr("G", @"51" + "\t# SCALE", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.Scale, true, 0)};
                        list.Add(new LexerStyle(color, "Reset Scale", GetGExpr("G", @"50" + "\t# RESET SCALE", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.ResetScale, true, 0)};

                        // G68 rotates by the R angle and G69 resets the rotation.
                        list.Add(new LexerStyle(color, "Rotate", GetGExpr("G", @"68" + "\t# ROTATE", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.Rotate, true, 0)};
                        list.Add(new LexerStyle(color, "Reset Rotate", GetGExpr("G", @"69" + "\t# RESET ROTATE", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.ResetRotate, true, 0)};

                        // --> DRILL CYCLES
                        list.Add(new LexerStyle(color, "Drill Cycle", GetGExpr("G", @"8[1-9]+ " + "\t# DRILL CYCLES 81->89", ref list), false));
                        // G81 to G89 map to one DrillCycle command. Depth comes from Z, the
                        // retraction level from R, and repetitions from L, as set on those letters
                        // above.
                        list.Last().MatchOptions = new List<MatchOption>{
                         new MatchOption("", CommandLink.DrillCycle, true, 0)};
                        // G98 and G99 choose where a drill cycle retracts: to the initial Z or to
                        // the R level.
                        list.Add(new LexerStyle(color, "Drill Cycle Retraction Ini", GetGExpr("G", @"98 " + "\t# DRILL CYCLE RETRACTION TO Z INI", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                         new MatchOption("", CommandLink.DrillCycleRetractionIni, true, 0)};
                        list.Add(new LexerStyle(color, "Drill Cycle Retraction R", GetGExpr("G", @"99 " + "\t# DRILL CYCLE RETRACTION TO R", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                         new MatchOption("", CommandLink.DrillCycleRetractionR, true, 0)};
                        // G80 carries three commands in this order: DrillCycle, DrillCycleReset,
                        // then Rapid.
                        list.Add(new LexerStyle(color, "Reset Drill Cycle", GetGExpr("G", @"80 " + "\t# RESET DRILL CYCLE", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                         new MatchOption("", CommandLink.DrillCycle, true, 0),
                         new MatchOption("", CommandLink.DrillCycleReset, true, 0),
                         new MatchOption("", CommandLink.Rapid, true, 0)
                        };
                    }
                }
                else
                {
                    // LATHE CYCLE  
                    list.Add(new LexerStyle(color, "Lathe finishing cycle", GetGExpr("G", @"70 " + "\t# LATHE FINISHING CYCLE", ref list), false));
                    // G70, G71 and G72 are the finishing, roughing and facing cycles. Their start
                    // and end blocks come from P and Q, their depth from U, V or Z, and their
                    // retraction from R.
                    list.Last().MatchOptions = new List<MatchOption>{ new MatchOption("", CommandLink.LatheCycleFinishing, true, 0) };


                    list.Add(new LexerStyle(color, "Lathe roughing cycle", GetGExpr("G", @"71 " + "\t# LATHE ROUGHING CYCLE", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{ new MatchOption("", CommandLink.LatheCycleRoughing, true, 0) };

                    list.Add(new LexerStyle(color, "Lathe facing cycle", GetGExpr("G", @"72 " + "\t# LATHE FACING CYCLE", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{ new MatchOption("", CommandLink.LatheCycleFacing, true, 0) };


                    // LATHE DRILL CYCLES 
                    list.Add(new LexerStyle(color, "Drill Cycle", GetGExpr("G", @"7[4-8]+ " + "\t# DRILL CYCLES 74->78", ref list), false));
                    // G74 to G78 map to one LatheCycleDrill command.
                    list.Last().MatchOptions = new List<MatchOption>{ new MatchOption("", CommandLink.LatheCycleDrill, true, 0) };


                    // Q exists only on lathes and gives the end block of a lathe cycle.
                    // BlockNumberRegex drops leading zeros, so "Q0200" gives "200".
                    list.Add(new LexerStyle(color, "Q", GetChar("Q", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption(BlockNumberRegex, CommandLink.LatheCycleEndBlock, true, 0),
                    };
                }
                // BMACROS ADDITIONAL COMMANDS
                if (wparams.IsoType == WizardIsoType.GCODE_BMACROS)
                {
                    // Macro-only styles follow: variable assignment, then an expression form of
                    // each address letter.
                    color = Color.FromArgb(90, 180, 180);
                    // Matches assignments such as "#100 = #101 + 2". The # is escaped because
                    // pattern-whitespace mode would treat it as a comment. The value stops before
                    // (, ;, ', a tab or a line break, so a trailing comment is left to the comment
                    // styles.
                    list.Add(new LexerStyle(color, "Set Variable", ModifiersRegEx
                    + "\r\n" + @"\#[0-9]+" + "\t# VARIABLE NAME (#XXX)" +
                    "\r\n" + AllowWhiteSpacesRegex +
                    "\r\n" + @"\="
                    + "\r\n" + AllowWhiteSpacesRegex +
                    "\r\n" + @"[^();'\t\r\n]+" + "\t# MATCH ANYTHING EXCLUDING COMMENTS AND UNWANTED TRAILING CHARS", false));
                    // SetVar marks the assignment, SetVarName takes "#100", and SetVarExpression
                    // uses "[^=]*$". For "#100=#101+2", the first position from which a run
                    // without '=' reaches the end is just after the '=', which gives "#101+2".
                    list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SetVar, true, 0),
                    new MatchOption(ModifiersRegEx
                        + "\r\n" + @"\#[0-9]+" + "\t# VARIABLE NAME (#XXX)", CommandLink.SetVarName, true, 0),
                    new MatchOption(ModifiersRegEx
                        + "\r\n" + @"[^=]*$" + "\t# MATCH STRING NOT STARTING WITH '='", CommandLink.SetVarExpression, true, 0)
                    };

                    color = Color.FromArgb(255, 0, 0);
                    // Each "#" style pairs a pattern from GetCharVar with a value pattern from
                    // GetCharVarValue for the same letter. NextIsExpression is listed before the
                    // target command in every one of these styles.
                    list.Add(new LexerStyle(color, "PX#", GetCharVar("X", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("X", ref list), CommandLink.AxisX, true, 0)
                    };

                    // This condition names the same types as the plain A-to-Rot1 test, so an A
                    // expression drives the same axis as a numeric A.
                    if (wparams.MachType == WizardMachType.w4AH_A || wparams.MachType == WizardMachType.w4A_A ||
                    wparams.MachType == WizardMachType.w5AHH_AB || wparams.MachType == WizardMachType.w5AH_AB ||
                    wparams.MachType == WizardMachType.w5A_AB || wparams.MachType == WizardMachType.w5AHH_AC)
                    {
                        list.Add(new LexerStyle(color, "A#", GetCharVar("A", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption("", CommandLink.NextIsExpression, true, 0),
                            new MatchOption(GetCharVarValue("A", ref list), CommandLink.Rot1, true, 0)
                        };
                    }

                    // The A# lists are the plain A lists, so an A expression turns the same axis.
                    if (wparams.MachType == WizardMachType.w5AHH_BA ||
                    wparams.MachType == WizardMachType.w5AH_BA || wparams.MachType == WizardMachType.w5AH_CA ||
                    wparams.MachType == WizardMachType.w5A_BA || wparams.MachType == WizardMachType.w5A_CA)
                    {
                        list.Add(new LexerStyle(color, "A#", GetCharVar("A", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption("", CommandLink.NextIsExpression, true, 0),
                            new MatchOption(GetCharVarValue("A", ref list), CommandLink.Rot2, true, 0)
                        };
                    }

                    color = Color.FromArgb(0, 128, 0);
                    list.Add(new LexerStyle(color, "PY#", GetCharVar("Y", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("Y", ref list), CommandLink.AxisY, true, 0)
                    };

                    // The B# Rot1 condition repeats the plain B-to-Rot1 type set.
                    if (wparams.MachType == WizardMachType.w4AH_B || wparams.MachType == WizardMachType.w4A_B ||
                    wparams.MachType == WizardMachType.w5AHH_BA || wparams.MachType == WizardMachType.w5AH_BA ||
                    wparams.MachType == WizardMachType.w5A_BA || wparams.MachType == WizardMachType.w5AHH_BC)
                    {
                        list.Add(new LexerStyle(color, "B#", GetCharVar("B", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption("", CommandLink.NextIsExpression, true, 0),
                            new MatchOption(GetCharVarValue("B", ref list), CommandLink.Rot1, true, 0)
                        };
                    }

                    // In the same way the B# lists are the plain B lists.
                    if (wparams.MachType == WizardMachType.w5AHH_AB ||
                    wparams.MachType == WizardMachType.w5AH_AB || wparams.MachType == WizardMachType.w5AH_CB ||
                    wparams.MachType == WizardMachType.w5A_AB || wparams.MachType == WizardMachType.w5A_CB)
                    {
                        list.Add(new LexerStyle(color, "B#", GetCharVar("B", ref list), false));
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption("", CommandLink.NextIsExpression, true, 0),
                            new MatchOption(GetCharVarValue("B", ref list), CommandLink.Rot2, true, 0)
                        };
                    }

                    color = Color.FromArgb(0, 0, 255);
                    list.Add(new LexerStyle(color, "PZ#", GetCharVar("Z", ref list), false));
                    // Z# binds both the axis and the drill depth for every machine type, while the
                    // plain Z adds the drill depth only on non-lathe types.
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("Z", ref list), CommandLink.AxisZ, true, 0),
                        new MatchOption(GetCharVarValue("Z", ref list), CommandLink.DrillCycleDepth, true, 0)
                    };

                    if (wparams.MachType == WizardMachType.w4AH_C || wparams.MachType == WizardMachType.w4A_C ||
                    wparams.MachType == WizardMachType.w5AHH_AC || wparams.MachType == WizardMachType.w5AHH_BC ||
                    wparams.MachType == WizardMachType.w5AH_CA || wparams.MachType == WizardMachType.w5AH_CB ||
                    wparams.MachType == WizardMachType.w5A_CA || wparams.MachType == WizardMachType.w5A_CB)
                    {
                        list.Add(new LexerStyle(color, "C#", GetCharVar("C", ref list), false));
                        // For w5AHH_AC and w5AHH_BC the C expression drives Rot2; for the other
                        // listed types it drives Rot1, the same as the plain C.
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption("", CommandLink.NextIsExpression, true, 0),
                            new MatchOption(GetCharVarValue("C", ref list), wparams.MachType == WizardMachType.w5AHH_AC || wparams.MachType == WizardMachType.w5AHH_BC ? CommandLink.Rot2 : CommandLink.Rot1, true, 0)
                        };
                    }

                    color = Color.FromArgb(255, 0, 0);
                    list.Add(new LexerStyle(color, "CX#", GetCharVar("I", ref list), false));
                    // I#, J# and K# each bind the arc centre and the scale factor of their axis,
                    // like the plain extended I, J and K.
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("I", ref list), CommandLink.ArcCenterX, true, 0),
                        new MatchOption(GetCharVarValue("I", ref list), CommandLink.ScaleX, true, 0)
                    };

                    color = Color.FromArgb(0, 128, 0);
                    list.Add(new LexerStyle(color, "CY#", GetCharVar("J", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("J", ref list), CommandLink.ArcCenterY, true, 0),
                        new MatchOption(GetCharVarValue("J", ref list), CommandLink.ScaleY, true, 0)
                    };

                    color = Color.FromArgb(0, 0, 255);
                    list.Add(new LexerStyle(color, "CZ#", GetCharVar("K", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("K", ref list), CommandLink.ArcCenterZ, true, 0),
                        new MatchOption(GetCharVarValue("K", ref list), CommandLink.ScaleZ, true, 0)
                    };

                    color = Color.FromArgb(255, 0, 255);
                    list.Add(new LexerStyle(color, "R#", GetCharVar("R", ref list), false));
                    // R# binds the arc radius, the rotate angle and the drill retraction level to
                    // one expression.
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("R", ref list), CommandLink.ArcRadius, true, 0),
                        new MatchOption(GetCharVarValue("R", ref list), CommandLink.RotateAngle, true, 0),
                        new MatchOption(GetCharVarValue("R", ref list), CommandLink.DrillCycleRetractionValue, true, 0),
                    };

                    list.Add(new LexerStyle(color, "P#", GetCharVar("P", ref list), false));
                    // P# carries only the uniform scale and has no SubName option, unlike the
                    // plain P.
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("P", ref list), CommandLink.ScaleUniform, true, 0)
                    };

                    list.Add(new LexerStyle(color, "L#", GetCharVar("L", ref list), false));
                    // L# gives both the sub-program repetitions and the drill repetitions.
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("L", ref list), CommandLink.SubRepetitions, true, 0),
                        new MatchOption(GetCharVarValue("L", ref list), CommandLink.DrillCycleRepetitions, true, 0)
                    };

                    color = Color.FromArgb(128, 128, 0);
                    // F# and S# give the feed rate and spindle speed from an expression.
                    list.Add(new LexerStyle(color, "F#", GetCharVar("F", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("F", ref list), CommandLink.SetFeedRate, true, 0)
                    };

                    list.Add(new LexerStyle(color, "S#", GetCharVar("S", ref list), false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.NextIsExpression, true, 0),
                        new MatchOption(GetCharVarValue("S", ref list), CommandLink.SetSpindleSpeed, true, 0)
                    };
                }

                // The sub-program words M98, the sub ends and O are added for extended and macro
                // G-code, lathes included.
                if (wparams.IsoType == WizardIsoType.GCODE_EXTENDED || wparams.IsoType == WizardIsoType.GCODE_BMACROS)
                {
                    color = Color.FromArgb(100, 50, 100);

                    // M, optional spaces, then 98, so both "M98" and "m 98" start a sub call.
                    list.Add(new LexerStyle(color, "Sub Call", ModifiersRegEx
                       + "\r\n" + @"M" + "\t# MISC FUNCTIONS CHAR" +
                        "\r\n" + AllowWhiteSpacesRegex +
                        "\r\n" + @"98", false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.SubCall, true, 0),
                    };
                    // Any of M30, M99, M2 or M02 ends a sub-program.
                    list.Add(new LexerStyle(color, "Sub End", ModifiersRegEx
                        + "\r\n" + @"M" +
                        "\r\n" + AllowWhiteSpacesRegex +
                        "\r\n" + @"((30)|(99)|(0?2))", false));
                    list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.SubEnd, true, 0),
                    };

                    color = Color.FromArgb(88, 155, 172);
                    // O followed by a number starts a sub-program. The name goes through
                    // BlockNumberRegex, so "O0100" gives "100".
                    list.Add(new LexerStyle(color, "Sub Start", ModifiersRegEx
                        + "\r\n" + @"O" +
                        "\r\n" + AllowWhiteSpacesRegex +
                        "\r\n" + @"[0-9]+", false));
                    list.Last().MatchOptions = new List<MatchOption>{
                        new MatchOption("", CommandLink.SubStart, true, 0),
                        new MatchOption(BlockNumberRegex, CommandLink.SubName, true, 0),
                    };

                    if (wparams.IsoType == WizardIsoType.GCODE_BMACROS)
                    {
                        // GOTO takes its target through BlockNumberRegex, so "GOTO 0120" jumps to
                        // block 120.
                        list.Add(new LexerStyle(color, "GoTo", ModifiersRegEx
                                + "\r\n" + @"GOTO" +
                                "\r\n" + AllowWhiteSpacesRegex +
                                "\r\n" + @"([0-9]+)", false));
                        list.Last().MatchOptions = new List<MatchOption>{
                                    new MatchOption(BlockNumberRegex, CommandLink.Goto, true, 0),};
                        // Uses balancing groups: (?<open>\[) pushes, (?<-open>\]) pops, and
                        // (?(open)(?!)) fails if any bracket is left open. For example, "IF [#1 GT
                        // [#2+1]] THEN" matches up to the outer closing bracket, and THEN is
                        // optional.
                        list.Add(new LexerStyle(color, "If", ModifiersRegEx
                            + "\r\n" + @"IF" + AllowWhiteSpacesRegex +
                            "\r\n" + @"(\[(?:[^\[\[]|(?<open>\[)|(?<-open>\]))+(?(open)(?!))\])" + "\t #MATCH BALANCED BRACKETS CONDITIONS :" +
                            "\r\n" + AllowWhiteSpacesRegex +
                            "\r\n" + @"(THEN)?", false));
                        // The condition pattern is greedy, so it runs from the first [ to the last
                        // ] of the matched IF text and keeps inner brackets. ControlEndAtLineEnd
                        // comes last in the option order.
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption("", CommandLink.ControlIf, true, 0),
                            new MatchOption(@"(\[).+(\])", CommandLink.ControlCondition, true, 0),
                            new MatchOption("", CommandLink.ControlEndAtLineEnd, true, 0),
                        };
                        // WHILE takes the same balanced condition, followed by DO and a loop
                        // number from 1 to 3; END with the same 1 to 3 closes the loop.
                        list.Add(new LexerStyle(color, "While", ModifiersRegEx
                            + "\r\n" + @"WHILE" + AllowWhiteSpacesRegex +
                            "\r\n" + @"(\[(?:[^\[\[]|(?<open>\[)|(?<-open>\]))+(?(open)(?!))\])" + "\t #MATCH BALANCED BRACKETS CONDITIONS :" +
                            "\r\n" + AllowWhiteSpacesRegex +
                            "\r\n" + @"DO" + AllowWhiteSpacesRegex +
                            "\r\n" + @"[1-3]", false));
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption("", CommandLink.ControlWhile, true, 0),
                            new MatchOption(@"(\[).+(\])", CommandLink.ControlCondition, true, 0)
                        };

                        list.Add(new LexerStyle(color, "End While", ModifiersRegEx
                            + "\r\n" + @"END" + AllowWhiteSpacesRegex +
                            "\r\n" + @"[1-3]", false));
                        list.Last().MatchOptions = new List<MatchOption>{
                            new MatchOption("", CommandLink.ControlEndWhile, true, 0),
                        };

                        // G65 
                        color = Color.FromArgb(50, 200, 90);
                        // G, optional spaces, 65, then everything up to a comment character or
                        // line break. The options here are appended to the MatchOptions the new
                        // style already holds, starting with NextIsExpression.
                        list.Add(new LexerStyle(color, "G65", ModifiersRegEx
                            + "\r\n" + @"G" +
                            "\r\n" + AllowWhiteSpacesRegex +
                            "\r\n" + @"65" + AllowWhiteSpacesRegex +
                            "\r\n" + @"[^();'\t\r\n]+" + "\t# MATCH ANYTHING EXCLUDING COMMENTS AND UNWANTED TRAILING CHARS", false));
                        list.Last().MatchOptions.Add(new MatchOption("", CommandLink.NextIsExpression, true, 0));
                        // VARIABLES
                        GetVarExpr("A", "#1", ref list);
                        // Maps argument letters to G65 variables: A, B, C to #1–#3; I, J, K to
                        // #4–#6; D, E, F to #7–#9; H to #11; L to #12; M to #13; Q through Z to
                        // #17–#26. G, N, O and P have no entry, and P is read as the sub name
                        // below.
                        GetVarExpr("B", "#2", ref list);
                        GetVarExpr("C", "#3", ref list);
                        GetVarExpr("D", "#7", ref list);
                        GetVarExpr("E", "#8", ref list);
                        GetVarExpr("F", "#9", ref list);
                        GetVarExpr("H", "#11", ref list);
                        GetVarExpr("I", "#4", ref list);
                        GetVarExpr("J", "#5", ref list);
                        GetVarExpr("K", "#6", ref list);
                        GetVarExpr("L", "#12", ref list);
                        GetVarExpr("M", "#13", ref list);
                        GetVarExpr("Q", "#17", ref list);
                        GetVarExpr("R", "#18", ref list);
                        GetVarExpr("S", "#19", ref list);
                        GetVarExpr("T", "#20", ref list);
                        GetVarExpr("U", "#21", ref list);
                        GetVarExpr("V", "#22", ref list);
                        GetVarExpr("W", "#23", ref list);
                        GetVarExpr("X", "#24", ref list);
                        GetVarExpr("Y", "#25", ref list);
                        GetVarExpr("Z", "#26", ref list);

                        // list.Last() here is whatever style sits at the end of the list after the
                        // GetVarExpr calls. SubCall and the SubName option are appended to that
                        // style's options.
                        list.Last().MatchOptions.Add(new MatchOption("", CommandLink.SubCall, true, 0));
                        // The lookbehind needs P followed by optional zeros. For "P0012" the run
                        // starts at the 1 and gives "12", and "P12" gives the same.
                        list.Last().MatchOptions.Add(new MatchOption(@"(?<=P([0]+)?)([1-9]([0-9]+)?)", CommandLink.SubName, true, 0));
                    }
                }

                color = Color.FromArgb(100, 50, 100);
                // The M catch-all is added after every specific M pattern (the tool call, M98 and
                // the sub ends). It is bound to None, so unlisted M words are recognised without
                // producing a command.
                list.Add(new LexerStyle(color, "Other Misc functions", GetGExpr("M", "[0-9]+", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.None, true, 0),
                };

                color = Color.FromArgb(255, 105, 0);
                // The G catch-all comes after every specific G word and is bound to None in the
                // same way.
                list.Add(new LexerStyle(color, "Other Geometric functions", GetGExpr("G", "[0-9]+", ref list), false));
                list.Last().MatchOptions = new List<MatchOption>{
                    new MatchOption("", CommandLink.None, true, 0),
                };

                // The finished G-code list replaces LexerDefinition.LexerStyles, as the CL branch
                // does.
                LexerDefinition.LexerStyles = list;
            }
        }
    }
}
