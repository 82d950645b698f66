/*
 * Builds one HTML report for a list of toolpath moves: a heading with the file name, an SVG
 * drawing of the path, and tables of total length and time, optionally broken down per tool or per
 * sub. GenerateReport gathers every total through SubParams first, then reprojects each move into
 * the chosen camera view, then opens the output file. Inside the file it writes the style block
 * from GetCSS, then WriteSVG, then WriteTable for each table. WriteSVG fits a viewBox to the
 * cutting moves and hands each run of non-rapid moves to WritePath, which asks LargeArc for the
 * arc flag of each circular segment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using static BeldeNiaLib.FAO;
using static BeldeNiaLib.Machine.MachineParams;

namespace BeldeNiaLib
{
    public class Report
    {
        /// <summary>
        /// The caller's move objects are modified in place: their P, P0 and C X/Y are overwritten by
        /// the projection below (and a flip swaps CW and CCW arcs), so the list no longer holds
        /// machine coordinates afterwards.
        /// Nothing happens when the list is empty, and the report is only written if the user
        /// confirms the save dialog.
        /// </summary>
        public static void GenerateReport(string name,List<FAO.Move> moves, string filter, CameraPlane plane, CameraPitch pitch, bool flipped, string numformat, string timeformat)
        {
            if (moves.Any())
            {
                // Only the exact strings "TOOL" and "SUB" turn on a breakdown table; any other
                // filter value, null included, leaves only the general totals.
                bool tool = false;
                if (filter == "TOOL") tool = true;
                bool sub = false;
                if (filter == "SUB") sub = true;

                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Title = "Save As";
                saveFile.Filter = "HTML Files (*.html*)|*.html*";
                saveFile.DefaultExt = "html";
                saveFile.AddExtension = true;
                if (saveFile.ShowDialog() == DialogResult.OK)
                {
                    // Only the last path segment is kept for the page heading, so C:\jobs\part.nc
                    // is shown as part.nc.
                    name = Path.GetFileName(name);

                    // The totals are gathered here, before the projection loop further down
                    // rewrites the move coordinates in place.
                    SubParams gen = new SubParams();
                    gen.GetSubParams(moves, false, false, null);

                    // The first row holds the headers and the second the values. TotalTime is
                    // taken as minutes, so 90.5 becomes 1 h 30 min 30 s and is printed with a time
                    // format such as hh\:mm\:ss.
                    String[,] tableGen = new string[2,2];
                    tableGen[0, 0] = "Total Length";
                    tableGen[0, 1] = "Total Time";
                    tableGen[1, 0] = gen.TotalLength.ToString(numformat, CultureInfo.InvariantCulture);
                    tableGen[1, 1] = TimeSpan.FromMinutes(gen.TotalTime).ToString(timeformat, CultureInfo.InvariantCulture);

                    //TOOL INFO IN TABLE
                    List<string> Tools = new List<string>();
                    // Tools and ToolInfo are parallel lists: ToolInfo[i] holds the totals for the
                    // tool name Tools[i].
                    List<SubParams> ToolInfo = new List<SubParams>();
                    // Stays a 0x0 table when the tool breakdown is off; it is then never written,
                    // because writing it is also gated on the tool flag.
                    String[,] tableTool = new string[0, 0];
                    if (tool)
                    {
                        foreach (Move m in moves)
                        {
                            if (m != null)
                            {
                                // Each distinct tool name is listed once, in the order it first
                                // appears, and GetSubParams is given the full move list together
                                // with that name.
                                if (!Tools.Contains(m.Tool))
                                {
                                    Tools.Add(m.Tool);
                                    ToolInfo.Add(new SubParams());
                                    ToolInfo.Last().GetSubParams(moves, false, true, m.Tool);
                                }
                            }
                        }

                        // One header row plus one row per distinct tool, three columns each; tools
                        // T1 and T2 give a 3x3 table.
                        tableTool = new String[Tools.Count() + 1, 3];
                        tableTool[0, 0] = "Tool";
                        tableTool[0, 1] = "Length";
                        tableTool[0, 2] = "Time";
                        for (int i = 0; i < Tools.Count(); i++)
                        {
                            tableTool[i + 1, 0] = Tools[i];
                            tableTool[i + 1, 1] = ToolInfo[i].TotalLength.ToString(numformat, CultureInfo.InvariantCulture);
                            tableTool[i + 1, 2] = TimeSpan.FromMinutes(ToolInfo[i].TotalTime).ToString(timeformat, CultureInfo.InvariantCulture);
                        }
                    }
                    //SUB INFO IN TABLE
                    List<string> Subs = new List<string>();
                    // Subs and SubInfo are parallel lists in the same way as Tools and ToolInfo.
                    List<SubParams> SubInfo = new List<SubParams>();
                    String[,] tableSub = new string[0, 0];
                    if (sub)
                    {
                        foreach (Move m in moves)
                        {
                            if (m != null)
                            {
                                // Same scheme as for tools, except that the two flags passed to
                                // GetSubParams are swapped and the sub name is given.
                                if (!Subs.Contains(m.Sub))
                                {
                                    Subs.Add(m.Sub);
                                    SubInfo.Add(new SubParams());
                                    SubInfo.Last().GetSubParams(moves, true, false, m.Sub);
                                }
                            }
                        }

                        // One header row plus one row per distinct sub.
                        tableSub = new String[Subs.Count() + 1, 3];
                        tableSub[0, 0] = "Sub";
                        tableSub[0, 1] = "Length";
                        tableSub[0, 2] = "Time";
                        for (int i = 0; i < Subs.Count(); i++)
                        {
                            tableSub[i + 1, 0] = Subs[i];
                            tableSub[i + 1, 1] = SubInfo[i].TotalLength.ToString(numformat, CultureInfo.InvariantCulture);
                            tableSub[i + 1, 2] = TimeSpan.FromMinutes(SubInfo[i].TotalTime).ToString(timeformat, CultureInfo.InvariantCulture);
                        }
                    }

                    // Projects each move (end, start and arc centre) into the chosen view. The
                    // drawing code only reads X and Y, so the chosen plane's axes are copied into
                    // X/Y. Z is left untouched.
                    foreach (Move m in moves)
                    {
                        //original camera is looking at XY
                        if (plane == CameraPlane.XZ)
                        {
                            // In the XZ view Z takes the place of Y and X stays as it is; a point
                            // (3, 5, -2) ends up as (3, -2).
                            m.P.Y = m.P.Z;
                            m.P0.Y = m.P0.Z;
                            m.C.Y = m.C.Z;
                        }
                        else if (plane == CameraPlane.YZ)
                        {
                            // In the YZ view Y moves to X and Z moves to Y. X has to be written
                            // before Y is overwritten, because Y is still the source. A point (3,
                            // 5, -2) ends up as (5, -2).
                            m.P.X = m.P.Y;
                            m.P0.X = m.P0.Y;
                            m.C.X = m.C.Y;
                            m.P.Y = m.P.Z;
                            m.P0.Y = m.P0.Z;
                            m.C.Y = m.C.Z;
                        }

                        //then rotate Z axis by the desired camera pitch
                        if (pitch == CameraPitch.p90)
                        {
                            // Quarter turn: (x, y) becomes (-y, x), with s holding -y while Y is
                            // overwritten. For example, (2, 1) becomes (-1, 2).
                            double s;
                            s = -m.P.Y;
                            m.P.Y = m.P.X;
                            m.P.X = s;

                            s = -m.P0.Y;
                            m.P0.Y = m.P0.X;
                            m.P0.X = s;

                            s = -m.C.Y;
                            m.C.Y = m.C.X;
                            m.C.X = s;
                        }
                        else if (pitch == CameraPitch.p180)
                        {
                            // Half turn: both coordinates are negated, so (2, 1) becomes (-2, -1).
                            m.P.X = -m.P.X;
                            m.P.Y = -m.P.Y;
                            m.P0.X = -m.P0.X;
                            m.P0.Y = -m.P0.Y;
                            m.C.X = -m.C.X;
                            m.C.Y = -m.C.Y;
                        }
                        else if (pitch == CameraPitch.p270)
                        {
                            // Reverse quarter turn: (x, y) becomes (y, -x), so (2, 1) becomes (1,
                            // -2).
                            double s;
                            s = m.P.Y;
                            m.P.Y = -m.P.X;
                            m.P.X = s;

                            s = m.P0.Y;
                            m.P0.Y = -m.P0.X;
                            m.P0.X = s;

                            s = m.C.Y;
                            m.C.Y = -m.C.X;
                            m.C.X = s;
                        }

                        //If desired, flip the drawing left/right; a mirrored arc turns the other way
                        if (flipped)
                        {
                            // Only Y is negated, so (2, 1) becomes (2, -1); start point, end point
                            // and centre all get the same mirror so arcs stay consistent.
                            m.P.Y = -m.P.Y;
                            m.P0.Y = -m.P0.Y;
                            m.C.Y = -m.C.Y;
                            if (m.Type == MoveType.CircularCW || m.Type == MoveType.CircularCCW)
                                m.Type = m.Type == MoveType.CircularCW ? MoveType.CircularCCW : MoveType.CircularCW;
                        }
                    }


                    // FileMode.Create replaces any existing file with the chosen name. The using
                    // blocks flush and close the writer even if a write throws.
                    using (FileStream fs = new FileStream(saveFile.FileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine("<!DOCTYPE html>");
                        sw.WriteLine("<html>");
                        sw.WriteLine("<head>");
                        // GetCSS must be called between the head tags because it emits the whole
                        // style element.
                        GetCSS(sw);
                        sw.WriteLine("</head>");

                        sw.WriteLine("<div>");
                        sw.WriteLine("<section class=\"Tittle\">");
                        sw.WriteLine("<h1>" + name + "</h1>");
                        sw.WriteLine("</section>");
                        sw.WriteLine("<section class=\"Draw\">");
                        // WriteSVG reads the projected X and Y, so it has to come after the
                        // projection loop above.
                        WriteSVG(sw, moves);
                        sw.WriteLine("</section>");
                        sw.WriteLine("<section class=\"Tables\">");
                        // The general table is set to half the page width; the breakdown tables
                        // use WriteTable's default of 100 percent.
                        WriteTable(sw, tableGen, 50);
                        sw.WriteLine("</section>");
                        // A tool breakdown with more than 16 distinct tools is left out of the
                        // report; 16 or fewer are written.
                        if (tool && !(Tools.Count > 16))
                        {
                            sw.WriteLine("<section class=\"Tables\">");
                            WriteTable(sw, tableTool);
                            sw.WriteLine("</section>");
                        }
                        // Same limit of 16 distinct subs for the sub table.
                        if (sub && !(Subs.Count > 16))
                        {
                            sw.WriteLine("<section class=\"Tables\">");
                            WriteTable(sw, tableSub);
                            sw.WriteLine("</section>");
                        }
                        sw.WriteLine("</div>");

                        sw.WriteLine("</html>");
                    }
                }
            }
        }

        /// <summary>
        /// Copies RSC/REPORT.css from the application's base directory into the style element line
        /// by line. If that file is absent, the style element is written empty and the page falls
        /// back to default browser styling.
        /// </summary>
        private static void GetCSS(StreamWriter sw)
        {
            sw.WriteLine("<style>");
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "RSC/REPORT.css"))
            {
                using (StreamReader sr = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "RSC/REPORT.css"))
                {
                    String line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        sw.WriteLine(line);
                    }
                }
            }
            sw.WriteLine("</style>");
        }

        //Area size, in cm
        private static double[] PageSize = { 21.0, 29.7};

        /// <summary>
        /// Margins in cm. The drawing width used in WriteSVG is PageSize[0] minus PageMargins[0]
        /// and PageMargins[1], that is 21 - 1.5 - 1.5 = 18 cm.
        /// </summary>
        private static double[] PageMargins = {1.5,1.5,1.5,1.5}; 
        /// <summary>
        /// Writes an svg element whose viewBox starts at 0,0 and spans the padded bounding box.
        /// Coordinates are later written as x - minX and maxY - y, so the lowest X sits at the left
        /// edge and the highest Y at the top.
        /// </summary>
        private static void WriteSVG(StreamWriter sw, List<Move> moves)
        {
            // The bounding box covers only non-rapid moves, so rapid travel does not enlarge the
            // drawing. NaN marks that no cutting move has been seen yet; with none at all the
            // drawing is an empty unit box.
            double minX = double.NaN;
            double maxX = double.NaN;
            double minY = double.NaN;
            double maxY = double.NaN;
            foreach (Move m in moves)
            {
                if (m.Type != MoveType.Rapid)
                {
                    // The first cutting move seeds all four bounds from its start point; after
                    // that both start and end points of each cutting move widen them.
                    if (double.IsNaN(minX))
                    {
                        minX = m.P0.X;
                        maxX = m.P0.X;
                        minY = m.P0.Y;
                        maxY = m.P0.Y;
                    }

                    if (m.P.X < minX) minX = m.P.X;
                    if (m.P0.X < minX) minX = m.P0.X;
                    if (m.P.X > maxX) maxX = m.P.X;
                    if (m.P0.X > maxX) maxX = m.P0.X;
                    if (m.P.Y < minY) minY = m.P.Y;
                    if (m.P0.Y < minY) minY = m.P0.Y;
                    if (m.P.Y > maxY) maxY = m.P.Y;
                    if (m.P0.Y > maxY) maxY = m.P0.Y;
                }
            }

            if (double.IsNaN(minX)) { minX = minY = 0; maxX = maxY = 1; }
            double w = maxX - minX;
            double h = maxY - minY;
            // Pads each side by 2.5 % of the larger extent. A 100 by 40 box gains 2.5 on every
            // side and becomes 105 by 45.
            double mrg = Math.Max(w, h) * 0.025;
            minX = minX - mrg;
            minY = minY - mrg;
            maxX = maxX + mrg;
            maxY = maxY + mrg;
            w = maxX - minX;
            h = maxY - minY;

            // The origin is 0,0 because WritePath shifts every point by minX and maxY, so viewBox
            // units equal the padded drawing units.
            double[] vx = { 0, 0, (maxX - minX), (maxY - minY) };

            double embedW, embedH;
            // The longer side is set to 18 cm and the other is scaled in proportion. With w = 105
            // and h = 45 the result is 18 by about 7.71 cm.
            if (h > w)
            {
                embedW = w / h * (PageSize[0] - PageMargins[0] - PageMargins[1]);
                embedH = PageSize[0] - PageMargins[0] - PageMargins[1];
            }
            else
            {
                embedW = PageSize[0] - PageMargins[0] - PageMargins[1];
                embedH = h / w * (PageSize[0] - PageMargins[0] - PageMargins[1]);
            }
            // The height is then capped at 10 cm, with the width scaled by the same factor. With w
            // = 45 and h = 105 the sizes 7.71 by 18 cm become about 4.29 by 10 cm.
            if (embedH > 1 * 10)
            {
                embedW = embedW * 1 * 10 / embedH;
                embedH = embedH * 1 * 10 / embedH;
            }

            // Every number is written with the invariant culture, so the decimal separator is a
            // dot whatever the user's locale.
            sw.WriteLine("<svg element=\"path\" width=\"" + embedW.ToString(CultureInfo.InvariantCulture) + "cm\" height=\"" + embedH.ToString(CultureInfo.InvariantCulture) + "cm\" viewBox=\"" + vx[0].ToString(CultureInfo.InvariantCulture) + " " + vx[1].ToString(CultureInfo.InvariantCulture) + " " + vx[2].ToString(CultureInfo.InvariantCulture) + " " + vx[3].ToString(CultureInfo.InvariantCulture) + "\">");

            // px and py hold the end point of the last rapid, which becomes the M start of the
            // next path; before any rapid they are 0,0 in projected coordinates.
            double px = 0;
            double py = 0;
            int pathcnt = 1;
            List<Move> pms = new List<Move>();
            foreach (Move m in moves)
            {
                // A rapid ends the current run of cutting moves: that run is written as one path,
                // and the next run starts at the rapid's end point. Rapids themselves are never
                // drawn.
                if (m.Type == MoveType.Rapid)
                {
                    if (pms.Any())
                    {
                        WritePath(pms,ref sw, ref pathcnt, ref px, ref py, ref minX, ref maxY);
                        // pathcnt numbers the path ids path1, path2 and so on in writing order.
                        pathcnt++;
                    }
                    px = m.P.X;
                    py = m.P.Y;
                    pms = new List<Move>();
                }
                else
                {
                    pms.Add(m);
                }
            }
            // The last run has no rapid after it, so it is written here.
            if (pms.Any())
            {
                WritePath(pms,ref sw, ref pathcnt, ref px, ref py, ref minX, ref maxY);
            }

            sw.WriteLine("</svg>");
        }

        /// <summary>
        /// Writes one path element: a move to px,py, then an L command for each linear move and an
        /// A command for each arc. Moves of other types add nothing. The ref parameters are only
        /// read, never assigned.
        /// </summary>
        private static void WritePath(List<FAO.Move> pms,ref StreamWriter sw, ref int pathcnt, ref double px, ref double py, ref double minX, ref double maxY)
        {
            sw.WriteLine("<path");
            sw.WriteLine("id=\"path" + pathcnt.ToString(CultureInfo.InvariantCulture) + "\"");
            sw.WriteLine("d=\"");
            // Y is flipped because SVG Y grows downward. With minX = -5 and maxY = 40, the point
            // (10, 30) is written as 15,10.
            sw.WriteLine("M " + (px - minX).ToString(CultureInfo.InvariantCulture) + "," + (maxY - py).ToString(CultureInfo.InvariantCulture));
            foreach (Move pm in pms)
            {
                if (pm.Type == MoveType.Linear)
                {
                    sw.WriteLine("L " + (pm.P.X - minX).ToString(CultureInfo.InvariantCulture) + "," + (maxY - pm.P.Y).ToString(CultureInfo.InvariantCulture));
                }
                else if (pm.Type == MoveType.CircularCW) //always in plane XY;
                {
                    // The radius comes from the end point's distance to the centre C. The sweep
                    // flag is 1 for CW, 0 for CCW; the large-arc flag is 1 past half a turn.
                    double r = Math.Sqrt(Math.Pow(pm.P.X - pm.C.X, 2) + Math.Pow(pm.P.Y - pm.C.Y, 2));
                    // The x-axis rotation is 0 and both radii are r, so every arc is drawn as a
                    // circular arc.
                    sw.WriteLine("A " + r.ToString(CultureInfo.InvariantCulture) + " "+ r.ToString(CultureInfo.InvariantCulture) + " 0 " + LargeArc(pm, -1) + " 1 " + (pm.P.X - minX).ToString(CultureInfo.InvariantCulture) + "," + (maxY - pm.P.Y).ToString(CultureInfo.InvariantCulture));
                }
                else if (pm.Type == MoveType.CircularCCW) //always in plane XY;
                {
                    double r = Math.Sqrt(Math.Pow(pm.P.X - pm.C.X, 2) + Math.Pow(pm.P.Y - pm.C.Y, 2));
                    // LargeArc gets dir 1 here, so the turn is measured counter-clockwise,
                    // matching the sweep flag of 0.
                    sw.WriteLine("A " + r.ToString(CultureInfo.InvariantCulture) + " " + r.ToString(CultureInfo.InvariantCulture) + " 0 " + LargeArc(pm, 1) + " 0 " + (pm.P.X - minX).ToString(CultureInfo.InvariantCulture) + "," + (maxY - pm.P.Y).ToString(CultureInfo.InvariantCulture));
                }
            }
            // Closes the d attribute and then the path element.
            sw.WriteLine("\"");
            sw.WriteLine("/>");
        }

        /// <summary>SVG large-arc flag: "1" when the arc (dir 1 CCW, -1 CW) turns more than half a turn.</summary>
        private static string LargeArc(Move pm, double dir)
        {
            // The difference of the two Atan2 angles, times dir, is the signed turn from start to
            // end. The double modulo maps it into [0, 2π), because C# % keeps the sign of the
            // dividend. Example: a CCW arc from 3π/4 to -3π/4 gives a = -3π/2, which maps to π/2,
            // so the flag is 0.
            double a = dir * (Math.Atan2(pm.P.Y - pm.C.Y, pm.P.X - pm.C.X) - Math.Atan2(pm.P0.Y - pm.C.Y, pm.P0.X - pm.C.X));
            return (a % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI) > Math.PI ? "1" : "0";
        }

        /// <summary>
        /// Writes each cell as a th element, row by row, so header and data rows share the same
        /// markup; percentsize becomes the table's width attribute in percent. A 0x0 table gives an
        /// empty table element.
        /// </summary>
        private static void WriteTable(StreamWriter sw, String[,] table, double percentsize = 100, bool bars = false)
        {
            sw.WriteLine("<table width=\"" + percentsize.ToString(CultureInfo.InvariantCulture) + "%\">");
            for (int Row = 0; Row < table.GetLength(0); Row++)
            {
                sw.WriteLine("<tr>");
                for (int Col = 0; Col < table.GetLength(1); Col++)
                {
                    sw.WriteLine("<th>" + table[Row, Col] + "</th>");
                }

                sw.WriteLine("</tr>");
            }

            sw.WriteLine("</table>");
        }

    }
}
