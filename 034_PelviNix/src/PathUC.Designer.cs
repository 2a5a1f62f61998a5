namespace PelviNix
{
	partial class PathUC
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
			this.CaptionLbl = new System.Windows.Forms.Label();
			this.SelectPathBtn = new System.Windows.Forms.Button();
			this.PathTxtBx = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// CaptionLbl
			// 
			this.CaptionLbl.AutoSize = true;
			this.CaptionLbl.Location = new System.Drawing.Point(-4, 0);
			this.CaptionLbl.Name = "CaptionLbl";
			this.CaptionLbl.Size = new System.Drawing.Size(153, 20);
			this.CaptionLbl.TabIndex = 0;
			this.CaptionLbl.Text = "PH: Caption for path";
			// 
			// SelectPathBtn
			// 
			this.SelectPathBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SelectPathBtn.Location = new System.Drawing.Point(576, 22);
			this.SelectPathBtn.Name = "SelectPathBtn";
			this.SelectPathBtn.Size = new System.Drawing.Size(54, 34);
			this.SelectPathBtn.TabIndex = 27;
			this.SelectPathBtn.Text = "...";
			this.SelectPathBtn.UseVisualStyleBackColor = true;
			this.SelectPathBtn.Click += new System.EventHandler(this.SelectPathBtn_Click);
			// 
			// PathTxtBx
			// 
			this.PathTxtBx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.PathTxtBx.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.PathTxtBx.Location = new System.Drawing.Point(0, 25);
			this.PathTxtBx.Name = "PathTxtBx";
			this.PathTxtBx.Size = new System.Drawing.Size(565, 26);
			this.PathTxtBx.TabIndex = 26;
			// 
			// PathUC
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.SelectPathBtn);
			this.Controls.Add(this.PathTxtBx);
			this.Controls.Add(this.CaptionLbl);
			this.Name = "PathUC";
			this.Size = new System.Drawing.Size(634, 71);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label CaptionLbl;
		private System.Windows.Forms.Button SelectPathBtn;
		private System.Windows.Forms.TextBox PathTxtBx;
	}
}
