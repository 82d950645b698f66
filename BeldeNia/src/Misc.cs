using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BeldeNia
{
    /// <summary>
    /// The program's options (saved as MainOptions.xml) and the helpers that draw the icons of
    /// the ribbon and the forms. Icons are glyphs of an icon font; where that font is not
    /// installed the glyph is drawn with the default font.
    /// </summary>
    public static partial class Misc
    {
        public static int FormIconsSize = 16;
        public static int RibbonSmallIconsSize = 16;
        public static int RibbonLargeIconsSize = 32;
        public static Font DefaultFont = new Font("Segoe UI", 9F);

        /// <summary>Font family of the icon glyphs.</summary>
        private const string IconFontName = "BeldeNia";

        private static FontFamily IconFamily()
        {
            FontFamily f = FontFamily.Families.FirstOrDefault(x => x.Name == IconFontName);
            return f ?? DefaultFont.FontFamily;
        }

        /// <summary>Draws one glyph of the icon font, centred in a transparent square of size pixels.</summary>
        public static Bitmap BmpFromVectorFromFont(int size, string glyph, Color color)
        {
            Bitmap bmp = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(IconFamily(), size * 0.75F, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(color))
            {
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                g.DrawString(glyph, font, brush, new RectangleF(0, 0, size, size), sf);
            }
            return bmp;
        }

        /// <summary>A square of the colour with a black border, as the lexer styles show their colour.</summary>
        public static Bitmap DrawColorSquare(Color color, int size)
        {
            Bitmap bmp = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, 1, 1, size - 2, size - 2);
                g.DrawRectangle(Pens.Black, 1, 1, size - 3, size - 3);
            }
            return bmp;
        }

        /// <summary>
        /// A large picture: the glyph in the first colour with the text (or a second glyph) drawn
        /// over it in the second colour.
        /// </summary>
        public static Bitmap DrawStylingIcon(int size, string glyph, string text, Color color1, Color color2)
        {
            Bitmap bmp = BmpFromVectorFromFont(size, glyph, color1);
            if (!string.IsNullOrEmpty(text))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.DrawImage(BmpFromVectorFromFont(size, text, color2), 0, 0);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Options of the program. The default constructor builds every default, so a missing or
        /// unreadable options file gives a working set.
        /// </summary>
        public class MainOptions
        {
            public enum FilterType { NONE, SUB, TOOL, JOB }
            public enum ZoomInputType { WHEEL, INVERTED_WHEEL, KEY_and_MOUSE_MID, KEY_and_MOUSE_LEFT, KEY_and_MOUSE_RIGHT }
            public enum PanInputType { MOUSE_MID, MOUSE_LEFT, MOUSE_RIGHT, KEY_and_MOUSE_MID, KEY_and_MOUSE_LEFT, KEY_and_MOUSE_RIGHT }
            public enum RotateInputType { MOUSE_MID, MOUSE_LEFT, MOUSE_RIGHT, KEY_and_MOUSE_MID, KEY_and_MOUSE_LEFT, KEY_and_MOUSE_RIGHT }
            public enum RecenterInputType { DOUBLE_MOUSE_MID, DOUBLE_MOUSE_LEFT, DOUBLE_MOUSE_RIGHT, DOUBLE_MOUSE_ANY }
            /// <summary>How the move grid shows a move's end point: as written, or as the step from its start.</summary>
            public enum CoordModeType { ABSOLUTE, RELATIVE }

            public static string NumberFormat = "0.000";
            public static string TimeFormat = @"hh\:mm\:ss";

            /// <summary>Column name of the language in RSC/languages.txt.</summary>
            public string Language = "EN";
            /// <summary>Rebuilt from Language after loading.</summary>
            [XmlIgnore] public BeldeNia.Language.LanguageOptions LanguageOptions;
            /// <summary>Folders; both end with a separator.</summary>
            public string MachPath;
            public string RepPath;
            public int MachineID;
            public bool ShowActiveOnly = true;
            public bool MultiFile = true;
            public FilterType Filter = FilterType.NONE;
            public CoordModeType Mode = CoordModeType.ABSOLUTE;
            public ZoomInputType ZoomInput = ZoomInputType.WHEEL;
            public PanInputType PanInput = PanInputType.MOUSE_MID;
            public RotateInputType RotateInput = RotateInputType.MOUSE_RIGHT;
            public RecenterInputType RecenterInput = RecenterInputType.DOUBLE_MOUSE_MID;
            public GraphicOptions GraphicOpts = new GraphicOptions();
            public KeyBindingsOptions KeysOpts = new KeyBindingsOptions();

            public MainOptions()
            {
                LanguageOptions = new BeldeNia.Language.LanguageOptions(Language);
                MachPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BeldeNia") + Path.DirectorySeparatorChar;
                RepPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "BeldeNia") + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Colours and switches of the 3D view. Colours are saved as ARGB numbers. ToolColorID and
        /// SubColorID are running palette indices that Job moves on while it gives colours out.
        /// </summary>
        public class GraphicOptions
        {
            /// <summary>Refresh period of the view and the scroller, in ms (15 to 120).</summary>
            public double RefreshTime = 40;
            public bool HighLight = true;
            /// <summary>Segments of a full circle when arcs are drawn.</summary>
            public int ArcsSectors = 64;
            public bool RapidStipple = true;
            public bool HideMat;
            public bool HideAxis;
            public bool HideRef;
            public bool HideTool;
            public bool HideDepthCut;
            public bool HideRapid;
            [XmlIgnore] public int ToolColorID;
            [XmlIgnore] public int SubColorID;

            [XmlIgnore] public Color RapidColor = Color.Red;
            [XmlIgnore] public Color SelectionColor = Color.Orange;
            [XmlIgnore] public Color OverColor = Color.Yellow;
            [XmlIgnore] public Color BackGroundColorBot = Color.FromArgb(255, 112, 128, 144);
            [XmlIgnore] public Color BackGroundColorTop = Color.FromArgb(255, 240, 248, 255);
            [XmlIgnore] public Color MatColor = Color.FromArgb(64, 70, 130, 180);
            [XmlIgnore] public Color XAxisColor = Color.Red;
            [XmlIgnore] public Color YAxisColor = Color.Green;
            [XmlIgnore] public Color ZAxisColor = Color.Blue;
            [XmlIgnore] public Color SolidColor = Color.FromArgb(255, 169, 169, 169);
            /// <summary>The palette given out to tools, subs and jobs in turn.</summary>
            [XmlIgnore]
            public Color[] MoveColors =
            {
                Color.Blue, Color.Green, Color.DarkOrange, Color.Purple, Color.Teal,
                Color.Brown, Color.Magenta, Color.Olive, Color.Navy, Color.Crimson
            };

            [XmlElement("RapidColor")] public int RapidColorArgb { get { return RapidColor.ToArgb(); } set { RapidColor = Color.FromArgb(value); } }
            [XmlElement("SelectionColor")] public int SelectionColorArgb { get { return SelectionColor.ToArgb(); } set { SelectionColor = Color.FromArgb(value); } }
            [XmlElement("OverColor")] public int OverColorArgb { get { return OverColor.ToArgb(); } set { OverColor = Color.FromArgb(value); } }
            [XmlElement("BackGroundColorBot")] public int BackGroundColorBotArgb { get { return BackGroundColorBot.ToArgb(); } set { BackGroundColorBot = Color.FromArgb(value); } }
            [XmlElement("BackGroundColorTop")] public int BackGroundColorTopArgb { get { return BackGroundColorTop.ToArgb(); } set { BackGroundColorTop = Color.FromArgb(value); } }
            [XmlElement("MatColor")] public int MatColorArgb { get { return MatColor.ToArgb(); } set { MatColor = Color.FromArgb(value); } }
            [XmlElement("XAxisColor")] public int XAxisColorArgb { get { return XAxisColor.ToArgb(); } set { XAxisColor = Color.FromArgb(value); } }
            [XmlElement("YAxisColor")] public int YAxisColorArgb { get { return YAxisColor.ToArgb(); } set { YAxisColor = Color.FromArgb(value); } }
            [XmlElement("ZAxisColor")] public int ZAxisColorArgb { get { return ZAxisColor.ToArgb(); } set { ZAxisColor = Color.FromArgb(value); } }
            [XmlElement("SolidColor")] public int SolidColorArgb { get { return SolidColor.ToArgb(); } set { SolidColor = Color.FromArgb(value); } }
            [XmlArray("MoveColors")]
            public int[] MoveColorsArgb
            {
                get { return MoveColors.Select(c => c.ToArgb()).ToArray(); }
                set { MoveColors = value.Select(Color.FromArgb).ToArray(); }
            }
        }

        /// <summary>Keyboard shortcuts of the file and edit commands.</summary>
        public class KeyBindingsOptions
        {
            public enum Functions { New, Open, Save, SaveAs, SaveAll, Close, CloseAll, Reprocess, Reload, UnDo, ReDo, Cut, Copy, Paste, Search, Replace }

            /// <summary>One binding as it is saved.</summary>
            public class KeyBinding
            {
                public Functions Function;
                public Keys Key;
            }

            [XmlIgnore]
            public Dictionary<Functions, Keys> KeysBinddings = new Dictionary<Functions, Keys>
            {
                { Functions.New, Keys.Control | Keys.N },
                { Functions.Open, Keys.Control | Keys.O },
                { Functions.Save, Keys.Control | Keys.S },
                { Functions.SaveAs, Keys.Control | Keys.Shift | Keys.S },
                { Functions.SaveAll, Keys.Control | Keys.Alt | Keys.S },
                { Functions.Close, Keys.Control | Keys.W },
                { Functions.CloseAll, Keys.Control | Keys.Shift | Keys.W },
                { Functions.Reprocess, Keys.F5 },
                { Functions.Reload, Keys.Control | Keys.R },
                { Functions.UnDo, Keys.Control | Keys.Z },
                { Functions.ReDo, Keys.Control | Keys.Y },
                { Functions.Cut, Keys.Control | Keys.X },
                { Functions.Copy, Keys.Control | Keys.C },
                { Functions.Paste, Keys.Control | Keys.V },
                { Functions.Search, Keys.Control | Keys.F },
                { Functions.Replace, Keys.Control | Keys.H },
            };

            /// <summary>The dictionary as XmlSerializer writes it; loaded bindings replace the defaults one by one.</summary>
            [XmlArray("KeysBinddings")]
            public KeyBinding[] KeysBinddingsList
            {
                get { return KeysBinddings.Select(k => new KeyBinding { Function = k.Key, Key = k.Value }).ToArray(); }
                set { foreach (KeyBinding k in value) KeysBinddings[k.Function] = k.Key; }
            }
        }
    }
}
