/*
 * Loads a program file into a docked editor tab and turns its text into a list of moves for a
 * given machine. Process parses the text, fills in tool and subroutine colours, and computes
 * statistics for the whole job, for each tool and for each subroutine. UpdateToolList and
 * PostProcess both read MoveList, so Process must run before them. PostProcess runs an external
 * post processor over the moves and collects its text through the static buffers in
 * BeldeNiaLib.API. The colour counters in GraphicOptions are shared with the caller and advanced
 * here.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using static BeldeNiaLib.FAO;
using CSScriptLibrary;
using BeldeNiaLib;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting.Contexts;

namespace BeldeNia
{
    public class Job
    {
        #region Fields
        /// <summary>
        /// Full path of the file; it is both the editor tab title and the path that LoadFile reads.
        /// </summary>
        public string Name;

        public bool IsModified;

        public int MachineId;

        public TextForm TextForm;

        public string Text;

        /// <summary>
        /// Post-processor lines joined with "\n"; set only when PostProcess succeeds.
        /// </summary>
        public string Output;
        public List<int> RefLines;

        /// <summary>
        /// Passed by ref into GetMoveList, so parsing may replace this instance.
        /// </summary>
        public Material Mat;

        public SubCollection RawJob;

        /// <summary>
        /// Null until Process runs; UpdateToolList and PostProcess depend on it.
        /// </summary>
        public List<Move> MoveList;

        public bool Hide;
        public bool Expanded;

        /// <summary>
        /// Rebuilt on every GetToolParams call; holds database tools matched by name plus tools
        /// generated for unknown names.
        /// </summary>
        public List<Tool> ToolList;

        public List<JobSolid> SolidList;
        #region Parameters
        public SubParams MainParams;
        public List<SubParamsTool> ToolParams;
        public List<SubParamsSub> SubParams;
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Opens the editor tab as a document and loads the file; if the file does not exist, Text
        /// stays empty.
        /// </summary>
        public Job(string fullname, TextFormContainer textformcontainer)
        {
            Name = fullname;
            IsModified = false;
            TextForm = new TextForm(Name);
            TextForm.Editor.Text = "";
            Text = "";
            TextForm.Show(textformcontainer.TextDockPanel, WeifenLuo.WinFormsUI.Docking.DockState.Document);
            Mat = new Material();
            SolidList = new List<JobSolid>();

            LoadFile();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Opening with FileShare.ReadWrite lets the file be read even while another program has it
        /// open for writing.
        /// </summary>
        public void LoadFile()
        {
            if (File.Exists(Name))
            {
                using (FileStream FS = new FileStream(Name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader SR = new StreamReader(FS))
                {
                    Text = SR.ReadToEnd();
                    // Every line ending becomes CRLF; for example "a\rb\r\nc" goes to "a\nb\nc"
                    // and then to "a\r\nb\r\nc". Without the first two replaces, an existing
                    // "\r\n" would become "\r\r\n".
                    Text = Text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
                    this.TextForm.Editor.Text = Text;
                }
            }
        }

        /// <summary>
        /// Relabels each move's tool from the machine tool database. A lookup happens only when
        /// ToolNb changes from the previous move, and a number missing from the database becomes
        /// "T" plus the number, e.g. 3 gives "T3".
        /// </summary>
        public void UpdateToolList(Machine mach, Misc.GraphicOptions graphopts)
        {
            int currToolNb = -1;
            string currTool = "T0";
            foreach (Move move in MoveList)
            {
                if (currToolNb != move.ToolNb)
                {
                    Tool newTool = mach.MachParams.ToolDataBase.Find(x => x.ToolNb == move.ToolNb);


                    currToolNb = move.ToolNb;

                    if(newTool != null)
                        currTool = newTool.ToolName;
                    else
                        currTool = "T" + move.ToolNb.ToString();
                }
                move.Tool = currTool;
                move.ToolNb = currToolNb;
            }


            // Because the list starts empty, GetToolParams has no earlier entry to reuse, so every
            // tool gets a new SubParamsTool with Hide false.
            ToolParams = new List<SubParamsTool>();
            GetToolParams(ref MoveList, ref mach.MachParams.ToolDataBase, ref ToolList, ref ToolParams, graphopts);
            GetToolComp(ref MoveList, ToolList);
        }

        public void Process(Machine mach, Misc.GraphicOptions graphopts)
        {
            MoveList = new List<Move>();
            RawJob = new SubCollection();
            // Forces collection right after the previous move list and raw job are dropped.
            GC.Collect();
            Parser parser = new Parser();
                
            // Texts longer than 250000 characters are parsed on a BackgroundWorker behind a modal
            // progress form. Shorter ones are parsed directly on the calling thread.
            if(Text.Length > 250000)
            {
                ProgressForm progressForm = new ProgressForm();
                progressForm.Text = Name;
                progressForm.ReportParsingProgress(0);
                progressForm.ReportComputingProgress(0);
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += (sw, eaw) =>
                {
                    parser.ReportProgressParsing += (s, ea) =>
                    {
                        // Updates are marshalled to the form's thread with BeginInvoke; if
                        // InvokeRequired is false, the update is skipped.
                        if (progressForm.InvokeRequired)
                        {
                            progressForm.BeginInvoke((MethodInvoker)(() =>
                            {
                                progressForm.ReportParsingProgress(ea.GetProgress());
                            }));
                        }
                    };
                    parser.ComputeRawJob(Text, mach.LexerDefinition);
                    // This handler is attached only after ComputeRawJob returns, so it receives
                    // only events raised after that point.
                    parser.Rawoperation.ReportProgressComputing += (s, ea) =>
                    {
                        if (progressForm.InvokeRequired)
                        {
                            progressForm.BeginInvoke((MethodInvoker)(() =>
                            {
                                progressForm.ReportComputingProgress(ea.GetProgress());
                            }));
                        }
                    };
                    MoveList = GetMoveList(parser.Rawoperation, ref mach.MachParams, ref Mat);
                };
                worker.RunWorkerAsync();
                worker.RunWorkerCompleted += (sw, eaw) =>
                {
                    // A failed parse leaves MoveList empty; the error is shown first.
                    if (eaw.Error != null) MessageBox.Show(eaw.Error.Message);
                    if (progressForm.InvokeRequired)
                    {
                        progressForm.BeginInvoke((MethodInvoker)(() =>
                        {
                            progressForm.Close();
                        }));
                    }
                    else
                        progressForm.Close();
                };
                // ShowDialog does not return until the completion handler closes the form, so the
                // code after it sees the finished MoveList.
                progressForm.ShowDialog();
                progressForm.Dispose();
            }
            else
            {
                parser.ComputeRawJob(Text, mach.LexerDefinition);
                MoveList = GetMoveList(parser.Rawoperation, ref mach.MachParams, ref Mat);
            }
                
            // Database tools with a fully transparent colour get a palette colour, counted from
            // the number of database tools. For example, with 3 tools and 8 colours, the first two
            // transparent tools get MoveColors[3] and MoveColors[4].
            graphopts.ToolColorID = mach.MachParams.ToolDataBase.Count();
            foreach (Tool tl in mach.MachParams.ToolDataBase)
            {
                if (tl.ToolColor.A == 0)
                {
                    tl.ToolColor = graphopts.MoveColors[graphopts.ToolColorID % graphopts.MoveColors.Length];
                    graphopts.ToolColorID++;
                }
            }
            
            #region Compute Job parameters

                RawJob = new SubCollection();
                GC.Collect();

                //Estimate move duration according to machine param
                GetProgressEstimation(ref MoveList, mach.MachParams.DefaultRapidFeed);

                MainParams = new SubParams();
                // The same statistics call used per tool and per subroutine below, here with both
                // flags false and no name.
                MainParams.GetSubParams(MoveList, false, false, null);

                ToolParams = new List<SubParamsTool>();
                GetToolParams(ref MoveList, ref mach.MachParams.ToolDataBase, ref ToolList,  ref ToolParams, graphopts);

                SubParams = new List<SubParamsSub>();
                GetSubParams(ref MoveList, ref SubParams, graphopts);

                // Runs after GetToolParams because it reads the ToolList just rebuilt there.
                GetToolComp(ref MoveList, ToolList);
                
                if (mach.MachParams.CoordDef == CoordDefinition.XYAC || mach.MachParams.CoordDef == CoordDefinition.XYBC)
                {
                    // Runs after every statistic above has been taken from the moves.
                    mach.Kin.ReverseKin(ref MoveList, mach.MachParams.Rot, mach.MachParams.Ori);
                }
            #endregion

        }

        /// <summary>
        /// Clears the shared API buffers, then runs the machine's post file on the moves, either as
        /// a compiled DLL or as C# source through CS-Script. The plug-in writes its lines into
        /// BeldeNiaLib.API.Output, which is copied back into Output and RefLines.
        /// </summary>
        public void PostProcess(Machine mach)
        {
            BeldeNiaLib.API.Output = new List<string>() { "" };
            BeldeNiaLib.API.RefLines = new List<int>();
            BeldeNiaLib.API.OutputColorList = new List<Color>() { Color.Black };
            // Each buffer starts with one entry: an empty first line, black as its colour, and a
            // colour-table entry of {0,0}.
            BeldeNiaLib.API.OutputColorTable = new List<int[]> { new int[2] {0,0} };
            #region Post Process
            // Every failure, including a load, compile or plug-in error, is shown in a message box.
            // When that happens Output and RefLines keep their earlier values.
            try
            {
                // The comparison is case-sensitive, so a ".DLL" file goes to the script path.
                if(Path.GetExtension(mach.MachParams.PostFile) == ".dll")
                {
                    var DLL = Assembly.LoadFrom(mach.MachParams.PostFile);
                    AppDomain.CurrentDomain.Load(DLL.GetName());
                    // The DLL must contain a type named after the file plus ".Post", e.g.
                    // "Posts.dll" needs "Posts.Post", with a public parameterless constructor and
                    // a public Post_Process method.
                    var type = DLL.GetType(Path.GetFileNameWithoutExtension(mach.MachParams.PostFile) + ".Post");
                    var ctor = type.GetConstructor(Type.EmptyTypes);
                    var instance = ctor.Invoke(new object[]{});
                    var method = type.GetMethod("Post_Process");
                    method.Invoke(instance, new object[] { BeldeNiaLib.API.GetMoves(this.MoveList), new BeldeNiaLib.API.MachineConfig(mach.MachParams) });
                }
                else
                {
                    using (FileStream FS = new FileStream(mach.MachParams.PostFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader SR = new StreamReader(FS))
                    {
                        var script = CSScript.LoadCode(SR.ReadToEnd());
                        // The "*" argument lets CS-Script choose the class from the script, and
                        // dynamic binds Post_Process at run time.
                        dynamic post = script.CreateObject("*");
                        post.Post_Process(BeldeNiaLib.API.GetMoves(this.MoveList), new BeldeNiaLib.API.MachineConfig(mach.MachParams));
                    }
                }
                Output = string.Join("\n", BeldeNiaLib.API.Output);
                // This assigns the same list object, not a copy, so later changes to API.RefLines
                // show here too.
                RefLines = BeldeNiaLib.API.RefLines;
            }
            catch (Exception ex) { MessageBox.Show(ex.GetBaseException().Message); }
            #endregion

        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Builds the job's tool list and per-tool statistics from distinct tool names, in the
        /// order they first appear. A name found in the database reuses that tool. Any other name
        /// becomes a new tool numbered from the first digits in its name, e.g. "T12" gives 12, and
        /// takes the next palette colour. A name without digits fails to parse, so the catch gives
        /// it number 0.
        /// </summary>
        private static void GetToolParams(ref List<Move> ml, ref List<Tool> dbt, ref List<Tool> tl, ref List<SubParamsTool> tp, Misc.GraphicOptions graphopts)
        {
            tl = new List<Tool>();
            // The caller's previous entries are kept here so a tool seen before reuses its
            // SubParamsTool, including Hide and colour, and gets only fresh statistics.
            List<SubParamsTool> ti = tp;
            List<string> names = new List<string>();
            tp = new List<SubParamsTool>();

            graphopts.ToolColorID = dbt.Count();
            if (ml.Any())
            {
                SubParams parameters;
                foreach (Move move in ml)
                {
                    if (move != null)
                    {
                        if (!names.Contains(move.Tool))
                        {
                            names.Add(move.Tool);
                            if (tl.Find(x => x.ToolName == move.Tool) == null)
                            {
                                if (dbt.Find(x => x.ToolName == move.Tool) == null)
                                {
                                    try { tl.Add(new Tool(move.Tool, int.Parse((System.Text.RegularExpressions.Regex.Match(move.Tool, @"\d+").Value)), graphopts.MoveColors[graphopts.ToolColorID % graphopts.MoveColors.Length])); }
                                    catch { tl.Add(new Tool(move.Tool, 0, graphopts.MoveColors[graphopts.ToolColorID % graphopts.MoveColors.Length])); }
                                    graphopts.ToolColorID++;
                                }
                                else
                                    tl.Add(dbt.Find(x => x.ToolName == move.Tool));
                            }
                            if (ti.Find(x => x.JobToolName == move.Tool) != null)
                            {
                                tp.Add(ti.Find(x => x.JobToolName == move.Tool));
                                parameters = new SubParams();
                                parameters.GetSubParams(ml, false, true, move.Tool);
                                tp.Last().JobToolParams = parameters;
                            }
                            else
                            {
                                parameters = new SubParams();
                                parameters.GetSubParams(ml, false, true, move.Tool);
                                tp.Add(new SubParamsTool(move.Tool, parameters, tl.Find(x=>x.ToolName == move.Tool).ToolColor));
                            }
                        }
                    }
                }
            }
            // Copies each tool's colour onto its moves; this also runs when the list is empty.
            foreach (Move move in ml)
            {
                move.ToolColor = tl.Find(x => x.ToolName == move.Tool).ToolColor;
            }
        }

        /// <summary>
        /// Gives each distinct subroutine name a palette colour in first-appearance order, starting
        /// at index 0 on every call. For example, with 10 colours the eleventh name wraps to
        /// MoveColors[0]. Entries already in sp are reused and given fresh statistics.
        /// </summary>
        private static void GetSubParams(ref List<Move> ml, ref List<SubParamsSub> sp, Misc.GraphicOptions graphopts)
        {
            List<SubParamsSub> li = sp;
            List<string> names = new List<string>();
            sp = new List<SubParamsSub>();
                
            graphopts.SubColorID = 0;
            SubParams parameters;
            Dictionary<string,Color> lookup = new Dictionary<string, Color>();
            if (ml.Any())
            {
                foreach (Move move in ml)
                {
                    if (move != null)
                    {
                        if (!names.Contains(move.Sub))
                        {
                            names.Add(move.Sub);
                            Color co = graphopts.MoveColors[graphopts.SubColorID % graphopts.MoveColors.Length];
                            lookup.Add(move.Sub, co);
                            graphopts.SubColorID++;
                            if (li.Find(x => x.JobSubName == move.Sub) != null)
                            {
                                sp.Add(li.Find(x => x.JobSubName == move.Sub));
                                parameters = new SubParams();
                                parameters.GetSubParams(ml, true, false, move.Sub);
                                sp.Last().JobSubParams = parameters;
                            }
                            else
                            {
                                parameters = new SubParams();
                                parameters.GetSubParams(ml, true, false, move.Sub);
                                sp.Add(new SubParamsSub(move.Sub, parameters, co));
                            }
                        }
                    }
                }
            }
            foreach (Move move in ml)
            {
                // Each non-null move's Sub was added to lookup in the loop above.
                move.SubColor = lookup[move.Sub];
            }
        }

    #endregion

        #region Classes

        /// <summary>
        /// Per-tool entry pairing a tool name with its statistics, display colour and a Hide flag
        /// that starts false.
        /// </summary>
        public class SubParamsTool
        {
            public string JobToolName;
            public bool Hide;
            public SubParams JobToolParams;
            public Color JobToolColor;
                
            public SubParamsTool(string tool, SubParams p, Color col)
            {
                this.JobToolName = tool;
                this.Hide = false;
                this.JobToolParams = p;
                this.JobToolColor = col;
            }
        }

        /// <summary>
        /// Per-subroutine counterpart of SubParamsTool.
        /// </summary>
        public class SubParamsSub
        {
            public string JobSubName;
            public bool Hide;
            public SubParams JobSubParams;
            public Color JobSubColor;

            public SubParamsSub(string sub, SubParams p, Color col)
            {
                this.JobSubName = sub;
                this.Hide = false;
                this.JobSubParams = p;
                this.JobSubColor = col;
            }
        }

        /// <summary>
        /// An STL reference with the six values RX to DZ as given; Hide keeps its default of false.
        /// </summary>
        public class JobSolid
        {
            public string STL;
            public bool Hide;

            public double RX;
            public double RY;
            public double RZ;
            public double DX;
            public double DY;
            public double DZ;

            public JobSolid(string stl, double rx, double ry, double rz, double dx, double dy, double dz)
            {
                STL = stl;
                RX = rx;
                RY = ry;
                RZ = rz;
                DX = dx;
                DY = dy;
                DZ = dz;
            }

        }

        #endregion


    }
}
