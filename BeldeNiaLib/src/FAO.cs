using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace BeldeNiaLib
{
    /// <summary>
    /// The machining model: coordinates, moves, their modes and the raw job the lexer hands to the
    /// interpreter. The toolpath functions are in the other FAO.*.cs files.
    /// </summary>
    public static partial class FAO
    {
        public enum MoveType { Rapid, Linear, CircularCW, CircularCCW, Smooth }
        public enum MachiningMode { Standard, FourAxis, FourAxisH, FiveAxis, FiveAxisH, FiveAxisHH, ThreeDBevel, ThreePlusTwoTool, ThreePlusTwoWP, TurnMill, Stations }
        public enum CoordDefinition { Normal, BFrame, XYAC, XYBC, TableTCP, DirVector }
        public enum WorkingPlane { XY, XZ, YZ }
        /// <summary>IJK arc centres given as absolute positions or relative to the start point.</summary>
        public enum ArcType { Absolute, Relative }
        /// <summary>Side of the material the tool keeps to (G40, G41, G42).</summary>
        public enum MaterialSide { None, Left, Right }

        public class Coord
        {
            public double X;
            public double Y;
            public double Z;

            public Coord() { }

            public Coord(double x, double y, double z)
            {
                X = x;
                Y = y;
                Z = z;
            }

            public Coord Clone()
            {
                return new Coord(X, Y, Z);
            }
        }

        /// <summary>
        /// One move of the toolpath: start (P0, A0) and end (P, A) position, arc centre C and radius R,
        /// feed, spindle, tool, the program it comes from and the 0-based source line.
        /// </summary>
        public partial class Move
        {
            public MoveType Type = MoveType.Rapid;
            public MachiningMode Mode = MachiningMode.Standard;
            public Coord P0 = new Coord();
            public Coord P = new Coord();
            public Coord A0 = new Coord();
            public Coord A = new Coord();
            public Coord C = new Coord();
            public double R;
            public double Length;
            public double F;
            public double S;
            public int ToolNb = -1;
            public string Tool = "";
            public string Sub = "";
            public int Line;
            public string MoveGuid = Guid.NewGuid().ToString();
            /// <summary>Tool side kept for GetToolComp.</summary>
            public MaterialSide MatSide = MaterialSide.None;
            /// <summary>Plane of an arc.</summary>
            public WorkingPlane Plane = WorkingPlane.XY;
            /// <summary>Duration in minutes.</summary>
            public double Time;
            /// <summary>Start and end of the move as fractions of the whole program's time.</summary>
            public double c0;
            public double c1;
            public bool Hide;
            public bool isrcp;
            public Coord lrcp = new Coord();
            public Color SubColor = Color.Empty;
            public Color ToolColor = Color.Empty;
            public Color CustomColor = Color.Empty;

            public Move Clone()
            {
                Move m = (Move)MemberwiseClone();
                m.P0 = P0.Clone();
                m.P = P.Clone();
                m.A0 = A0.Clone();
                m.A = A.Clone();
                m.C = C.Clone();
                m.lrcp = lrcp.Clone();
                return m;
            }
        }

        public class Material
        {
            public Coord MatDimMin = new Coord();
            public Coord MatDimMax = new Coord();
        }

        public class Var
        {
            public string Name = "";
            public string Value = "";
            public bool Hide;
            public VarLink Link;

            public enum VarLink { NONE }

            public Var() { }

            public Var(string name, string value)
            {
                Name = name;
                Value = value;
            }

            /// <summary>A numeric variable; the value is kept as invariant text.</summary>
            public Var(string name, double value, VarLink link, bool hide)
            {
                Name = name;
                Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                Link = link;
                Hide = hide;
            }

            public Var Clone()
            {
                return (Var)MemberwiseClone();
            }
        }

        public class OffsetTable
        {
            public string Name = "";
            public bool Active;
            public bool Hide;
            public Coord XYZOffset = new Coord();

            public OffsetTable() { }

            public OffsetTable(string name, bool active = false)
            {
                Name = name;
                Active = active;
            }

            public OffsetTable Clone()
            {
                OffsetTable o = (OffsetTable)MemberwiseClone();
                o.XYZOffset = XYZOffset.Clone();
                return o;
            }
        }

        /// <summary>Figures over the moves of a program, of one sub or of one tool.</summary>
        public partial class SubParams
        {
            public double TotalLength;
            public double RapidLength;
            public double FeedLength;
            /// <summary>Times in minutes.</summary>
            public double TotalTime;
            public double RapidTime;
            public double FeedTime;
            public Coord MinPoint = new Coord();
            public Coord MaxPoint = new Coord();
            public Coord MinPointFeed = new Coord();
            public Coord MaxPointFeed = new Coord();
        }

        /// <summary>Progress of a long task, in percent.</summary>
        public class ProgressEventArgs : EventArgs
        {
            private readonly int progress;

            public ProgressEventArgs(int progress)
            {
                this.progress = progress;
            }

            public int GetProgress()
            {
                return progress;
            }
        }

        /// <summary>One block (line) of the program as the lexer found it.</summary>
        public class Block
        {
            /// <summary>0-based source line.</summary>
            public int Line;
            public List<(Parser.CommandLink Link, string Value)> Commands = new List<(Parser.CommandLink Link, string Value)>();
        }

        /// <summary>The raw job: the program's blocks in order, as the lexer hands them to GetMoveList.</summary>
        public class SubCollection
        {
            public List<Block> Blocks = new List<Block>();

            public event EventHandler<ProgressEventArgs> ReportProgressComputing;

            public void OnReportProgressComputing(int progress)
            {
                ReportProgressComputing?.Invoke(this, new ProgressEventArgs(progress));
            }
        }
    }
}
