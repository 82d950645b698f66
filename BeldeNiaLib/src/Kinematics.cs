using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using static BeldeNiaLib.FAO;

namespace BeldeNiaLib
{
    /// <summary>
    /// The machine's parts as they move: each element is an STL model that follows some machine
    /// axes (its Type). The table carries the linear axes flagged TableX/Y/Z, the head the others.
    /// </summary>
    public partial class Kinematics
    {
        /// <summary>O never moves; X..XYZ follow those linear axes; ROT_1/ROT_2 follow that rotation.</summary>
        public enum ElementType { O, X, Y, Z, XY, XZ, YZ, XYZ, ROT_1, ROT_2 }

        public bool TableX;
        public bool TableY;
        public bool TableZ;
        public List<Element> Elements = new List<Element>();
        /// <summary>The machine state shown in manual mode.</summary>
        [XmlIgnore] public Move CurrentState = new Move();

        public Kinematics() { }

        public class Element
        {
            public string GeoFile = "";
            public int ToolStation;
            public ElementType Type = ElementType.O;
            [XmlIgnore] public Color Color = Color.Gray;
            [XmlElement("Color")]
            public int ColorAsArgb
            {
                get { return Color.ToArgb(); }
                set { Color = Color.FromArgb(value); }
            }
            public bool transparent;
            public bool Hide;
            [XmlIgnore] public string Guid = System.Guid.NewGuid().ToString();
            /// <summary>Offsets in mm, rotations in radians.</summary>
            public double DX, DY, DZ, RX, RY, RZ;

            public Element() { }

            public Element(string geoFile, ElementType type, Color color)
            {
                GeoFile = geoFile;
                Type = type;
                Color = color;
            }

            public Element(string geoFile, int toolStation, ElementType type, Color color, bool transparent, double dx, double dy, double dz, double rx, double ry, double rz)
                : this(geoFile, type, color)
            {
                ToolStation = toolStation;
                this.transparent = transparent;
                DX = dx; DY = dy; DZ = dz;
                RX = rx; RY = ry; RZ = rz;
            }
        }
    }
}
