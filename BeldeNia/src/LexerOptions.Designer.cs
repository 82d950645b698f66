namespace BeldeNia
{
    partial class LexerOptions
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.DiscardButton = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.MatchIdLabel = new System.Windows.Forms.Label();
            this.MatchIdTextBox = new System.Windows.Forms.TextBox();
            this.MatchExtractCheckBox = new System.Windows.Forms.CheckBox();
            this.RemoveButton = new System.Windows.Forms.Button();
            this.ColorButton = new System.Windows.Forms.Button();
            this.LexingGroupBox = new System.Windows.Forms.GroupBox();
            this.RegexLabel = new System.Windows.Forms.Label();
            this.NameLabel = new System.Windows.Forms.Label();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.CmdLabel = new System.Windows.Forms.Label();
            this.CmdComboBox = new System.Windows.Forms.ComboBox();
            this.PreviewButton = new System.Windows.Forms.Button();
            this.Tree = new CustomControls.CustomTreeView();
            this.DownButton = new System.Windows.Forms.Button();
            this.UpButton = new System.Windows.Forms.Button();
            this.RegExTextBox = new System.Windows.Forms.TextBox();
            this.AddButton = new System.Windows.Forms.Button();
            this.KeepCheckBox = new System.Windows.Forms.CheckBox();
            this.LexingGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // DiscardButton
            // 
            this.DiscardButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DiscardButton.Location = new System.Drawing.Point(151, 564);
            this.DiscardButton.Name = "DiscardButton";
            this.DiscardButton.Size = new System.Drawing.Size(125, 23);
            this.DiscardButton.TabIndex = 4;
            this.DiscardButton.Text = "Discrad";
            this.DiscardButton.UseVisualStyleBackColor = true;
            // 
            // SaveButton
            // 
            this.SaveButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SaveButton.Location = new System.Drawing.Point(20, 564);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(125, 23);
            this.SaveButton.TabIndex = 3;
            this.SaveButton.Text = "Save";
            this.SaveButton.UseVisualStyleBackColor = true;
            // 
            // MatchIdLabel
            // 
            this.MatchIdLabel.AutoSize = true;
            this.MatchIdLabel.Location = new System.Drawing.Point(6, 518);
            this.MatchIdLabel.Name = "MatchIdLabel";
            this.MatchIdLabel.Size = new System.Drawing.Size(74, 15);
            this.MatchIdLabel.TabIndex = 8;
            this.MatchIdLabel.Text = "Match Index";
            // 
            // MatchIdTextBox
            // 
            this.MatchIdTextBox.Location = new System.Drawing.Point(86, 515);
            this.MatchIdTextBox.Name = "MatchIdTextBox";
            this.MatchIdTextBox.Size = new System.Drawing.Size(60, 21);
            this.MatchIdTextBox.TabIndex = 9;
            // 
            // MatchExtractCheckBox
            // 
            this.MatchExtractCheckBox.AutoSize = true;
            this.MatchExtractCheckBox.Location = new System.Drawing.Point(152, 517);
            this.MatchExtractCheckBox.Name = "MatchExtractCheckBox";
            this.MatchExtractCheckBox.Size = new System.Drawing.Size(100, 19);
            this.MatchExtractCheckBox.TabIndex = 10;
            this.MatchExtractCheckBox.Text = "Match Extract";
            this.MatchExtractCheckBox.UseVisualStyleBackColor = true;
            // 
            // RemoveButton
            // 
            this.RemoveButton.Location = new System.Drawing.Point(434, 107);
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.Size = new System.Drawing.Size(23, 23);
            this.RemoveButton.TabIndex = 2;
            this.RemoveButton.Text = "-";
            this.RemoveButton.UseVisualStyleBackColor = true;
            // 
            // ColorButton
            // 
            this.ColorButton.BackColor = System.Drawing.Color.Transparent;
            this.ColorButton.Location = new System.Drawing.Point(434, 136);
            this.ColorButton.Name = "ColorButton";
            this.ColorButton.Size = new System.Drawing.Size(23, 23);
            this.ColorButton.TabIndex = 3;
            this.ColorButton.UseVisualStyleBackColor = false;
            // 
            // LexingGroupBox
            // 
            this.LexingGroupBox.Controls.Add(this.KeepCheckBox);
            this.LexingGroupBox.Controls.Add(this.RegexLabel);
            this.LexingGroupBox.Controls.Add(this.NameLabel);
            this.LexingGroupBox.Controls.Add(this.NameTextBox);
            this.LexingGroupBox.Controls.Add(this.CmdLabel);
            this.LexingGroupBox.Controls.Add(this.CmdComboBox);
            this.LexingGroupBox.Controls.Add(this.PreviewButton);
            this.LexingGroupBox.Controls.Add(this.Tree);
            this.LexingGroupBox.Controls.Add(this.DownButton);
            this.LexingGroupBox.Controls.Add(this.UpButton);
            this.LexingGroupBox.Controls.Add(this.MatchExtractCheckBox);
            this.LexingGroupBox.Controls.Add(this.MatchIdTextBox);
            this.LexingGroupBox.Controls.Add(this.RegExTextBox);
            this.LexingGroupBox.Controls.Add(this.MatchIdLabel);
            this.LexingGroupBox.Controls.Add(this.ColorButton);
            this.LexingGroupBox.Controls.Add(this.RemoveButton);
            this.LexingGroupBox.Controls.Add(this.AddButton);
            this.LexingGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LexingGroupBox.Location = new System.Drawing.Point(13, 12);
            this.LexingGroupBox.Name = "LexingGroupBox";
            this.LexingGroupBox.Size = new System.Drawing.Size(463, 546);
            this.LexingGroupBox.TabIndex = 0;
            this.LexingGroupBox.TabStop = false;
            this.LexingGroupBox.Text = "Styles";
            // 
            // RegexLabel
            // 
            this.RegexLabel.AutoSize = true;
            this.RegexLabel.Location = new System.Drawing.Point(6, 303);
            this.RegexLabel.Name = "RegexLabel";
            this.RegexLabel.Size = new System.Drawing.Size(80, 15);
            this.RegexLabel.TabIndex = 21;
            this.RegexLabel.Text = "Match Patern";
            // 
            // NameLabel
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.Location = new System.Drawing.Point(6, 255);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(41, 15);
            this.NameLabel.TabIndex = 20;
            this.NameLabel.Text = "Name";
            // 
            // NameTextBox
            // 
            this.NameTextBox.Location = new System.Drawing.Point(6, 279);
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.Size = new System.Drawing.Size(200, 21);
            this.NameTextBox.TabIndex = 19;
            // 
            // CmdLabel
            // 
            this.CmdLabel.AutoSize = true;
            this.CmdLabel.Location = new System.Drawing.Point(212, 255);
            this.CmdLabel.Name = "CmdLabel";
            this.CmdLabel.Size = new System.Drawing.Size(65, 15);
            this.CmdLabel.TabIndex = 18;
            this.CmdLabel.Text = "Command";
            // 
            // CmdComboBox
            // 
            this.CmdComboBox.FormattingEnabled = true;
            this.CmdComboBox.Location = new System.Drawing.Point(212, 278);
            this.CmdComboBox.Name = "CmdComboBox";
            this.CmdComboBox.Size = new System.Drawing.Size(216, 23);
            this.CmdComboBox.TabIndex = 17;
            // 
            // PreviewButton
            // 
            this.PreviewButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PreviewButton.Location = new System.Drawing.Point(353, 515);
            this.PreviewButton.Name = "PreviewButton";
            this.PreviewButton.Size = new System.Drawing.Size(75, 23);
            this.PreviewButton.TabIndex = 5;
            this.PreviewButton.Text = "Preview";
            this.PreviewButton.UseVisualStyleBackColor = true;
            // 
            // Tree
            // 
            this.Tree.AllowDrop = true;
            this.Tree.HideSelection = false;
            this.Tree.Location = new System.Drawing.Point(6, 20);
            this.Tree.Name = "Tree";
            this.Tree.Size = new System.Drawing.Size(422, 228);
            this.Tree.TabIndex = 16;
            // 
            // DownButton
            // 
            this.DownButton.Location = new System.Drawing.Point(434, 49);
            this.DownButton.Name = "DownButton";
            this.DownButton.Size = new System.Drawing.Size(23, 23);
            this.DownButton.TabIndex = 15;
            this.DownButton.Text = "↓";
            this.DownButton.UseVisualStyleBackColor = true;
            // 
            // UpButton
            // 
            this.UpButton.Location = new System.Drawing.Point(434, 20);
            this.UpButton.Name = "UpButton";
            this.UpButton.Size = new System.Drawing.Size(23, 23);
            this.UpButton.TabIndex = 14;
            this.UpButton.Text = "↑";
            this.UpButton.UseVisualStyleBackColor = true;
            // 
            // RegExTextBox
            // 
            this.RegExTextBox.AcceptsReturn = true;
            this.RegExTextBox.AcceptsTab = true;
            this.RegExTextBox.Location = new System.Drawing.Point(6, 321);
            this.RegExTextBox.Multiline = true;
            this.RegExTextBox.Name = "RegExTextBox";
            this.RegExTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.RegExTextBox.Size = new System.Drawing.Size(422, 188);
            this.RegExTextBox.TabIndex = 4;
            this.RegExTextBox.WordWrap = false;
            // 
            // AddButton
            // 
            this.AddButton.Location = new System.Drawing.Point(434, 78);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(23, 23);
            this.AddButton.TabIndex = 1;
            this.AddButton.Text = "+";
            this.AddButton.UseVisualStyleBackColor = true;
            // 
            // KeepCheckBox
            // 
            this.KeepCheckBox.AutoSize = true;
            this.KeepCheckBox.Location = new System.Drawing.Point(77, 255);
            this.KeepCheckBox.Name = "KeepCheckBox";
            this.KeepCheckBox.Size = new System.Drawing.Size(98, 19);
            this.KeepCheckBox.TabIndex = 22;
            this.KeepCheckBox.Text = "Keep if found";
            this.KeepCheckBox.UseVisualStyleBackColor = true;
            // 
            // LexerOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(488, 599);
            this.Controls.Add(this.DiscardButton);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.LexingGroupBox);
            this.Name = "LexerOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.LexingGroupBox.ResumeLayout(false);
            this.LexingGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        internal System.Windows.Forms.Button DiscardButton;
        internal System.Windows.Forms.Button SaveButton;
        internal System.Windows.Forms.Label MatchIdLabel;
        private System.Windows.Forms.TextBox MatchIdTextBox;
        internal System.Windows.Forms.CheckBox MatchExtractCheckBox;
        private System.Windows.Forms.Button RemoveButton;
        private System.Windows.Forms.Button ColorButton;
        internal System.Windows.Forms.GroupBox LexingGroupBox;
        private System.Windows.Forms.Button DownButton;
        private System.Windows.Forms.Button UpButton;
        private System.Windows.Forms.TextBox RegExTextBox;
        private System.Windows.Forms.Button AddButton;
        internal CustomControls.CustomTreeView Tree;
        internal System.Windows.Forms.Button PreviewButton;
        internal System.Windows.Forms.Label RegexLabel;
        internal System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.TextBox NameTextBox;
        internal System.Windows.Forms.Label CmdLabel;
        private System.Windows.Forms.ComboBox CmdComboBox;
        internal System.Windows.Forms.CheckBox KeepCheckBox;
    }
}
