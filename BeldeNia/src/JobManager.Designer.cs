using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BeldeNia
{
    partial class JobManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobManager));
            this.Ribbon = new System.Windows.Forms.Ribbon();
            this.FileTab = new System.Windows.Forms.RibbonTab();
            this.FilePanel = new System.Windows.Forms.RibbonPanel();
            this.NewButton = new System.Windows.Forms.RibbonButton();
            this.OpenButton = new System.Windows.Forms.RibbonButton();
            this.SaveButton = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator1 = new System.Windows.Forms.RibbonSeparator();
            this.SaveAsButton = new System.Windows.Forms.RibbonButton();
            this.SaveAllButton = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator2 = new System.Windows.Forms.RibbonSeparator();
            this.CloseButton = new System.Windows.Forms.RibbonButton();
            this.CloseAllButton = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator3 = new System.Windows.Forms.RibbonSeparator();
            this.ReprocessButton = new System.Windows.Forms.RibbonButton();
            this.ReloadButton = new System.Windows.Forms.RibbonButton();
            this.EditPanel = new System.Windows.Forms.RibbonPanel();
            this.UndoButton = new System.Windows.Forms.RibbonButton();
            this.RedoButton = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator4 = new System.Windows.Forms.RibbonSeparator();
            this.CopyButton = new System.Windows.Forms.RibbonButton();
            this.CutButton = new System.Windows.Forms.RibbonButton();
            this.PasteButton = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator5 = new System.Windows.Forms.RibbonSeparator();
            this.SearchButton = new System.Windows.Forms.RibbonButton();
            this.ReplaceButton = new System.Windows.Forms.RibbonButton();
            this.AboutPanel = new System.Windows.Forms.RibbonPanel();
            this.AboutButton = new System.Windows.Forms.RibbonButton();
            this.ViewTab = new System.Windows.Forms.RibbonTab();
            this.SimulationPanel = new System.Windows.Forms.RibbonPanel();
            this.SimulationGroup1 = new System.Windows.Forms.RibbonItemGroup();
            this.Play1Button = new System.Windows.Forms.RibbonButton();
            this.Play2Button = new System.Windows.Forms.RibbonButton();
            this.Play3Button = new System.Windows.Forms.RibbonButton();
            this.Play4Button = new System.Windows.Forms.RibbonButton();
            this.SimulationGroup2 = new System.Windows.Forms.RibbonItemGroup();
            this.StopButton = new System.Windows.Forms.RibbonButton();
            this.BreakButton = new System.Windows.Forms.RibbonButton();
            this.PreviousButton = new System.Windows.Forms.RibbonButton();
            this.NextButton = new System.Windows.Forms.RibbonButton();
            this.CameraPanel = new System.Windows.Forms.RibbonPanel();
            this.ViewRecenterButton = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator10 = new System.Windows.Forms.RibbonSeparator();
            this.CameraPlaneGroup = new System.Windows.Forms.RibbonItemGroup();
            this.CameraXYButton = new System.Windows.Forms.RibbonButton();
            this.CameraXZButton = new System.Windows.Forms.RibbonButton();
            this.CameraYZButton = new System.Windows.Forms.RibbonButton();
            this.CameraFlippedButton = new System.Windows.Forms.RibbonButton();
            this.CameraPitchGroup = new System.Windows.Forms.RibbonItemGroup();
            this.Pitch0Button = new System.Windows.Forms.RibbonButton();
            this.Pitch90Button = new System.Windows.Forms.RibbonButton();
            this.Pitch180Button = new System.Windows.Forms.RibbonButton();
            this.Pitch270Button = new System.Windows.Forms.RibbonButton();
            this.TreePanel = new System.Windows.Forms.RibbonPanel();
            this.FilterGroup1 = new System.Windows.Forms.RibbonItemGroup();
            this.FilterNoneButton = new System.Windows.Forms.RibbonButton();
            this.FilterSubButton = new System.Windows.Forms.RibbonButton();
            this.FilterToolButton = new System.Windows.Forms.RibbonButton();
            this.ShowHidePanel = new System.Windows.Forms.RibbonPanel();
            this.ShowHideGroup1 = new System.Windows.Forms.RibbonItemGroup();
            this.ShowMatButton = new System.Windows.Forms.RibbonButton();
            this.ShowAxisButton = new System.Windows.Forms.RibbonButton();
            this.ShowRefButton = new System.Windows.Forms.RibbonButton();
            this.ShowHideGroup2 = new System.Windows.Forms.RibbonItemGroup();
            this.ShowToolButton = new System.Windows.Forms.RibbonButton();
            this.ShowDepthButton = new System.Windows.Forms.RibbonButton();
            this.ShowRapidButton = new System.Windows.Forms.RibbonButton();
            this.PanePanel = new System.Windows.Forms.RibbonPanel();
            this.PaneGroup1 = new System.Windows.Forms.RibbonItemGroup();
            this.TextFormPaneButton = new System.Windows.Forms.RibbonButton();
            this.TreeFormPaneButton = new System.Windows.Forms.RibbonButton();
            this.PaneGroup2 = new System.Windows.Forms.RibbonItemGroup();
            this.MoveFormPaneButton = new System.Windows.Forms.RibbonButton();
            this.ToolsFormPaneButton = new System.Windows.Forms.RibbonButton();
            this.FilesPanel = new System.Windows.Forms.RibbonPanel();
            this.MultiFileButton = new System.Windows.Forms.RibbonButton();
            this.ActiveOnlyButton = new System.Windows.Forms.RibbonButton();
            this.OptionsPanel = new System.Windows.Forms.RibbonPanel();
            this.OptionsButton = new System.Windows.Forms.RibbonButton();
            this.ToolsTab = new System.Windows.Forms.RibbonTab();
            this.MachinePanel = new System.Windows.Forms.RibbonPanel();
            this.MachineOptionsButton = new System.Windows.Forms.RibbonButton();
            this.LexerOptionsButton = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator8 = new System.Windows.Forms.RibbonSeparator();
            this.VarsOptions = new System.Windows.Forms.RibbonButton();
            this.KinOptions = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator6 = new System.Windows.Forms.RibbonSeparator();
            this.MachineComboBox = new System.Windows.Forms.RibbonComboBox();
            this.ribbonSeparator7 = new System.Windows.Forms.RibbonSeparator();
            this.MachineGroup1 = new System.Windows.Forms.RibbonItemGroup();
            this.MachineAddButton = new System.Windows.Forms.RibbonButton();
            this.MachineRemoveButton = new System.Windows.Forms.RibbonButton();
            this.MachineGroup2 = new System.Windows.Forms.RibbonItemGroup();
            this.MachineImportButton = new System.Windows.Forms.RibbonButton();
            this.MachineExportButton = new System.Windows.Forms.RibbonButton();
            this.ReportPanel = new System.Windows.Forms.RibbonPanel();
            this.ReportButton = new System.Windows.Forms.RibbonButton();
            this.ScriptPanel = new System.Windows.Forms.RibbonPanel();
            this.MachiningTab = new System.Windows.Forms.RibbonTab();
            this.PartPanel = new System.Windows.Forms.RibbonPanel();
            this.AddPartButton = new System.Windows.Forms.RibbonButton();
            this.RemovePartButton = new System.Windows.Forms.RibbonButton();
            this.OffsetPanel = new System.Windows.Forms.RibbonPanel();
            this.SetOffsetButton = new System.Windows.Forms.RibbonButton();
            this.ClearOffsetButton = new System.Windows.Forms.RibbonButton();
            this.JogPanel = new System.Windows.Forms.RibbonPanel();
            this.JogButton = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator9 = new System.Windows.Forms.RibbonSeparator();
            this.JogPlusGroup = new System.Windows.Forms.RibbonItemGroup();
            this.XP = new System.Windows.Forms.RibbonButton();
            this.YP = new System.Windows.Forms.RibbonButton();
            this.ZP = new System.Windows.Forms.RibbonButton();
            this.ROT_1P = new System.Windows.Forms.RibbonButton();
            this.ROT_2P = new System.Windows.Forms.RibbonButton();
            this.JogMinusGroup = new System.Windows.Forms.RibbonItemGroup();
            this.XM = new System.Windows.Forms.RibbonButton();
            this.YM = new System.Windows.Forms.RibbonButton();
            this.ZM = new System.Windows.Forms.RibbonButton();
            this.ROT_1M = new System.Windows.Forms.RibbonButton();
            this.ROT_2M = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator11 = new System.Windows.Forms.RibbonSeparator();
            this.JogOptionsButton = new System.Windows.Forms.RibbonButton();
            this.DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.SuspendLayout();
            // 
            // Ribbon
            // 
            this.Ribbon.CaptionBarVisible = false;
            this.Ribbon.Cursor = System.Windows.Forms.Cursors.Default;
            this.Ribbon.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Ribbon.Location = new System.Drawing.Point(0, 0);
            this.Ribbon.Minimized = false;
            this.Ribbon.Name = "Ribbon";
            // 
            // 
            // 
            this.Ribbon.OrbDropDown.BorderRoundness = 8;
            this.Ribbon.OrbDropDown.Location = new System.Drawing.Point(0, 0);
            this.Ribbon.OrbDropDown.Name = "";
            this.Ribbon.OrbDropDown.Size = new System.Drawing.Size(527, 447);
            this.Ribbon.OrbDropDown.TabIndex = 0;
            this.Ribbon.OrbStyle = System.Windows.Forms.RibbonOrbStyle.Office_2013;
            this.Ribbon.OrbVisible = false;
            this.Ribbon.RibbonTabFont = new System.Drawing.Font("Trebuchet MS", 9F);
            this.Ribbon.Size = new System.Drawing.Size(1184, 120);
            this.Ribbon.TabIndex = 3;
            this.Ribbon.Tabs.Add(this.FileTab);
            this.Ribbon.Tabs.Add(this.ViewTab);
            this.Ribbon.Tabs.Add(this.ToolsTab);
            this.Ribbon.Tabs.Add(this.MachiningTab);
            this.Ribbon.TabSpacing = 4;
            this.Ribbon.Text = "Ribbon";
            this.Ribbon.ThemeColor = System.Windows.Forms.RibbonTheme.Black;
            // 
            // FileTab
            // 
            this.FileTab.Name = "FileTab";
            this.FileTab.Panels.Add(this.FilePanel);
            this.FileTab.Panels.Add(this.EditPanel);
            this.FileTab.Panels.Add(this.AboutPanel);
            this.FileTab.Text = "File";
            // 
            // FilePanel
            // 
            this.FilePanel.ButtonMoreEnabled = false;
            this.FilePanel.ButtonMoreVisible = false;
            this.FilePanel.Items.Add(this.NewButton);
            this.FilePanel.Items.Add(this.OpenButton);
            this.FilePanel.Items.Add(this.SaveButton);
            this.FilePanel.Items.Add(this.ribbonSeparator1);
            this.FilePanel.Items.Add(this.SaveAsButton);
            this.FilePanel.Items.Add(this.SaveAllButton);
            this.FilePanel.Items.Add(this.ribbonSeparator2);
            this.FilePanel.Items.Add(this.CloseButton);
            this.FilePanel.Items.Add(this.CloseAllButton);
            this.FilePanel.Items.Add(this.ribbonSeparator3);
            this.FilePanel.Items.Add(this.ReprocessButton);
            this.FilePanel.Items.Add(this.ReloadButton);
            this.FilePanel.Name = "FilePanel";
            this.FilePanel.Text = "File";
            // 
            // NewButton
            // 
            this.NewButton.Image = ((System.Drawing.Image)(resources.GetObject("NewButton.Image")));
            this.NewButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("NewButton.LargeImage")));
            this.NewButton.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.NewButton.Name = "NewButton";
            this.NewButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("NewButton.SmallImage")));
            this.NewButton.Text = "New";
            // 
            // OpenButton
            // 
            this.OpenButton.Image = ((System.Drawing.Image)(resources.GetObject("OpenButton.Image")));
            this.OpenButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("OpenButton.LargeImage")));
            this.OpenButton.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("OpenButton.SmallImage")));
            this.OpenButton.Text = "Open";
            // 
            // SaveButton
            // 
            this.SaveButton.Image = ((System.Drawing.Image)(resources.GetObject("SaveButton.Image")));
            this.SaveButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("SaveButton.LargeImage")));
            this.SaveButton.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("SaveButton.SmallImage")));
            this.SaveButton.Text = "Save";
            // 
            // ribbonSeparator1
            // 
            this.ribbonSeparator1.Name = "ribbonSeparator1";
            // 
            // SaveAsButton
            // 
            this.SaveAsButton.Image = ((System.Drawing.Image)(resources.GetObject("SaveAsButton.Image")));
            this.SaveAsButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("SaveAsButton.LargeImage")));
            this.SaveAsButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.SaveAsButton.Name = "SaveAsButton";
            this.SaveAsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("SaveAsButton.SmallImage")));
            this.SaveAsButton.Text = "Save As";
            // 
            // SaveAllButton
            // 
            this.SaveAllButton.Image = ((System.Drawing.Image)(resources.GetObject("SaveAllButton.Image")));
            this.SaveAllButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("SaveAllButton.LargeImage")));
            this.SaveAllButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.SaveAllButton.Name = "SaveAllButton";
            this.SaveAllButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("SaveAllButton.SmallImage")));
            this.SaveAllButton.Text = "Save All";
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.Name = "ribbonSeparator2";
            // 
            // CloseButton
            // 
            this.CloseButton.Image = ((System.Drawing.Image)(resources.GetObject("CloseButton.Image")));
            this.CloseButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("CloseButton.LargeImage")));
            this.CloseButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("CloseButton.SmallImage")));
            this.CloseButton.Text = "Close";
            // 
            // CloseAllButton
            // 
            this.CloseAllButton.Image = ((System.Drawing.Image)(resources.GetObject("CloseAllButton.Image")));
            this.CloseAllButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("CloseAllButton.LargeImage")));
            this.CloseAllButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.CloseAllButton.Name = "CloseAllButton";
            this.CloseAllButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("CloseAllButton.SmallImage")));
            this.CloseAllButton.Text = "Close All";
            // 
            // ribbonSeparator3
            // 
            this.ribbonSeparator3.Name = "ribbonSeparator3";
            // 
            // ReprocessButton
            // 
            this.ReprocessButton.Image = ((System.Drawing.Image)(resources.GetObject("ReprocessButton.Image")));
            this.ReprocessButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ReprocessButton.LargeImage")));
            this.ReprocessButton.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ReprocessButton.Name = "ReprocessButton";
            this.ReprocessButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ReprocessButton.SmallImage")));
            this.ReprocessButton.Text = "Reprocess";
            // 
            // ReloadButton
            // 
            this.ReloadButton.Image = ((System.Drawing.Image)(resources.GetObject("ReloadButton.Image")));
            this.ReloadButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ReloadButton.LargeImage")));
            this.ReloadButton.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ReloadButton.Name = "ReloadButton";
            this.ReloadButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ReloadButton.SmallImage")));
            this.ReloadButton.Text = "Reload";
            // 
            // EditPanel
            // 
            this.EditPanel.ButtonMoreEnabled = false;
            this.EditPanel.ButtonMoreVisible = false;
            this.EditPanel.Items.Add(this.UndoButton);
            this.EditPanel.Items.Add(this.RedoButton);
            this.EditPanel.Items.Add(this.ribbonSeparator4);
            this.EditPanel.Items.Add(this.CopyButton);
            this.EditPanel.Items.Add(this.CutButton);
            this.EditPanel.Items.Add(this.PasteButton);
            this.EditPanel.Items.Add(this.ribbonSeparator5);
            this.EditPanel.Items.Add(this.SearchButton);
            this.EditPanel.Items.Add(this.ReplaceButton);
            this.EditPanel.Name = "EditPanel";
            this.EditPanel.Text = "Edit";
            // 
            // UndoButton
            // 
            this.UndoButton.Image = ((System.Drawing.Image)(resources.GetObject("UndoButton.Image")));
            this.UndoButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("UndoButton.LargeImage")));
            this.UndoButton.Name = "UndoButton";
            this.UndoButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("UndoButton.SmallImage")));
            this.UndoButton.Text = "Undo";
            // 
            // RedoButton
            // 
            this.RedoButton.Image = ((System.Drawing.Image)(resources.GetObject("RedoButton.Image")));
            this.RedoButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("RedoButton.LargeImage")));
            this.RedoButton.Name = "RedoButton";
            this.RedoButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("RedoButton.SmallImage")));
            this.RedoButton.Text = "Redo";
            // 
            // ribbonSeparator4
            // 
            this.ribbonSeparator4.Name = "ribbonSeparator4";
            // 
            // CopyButton
            // 
            this.CopyButton.Image = ((System.Drawing.Image)(resources.GetObject("CopyButton.Image")));
            this.CopyButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("CopyButton.LargeImage")));
            this.CopyButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("CopyButton.SmallImage")));
            this.CopyButton.Text = "Copy";
            // 
            // CutButton
            // 
            this.CutButton.Image = ((System.Drawing.Image)(resources.GetObject("CutButton.Image")));
            this.CutButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("CutButton.LargeImage")));
            this.CutButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.CutButton.Name = "CutButton";
            this.CutButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("CutButton.SmallImage")));
            this.CutButton.Text = "Cut";
            // 
            // PasteButton
            // 
            this.PasteButton.Image = ((System.Drawing.Image)(resources.GetObject("PasteButton.Image")));
            this.PasteButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("PasteButton.LargeImage")));
            this.PasteButton.Name = "PasteButton";
            this.PasteButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("PasteButton.SmallImage")));
            this.PasteButton.Text = "Paste";
            // 
            // ribbonSeparator5
            // 
            this.ribbonSeparator5.Name = "ribbonSeparator5";
            // 
            // SearchButton
            // 
            this.SearchButton.Image = ((System.Drawing.Image)(resources.GetObject("SearchButton.Image")));
            this.SearchButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("SearchButton.LargeImage")));
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("SearchButton.SmallImage")));
            this.SearchButton.Text = "Search";
            // 
            // ReplaceButton
            // 
            this.ReplaceButton.Image = ((System.Drawing.Image)(resources.GetObject("ReplaceButton.Image")));
            this.ReplaceButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ReplaceButton.LargeImage")));
            this.ReplaceButton.Name = "ReplaceButton";
            this.ReplaceButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ReplaceButton.SmallImage")));
            this.ReplaceButton.Text = "Replace";
            // 
            // AboutPanel
            // 
            this.AboutPanel.ButtonMoreEnabled = false;
            this.AboutPanel.ButtonMoreVisible = false;
            this.AboutPanel.Items.Add(this.AboutButton);
            this.AboutPanel.Name = "AboutPanel";
            this.AboutPanel.Text = "About";
            // 
            // AboutButton
            // 
            this.AboutButton.Image = ((System.Drawing.Image)(resources.GetObject("AboutButton.Image")));
            this.AboutButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("AboutButton.LargeImage")));
            this.AboutButton.Name = "AboutButton";
            this.AboutButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("AboutButton.SmallImage")));
            this.AboutButton.Text = "";
            // 
            // ViewTab
            // 
            this.ViewTab.Name = "ViewTab";
            this.ViewTab.Panels.Add(this.SimulationPanel);
            this.ViewTab.Panels.Add(this.CameraPanel);
            this.ViewTab.Panels.Add(this.TreePanel);
            this.ViewTab.Panels.Add(this.ShowHidePanel);
            this.ViewTab.Panels.Add(this.PanePanel);
            this.ViewTab.Panels.Add(this.FilesPanel);
            this.ViewTab.Panels.Add(this.OptionsPanel);
            this.ViewTab.Text = "View";
            // 
            // SimulationPanel
            // 
            this.SimulationPanel.ButtonMoreEnabled = false;
            this.SimulationPanel.ButtonMoreVisible = false;
            this.SimulationPanel.Items.Add(this.SimulationGroup1);
            this.SimulationPanel.Items.Add(this.SimulationGroup2);
            this.SimulationPanel.Name = "SimulationPanel";
            this.SimulationPanel.Text = "Simulation";
            // 
            // SimulationGroup1
            // 
            this.SimulationGroup1.Items.Add(this.Play1Button);
            this.SimulationGroup1.Items.Add(this.Play2Button);
            this.SimulationGroup1.Items.Add(this.Play3Button);
            this.SimulationGroup1.Items.Add(this.Play4Button);
            this.SimulationGroup1.Name = "SimulationGroup1";
            this.SimulationGroup1.Text = "Simulation1";
            // 
            // Play1Button
            // 
            this.Play1Button.Image = ((System.Drawing.Image)(resources.GetObject("Play1Button.Image")));
            this.Play1Button.LargeImage = ((System.Drawing.Image)(resources.GetObject("Play1Button.LargeImage")));
            this.Play1Button.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.Play1Button.Name = "Play1Button";
            this.Play1Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("Play1Button.SmallImage")));
            this.Play1Button.Text = "Play";
            // 
            // Play2Button
            // 
            this.Play2Button.Image = ((System.Drawing.Image)(resources.GetObject("Play2Button.Image")));
            this.Play2Button.LargeImage = ((System.Drawing.Image)(resources.GetObject("Play2Button.LargeImage")));
            this.Play2Button.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.Play2Button.Name = "Play2Button";
            this.Play2Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("Play2Button.SmallImage")));
            this.Play2Button.Text = "Play";
            // 
            // Play3Button
            // 
            this.Play3Button.Image = ((System.Drawing.Image)(resources.GetObject("Play3Button.Image")));
            this.Play3Button.LargeImage = ((System.Drawing.Image)(resources.GetObject("Play3Button.LargeImage")));
            this.Play3Button.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.Play3Button.Name = "Play3Button";
            this.Play3Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("Play3Button.SmallImage")));
            this.Play3Button.Text = "Play";
            // 
            // Play4Button
            // 
            this.Play4Button.Image = ((System.Drawing.Image)(resources.GetObject("Play4Button.Image")));
            this.Play4Button.LargeImage = ((System.Drawing.Image)(resources.GetObject("Play4Button.LargeImage")));
            this.Play4Button.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.Play4Button.Name = "Play4Button";
            this.Play4Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("Play4Button.SmallImage")));
            this.Play4Button.Text = "Play";
            // 
            // SimulationGroup2
            // 
            this.SimulationGroup2.Items.Add(this.StopButton);
            this.SimulationGroup2.Items.Add(this.BreakButton);
            this.SimulationGroup2.Items.Add(this.PreviousButton);
            this.SimulationGroup2.Items.Add(this.NextButton);
            this.SimulationGroup2.Name = "SimulationGroup2";
            this.SimulationGroup2.Text = "Simulation2";
            // 
            // StopButton
            // 
            this.StopButton.Image = ((System.Drawing.Image)(resources.GetObject("StopButton.Image")));
            this.StopButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("StopButton.LargeImage")));
            this.StopButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.StopButton.Name = "StopButton";
            this.StopButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("StopButton.SmallImage")));
            this.StopButton.Text = "Stop";
            // 
            // BreakButton
            // 
            this.BreakButton.Image = ((System.Drawing.Image)(resources.GetObject("BreakButton.Image")));
            this.BreakButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("BreakButton.LargeImage")));
            this.BreakButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.BreakButton.Name = "BreakButton";
            this.BreakButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("BreakButton.SmallImage")));
            this.BreakButton.Text = "Break";
            // 
            // PreviousButton
            // 
            this.PreviousButton.Image = ((System.Drawing.Image)(resources.GetObject("PreviousButton.Image")));
            this.PreviousButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("PreviousButton.LargeImage")));
            this.PreviousButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("PreviousButton.SmallImage")));
            this.PreviousButton.Text = "Previous";
            // 
            // NextButton
            // 
            this.NextButton.Image = ((System.Drawing.Image)(resources.GetObject("NextButton.Image")));
            this.NextButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("NextButton.LargeImage")));
            this.NextButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.NextButton.Name = "NextButton";
            this.NextButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("NextButton.SmallImage")));
            this.NextButton.Text = "Next";
            // 
            // CameraPanel
            // 
            this.CameraPanel.ButtonMoreEnabled = false;
            this.CameraPanel.ButtonMoreVisible = false;
            this.CameraPanel.Items.Add(this.ViewRecenterButton);
            this.CameraPanel.Items.Add(this.ribbonSeparator10);
            this.CameraPanel.Items.Add(this.CameraPlaneGroup);
            this.CameraPanel.Items.Add(this.CameraPitchGroup);
            this.CameraPanel.Name = "CameraPanel";
            this.CameraPanel.Text = "Camera";
            // 
            // ViewRecenterButton
            // 
            this.ViewRecenterButton.Image = ((System.Drawing.Image)(resources.GetObject("ViewRecenterButton.Image")));
            this.ViewRecenterButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ViewRecenterButton.LargeImage")));
            this.ViewRecenterButton.Name = "ViewRecenterButton";
            this.ViewRecenterButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ViewRecenterButton.SmallImage")));
            this.ViewRecenterButton.Text = "Recenter";
            // 
            // ribbonSeparator10
            // 
            this.ribbonSeparator10.Name = "ribbonSeparator10";
            // 
            // CameraPlaneGroup
            // 
            this.CameraPlaneGroup.Items.Add(this.CameraXYButton);
            this.CameraPlaneGroup.Items.Add(this.CameraXZButton);
            this.CameraPlaneGroup.Items.Add(this.CameraYZButton);
            this.CameraPlaneGroup.Items.Add(this.CameraFlippedButton);
            this.CameraPlaneGroup.Name = "CameraPlaneGroup";
            this.CameraPlaneGroup.Text = "Camera Plane";
            // 
            // CameraXYButton
            // 
            this.CameraXYButton.Image = ((System.Drawing.Image)(resources.GetObject("CameraXYButton.Image")));
            this.CameraXYButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("CameraXYButton.LargeImage")));
            this.CameraXYButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.CameraXYButton.Name = "CameraXYButton";
            this.CameraXYButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("CameraXYButton.SmallImage")));
            this.CameraXYButton.Text = "XY";
            // 
            // CameraXZButton
            // 
            this.CameraXZButton.Image = ((System.Drawing.Image)(resources.GetObject("CameraXZButton.Image")));
            this.CameraXZButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("CameraXZButton.LargeImage")));
            this.CameraXZButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.CameraXZButton.Name = "CameraXZButton";
            this.CameraXZButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("CameraXZButton.SmallImage")));
            this.CameraXZButton.Text = "XZ";
            // 
            // CameraYZButton
            // 
            this.CameraYZButton.Image = ((System.Drawing.Image)(resources.GetObject("CameraYZButton.Image")));
            this.CameraYZButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("CameraYZButton.LargeImage")));
            this.CameraYZButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.CameraYZButton.Name = "CameraYZButton";
            this.CameraYZButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("CameraYZButton.SmallImage")));
            this.CameraYZButton.Text = "YX";
            // 
            // CameraFlippedButton
            // 
            this.CameraFlippedButton.Image = ((System.Drawing.Image)(resources.GetObject("CameraFlippedButton.Image")));
            this.CameraFlippedButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("CameraFlippedButton.LargeImage")));
            this.CameraFlippedButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.CameraFlippedButton.Name = "CameraFlippedButton";
            this.CameraFlippedButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("CameraFlippedButton.SmallImage")));
            this.CameraFlippedButton.Text = "Flip";
            // 
            // CameraPitchGroup
            // 
            this.CameraPitchGroup.Items.Add(this.Pitch0Button);
            this.CameraPitchGroup.Items.Add(this.Pitch90Button);
            this.CameraPitchGroup.Items.Add(this.Pitch180Button);
            this.CameraPitchGroup.Items.Add(this.Pitch270Button);
            this.CameraPitchGroup.Name = "CameraPitchGroup";
            this.CameraPitchGroup.Text = "Camera Pitch";
            // 
            // Pitch0Button
            // 
            this.Pitch0Button.Image = ((System.Drawing.Image)(resources.GetObject("Pitch0Button.Image")));
            this.Pitch0Button.LargeImage = ((System.Drawing.Image)(resources.GetObject("Pitch0Button.LargeImage")));
            this.Pitch0Button.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.Pitch0Button.Name = "Pitch0Button";
            this.Pitch0Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("Pitch0Button.SmallImage")));
            this.Pitch0Button.Text = "Pitch 0";
            // 
            // Pitch90Button
            // 
            this.Pitch90Button.Image = ((System.Drawing.Image)(resources.GetObject("Pitch90Button.Image")));
            this.Pitch90Button.LargeImage = ((System.Drawing.Image)(resources.GetObject("Pitch90Button.LargeImage")));
            this.Pitch90Button.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.Pitch90Button.Name = "Pitch90Button";
            this.Pitch90Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("Pitch90Button.SmallImage")));
            this.Pitch90Button.Text = "Pitch 90";
            // 
            // Pitch180Button
            // 
            this.Pitch180Button.Image = ((System.Drawing.Image)(resources.GetObject("Pitch180Button.Image")));
            this.Pitch180Button.LargeImage = ((System.Drawing.Image)(resources.GetObject("Pitch180Button.LargeImage")));
            this.Pitch180Button.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.Pitch180Button.Name = "Pitch180Button";
            this.Pitch180Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("Pitch180Button.SmallImage")));
            this.Pitch180Button.Text = "Pitch 180";
            // 
            // Pitch270Button
            // 
            this.Pitch270Button.Image = ((System.Drawing.Image)(resources.GetObject("Pitch270Button.Image")));
            this.Pitch270Button.LargeImage = ((System.Drawing.Image)(resources.GetObject("Pitch270Button.LargeImage")));
            this.Pitch270Button.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.Pitch270Button.Name = "Pitch270Button";
            this.Pitch270Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("Pitch270Button.SmallImage")));
            this.Pitch270Button.Text = "Pitch 270";
            // 
            // TreePanel
            // 
            this.TreePanel.ButtonMoreEnabled = false;
            this.TreePanel.ButtonMoreVisible = false;
            this.TreePanel.Items.Add(this.FilterGroup1);
            this.TreePanel.Name = "TreePanel";
            this.TreePanel.Text = "Tree";
            // 
            // FilterGroup1
            // 
            this.FilterGroup1.Items.Add(this.FilterNoneButton);
            this.FilterGroup1.Items.Add(this.FilterSubButton);
            this.FilterGroup1.Items.Add(this.FilterToolButton);
            this.FilterGroup1.Name = "FilterGroup1";
            this.FilterGroup1.Text = "Tree";
            // 
            // FilterNoneButton
            // 
            this.FilterNoneButton.Image = ((System.Drawing.Image)(resources.GetObject("FilterNoneButton.Image")));
            this.FilterNoneButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("FilterNoneButton.LargeImage")));
            this.FilterNoneButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.FilterNoneButton.Name = "FilterNoneButton";
            this.FilterNoneButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("FilterNoneButton.SmallImage")));
            this.FilterNoneButton.Text = "No Filter";
            // 
            // FilterSubButton
            // 
            this.FilterSubButton.Image = ((System.Drawing.Image)(resources.GetObject("FilterSubButton.Image")));
            this.FilterSubButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("FilterSubButton.LargeImage")));
            this.FilterSubButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.FilterSubButton.Name = "FilterSubButton";
            this.FilterSubButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("FilterSubButton.SmallImage")));
            this.FilterSubButton.Text = "Sub Filter";
            // 
            // FilterToolButton
            // 
            this.FilterToolButton.Image = ((System.Drawing.Image)(resources.GetObject("FilterToolButton.Image")));
            this.FilterToolButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("FilterToolButton.LargeImage")));
            this.FilterToolButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.FilterToolButton.Name = "FilterToolButton";
            this.FilterToolButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("FilterToolButton.SmallImage")));
            this.FilterToolButton.Text = "Tool Filter";
            // 
            // ShowHidePanel
            // 
            this.ShowHidePanel.ButtonMoreEnabled = false;
            this.ShowHidePanel.ButtonMoreVisible = false;
            this.ShowHidePanel.Items.Add(this.ShowHideGroup1);
            this.ShowHidePanel.Items.Add(this.ShowHideGroup2);
            this.ShowHidePanel.Name = "ShowHidePanel";
            this.ShowHidePanel.Text = "Show/Hide";
            // 
            // ShowHideGroup1
            // 
            this.ShowHideGroup1.Items.Add(this.ShowMatButton);
            this.ShowHideGroup1.Items.Add(this.ShowAxisButton);
            this.ShowHideGroup1.Items.Add(this.ShowRefButton);
            this.ShowHideGroup1.Name = "ShowHideGroup1";
            this.ShowHideGroup1.Text = "Show/Hide";
            // 
            // ShowMatButton
            // 
            this.ShowMatButton.Image = ((System.Drawing.Image)(resources.GetObject("ShowMatButton.Image")));
            this.ShowMatButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ShowMatButton.LargeImage")));
            this.ShowMatButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ShowMatButton.Name = "ShowMatButton";
            this.ShowMatButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ShowMatButton.SmallImage")));
            this.ShowMatButton.Text = "Material";
            // 
            // ShowAxisButton
            // 
            this.ShowAxisButton.Image = ((System.Drawing.Image)(resources.GetObject("ShowAxisButton.Image")));
            this.ShowAxisButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ShowAxisButton.LargeImage")));
            this.ShowAxisButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ShowAxisButton.Name = "ShowAxisButton";
            this.ShowAxisButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ShowAxisButton.SmallImage")));
            this.ShowAxisButton.Text = "Axis";
            // 
            // ShowRefButton
            // 
            this.ShowRefButton.Image = ((System.Drawing.Image)(resources.GetObject("ShowRefButton.Image")));
            this.ShowRefButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ShowRefButton.LargeImage")));
            this.ShowRefButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ShowRefButton.Name = "ShowRefButton";
            this.ShowRefButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ShowRefButton.SmallImage")));
            this.ShowRefButton.Text = "Reference";
            // 
            // ShowHideGroup2
            // 
            this.ShowHideGroup2.Items.Add(this.ShowToolButton);
            this.ShowHideGroup2.Items.Add(this.ShowDepthButton);
            this.ShowHideGroup2.Items.Add(this.ShowRapidButton);
            this.ShowHideGroup2.Name = "ShowHideGroup2";
            this.ShowHideGroup2.Text = "ribbonItemGroup1";
            // 
            // ShowToolButton
            // 
            this.ShowToolButton.Image = ((System.Drawing.Image)(resources.GetObject("ShowToolButton.Image")));
            this.ShowToolButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ShowToolButton.LargeImage")));
            this.ShowToolButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ShowToolButton.Name = "ShowToolButton";
            this.ShowToolButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ShowToolButton.SmallImage")));
            this.ShowToolButton.Text = "Tool";
            // 
            // ShowDepthButton
            // 
            this.ShowDepthButton.Image = ((System.Drawing.Image)(resources.GetObject("ShowDepthButton.Image")));
            this.ShowDepthButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ShowDepthButton.LargeImage")));
            this.ShowDepthButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ShowDepthButton.Name = "ShowDepthButton";
            this.ShowDepthButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ShowDepthButton.SmallImage")));
            this.ShowDepthButton.Text = "Depth";
            this.ShowDepthButton.Visible = false;
            // 
            // ShowRapidButton
            // 
            this.ShowRapidButton.Image = ((System.Drawing.Image)(resources.GetObject("ShowRapidButton.Image")));
            this.ShowRapidButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ShowRapidButton.LargeImage")));
            this.ShowRapidButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ShowRapidButton.Name = "ShowRapidButton";
            this.ShowRapidButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ShowRapidButton.SmallImage")));
            this.ShowRapidButton.Text = "Rapid";
            // 
            // PanePanel
            // 
            this.PanePanel.ButtonMoreEnabled = false;
            this.PanePanel.ButtonMoreVisible = false;
            this.PanePanel.Items.Add(this.PaneGroup1);
            this.PanePanel.Items.Add(this.PaneGroup2);
            this.PanePanel.Name = "PanePanel";
            this.PanePanel.Text = "Panes";
            // 
            // PaneGroup1
            // 
            this.PaneGroup1.Items.Add(this.TextFormPaneButton);
            this.PaneGroup1.Items.Add(this.TreeFormPaneButton);
            this.PaneGroup1.Name = "PaneGroup1";
            this.PaneGroup1.Text = "ribbonItemGroup4";
            // 
            // TextFormPaneButton
            // 
            this.TextFormPaneButton.Image = ((System.Drawing.Image)(resources.GetObject("TextFormPaneButton.Image")));
            this.TextFormPaneButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("TextFormPaneButton.LargeImage")));
            this.TextFormPaneButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.TextFormPaneButton.Name = "TextFormPaneButton";
            this.TextFormPaneButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("TextFormPaneButton.SmallImage")));
            this.TextFormPaneButton.Text = "NC";
            // 
            // TreeFormPaneButton
            // 
            this.TreeFormPaneButton.Image = ((System.Drawing.Image)(resources.GetObject("TreeFormPaneButton.Image")));
            this.TreeFormPaneButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("TreeFormPaneButton.LargeImage")));
            this.TreeFormPaneButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.TreeFormPaneButton.Name = "TreeFormPaneButton";
            this.TreeFormPaneButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("TreeFormPaneButton.SmallImage")));
            this.TreeFormPaneButton.Text = "Tree";
            // 
            // PaneGroup2
            // 
            this.PaneGroup2.Items.Add(this.MoveFormPaneButton);
            this.PaneGroup2.Items.Add(this.ToolsFormPaneButton);
            this.PaneGroup2.Name = "PaneGroup2";
            this.PaneGroup2.Text = "ribbonItemGroup6";
            // 
            // MoveFormPaneButton
            // 
            this.MoveFormPaneButton.Image = ((System.Drawing.Image)(resources.GetObject("MoveFormPaneButton.Image")));
            this.MoveFormPaneButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("MoveFormPaneButton.LargeImage")));
            this.MoveFormPaneButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.MoveFormPaneButton.Name = "MoveFormPaneButton";
            this.MoveFormPaneButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("MoveFormPaneButton.SmallImage")));
            this.MoveFormPaneButton.Text = "Properties";
            // 
            // ToolsFormPaneButton
            // 
            this.ToolsFormPaneButton.Image = ((System.Drawing.Image)(resources.GetObject("ToolsFormPaneButton.Image")));
            this.ToolsFormPaneButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ToolsFormPaneButton.LargeImage")));
            this.ToolsFormPaneButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ToolsFormPaneButton.Name = "ToolsFormPaneButton";
            this.ToolsFormPaneButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ToolsFormPaneButton.SmallImage")));
            this.ToolsFormPaneButton.Text = "ribbonButton2";
            // 
            // FilesPanel
            // 
            this.FilesPanel.ButtonMoreEnabled = false;
            this.FilesPanel.ButtonMoreVisible = false;
            this.FilesPanel.Items.Add(this.MultiFileButton);
            this.FilesPanel.Items.Add(this.ActiveOnlyButton);
            this.FilesPanel.Name = "FilesPanel";
            this.FilesPanel.Text = "Files";
            // 
            // MultiFileButton
            // 
            this.MultiFileButton.Image = ((System.Drawing.Image)(resources.GetObject("MultiFileButton.Image")));
            this.MultiFileButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("MultiFileButton.LargeImage")));
            this.MultiFileButton.Name = "MultiFileButton";
            this.MultiFileButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("MultiFileButton.SmallImage")));
            this.MultiFileButton.Text = "Multi Files";
            // 
            // ActiveOnlyButton
            // 
            this.ActiveOnlyButton.Image = ((System.Drawing.Image)(resources.GetObject("ActiveOnlyButton.Image")));
            this.ActiveOnlyButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ActiveOnlyButton.LargeImage")));
            this.ActiveOnlyButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ActiveOnlyButton.Name = "ActiveOnlyButton";
            this.ActiveOnlyButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ActiveOnlyButton.SmallImage")));
            this.ActiveOnlyButton.Text = "Active Only";
            this.ActiveOnlyButton.Visible = false;
            // 
            // OptionsPanel
            // 
            this.OptionsPanel.ButtonMoreEnabled = false;
            this.OptionsPanel.ButtonMoreVisible = false;
            this.OptionsPanel.Items.Add(this.OptionsButton);
            this.OptionsPanel.Name = "OptionsPanel";
            this.OptionsPanel.Text = "Options";
            // 
            // OptionsButton
            // 
            this.OptionsButton.Image = ((System.Drawing.Image)(resources.GetObject("OptionsButton.Image")));
            this.OptionsButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("OptionsButton.LargeImage")));
            this.OptionsButton.Name = "OptionsButton";
            this.OptionsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("OptionsButton.SmallImage")));
            this.OptionsButton.Text = "Options";
            // 
            // ToolsTab
            // 
            this.ToolsTab.Name = "ToolsTab";
            this.ToolsTab.Panels.Add(this.MachinePanel);
            this.ToolsTab.Panels.Add(this.ReportPanel);
            this.ToolsTab.Panels.Add(this.ScriptPanel);
            this.ToolsTab.Text = "Tools";
            // 
            // MachinePanel
            // 
            this.MachinePanel.ButtonMoreEnabled = false;
            this.MachinePanel.ButtonMoreVisible = false;
            this.MachinePanel.Items.Add(this.MachineOptionsButton);
            this.MachinePanel.Items.Add(this.LexerOptionsButton);
            this.MachinePanel.Items.Add(this.ribbonSeparator8);
            this.MachinePanel.Items.Add(this.VarsOptions);
            this.MachinePanel.Items.Add(this.KinOptions);
            this.MachinePanel.Items.Add(this.ribbonSeparator6);
            this.MachinePanel.Items.Add(this.MachineComboBox);
            this.MachinePanel.Items.Add(this.ribbonSeparator7);
            this.MachinePanel.Items.Add(this.MachineGroup1);
            this.MachinePanel.Items.Add(this.MachineGroup2);
            this.MachinePanel.Name = "MachinePanel";
            this.MachinePanel.Text = "Machine";
            // 
            // MachineOptionsButton
            // 
            this.MachineOptionsButton.Image = ((System.Drawing.Image)(resources.GetObject("MachineOptionsButton.Image")));
            this.MachineOptionsButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("MachineOptionsButton.LargeImage")));
            this.MachineOptionsButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.MachineOptionsButton.Name = "MachineOptionsButton";
            this.MachineOptionsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("MachineOptionsButton.SmallImage")));
            this.MachineOptionsButton.Text = "Machine Options";
            // 
            // LexerOptionsButton
            // 
            this.LexerOptionsButton.Image = ((System.Drawing.Image)(resources.GetObject("LexerOptionsButton.Image")));
            this.LexerOptionsButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("LexerOptionsButton.LargeImage")));
            this.LexerOptionsButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.LexerOptionsButton.Name = "LexerOptionsButton";
            this.LexerOptionsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("LexerOptionsButton.SmallImage")));
            this.LexerOptionsButton.Text = "Lexer Options";
            // 
            // ribbonSeparator8
            // 
            this.ribbonSeparator8.Name = "ribbonSeparator8";
            // 
            // VarsOptions
            // 
            this.VarsOptions.Image = ((System.Drawing.Image)(resources.GetObject("VarsOptions.Image")));
            this.VarsOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("VarsOptions.LargeImage")));
            this.VarsOptions.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.VarsOptions.Name = "VarsOptions";
            this.VarsOptions.SmallImage = ((System.Drawing.Image)(resources.GetObject("VarsOptions.SmallImage")));
            this.VarsOptions.Text = "Variables";
            // 
            // KinOptions
            // 
            this.KinOptions.Image = ((System.Drawing.Image)(resources.GetObject("KinOptions.Image")));
            this.KinOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("KinOptions.LargeImage")));
            this.KinOptions.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.KinOptions.Name = "KinOptions";
            this.KinOptions.SmallImage = ((System.Drawing.Image)(resources.GetObject("KinOptions.SmallImage")));
            this.KinOptions.Text = "Kinematics";
            // 
            // ribbonSeparator6
            // 
            this.ribbonSeparator6.Name = "ribbonSeparator6";
            // 
            // MachineComboBox
            // 
            this.MachineComboBox.AllowTextEdit = false;
            this.MachineComboBox.Name = "MachineComboBox";
            this.MachineComboBox.SelectedIndex = -1;
            this.MachineComboBox.Text = "Machine";
            this.MachineComboBox.TextBoxText = "";
            this.MachineComboBox.TextBoxWidth = 120;
            // 
            // ribbonSeparator7
            // 
            this.ribbonSeparator7.Name = "ribbonSeparator7";
            // 
            // MachineGroup1
            // 
            this.MachineGroup1.Items.Add(this.MachineAddButton);
            this.MachineGroup1.Items.Add(this.MachineRemoveButton);
            this.MachineGroup1.Name = "MachineGroup1";
            this.MachineGroup1.Text = "ribbonItemGroup4";
            // 
            // MachineAddButton
            // 
            this.MachineAddButton.Image = ((System.Drawing.Image)(resources.GetObject("MachineAddButton.Image")));
            this.MachineAddButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("MachineAddButton.LargeImage")));
            this.MachineAddButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.MachineAddButton.Name = "MachineAddButton";
            this.MachineAddButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("MachineAddButton.SmallImage")));
            this.MachineAddButton.Text = "Add Machine";
            // 
            // MachineRemoveButton
            // 
            this.MachineRemoveButton.Image = ((System.Drawing.Image)(resources.GetObject("MachineRemoveButton.Image")));
            this.MachineRemoveButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("MachineRemoveButton.LargeImage")));
            this.MachineRemoveButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.MachineRemoveButton.Name = "MachineRemoveButton";
            this.MachineRemoveButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("MachineRemoveButton.SmallImage")));
            this.MachineRemoveButton.Text = "Remove Machine";
            // 
            // MachineGroup2
            // 
            this.MachineGroup2.Items.Add(this.MachineImportButton);
            this.MachineGroup2.Items.Add(this.MachineExportButton);
            this.MachineGroup2.Name = "MachineGroup2";
            this.MachineGroup2.Text = "ribbonItemGroup5";
            // 
            // MachineImportButton
            // 
            this.MachineImportButton.Image = ((System.Drawing.Image)(resources.GetObject("MachineImportButton.Image")));
            this.MachineImportButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("MachineImportButton.LargeImage")));
            this.MachineImportButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.MachineImportButton.Name = "MachineImportButton";
            this.MachineImportButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("MachineImportButton.SmallImage")));
            this.MachineImportButton.Text = "Import Machine";
            // 
            // MachineExportButton
            // 
            this.MachineExportButton.Image = ((System.Drawing.Image)(resources.GetObject("MachineExportButton.Image")));
            this.MachineExportButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("MachineExportButton.LargeImage")));
            this.MachineExportButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.MachineExportButton.Name = "MachineExportButton";
            this.MachineExportButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("MachineExportButton.SmallImage")));
            this.MachineExportButton.Text = "Machine Export";
            // 
            // ReportPanel
            // 
            this.ReportPanel.ButtonMoreEnabled = false;
            this.ReportPanel.ButtonMoreVisible = false;
            this.ReportPanel.Items.Add(this.ReportButton);
            this.ReportPanel.Name = "ReportPanel";
            this.ReportPanel.Text = "Report";
            // 
            // ReportButton
            // 
            this.ReportButton.Image = ((System.Drawing.Image)(resources.GetObject("ReportButton.Image")));
            this.ReportButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ReportButton.LargeImage")));
            this.ReportButton.Name = "ReportButton";
            this.ReportButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ReportButton.SmallImage")));
            this.ReportButton.Text = "Report";
            // 
            // ScriptPanel
            // 
            this.ScriptPanel.ButtonMoreEnabled = false;
            this.ScriptPanel.ButtonMoreVisible = false;
            this.ScriptPanel.Name = "ScriptPanel";
            this.ScriptPanel.Text = "Scripts";
            // 
            // MachiningTab
            // 
            this.MachiningTab.Name = "MachiningTab";
            this.MachiningTab.Panels.Add(this.PartPanel);
            this.MachiningTab.Panels.Add(this.OffsetPanel);
            this.MachiningTab.Panels.Add(this.JogPanel);
            this.MachiningTab.Text = "Machining";
            // 
            // PartPanel
            // 
            this.PartPanel.ButtonMoreEnabled = false;
            this.PartPanel.ButtonMoreVisible = false;
            this.PartPanel.Items.Add(this.AddPartButton);
            this.PartPanel.Items.Add(this.RemovePartButton);
            this.PartPanel.Name = "PartPanel";
            this.PartPanel.Text = "Part";
            // 
            // AddPartButton
            // 
            this.AddPartButton.Image = ((System.Drawing.Image)(resources.GetObject("AddPartButton.Image")));
            this.AddPartButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("AddPartButton.LargeImage")));
            this.AddPartButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.AddPartButton.Name = "AddPartButton";
            this.AddPartButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("AddPartButton.SmallImage")));
            this.AddPartButton.Text = "Add Part";
            // 
            // RemovePartButton
            // 
            this.RemovePartButton.Image = ((System.Drawing.Image)(resources.GetObject("RemovePartButton.Image")));
            this.RemovePartButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("RemovePartButton.LargeImage")));
            this.RemovePartButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.RemovePartButton.Name = "RemovePartButton";
            this.RemovePartButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("RemovePartButton.SmallImage")));
            this.RemovePartButton.Text = "Remove Part";
            // 
            // OffsetPanel
            // 
            this.OffsetPanel.ButtonMoreEnabled = false;
            this.OffsetPanel.ButtonMoreVisible = false;
            this.OffsetPanel.Items.Add(this.SetOffsetButton);
            this.OffsetPanel.Items.Add(this.ClearOffsetButton);
            this.OffsetPanel.Name = "OffsetPanel";
            this.OffsetPanel.Text = "Offsets";
            // 
            // SetOffsetButton
            // 
            this.SetOffsetButton.Image = ((System.Drawing.Image)(resources.GetObject("SetOffsetButton.Image")));
            this.SetOffsetButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("SetOffsetButton.LargeImage")));
            this.SetOffsetButton.Name = "SetOffsetButton";
            this.SetOffsetButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("SetOffsetButton.SmallImage")));
            this.SetOffsetButton.Text = "Add Offset";
            // 
            // ClearOffsetButton
            // 
            this.ClearOffsetButton.Image = ((System.Drawing.Image)(resources.GetObject("ClearOffsetButton.Image")));
            this.ClearOffsetButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("ClearOffsetButton.LargeImage")));
            this.ClearOffsetButton.Name = "ClearOffsetButton";
            this.ClearOffsetButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("ClearOffsetButton.SmallImage")));
            this.ClearOffsetButton.Text = "Remove Offset";
            // 
            // JogPanel
            // 
            this.JogPanel.ButtonMoreEnabled = false;
            this.JogPanel.ButtonMoreVisible = false;
            this.JogPanel.Items.Add(this.JogButton);
            this.JogPanel.Items.Add(this.ribbonSeparator9);
            this.JogPanel.Items.Add(this.JogPlusGroup);
            this.JogPanel.Items.Add(this.JogMinusGroup);
            this.JogPanel.Items.Add(this.ribbonSeparator11);
            this.JogPanel.Items.Add(this.JogOptionsButton);
            this.JogPanel.Name = "JogPanel";
            this.JogPanel.Text = "Jog";
            // 
            // JogButton
            // 
            this.JogButton.Image = ((System.Drawing.Image)(resources.GetObject("JogButton.Image")));
            this.JogButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("JogButton.LargeImage")));
            this.JogButton.Name = "JogButton";
            this.JogButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("JogButton.SmallImage")));
            this.JogButton.Text = "Jog";
            // 
            // ribbonSeparator9
            // 
            this.ribbonSeparator9.Name = "ribbonSeparator9";
            // 
            // JogPlusGroup
            // 
            this.JogPlusGroup.Items.Add(this.XP);
            this.JogPlusGroup.Items.Add(this.YP);
            this.JogPlusGroup.Items.Add(this.ZP);
            this.JogPlusGroup.Items.Add(this.ROT_1P);
            this.JogPlusGroup.Items.Add(this.ROT_2P);
            this.JogPlusGroup.Name = "JogPlusGroup";
            this.JogPlusGroup.Text = "ribbonItemGroup3";
            // 
            // XP
            // 
            this.XP.Image = ((System.Drawing.Image)(resources.GetObject("XP.Image")));
            this.XP.LargeImage = ((System.Drawing.Image)(resources.GetObject("XP.LargeImage")));
            this.XP.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.XP.Name = "XP";
            this.XP.SmallImage = ((System.Drawing.Image)(resources.GetObject("XP.SmallImage")));
            this.XP.Text = "X+";
            // 
            // YP
            // 
            this.YP.Image = ((System.Drawing.Image)(resources.GetObject("YP.Image")));
            this.YP.LargeImage = ((System.Drawing.Image)(resources.GetObject("YP.LargeImage")));
            this.YP.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.YP.Name = "YP";
            this.YP.SmallImage = ((System.Drawing.Image)(resources.GetObject("YP.SmallImage")));
            this.YP.Text = "ribbonButton2";
            // 
            // ZP
            // 
            this.ZP.Image = ((System.Drawing.Image)(resources.GetObject("ZP.Image")));
            this.ZP.LargeImage = ((System.Drawing.Image)(resources.GetObject("ZP.LargeImage")));
            this.ZP.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ZP.Name = "ZP";
            this.ZP.SmallImage = ((System.Drawing.Image)(resources.GetObject("ZP.SmallImage")));
            this.ZP.Text = "ribbonButton3";
            // 
            // ROT_1P
            // 
            this.ROT_1P.Image = ((System.Drawing.Image)(resources.GetObject("ROT_1P.Image")));
            this.ROT_1P.LargeImage = ((System.Drawing.Image)(resources.GetObject("ROT_1P.LargeImage")));
            this.ROT_1P.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ROT_1P.Name = "ROT_1P";
            this.ROT_1P.SmallImage = ((System.Drawing.Image)(resources.GetObject("ROT_1P.SmallImage")));
            this.ROT_1P.Text = "ribbonButton4";
            // 
            // ROT_2P
            // 
            this.ROT_2P.Image = ((System.Drawing.Image)(resources.GetObject("ROT_2P.Image")));
            this.ROT_2P.LargeImage = ((System.Drawing.Image)(resources.GetObject("ROT_2P.LargeImage")));
            this.ROT_2P.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ROT_2P.Name = "ROT_2P";
            this.ROT_2P.SmallImage = ((System.Drawing.Image)(resources.GetObject("ROT_2P.SmallImage")));
            this.ROT_2P.Text = "ribbonButton5";
            // 
            // JogMinusGroup
            // 
            this.JogMinusGroup.Items.Add(this.XM);
            this.JogMinusGroup.Items.Add(this.YM);
            this.JogMinusGroup.Items.Add(this.ZM);
            this.JogMinusGroup.Items.Add(this.ROT_1M);
            this.JogMinusGroup.Items.Add(this.ROT_2M);
            this.JogMinusGroup.Name = "JogMinusGroup";
            this.JogMinusGroup.Text = "ribbonItemGroup5";
            // 
            // XM
            // 
            this.XM.Image = ((System.Drawing.Image)(resources.GetObject("XM.Image")));
            this.XM.LargeImage = ((System.Drawing.Image)(resources.GetObject("XM.LargeImage")));
            this.XM.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.XM.Name = "XM";
            this.XM.SmallImage = ((System.Drawing.Image)(resources.GetObject("XM.SmallImage")));
            this.XM.Text = "ribbonButton6";
            // 
            // YM
            // 
            this.YM.Image = ((System.Drawing.Image)(resources.GetObject("YM.Image")));
            this.YM.LargeImage = ((System.Drawing.Image)(resources.GetObject("YM.LargeImage")));
            this.YM.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.YM.Name = "YM";
            this.YM.SmallImage = ((System.Drawing.Image)(resources.GetObject("YM.SmallImage")));
            this.YM.Text = "ribbonButton7";
            // 
            // ZM
            // 
            this.ZM.Image = ((System.Drawing.Image)(resources.GetObject("ZM.Image")));
            this.ZM.LargeImage = ((System.Drawing.Image)(resources.GetObject("ZM.LargeImage")));
            this.ZM.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ZM.Name = "ZM";
            this.ZM.SmallImage = ((System.Drawing.Image)(resources.GetObject("ZM.SmallImage")));
            this.ZM.Text = "ribbonButton8";
            // 
            // ROT_1M
            // 
            this.ROT_1M.Image = ((System.Drawing.Image)(resources.GetObject("ROT_1M.Image")));
            this.ROT_1M.LargeImage = ((System.Drawing.Image)(resources.GetObject("ROT_1M.LargeImage")));
            this.ROT_1M.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ROT_1M.Name = "ROT_1M";
            this.ROT_1M.SmallImage = ((System.Drawing.Image)(resources.GetObject("ROT_1M.SmallImage")));
            this.ROT_1M.Text = "ribbonButton9";
            // 
            // ROT_2M
            // 
            this.ROT_2M.Image = ((System.Drawing.Image)(resources.GetObject("ROT_2M.Image")));
            this.ROT_2M.LargeImage = ((System.Drawing.Image)(resources.GetObject("ROT_2M.LargeImage")));
            this.ROT_2M.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ROT_2M.Name = "ROT_2M";
            this.ROT_2M.SmallImage = ((System.Drawing.Image)(resources.GetObject("ROT_2M.SmallImage")));
            this.ROT_2M.Text = "ribbonButton10";
            // 
            // ribbonSeparator11
            // 
            this.ribbonSeparator11.Name = "ribbonSeparator11";
            // 
            // JogOptionsButton
            // 
            this.JogOptionsButton.Image = ((System.Drawing.Image)(resources.GetObject("JogOptionsButton.Image")));
            this.JogOptionsButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("JogOptionsButton.LargeImage")));
            this.JogOptionsButton.Name = "JogOptionsButton";
            this.JogOptionsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("JogOptionsButton.SmallImage")));
            this.JogOptionsButton.Text = "Options";
            // 
            // DockPanel
            // 
            this.DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this.DockPanel.Location = new System.Drawing.Point(0, 120);
            this.DockPanel.Margin = new System.Windows.Forms.Padding(0);
            this.DockPanel.Name = "DockPanel";
            this.DockPanel.Size = new System.Drawing.Size(1184, 641);
            this.DockPanel.TabIndex = 4;
            // 
            // JobManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.DockPanel);
            this.Controls.Add(this.Ribbon);
            this.KeyPreview = true;
            this.Name = "JobManager";
            this.Text = "BeldeNia";
            this.ResumeLayout(false);

        }

        #endregion


        private DockPanel DockPanel;

        private RibbonTab FileTab;
        private Ribbon Ribbon;
        private RibbonPanel FilePanel;
        private RibbonPanel EditPanel;
        private RibbonButton NewButton;
        private RibbonButton OpenButton;
        private RibbonButton SaveButton;
        private RibbonButton SaveAsButton;
        private RibbonButton UndoButton;
        private RibbonTab ViewTab;
        private RibbonPanel CameraPanel;
        private Timer TimerRenderCycle;
        private RibbonButton CameraXYButton;
        private RibbonButton CameraXZButton;
        private RibbonButton CameraYZButton;
        private RibbonButton ViewRecenterButton;
        private RibbonButton RedoButton;
        private RibbonSeparator ribbonSeparator4;
        private RibbonButton CopyButton;
        private RibbonButton CutButton;
        private RibbonButton PasteButton;
        private RibbonSeparator ribbonSeparator5;
        private RibbonButton SearchButton;
        private RibbonButton ReplaceButton;
        private RibbonSeparator ribbonSeparator1;
        private RibbonSeparator ribbonSeparator10;
        private RibbonItemGroup CameraPlaneGroup;
        private RibbonItemGroup CameraPitchGroup;
        private RibbonButton Pitch0Button;
        private RibbonButton Pitch90Button;
        private RibbonButton Pitch180Button;
        private RibbonButton Pitch270Button;
        private RibbonPanel SimulationPanel;
        private RibbonButton StopButton;
        private RibbonButton BreakButton;
        private RibbonButton PreviousButton;
        private RibbonButton NextButton;
        private RibbonItemGroup SimulationGroup1;
        private RibbonButton Play1Button;
        private RibbonButton Play2Button;
        private RibbonButton Play3Button;
        private RibbonButton Play4Button;
        private RibbonItemGroup SimulationGroup2;
        private RibbonButton CameraFlippedButton;
        private RibbonButton UndoButton1;

        private RibbonButton VarsOptions;
        private RibbonButton KinOptions;
        private RibbonPanel TreePanel;
        private RibbonItemGroup FilterGroup1;
        private RibbonButton FilterNoneButton;
        private RibbonButton FilterSubButton;
        private RibbonButton FilterToolButton;
        private RibbonPanel ShowHidePanel;
        private RibbonButton ShowMatButton;
        private RibbonButton ShowAxisButton;
        private RibbonButton ShowRefButton;
        private RibbonItemGroup ShowHideGroup2;
        private RibbonButton ShowToolButton;
        private RibbonButton ShowDepthButton;
        private RibbonButton ShowRapidButton;
        private RibbonItemGroup ShowHideGroup1;
        private RibbonButton MultiFileButton;
        private RibbonButton ActiveOnlyButton;
        private RibbonTab ToolsTab;
        private RibbonPanel MachinePanel;
        private RibbonButton MachineOptionsButton;
        private RibbonButton LexerOptionsButton;
        private RibbonPanel FilesPanel;
        private RibbonSeparator ribbonSeparator2;
        private RibbonButton CloseButton;
        private RibbonButton CloseAllButton;
        private RibbonButton SaveAllButton;
        private RibbonButton ReprocessButton;
        private RibbonButton ReloadButton;
        private RibbonPanel AboutPanel;
        private RibbonButton AboutButton;
        private RibbonSeparator ribbonSeparator3;
        private RibbonSeparator ribbonSeparator6;
        private RibbonComboBox MachineComboBox;
        private RibbonSeparator ribbonSeparator7;
        private RibbonPanel ReportPanel;
        private RibbonPanel AlarmPanel;
        private RibbonButton ReportButton;
        private RibbonItemGroup MachineGroup1;
        private RibbonButton MachineAddButton;
        private RibbonButton MachineRemoveButton;
        private RibbonItemGroup MachineGroup2;
        private RibbonButton MachineImportButton;
        private RibbonButton MachineExportButton;
        private RibbonSeparator ribbonSeparator8;
        private RibbonPanel OptionsPanel;
        private RibbonButton OptionsButton;
        private RibbonButton FollowButton;
        private RibbonItemGroup PaneGroup1;
        private RibbonButton TextFormPaneButton;
        private RibbonButton TreeFormPaneButton;
        private RibbonItemGroup PaneGroup2;
        private RibbonButton MoveFormPaneButton;
        private RibbonButton ToolsFormPaneButton;
        private RibbonPanel PanePanel;
        private RibbonTab MachiningTab;
        private RibbonPanel PartPanel;
        private RibbonButton AddPartButton;
        private RibbonButton RemovePartButton;
        private RibbonPanel OffsetPanel;
        private RibbonButton SetOffsetButton;
        private RibbonButton ClearOffsetButton;
        private RibbonPanel JogPanel;
        private RibbonButton JogButton;
        private RibbonSeparator ribbonSeparator9;
        private RibbonItemGroup JogPlusGroup;
        private RibbonButton XP;
        private RibbonButton YP;
        private RibbonButton ZP;
        private RibbonButton ROT_1P;
        private RibbonButton ROT_2P;
        private RibbonItemGroup JogMinusGroup;
        private RibbonButton XM;
        private RibbonButton YM;
        private RibbonButton ZM;
        private RibbonButton ROT_1M;
        private RibbonButton ROT_2M;
        private RibbonSeparator ribbonSeparator11;
        private RibbonButton JogOptionsButton;
        private RibbonPanel ScriptPanel;
    }
}
