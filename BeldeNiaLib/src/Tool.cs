/*
 * Models machining tools. A base Tool holds a name, a number, the dimensions L0, L and D, default
 * feed and spindle values, two offset arrays and a colour. One subclass per tool shape sets Type,
 * supplies default dimensions and may add its own fields. XmlInclude lets XmlSerializer write and
 * read any of these subclasses through a Tool reference, and the colour goes through
 * ToolColorAsArgb because Color itself is ignored. CheckGeo pulls inconsistent dimensions back
 * into range, and each shape that overrides it applies its own limits.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace BeldeNiaLib
{
    /// <summary>
    /// Only subclasses listed here can be serialized through a Tool reference; XmlSerializer throws
    /// when it meets an unlisted derived type.
    /// </summary>
    [XmlInclude(typeof(FlatMill)), XmlInclude(typeof(BullMill)), XmlInclude(typeof(BallMill)), XmlInclude(typeof(TaperMill)), XmlInclude(typeof(TaperFlatMill)), XmlInclude(typeof(TaperBallMill)), XmlInclude(typeof(SlotMill)), XmlInclude(typeof(Beam)), XmlInclude(typeof(STL))]
    public class Tool
    {
        /// <summary>
        /// Each subclass constructor sets Type; the base class leaves it NONE.
        /// </summary>
        public enum ToolType { NONE, FLAT_MILL, BULL_MILL, BALL_MILL, TAPER_MILL, TAPER_FLAT_MILL, TAPER_BALL_MILL, SLOT_MILL, BEAM, STL };
        public enum ToolMode { NONE, CUTTING, MARKING };
        public enum RefAxis { X, Y, Z, InvX, InvY, InvZ };
        
        public ToolType Type = ToolType.NONE;
        public ToolMode Mode = ToolMode.NONE;
        public RefAxis Axis = RefAxis.Z;

        public double Rot = 0;
        public bool Temp = false;

        public string ToolName= "NEW_TOOL";
        public int ToolNb = -1;
        public double L0 = 0;
        public double D = 0;
        public double L = 0;
        public double DefaultFeed = 0;
        public double DefaultSpindle = 0;
        
        /// <summary>
        /// Three-element arrays; Clone rebuilds them, so a clone never shares them with its source.
        /// </summary>
        public double[] XYZOffsetKin = new double[3];
        public double[] ABCOffsetKin = new double[3];

        public string HolderStlPath = "";
        public double HolderCompZ = 0;

        /// <summary>
        /// Skipped by XmlSerializer, which would not store the colour value; ToolColorAsArgb
        /// carries it instead. The default is red with alpha 0, which is fully transparent.
        /// </summary>
        [XmlIgnore]public Color ToolColor=Color.FromArgb(0,Color.Red);
        /// <summary>
        /// Serialized as an element named Color holding the packed ARGB integer; opaque red,
        /// 0xFFFF0000, is stored as -65536.
        /// </summary>
        [XmlElement("Color")]
        public int ToolColorAsArgb
        {
            get
            {
                return ToolColor.ToArgb();
            }
            set
            {
                ToolColor = Color.FromArgb(value);
            }
        }

        /// <summary>
        /// XmlSerializer creates instances through a public parameterless constructor, so this one
        /// must stay.
        /// </summary>
        public Tool() { }

        /// <summary>
        /// Sets only the identity fields and zeroes the dimensions; the subclass constructors then
        /// overwrite Type and the dimensions.
        /// </summary>
        public Tool(string name, int nb, Color col)
        {
            this.Type = ToolType.NONE;
            this.Axis = RefAxis.Z;

            this.ToolName = name;
            this.ToolNb = nb;
            this.ToolColor = col;

            this.L0 = 0;
            this.L = 0;
            this.D = 0;

            this.XYZOffsetKin = new double[3];
            this.ABCOffsetKin = new double[3];
        }

        public Tool Clone()
        {
            // MemberwiseClone keeps the runtime subclass and its extra fields, so cloning a
            // BullMill gives a BullMill with the same R. Arrays would still be shared, so the two
            // offset arrays are rebuilt; strings and the Color struct need no copy.
            Tool result= (Tool)MemberwiseClone();

            // Expects both offset arrays to have at least three elements.
            result.XYZOffsetKin = new double[] { this.XYZOffsetKin[0], this.XYZOffsetKin[1], this.XYZOffsetKin[2] };
            result.ABCOffsetKin = new double[] { this.ABCOffsetKin[0], this.ABCOffsetKin[1], this.ABCOffsetKin[2] };

            return result;
        }
        
        public virtual void CheckGeo()
        {
            // Applies only when L0 is below L; L0 = 5 with L = 8 sets L0 to 12.
            if (this.L0 < this.L) this.L0 = 1.5 * this.L;//limiting stick out to flute size
        }
    }

    
    public class FlatMill : Tool
    {
        public FlatMill() : base()
        {
            this.Type = ToolType.FLAT_MILL;
            this.L0= 20;
            this.L = 8;
            this.D = 4;
        }

        public FlatMill(string name, int nb, Color col) : base(name, nb, col)
        {
            this.Type = ToolType.FLAT_MILL;
            this.Axis = RefAxis.Z;
            this.L0 = 20;
            this.L = 8;
            this.D = 4;
        }

        /// <summary>
        /// The arguments come in the order L0, D, L.
        /// </summary>
        public FlatMill(string name, int nb, Color col, double L0, double D, double L) : base(name, nb, col)
        {
            this.Type = ToolType.FLAT_MILL;

            this.L0 = L0;
            this.L = L;
            this.D = D;
        }
    }

    public class BullMill : Tool
    {
        public double R;

        public BullMill() : base()
        {
            this.Type = ToolType.BULL_MILL;
            this.L0 = 20;
            this.L = 8;
            this.D = 4;
            this.R = 1;
        }

        /// <summary>
        /// The arguments come in the order L0, D, L, R.
        /// </summary>
        public BullMill(string name, int nb, Color col, double L0, double D, double L, double R) : base(name, nb, col)
        {
            this.Type = ToolType.BULL_MILL;

            this.L0 = L0;
            this.L = L;
            this.D = D;
            this.R = R;
        }

        public BullMill(string name, int nb, Color col) : base(name, nb, col)
        {
            this.Type = ToolType.BULL_MILL;
            this.L0 = 20;
            this.L = 8;
            this.D = 4;
            this.R = 1;
        }

        public override void CheckGeo()
        {
            if (this.L0 < this.L) this.L0 = 1.5 * this.L;
            // R is reset to 0.4 D whenever it exceeds half of D; D = 4 with R = 3 gives R = 1.6.
            if (this.D < 2*this.R) this.R = 0.4 * this.D;
        }
    }

    public class BallMill : Tool
    {
        public BallMill() : base()
        {
            this.Type = ToolType.BALL_MILL;
            this.L0 = 20;
            this.L = 8;
            this.D = 4;
        }

        public BallMill(string name, int nb, Color col) : base(name, nb, col)
        {
            this.Type = ToolType.BALL_MILL;
            this.L0 = 20;
            this.L = 8;
            this.D = 4;
        }

        /// <summary>
        /// The arguments come in the order l0, l, d, which differs from the L0, D, L order of
        /// FlatMill.
        /// </summary>
        public BallMill(string name, int nb, Color col, double l0, double l, double d) : base(name, nb, col)
        {
            this.Type = ToolType.BALL_MILL;

            this.L0 = l0;
            this.L = l;
            this.D = d;
        }
    }

    public class TaperMill : Tool
    {
        public double Alpha;

        public TaperMill() : base()
        {
            this.Type = ToolType.TAPER_MILL;
            this.L0 = 20;
            this.L = 8;
            this.D = 4;
            this.Alpha = 60;
        }

        public TaperMill(string name, int nb, Color col) : base(name, nb, col)
        {
            this.Type = ToolType.TAPER_MILL;

            this.L0 = 20;
            this.L = 8;
            this.D = 4;
            this.Alpha = 60;
        }

        public override void CheckGeo()
        {
            // Alpha, in degrees, is clamped to 30..120 first because the lower bound on L depends
            // on it. If L is below (D/2)/tan(Alpha/2), it is set 10 % above that bound. With D = 4
            // and Alpha = 60 the bound is 2/tan 30° ≈ 3.46, so L = 2 becomes about 3.81. L0 is
            // then checked against the new L.
            if (this.Alpha > 120) this.Alpha = 120;
            if (this.Alpha < 30) this.Alpha = 30;
            if (this.L < (this.D / 2 / Math.Tan(0.5 * this.Alpha * Math.PI / 180))) this.L = 1.1 * this.D / 2 / Math.Tan(0.5 * this.Alpha * Math.PI / 180);
            if (this.L0 < this.L) this.L0 = 1.5 * this.L;
        }
    }

    public class TaperFlatMill : Tool
    {
        public double Alpha;
        public double d;

        public TaperFlatMill() : base()
        {
            this.Type = ToolType.TAPER_FLAT_MILL;
            this.L0 = 20;
            this.L = 8;
            this.D = 4;
            d = 1;
            this.Alpha = 60;
        }

        public TaperFlatMill(string name, int nb, Color col) : base(name, nb, col)
        {
            this.Type = ToolType.TAPER_FLAT_MILL;

            this.L0 = 20;
            this.L = 8;
            this.D = 4;
            d = 1;
            this.Alpha = 60;
        }

        public override void CheckGeo()
        {
            if (this.Alpha > 120) this.Alpha = 120;
            if (this.Alpha < 30) this.Alpha = 30;
            // d larger than D is reset to half of D, so D = 4 with d = 5 gives d = 2; the Alpha, L
            // and L0 rules match TaperMill.
            if (this.d > this.D) this.d = 0.5 * this.D;
            if (this.L < (this.D / 2 / Math.Tan(0.5 * this.Alpha * Math.PI / 180))) this.L = 1.1 * this.D / 2 / Math.Tan(0.5 * this.Alpha * Math.PI / 180);
            if (this.L0 < this.L) this.L0 = 1.5 * this.L;
        }
    }

    public class TaperBallMill : Tool
    {
        public double Alpha;
        public double R;

        public TaperBallMill() : base()
        {
            this.Type = ToolType.TAPER_BALL_MILL;
            this.L0 = 20;
            this.L = 8;
            this.D = 4;
            this.R = 1;
            this.Alpha = 60;
        }

        public TaperBallMill(string name, int nb, Color col) : base(name, nb, col)
        {
            this.Type = ToolType.TAPER_BALL_MILL;

            this.L0 = 20;
            this.L = 8;
            this.D = 4;
            this.R = 1;
            this.Alpha = 60;
        }

        public override void CheckGeo()
        {
            if (this.Alpha > 120) this.Alpha = 120;
            if (this.Alpha < 30) this.Alpha = 30;
            // R larger than half of D is reset to a quarter of D, so D = 4 with R = 3 gives R = 1;
            // the Alpha, L and L0 rules match TaperMill.
            if (this.R > 0.5 * this.D) this.R = 0.25 * this.D;
            if (this.L < (this.D / 2 / Math.Tan(0.5 * this.Alpha * Math.PI / 180))) this.L = 1.1 * this.D / 2 / Math.Tan(0.5 * this.Alpha * Math.PI / 180);
            if (this.L0 < this.L) this.L0 = 1.5 * this.L;
        }
    }

    public class SlotMill : Tool
    {
        public double D0;

        public SlotMill() : base()
        {
            this.Type = ToolType.SLOT_MILL;
            this.L0 = 20;
            this.L = 2;
            this.D = 8;
            this.D0 = 4;
        }

        public SlotMill(string name, int nb, Color col) : base(name, nb, col)
        {
            this.Type = ToolType.SLOT_MILL;
            this.Axis = RefAxis.Z;
            this.L0 = 20;
            this.L = 2;
            this.D = 8;
            this.D0 = 4;
        }

        /// <summary>
        /// The arguments come in the order L0, D, D0, L.
        /// </summary>
        public SlotMill(string name, int nb, Color col, double L0, double D, double D0, double L) : base(name, nb, col)
        {
            this.Type = ToolType.SLOT_MILL;

            this.L0 = L0;
            this.L = L;
            this.D = D;
            this.D0 = D0;
        }
    }

    public class Beam : Tool
    {
        public double D0;

        /// <summary>
        /// The defaults here are L 4 and D0 4, while the named constructor below uses L 2 and D0 8.
        /// </summary>
        public Beam() : base()
        {
            this.Type = ToolType.BEAM;
            this.L0 = 20;
            this.L = 4;
            this.D = 0;
            this.D0 = 4;
        }

        public Beam(string name, int nb, Color col) : base(name, nb, col)
        {
            this.Type = ToolType.BEAM;
            this.Axis = RefAxis.Z;
            this.L0 = 20;
            this.L = 2;
            this.D = 0;
            this.D0 = 8;
        }

        public Beam(string name, int nb, Color col, double L0, double D0, double L) : base(name, nb, col)
        {
            this.Type = ToolType.BEAM;

            this.L0 = L0;
            this.L = L;
            this.D = 0;
            this.D0 = D0;
        }

        public override void CheckGeo()
        {
            // L0 is raised to twice D0 when it is below half of D0, so D0 = 8 with L0 = 3 gives L0
            // = 16. D is set back to 0 only when it is positive.
            if (this.D0 / 2 > this.L0) this.L0 = 2 * this.D0;
            if (this.D > 0) this.D = 0;
        }
    }

    /// <summary>
    /// Dimensions default to 0 and StlPath to an empty string; without an override of CheckGeo, the
    /// base rule on L0 and L applies.
    /// </summary>
    public class STL : Tool
    {
        public string StlPath;

        public STL() : base()
        {
            this.Type = ToolType.STL;
            this.L0 = 0;
            this.L = 0;
            this.D = 0;
            this.StlPath = "";
        }

        /// <summary>
        /// The optional dimensions come in the order L0, D, L and all default to 0.
        /// </summary>
        public STL(string name, string stlpath, int nb, Color col, double L0=0, double D=0, double L=0) : base(name, nb, col)
        {
            this.Type = ToolType.STL;

            this.StlPath = stlpath;

            this.L0 = L0;
            this.L = L;
            this.D = D;
        }
    }
}
