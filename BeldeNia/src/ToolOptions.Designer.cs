namespace BeldeNia {
    partial class ToolOptions {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.Tree = new System.Windows.Forms.TreeView();
            this.Grid = new System.Windows.Forms.PropertyGrid();
            this.DiscardButton = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.RemoveButton = new System.Windows.Forms.Button();
            this.AddButton = new System.Windows.Forms.Button();
            this.ToolImgBox = new System.Windows.Forms.PictureBox();
            this.SetDefButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ToolImgBox)).BeginInit();
            this.SuspendLayout();
            // 
            // Tree
            // 
            this.Tree.AllowDrop = true;
            this.Tree.HideSelection = false;
            this.Tree.Location = new System.Drawing.Point(12, 12);
            this.Tree.Name = "Tree";
            this.Tree.Size = new System.Drawing.Size(435, 254);
            this.Tree.TabIndex = 0;
            // 
            // Grid
            // 
            this.Grid.HelpVisible = false;
            this.Grid.LineColor = System.Drawing.Color.White;
            this.Grid.Location = new System.Drawing.Point(12, 272);
            this.Grid.Name = "Grid";
            this.Grid.Size = new System.Drawing.Size(209, 286);
            this.Grid.TabIndex = 1;
            this.Grid.ToolbarVisible = false;
            // 
            // DiscardButton
            // 
            this.DiscardButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DiscardButton.Location = new System.Drawing.Point(143, 564);
            this.DiscardButton.Name = "DiscardButton";
            this.DiscardButton.Size = new System.Drawing.Size(125, 23);
            this.DiscardButton.TabIndex = 6;
            this.DiscardButton.Text = "Discrad";
            this.DiscardButton.UseVisualStyleBackColor = true;
            // 
            // SaveButton
            // 
            this.SaveButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SaveButton.Location = new System.Drawing.Point(12, 564);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(125, 23);
            this.SaveButton.TabIndex = 5;
            this.SaveButton.Text = "Save";
            this.SaveButton.UseVisualStyleBackColor = true;
            // 
            // RemoveButton
            // 
            this.RemoveButton.Location = new System.Drawing.Point(453, 41);
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.Size = new System.Drawing.Size(23, 23);
            this.RemoveButton.TabIndex = 17;
            this.RemoveButton.Text = "-";
            this.RemoveButton.UseVisualStyleBackColor = true;
            // 
            // AddButton
            // 
            this.AddButton.Location = new System.Drawing.Point(453, 12);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(23, 23);
            this.AddButton.TabIndex = 16;
            this.AddButton.Text = "+";
            this.AddButton.UseVisualStyleBackColor = true;
            // 
            // ToolImgBox
            // 
            this.ToolImgBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ToolImgBox.Location = new System.Drawing.Point(227, 272);
            this.ToolImgBox.Name = "ToolImgBox";
            this.ToolImgBox.Size = new System.Drawing.Size(220, 286);
            this.ToolImgBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.ToolImgBox.TabIndex = 22;
            this.ToolImgBox.TabStop = false;
            // 
            // SetDefButton
            // 
            this.SetDefButton.Location = new System.Drawing.Point(453, 70);
            this.SetDefButton.Name = "SetDefButton";
            this.SetDefButton.Size = new System.Drawing.Size(23, 23);
            this.SetDefButton.TabIndex = 23;
            this.SetDefButton.Text = "↓";
            this.SetDefButton.UseVisualStyleBackColor = true;
            // 
            // ToolOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(488, 599);
            this.Controls.Add(this.SetDefButton);
            this.Controls.Add(this.ToolImgBox);
            this.Controls.Add(this.RemoveButton);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.DiscardButton);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.Grid);
            this.Controls.Add(this.Tree);
            this.Name = "ToolOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ToolOptions";
            ((System.ComponentModel.ISupportInitialize)(this.ToolImgBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView Tree;
        private System.Windows.Forms.PropertyGrid Grid;
        internal System.Windows.Forms.Button DiscardButton;
        internal System.Windows.Forms.Button SaveButton;
        private System.Windows.Forms.Button RemoveButton;
        private System.Windows.Forms.Button AddButton;
        private System.Windows.Forms.PictureBox ToolImgBox;
        private System.Windows.Forms.Button SetDefButton;
    }
}
