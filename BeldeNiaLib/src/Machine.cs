using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace BeldeNiaLib
{
    /// <summary>
    /// The Machine class, that holds all machine data
    /// </summary>
    public partial class Machine
    {
        /// <summary>
        /// Machine Name
        /// </summary>
        public string Name;

        /// <summary>
        /// Machine version, loaded from program version
        /// </summary>
        public string Version;

        /// <summary>
        /// List of keys corresponding to this Machine, nothing to do with the version
        /// </summary>
        public List<string> Keys;

        /// <summary>
        /// Machine parameters, including ToolDataBase, tool changer location etc
        /// </summary>
        public MachineParams MachParams;

        /// <summary>
        /// Holds the reserved words, function syntax and other lexer definitions.
        /// ALSO: Holds the Initialization and Termination NC code
        /// </summary>
        public Parser.LexerDefinition LexerDefinition;

        /// <summary>
        /// All machine kinematics data
        /// </summary>
        public Kinematics Kin;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Machine()
        {
            // Define default name
            this.Name = "NEW_MACHINE";
            // Load version number from this program's AssemblyFileVersion
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // Location is the file path of this library's assembly, so the version is the DLL's
            // file version, not the host executable's.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(executingAssembly.Location);
            this.Version = fileVersionInfo.FileVersion;
            // Define key list, which will be populated externally
            this.Keys = new List<string>();
            // Create new machine parameters object
            MachParams = new MachineParams();
            // Create default lexers
            this.LexerDefinition = new Parser.LexerDefinition();
            // Create new kinemtics object
            this.Kin = new Kinematics();
        }

        /// <summary>
        /// Constructor called by the New Machine Wizard
        /// </summary>
        /// <param name="wparams"></param>
        public Machine(WizardParams wparams)
        {
            // Load version number from this program's AssemblyFileVersion
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // Same version lookup as the default constructor; keep the two in step.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(executingAssembly.Location);
            this.Version = fileVersionInfo.FileVersion;
            // Create new machine parameters object
            this.MachParams = new MachineParams();
            // Create default lexers
            this.LexerDefinition = new Parser.LexerDefinition();
            // Create new kinemtics object
            this.Kin = new Kinematics();

            // Check whether a WizardParams was provided
            if (wparams == null)
            {
                // Define default name
                this.Keys = null;
                // A null wizard yields a placeholder machine whose Keys is null, not empty, unlike
                // the default constructor; callers must check Keys for null before use.
                this.Name = "UNAVAILABLE[NO_LICENSE]";
            }
            else
            {
                // Take name from wizard
                this.Name = wparams.Name;

                // Define key list, which will be populated externally
                this.Keys = new List<string>();

                // Populate tool database with some default tools if this isn't a CL data machine
                this.MachParams.ToolDataBase = new List<Tool>();

                // CL data files carry no tool calls the simulator can match, so only one blank
                // Tool is added; every other ISO type gets the six starter mills below.
                if (wparams.IsoType != WizardIsoType.CL_DATA_FILE)
                {
                    // Create some default tools
                    this.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D8", 21, Color.Cyan, 60, 8, 20));
                    // The arguments follow the D8 line: name, tool number, display colour, then
                    // what appear to be length, diameter and a third size; the diameter matches
                    // the name suffix.
                    this.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D12", 22, Color.Yellow, 60, 12, 30));
                    this.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D6", 23, Color.Lime, 60, 6, 30));
                    this.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D20", 24, Color.LightPink, 60, 20, 20));
                    this.MachParams.ToolDataBase.Add(new FlatMill("FLAT_MILL_D4", 25, Color.Orange, 40, 4, 15));
                    // The bull mill has tool number 101, away from the 21 to 25 block of the flat
                    // mills, and takes one extra argument, 0.5, on top of the flat mill's five.
                    this.MachParams.ToolDataBase.Add(new BullMill("BULL_MILL_D6", 101, Color.Lime, 40, 6, 20, 0.5));
                }
                else
                {
                    // Create an empty tool
                    this.MachParams.ToolDataBase.Add(new Tool());
                }

                // Lexer definition takes all modal groups and as many G-codes as possible from the wizard parameters.
                // Initialization and termination sections are conditional to each machine
                // wparams will set all: ModalGroupCD, ModalGroup06, ModalGroup09 and ModalGroup16
                this.WizardIso(wparams);

                // Kin will set the kindef file and all positioning functions of the Machine Kinematics class
                this.WizardKin(wparams);

                // Apply a generic stl model to each tool in the database, if needed
                if (wparams.IncludeKin)
                {
                    // This runs after WizardIso and WizardKin, so it covers every tool the
                    // database holds by then, including the single blank tool of a CL data
                    // machine.
                    foreach (Tool tool in this.MachParams.ToolDataBase)
                    {
                        // Every tool shares this one holder path, relative to the working
                        // directory, and the same 10.0 HolderCompZ; change them per tool
                        // afterwards if holders differ.
                        tool.HolderStlPath = "MACH//Holder.stl";
                        tool.HolderCompZ = 10.0;
                    }
                }

            }

        }


    }
}
