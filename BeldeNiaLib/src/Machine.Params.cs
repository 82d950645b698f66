using System;
using System.Collections.Generic;
using System.Linq;
using static BeldeNiaLib.FAO;
using static BeldeNiaLib.Parser;

namespace BeldeNiaLib
{
    public partial class Machine
    {
        public partial class MachineParams
        {
            public Coord HomePosXYZ = new Coord();
            public Coord HomePosABC = new Coord();
            /// <summary>Stock box; where the two are equal the box of the cutting moves is used.</summary>
            public Coord DefaultMatMin = new Coord();
            public Coord DefaultMatMax = new Coord();
            public Coord XYZConversionFactor = new Coord(1, 1, 1);
            public Coord IJKConversionFactor = new Coord(1, 1, 1);
            /// <summary>Rotary values as written (degrees) to radians.</summary>
            public Coord ABCConversionFactor = new Coord(Math.PI / 180, Math.PI / 180, Math.PI / 180);
            public Coord XYZReference = new Coord();
            public Coord ABCReference = new Coord();
            /// <summary>Directions of the rotary axes and their origins.</summary>
            public Coord[] Rot = { new Coord(1, 0, 0), new Coord(0, 1, 0), new Coord(0, 0, 1) };
            public Coord[] Ori = { new Coord(), new Coord(), new Coord() };
            public List<Var> Vars = new List<Var>();
            /// <summary>Named text values of the machine, kept apart from the macro variables.</summary>
            public List<Var> SpecificVars = new List<Var>();
            public List<OffsetTable> OffSetTables = new List<OffsetTable>();
            public List<Tool> ToolDataBase = new List<Tool>();
            public CoordDefinition CoordDef = CoordDefinition.Normal;
            public WorkingPlane WorkPlane = WorkingPlane.XY;
            public ArcType IJKType = ArcType.Relative;
            public MachiningMode Mode = MachiningMode.Standard;
            public CameraPlane CamPlane = CameraPlane.XY;
            public CameraPitch CamPitch = CameraPitch.p0;
            public bool CamIsFlipped;
            public MachineType Type = MachineType.Mill;
            public double Tol = 0.001;
            public bool IJKModeAutoDetect;
            public bool CircularMoveCorrection;
            public bool XYZRelative;
            public bool ABCRelative;
            public bool PostMode;
            public string PostFile = "";
            public string PostFolder = "";
            public string PostExtension = ".txt";
            public double RConversionFactor = 1;
            public double FConversionFactor = 1;
            public double SConversionFactor = 1;
            public double APolarConversionFactor = 1;
            public double RPolarConversionFactor = 1;
            public string DefaultTool = "";
            /// <summary>Feed of rapid moves, mm/min.</summary>
            public double DefaultRapidFeed = 10000;
            public bool ConvertToRapidAtRapidFeed;
            public bool IsRCP;
            public bool ReverseKin;
            public StationsParams DefaultStationsParams = new StationsParams();
            public int StationIdShift;
            public double StationOffsetConversionFactor = 1;

            public MachineParams() { }
        }

        /// <summary>Stations of a multi-station machine: how many, the master one and the axis they lie along.</summary>
        public class StationsParams
        {
            public enum StationAxis { X, Y, Z }

            public int Nb;
            public int Master;
            public StationAxis Axis;

            public StationsParams Clone()
            {
                return (StationsParams)MemberwiseClone();
            }
        }

        /// <summary>The choices of the new machine wizard.</summary>
        public class WizardParams
        {
            public string Name = "NEW_MACHINE";
            public WizardIsoType IsoType = WizardIsoType.GCODE_EXTENDED;
            public WizardMachType MachType = WizardMachType.w3A;
            /// <summary>Lathe X written as a diameter.</summary>
            public bool LatheDiameterDef;
            public bool IncludeKin;
            public bool TableX;
            public bool TableY;
            public bool TableZ;
            public bool InvRot1;
            public bool InvRot2;
        }

        /// <summary>Brackets with any nesting: [#1+[#2*2]].</summary>
        private const string BalancedBracketsRegex = @"\[(?>[^\[\]\r\n]+|\[(?<depth>)|\](?<-depth>))*(?(depth)(?!))\]";

        /// <summary>Keys of a letter followed by a number: "X10.5", "X -2".</summary>
        private static string GetChar(string letter, ref List<LexerStyle> list)
        {
            return "(?i)(?x)\t# MODIFIERS\r\n(?<![A-Z])" + letter + "\r\n\\s*[+-]?\\s*[0-9.]+";
        }

        /// <summary>
        /// Keys of a code such as G1 or G90.1. The code may not be followed by more digits, so
        /// G1 does not claim G10 and G90 does not claim G90.1.
        /// </summary>
        private static string GetGExpr(string letter, string codeRegex, ref List<LexerStyle> list)
        {
            return "(?i)(?x)\t# MODIFIERS\r\n(?<![A-Z])" + letter + "\r\n\\s*\r\n" + codeRegex + "\r\n(?!\\.?[0-9])";
        }

        /// <summary>Keys of a letter followed by a macro expression: "X#100", "X-#1", "X[#1+2]".</summary>
        public static string AxisExpressionRegex(string letter)
        {
            return "(?i)(?x)\t# MODIFIERS\r\n(?<![A-Z])" + letter + "\r\n\\s*[+-]?\\s*(\\#[0-9]+|" + BalancedBracketsRegex + ")";
        }

        /// <summary>Extract of the expression written after the letter of an AxisExpressionRegex token.</summary>
        public static string AxisExpressionValueRegex(string letter)
        {
            return "(?i)(?<=^\\s*" + letter + "\\s*)[+-]?\\s*(\\#[0-9]+|" + BalancedBracketsRegex + ")";
        }

        private static string GetCharVar(string letter, ref List<LexerStyle> list)
        {
            return AxisExpressionRegex(letter);
        }

        private static string GetCharVarValue(string letter, ref List<LexerStyle> list)
        {
            return AxisExpressionValueRegex(letter);
        }

        /// <summary>
        /// Binds a G65 argument letter to a local macro variable: the last style (the G65 call)
        /// gets SetVar, SetVarName (the variable) and SetVarExpression (what follows the letter).
        /// </summary>
        public static void BindToSubArgList(string letter, string varName, List<LexerStyle> styles)
        {
            styles.Last().MatchOptions.Add(new MatchOption("", CommandLink.SetVar, true, 0));
            styles.Last().MatchOptions.Add(new MatchOption(varName, CommandLink.SetVarName, false, 0));
            styles.Last().MatchOptions.Add(new MatchOption("(?i)(?<=[^A-Z]" + letter + "\\s*)[+-]?\\s*(\\#[0-9]+|[0-9.]+|" + BalancedBracketsRegex + ")", CommandLink.SetVarExpression, true, 0));
        }

        private static void GetVarExpr(string letter, string varName, ref List<LexerStyle> list)
        {
            BindToSubArgList(letter, varName, list);
        }
    }
}
