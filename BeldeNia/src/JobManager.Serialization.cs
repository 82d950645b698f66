using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using System.Xml.Serialization;
using System.Security.Principal;
using System.Security.Permissions;

using WeifenLuo.WinFormsUI.Docking;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

using CSScriptLibrary;

using System.Security.Cryptography;


using ThinkSharp.Licensing;

using BeldeNiaLib;
using CustomControls;
using static BeldeNia.Language;

namespace BeldeNia
{
    public partial class JobManager : Form
    {
        private enum OperatingMode
        {
            File, Manual
        }
        private OperatingMode OpMode = OperatingMode.File;

        private void InitializeRibbonControls(bool maincontrols = true, bool machcontrols = true)
        {
            if (machcontrols)
            {
                MachineComboBox.SelectedIndex = CurrentMachineId;

                CameraXYButton.Checked = false; CameraXZButton.Checked = false; CameraYZButton.Checked = false;
                if (CurrentMachine.MachParams.CamPlane == Machine.MachineParams.CameraPlane.XY) { CameraXYButton.Checked = true; }
                else if (CurrentMachine.MachParams.CamPlane == Machine.MachineParams.CameraPlane.XZ) { CameraXZButton.Checked = true; }
                else if (CurrentMachine.MachParams.CamPlane == Machine.MachineParams.CameraPlane.YZ) { CameraYZButton.Checked = true; }

                Pitch0Button.Checked = false; Pitch90Button.Checked = false; Pitch180Button.Checked = false; Pitch270Button.Checked = false;
                if (CurrentMachine.MachParams.CamPitch == Machine.MachineParams.CameraPitch.p0) { Pitch0Button.Checked = true; }
                else if (CurrentMachine.MachParams.CamPitch == Machine.MachineParams.CameraPitch.p90) { Pitch90Button.Checked = true; }
                else if (CurrentMachine.MachParams.CamPitch == Machine.MachineParams.CameraPitch.p180) { Pitch180Button.Checked = true; }
                else if (CurrentMachine.MachParams.CamPitch == Machine.MachineParams.CameraPitch.p270) { Pitch270Button.Checked = true; }

                CameraFlippedButton.Checked = false;
                if (CurrentMachine.MachParams.CamIsFlipped) { CameraFlippedButton.Checked = true; }
            }
            if (maincontrols)
            {
                FilterNoneButton.Checked = false; FilterSubButton.Checked = false; FilterToolButton.Checked = false;
                if (MainOpts.Filter == Misc.MainOptions.FilterType.NONE) { FilterNoneButton.Checked = true; }
                else if (MainOpts.Filter == Misc.MainOptions.FilterType.SUB) { FilterSubButton.Checked = true; }
                else if (MainOpts.Filter == Misc.MainOptions.FilterType.TOOL) { FilterToolButton.Checked = true; }

                ShowMatButton.Checked = true; ShowAxisButton.Checked = true; ShowRefButton.Checked = true; ShowToolButton.Checked = true; ShowDepthButton.Checked = true; ShowRapidButton.Checked = true;
                if (MainOpts.GraphicOpts.HideMat) { ShowMatButton.Checked = false; }
                if (MainOpts.GraphicOpts.HideAxis) { ShowAxisButton.Checked = false; }
                if (MainOpts.GraphicOpts.HideRef) { ShowRefButton.Checked = false; }
                if (MainOpts.GraphicOpts.HideTool) { ShowToolButton.Checked = false; }
                if (MainOpts.GraphicOpts.HideDepthCut) { ShowDepthButton.Checked = false; }
                if (MainOpts.GraphicOpts.HideRapid) { ShowRapidButton.Checked = false; }

                TextFormPaneButton.Checked = true; TreeFormPaneButton.Checked = true; MoveFormPaneButton.Checked = true; ToolsFormPaneButton.Checked = true;
                if (TextContainer.IsHidden) { TextFormPaneButton.Checked = false; }
                if (TreeForm.IsHidden) { TreeFormPaneButton.Checked = false; }
                if (PropertyForm.IsHidden) { MoveFormPaneButton.Checked = false; }
                if (ToolsForm.IsHidden) { ToolsFormPaneButton.Checked = false; }

                MultiFileButton.Checked = false; ActiveOnlyButton.Checked = false; 
                if (MainOpts.MultiFile) { MultiFileButton.Checked = true; }
                if (MainOpts.ShowActiveOnly) { ActiveOnlyButton.Checked = true; }
            }
        }

        private string GetShortCutKey(Keys keys)
        {
            if (keys != Keys.None)
            {
                string text = "";
                string[] keyStrings = keys.ToString().ToUpper().Replace(" ", "").Replace("(", "").Replace(")", "").Split(new char[] { ',' });
                if (keyStrings.Contains("CONTROL")) { text += " Ctrl +"; }
                if (keyStrings.Contains("SHIFT")) { text += " Shift +"; }
                if (keyStrings.Contains("ALT")) { text += " Alt +"; }
                text += " " + keyStrings[0] + " ";
                return " (" + text + ")";
            }
            else return string.Empty;
        }

        private void SerializeMainOptions(string MainOptsFile)
        {
            try
            {
                MainOpts.MachineID = CurrentMachineId;
                XmlSerializer writer = new XmlSerializer(typeof(Misc.MainOptions));
                using (StreamWriter file = new System.IO.StreamWriter(MainOptsFile)) { writer.Serialize(file, MainOpts); }
            }
            catch { }
        }

        private void DeSerializeMainOptions(string MainOptsFile)
        {
            try
            {
                XmlSerializer reader = new XmlSerializer(typeof(Misc.MainOptions));
                using (StreamReader file = new StreamReader(MainOptsFile)) { MainOpts = (Misc.MainOptions)reader.Deserialize(file); }
                MainOpts.LanguageOptions = new LanguageOptions(MainOpts.Language);
            }
            catch { MainOpts = new Misc.MainOptions(); }
        }

        private void SerializeLayout(string LayloutFile, string DockPanelLayoutFile)
        {
            try
            {
                FormLayout formlayout = new FormLayout();
                formlayout.MainFormWindowState = this.WindowState;
                if (this.WindowState == FormWindowState.Normal)
                {
                    formlayout.MainFormSize = this.Size;
                    formlayout.MainFormLocation = this.Location;
                }
                XmlSerializer writer = new XmlSerializer(typeof(FormLayout));
                using (StreamWriter file = new System.IO.StreamWriter(LayloutFile)) { writer.Serialize(file, formlayout); }
                DockPanel.SaveAsXml(DockPanelLayoutFile);
            }
            catch { }
        }

        private void DeSerializeLayout(string LayloutFile, string DockPanelLayoutFile)
        {
            // Form Layout
            try
            {
                XmlSerializer reader = new XmlSerializer(typeof(FormLayout));
                FormLayout layout;
                using (StreamReader file = new StreamReader(LayloutFile)) { layout = (FormLayout)reader.Deserialize(file); }
                this.WindowState = layout.MainFormWindowState;
                if (this.WindowState == FormWindowState.Minimized) { this.WindowState = FormWindowState.Normal; }
                this.Size = layout.MainFormSize;
                this.StartPosition = FormStartPosition.Manual;
                this.Location = layout.MainFormLocation;
            }
            catch { }
            // DockPanel Layout
            try
            {
                DeserializeDockContent deserializeDockContent = delegate (string persistString)
                {
                    if (persistString == typeof(TreeForm).ToString()) { return TreeForm; }
                    else if (persistString == typeof(PropertyForm).ToString()) { return PropertyForm; }
                    else if (persistString == typeof(TextFormContainer).ToString()) { return TextContainer; }
                    else if (persistString == typeof(ViewForm).ToString()) { return ViewForm; }
                    else if (persistString == typeof(ToolsForm).ToString()) { return ToolsForm; }
                    else { return null; }
                };
                DockPanel.LoadFromXml(DockPanelLayoutFile, deserializeDockContent);
            }
            catch
            {
                ViewForm.Show(DockPanel, DockState.Document);
                TextContainer.Show(DockPanel, DockState.DockLeft);
                TreeForm.Show(DockPanel, DockState.DockRight);
                PropertyForm.Show(DockPanel, DockState.DockRight);
                ToolsForm.Show(DockPanel, DockState.DockRight);
            }
        }

        private void SerializeMachine(string MachineFile, Machine mach)
        {
            List<Tool> keptTools = new List<Tool>();
            foreach (Tool tool in mach.MachParams.ToolDataBase)
            {
                if (!tool.Temp) { keptTools.Add(tool); }
            }
            mach.MachParams.ToolDataBase = keptTools;

            try
            {
                // encrypt
                if (mach.Keys != null)
                {
                    byte[] initVectorBytes = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                    byte[] saltValueBytes = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };
                    DESCryptoServiceProvider dES = new DESCryptoServiceProvider();
                    using (FileStream fStream = File.Open(MachineFile, FileMode.Create))
                    using (CryptoStream cStream = new CryptoStream(fStream, dES.CreateEncryptor(initVectorBytes, saltValueBytes), CryptoStreamMode.Write))
                    {
                        XmlSerializer writer = new XmlSerializer(typeof(Machine));
                        writer.Serialize(cStream, mach);
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void DeSerializeMachine(string MachineFile)
        {
            try
            {
                // decrypt
                byte[] initVectorBytes = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                byte[] saltValueBytes = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };
                DESCryptoServiceProvider dES = new DESCryptoServiceProvider();
                using (FileStream fStream = File.Open(MachineFile, FileMode.Open))
                using (CryptoStream cStream = new CryptoStream(fStream, dES.CreateDecryptor(initVectorBytes, saltValueBytes), CryptoStreamMode.Read))
                {

                    XmlSerializer reader = new XmlSerializer(typeof(Machine));
                    Machine mach = (Machine)reader.Deserialize(cStream);

                    // get funtionalities
                    mach.Keys = new List<string>();
                    foreach (Parser.LexerStyle lexerstyle in mach.LexerDefinition.LexerStyles)
                    {
                        foreach (Parser.MatchOption matchoption in lexerstyle.MatchOptions)
                        {
                            switch (matchoption.Link)
                            {
                                case Parser.CommandLink.G79:
                                    if (!mach.Keys.Contains("4AXIS")) { mach.Keys.Add("4AXIS"); }
                                    break;
                                case Parser.CommandLink.G80:
                                    if (!mach.Keys.Contains("5AXIS")) { mach.Keys.Add("5AXIS"); }
                                    break;
                                case Parser.CommandLink.G107:
                                case Parser.CommandLink.G108:
                                    if (!mach.Keys.Contains("BEVEL")) { mach.Keys.Add("BEVEL"); }
                                    break;
                            }
                        }
                    }
                    // check license
                    bool valid = true;
                    if (!valid && mach.Keys.Any())
                    {
                        try
                        {
                            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "License.lic"))
                            {
                                string lic_str = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "License.lic");
                                SignedLicense license = Lic.Verifier.WithRsaPublicKey(LicPublicKey).WithoutApplicationCode().LoadAndVerify(lic_str);
                                if (license.Properties["PC_ID"] == HardwareIdentifier.ForCurrentComputer())
                                {
                                    foreach (string key in mach.Keys)
                                    {
                                        if (license.Properties[key] != "1") { valid = false; }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // failed to read license file
                        }
                    }
                    else { valid = true; }
                    if (valid) { MachineList.Add(mach); }
                    else { MachineList.Add(new Machine(null)); }
                }
            }
            catch
            {
                BackUpMachineFile(MachineFile);
            }
        }

        private void SerializeMachineList(string MachineListFile)
        {
            try
            {
                // On a first run the settings folder exists only once the program has closed, so it is made here.
                Directory.CreateDirectory(Path.GetDirectoryName(MachineListFile));
                // Machine Files
                string MachFile;
                string[] MachFileList = new string[MachineList.Count()];
                for (int i = 0; i < MachineList.Count(); i++)
                {
                    MachFile = Path.GetDirectoryName(MachineListFile) + "\\Machine_" + i.ToString() + ".mach";
                    SerializeMachine(MachFile, MachineList[i]);
                    MachFileList[i] = MachFile;
                }
                // File List
                XmlSerializer writer = new XmlSerializer(typeof(string[]));
                using (StreamWriter file = new System.IO.StreamWriter(MachineListFile)) { writer.Serialize(file, MachFileList); }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void DeSerializeMachineList(string MachineListFile)
        {
            try
            {
                string[] MachFileList;
                XmlSerializer reader = new XmlSerializer(typeof(string[]));
                using (StreamReader file = new StreamReader(MachineListFile)) { MachFileList = (string[])reader.Deserialize(file); }
                for (int i = 0; i < MachFileList.Count(); i++)
                {
                    DeSerializeMachine(MachFileList[i]);
                }
            }
            catch { }
        }

        private void BackUpMachineFile(string MachineFile)
        {
            string fileDate = DateTime.Now.ToString("yyyyMMdd");
            string backupFile = Path.GetDirectoryName(MachineFile) + "\\" + Path.GetFileNameWithoutExtension(MachineFile) + "_" + fileDate + ".xml";
            if (File.Exists(MachineFile)) { File.Copy(MachineFile, backupFile, true); }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            foreach (Misc.KeyBindingsOptions.Functions function in MainOpts.KeysOpts.KeysBinddings.Keys)
            {
                if (MainOpts.KeysOpts.KeysBinddings[function] == keyData)
                {
                    if (function == Misc.KeyBindingsOptions.Functions.New && OpMode == OperatingMode.File)
                    { NewFile(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Open && OpMode == OperatingMode.File)
                    { LoadFileFromDialog(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Save && OpMode == OperatingMode.File)
                    { SaveFile(""); }
                    else if (function == Misc.KeyBindingsOptions.Functions.SaveAs && OpMode == OperatingMode.File)
                    { SaveFileFromDialog(""); }
                    else if (function == Misc.KeyBindingsOptions.Functions.SaveAll && OpMode == OperatingMode.File)
                    { SaveAll(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Close && OpMode == OperatingMode.File)
                    { CloseCurrent(true); }
                    else if (function == Misc.KeyBindingsOptions.Functions.CloseAll && OpMode == OperatingMode.File)
                    { CloseAll(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Reprocess && OpMode == OperatingMode.File)
                    { ReprocessFile("", -1); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Reload && OpMode == OperatingMode.File)
                    { ReloadFile(""); }
                    else if (function == Misc.KeyBindingsOptions.Functions.UnDo && OpMode == OperatingMode.File)
                    { CurrentJob.TextForm.Editor.Undo(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.ReDo && OpMode == OperatingMode.File)
                    { CurrentJob.TextForm.Editor.Redo(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Cut && OpMode == OperatingMode.File)
                    { CurrentJob.TextForm.Editor.Cut(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Copy && OpMode == OperatingMode.File)
                    { CurrentJob.TextForm.Editor.Copy(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Paste && OpMode == OperatingMode.File)
                    { CurrentJob.TextForm.Editor.Paste(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Search && OpMode == OperatingMode.File)
                    { FindReplace.ShowFind(); }
                    else if (function == Misc.KeyBindingsOptions.Functions.Replace && OpMode == OperatingMode.File)
                    { FindReplace.ShowReplace(); }
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
