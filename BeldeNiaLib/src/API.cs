/*
 * Exposes machine settings, toolpath moves and a coloured text console to callers of the library.
 * MachineConfig and Move copy internal machine and FAO data into flat public fields, and GetMoves
 * converts a whole list in order. The Write and WriteLine methods share static state: Output holds
 * the text lines, RefLines gets an entry per line break, and OutputColorTable is a sequence of
 * {character count, index into OutputColorList} runs covering the text in order. RefLines,
 * OutputColorTable and OutputColorList are never created here, so they must be assigned before any
 * writing method is called.
 */
using BeldeNiaLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BeldeNiaLib
{
    /// <summary> Implementation of a basic API for the BeldeNiaLib library</summary>
    public class API
    {
        /// <summary> Output section of the opened program</summary>
        public static List<string> Output = new List<string>() { "" };
        /// <summary>
        /// Receives one entry each time a WriteLine overload starts a new line, with -1 when no
        /// reference line is given.
        /// </summary>
        public static List<int> RefLines;
        /// <summary>
        /// Each entry is {length, colour index}; a line break counts as one character of the run it
        /// ends, so lengths cover the text plus one per break.
        /// </summary>
        public static List<int[]> OutputColorTable;
        /// <summary>
        /// Holds each distinct colour once; runs refer to it by index.
        /// </summary>
        public static List<Color> OutputColorList;
        public class MachineConfig
        {
            public int N_AXIS = 3;
            public double ROT1_DIR_X = 1;
            public double ROT1_DIR_Y = 0;
            public double ROT1_DIR_Z = 0;
            public double ROT2_DIR_X = 0;
            public double ROT2_DIR_Y = 1;
            public double ROT2_DIR_Z = 0;
            /// <summary>
            /// Takes the axis count from the machining mode and the two rotary-axis directions from
            /// mach.Rot, which must therefore hold at least two entries.
            /// </summary>
            public MachineConfig(Machine.MachineParams mach)
            {
                // Standard and any unlisted mode give 3 axes, the two FourAxis modes 4 and the
                // three FiveAxis modes 5.
                switch (mach.Mode)
                {
                    case FAO.MachiningMode.Standard:
                        N_AXIS = 3;
                        break;
                    case FAO.MachiningMode.FourAxis:
                    case FAO.MachiningMode.FourAxisH:
                        N_AXIS = 4;
                        break;
                    case FAO.MachiningMode.FiveAxis:
                    case FAO.MachiningMode.FiveAxisH:
                    case FAO.MachiningMode.FiveAxisHH:
                        N_AXIS = 5;
                        break;
                    default:
                        N_AXIS = 3;
                        break;
                }

                ROT1_DIR_X = mach.Rot[0].X;
                ROT1_DIR_Y = mach.Rot[0].Y;
                ROT1_DIR_Z = mach.Rot[0].Z;

                ROT2_DIR_X = mach.Rot[1].X;
                ROT2_DIR_Y = mach.Rot[1].Y;
                ROT2_DIR_Z = mach.Rot[1].Z;
            }
        }
        public enum MoveType
        {
            Rapid = 0,
            Linear = 1,
            CircularCW = 2,
            CircularCCW = 3
        }
        public class Move
        {
            public MoveType Type;
            public double X;
            public double Y;
            public double Z;
            public double ROT1;
            public double ROT2;
            public double X_;
            public double Y_;
            public double Z_;
            public double ROT1_;
            public double ROT2_;
            public double I;
            public double J;
            public double K;
            public double R;
            public double L;
            public double F;
            public double S;
            public int ToolNb;
            public string ToolName;
            public int RefLine;
            /// <summary>
            /// Flattens an FAO move: unsuffixed fields come from P and A, underscore-suffixed ones
            /// from P0 and A0, and I, J, K from C.
            /// </summary>
            internal Move(FAO.Move m)
            {
                // A type matching none of these four leaves Type at its default, Rapid.
                if(m.Type == FAO.MoveType.Rapid)
                {
                    Type = MoveType.Rapid;
                }else if(m.Type == FAO.MoveType.Linear)
                {
                    Type = MoveType.Linear;
                }else if(m.Type == FAO.MoveType.CircularCW)
                {
                    Type = MoveType.CircularCW;
                }else if(m.Type == FAO.MoveType.CircularCCW)
                {
                    Type = MoveType.CircularCCW;
                }
                X = m.P.X;
                Y = m.P.Y;
                Z = m.P.Z;
                // Only the X and Y components of the angle vectors are kept, as the two rotary
                // values.
                ROT1 = m.A.X;
                ROT2 = m.A.Y;

                X_ = m.P0.X;
                Y_ = m.P0.Y;
                Z_ = m.P0.Z;
                ROT1_ = m.A0.X;
                ROT2_ = m.A0.Y;

                I = m.C.X;
                J = m.C.Y;
                K = m.C.Z;

                R = m.R;
                L = m.Length;
                F = m.F;
                S = m.S;

                ToolNb = m.ToolNb;
                ToolName = m.Tool;

                RefLine = m.Line;
            }
        }
        /// <summary>
        /// Builds one Move per input in the same order; a null list throws at the foreach.
        /// </summary>
        public static List<Move> GetMoves(List<FAO.Move> movelist)
        {
            List<Move> output = new List<Move>();
            foreach(var mov in movelist)
            {
                output.Add(new Move(mov));
            }
            return output;
        }
        public static void Write(string str = "", Color col = default)
        {
            // default(Color) is the empty colour, so omitting col writes black.
            if (col == default)
                col = Color.Black;
            Output[Output.Count - 1] += str;
            // Adjacent writes in one colour merge: Write("ab", Red) then Write("c", Red) leaves a
            // single run of length 3, while a colour seen earlier but not in the last run appends
            // a new run.
            if (OutputColorList.Contains(col))
            {
                if (OutputColorList[OutputColorTable.Last()[1]] == col)
                {
                    OutputColorTable.Last()[0] += str.Length;
                }
                else
                {
                    int index = OutputColorList.FindIndex(x => x == col);
                    OutputColorTable.Add(new int[] { str.Length, index });
                }
            }
            else
            {
                // A colour not seen before is added to the list, and its run points at the new
                // last index.
                OutputColorList.Add(col);
                OutputColorTable.Add(new int[] { str.Length, OutputColorList.Count - 1 });
            }

        }
        public static void WriteLine(string str = "", Color col = default, int refline = -1)
        {
            if (col == default)
                col = Color.Black;
            // The text joins the current line, then a fresh empty line is opened; the +1 in the
            // run length counts that break.
            Output[Output.Count - 1] += str;
            Output.Add("");
            RefLines.Add(refline);
            if (OutputColorList.Contains(col))
            {
                if (OutputColorList[OutputColorTable.Last()[1]] == col)
                {
                    OutputColorTable.Last()[0] += str.Length + 1;
                }
                else
                {
                    int index = OutputColorList.FindIndex(x => x == col);
                    OutputColorTable.Add(new int[] { str.Length + 1, index });
                }
            }
            else
            {
                OutputColorList.Add(col);
                OutputColorTable.Add(new int[] { str.Length + 1, OutputColorList.Count - 1 });
            }
        }
        /// <summary>
        /// Ends the current line with no text; the break is added to the last run whatever its
        /// colour, so at least one run must already exist.
        /// </summary>
        public static void WriteLine(int refline = -1)
        {
            Output.Add("");
            RefLines.Add(refline);
            OutputColorTable.Last()[0]++;

        }
        /// <summary>
        /// Writes all but the last string with Write and the last with WriteLine, pairing each with
        /// the colour at the same index in cols.
        /// </summary>
        public static void WriteLine(List<string> strs, List<Color> cols = null, int refline = -1)
        {
            for (int i = 0; i < strs.Count() - 1; i++)
            {
                // If cols is null or shorter than strs, the indexing throws and the string is
                // written in black instead.
                try
                {
                    Write(strs[i], cols[i]);
                }
                catch
                {
                    Write(strs[i]);
                }
            }
            try
            {
                WriteLine(strs[strs.Count() - 1], cols[strs.Count() - 1], refline);
            }
            catch
            {
                // Also reached for an empty strs, where strs[-1] throws; LastOrDefault then gives
                // null and a blank black line is written.
                WriteLine(strs.LastOrDefault() ?? "", Color.Black, refline);
            }
        }
    }
}
