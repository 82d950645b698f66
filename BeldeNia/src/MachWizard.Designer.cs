namespace BeldeNia
{
    partial class MachWizard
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
            this.ImgBox = new System.Windows.Forms.PictureBox();
            this.Grid = new System.Windows.Forms.PropertyGrid();
            this.DiscardButton = new System.Windows.Forms.Button();
            this.ApplyButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ImgBox)).BeginInit();
            this.SuspendLayout();
            // 
            // ImgBox
            // 
            this.ImgBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ImgBox.BackColor = System.Drawing.Color.White;
            this.ImgBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ImgBox.Location = new System.Drawing.Point(435, 12);
            this.ImgBox.Name = "ImgBox";
            this.ImgBox.Size = new System.Drawing.Size(353, 426);
            this.ImgBox.TabIndex = 0;
            this.ImgBox.TabStop = false;
            // 
            // Grid
            // 
            this.Grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Grid.HelpVisible = false;
            this.Grid.LineColor = System.Drawing.Color.White;
            this.Grid.Location = new System.Drawing.Point(0, 12);
            this.Grid.Name = "Grid";
            this.Grid.Size = new System.Drawing.Size(429, 397);
            this.Grid.TabIndex = 1;
            this.Grid.ToolbarVisible = false;
            // 
            // DiscardButton
            // 
            this.DiscardButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DiscardButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DiscardButton.Location = new System.Drawing.Point(106, 415);
            this.DiscardButton.Name = "DiscardButton";
            this.DiscardButton.Size = new System.Drawing.Size(88, 23);
            this.DiscardButton.TabIndex = 10;
            this.DiscardButton.Text = "Discrad";
            this.DiscardButton.UseVisualStyleBackColor = true;
            // 
            // ApplyButton
            // 
            this.ApplyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ApplyButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ApplyButton.Location = new System.Drawing.Point(12, 415);
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Size = new System.Drawing.Size(88, 23);
            this.ApplyButton.TabIndex = 9;
            this.ApplyButton.Text = "Apply";
            this.ApplyButton.UseVisualStyleBackColor = true;
            // 
            // MachWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.DiscardButton);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.Grid);
            this.Controls.Add(this.ImgBox);
            this.Name = "MachWizard";
            this.Text = "MachWizard";
            ((System.ComponentModel.ISupportInitialize)(this.ImgBox)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox ImgBox;
        public System.Windows.Forms.PropertyGrid Grid;
        internal System.Windows.Forms.Button DiscardButton;
        internal System.Windows.Forms.Button ApplyButton;
    }
}
