using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace BeldeNiaLib
{
    /// <summary>
    /// The lexer: each machine's LexerDefinition is a list of styles (regex keys) whose match
    /// options turn a token into command links and values. The lexing itself is in Parser.Lexer.cs.
    /// </summary>
    public partial class Parser
    {
        /// <summary>What a matched value does in the interpreter (FAO.GetMoveList).</summary>
        public enum CommandLink
        {
            None, BlockNumber,
            Rapid, Linear, RapidOrLinear, CircularCW, CircularCCW, CircularAPT,
            AxisX, AxisY, AxisZ, AxisXRel, AxisYRel, AxisZRel, Rot1, Rot2, Rot3,
            ArcCenterX, ArcCenterY, ArcCenterZ, ArcVecX, ArcVecY, ArcVecZ, ArcRadius,
            NextIsScaled, NextIsExpression,
            SetFeedRate, SetFeedRateModeNormal, SetSpindleSpeed,
            SetTool, SetToolDiameter, SetToolZCorner, SetToolAngle, SetToolCutLength, ToolCallByNumber,
            SetXYZAbsolute, SetXYZRelative, SetRotAbsolute, SetRotRelative, SetIJKAbsolute, SetIJKRelative,
            SetWorkingPlaneXY, SetWorkingPlaneXZ, SetWorkingPlaneYZ,
            MatSideNone, MatSideLeft, MatSideRight,
            SetHome, Home, HomeByPoint, SetReference, ResetReference, WorkOffset, MachPos, WorkOffsetFromTable,
            Scale, ResetScale, ScaleX, ScaleY, ScaleZ, ScaleUniform,
            Rotate, ResetRotate, RotateAngle,
            DrillCycle, DrillCycleReset, DrillCycleRetractionIni, DrillCycleRetractionR, DrillCycleRetractionValue,
            DrillCycleDepth, DrillCycleRepetitions,
            LatheCycleFinishing, LatheCycleRoughing, LatheCycleFacing, LatheCycleDrill, LatheCycleDepth,
            LatheCycleFinishingOffsetX, LatheCycleFinishingOffsetY, LatheCycleFinishingOffsetZ,
            LatheCycleRetraction, LatheCycleStartBlock, LatheCycleEndBlock,
            SubCall, SubEnd, SubStart, SubName, SubRepetitions,
            SetVar, SetVarName, SetVarExpression, SetVarValue,
            Goto, ControlIf, ControlCondition, ControlEndAtLineEnd, ControlWhile, ControlEndWhile,
            G79, G80, G107, G108
        }

        public partial class LexerDefinition
        {
            public List<LexerStyle> LexerStyles = new List<LexerStyle>();
            /// <summary>Regex of a line break that continues a statement (APT "$").</summary>
            public string SplitKeys = "";

            public LexerDefinition Clone()
            {
                LexerDefinition d = (LexerDefinition)MemberwiseClone();
                d.LexerStyles = LexerStyles.ConvertAll(s => s.Clone());
                return d;
            }
        }

        public partial class LexerStyle
        {
            [XmlIgnore] public Color Color = Color.Black;
            [XmlElement("Color")]
            public int ColorAsArgb
            {
                get { return Color.ToArgb(); }
                set { Color = Color.FromArgb(value); }
            }
            public string CmdName = "";
            private string keys = "";
            public string Keys
            {
                get { return keys; }
                set { keys = value; RegexKeys = new Regex(value, RegexOptions.Compiled); }
            }
            [XmlIgnore] public Regex RegexKeys = new Regex("");
            /// <summary>Stays in play after a match, so it can match again in the same block.</summary>
            public bool KeepIfFound;
            public List<MatchOption> MatchOptions = new List<MatchOption>();

            public LexerStyle() { }

            public LexerStyle(Color color, string cmdName, string keys, bool keepIfFound = false)
            {
                Color = color;
                CmdName = cmdName;
                Keys = keys;
                KeepIfFound = keepIfFound;
            }

            public LexerStyle(Color color, string cmdName, string keys, string extract, CommandLink link) : this(color, cmdName, keys)
            {
                MatchOptions.Add(new MatchOption(extract, link));
            }

            public LexerStyle Clone()
            {
                LexerStyle s = (LexerStyle)MemberwiseClone();
                s.MatchOptions = MatchOptions.ConvertAll(o => o.Clone());
                return s;
            }
        }

        public partial class MatchOption
        {
            private string extract = "";
            /// <summary>A regex run on the token when MatchExtract is set, else the value itself.</summary>
            public string Extract
            {
                get { return extract; }
                set { extract = value; RegexExtract = new Regex(value, RegexOptions.Compiled); }
            }
            [XmlIgnore] public Regex RegexExtract = new Regex("");
            public CommandLink Link = CommandLink.None;
            public bool MatchExtract;
            /// <summary>Which match of Extract in the token is the value.</summary>
            public int MatchId;

            public MatchOption() { }

            public MatchOption(string extract, CommandLink link, bool matchExtract = true, int matchId = 0)
            {
                Extract = extract;
                Link = link;
                MatchExtract = matchExtract;
                MatchId = matchId;
            }

            public MatchOption Clone()
            {
                return (MatchOption)MemberwiseClone();
            }
        }
    }
}
