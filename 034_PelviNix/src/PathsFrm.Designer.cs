namespace PelviNix
{
	partial class PathsFrm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathsFrm));
			this.LocalDataFolderLbl = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.label4 = new System.Windows.Forms.Label();
			this.CloseBtn = new System.Windows.Forms.Button();
			this.PathsTabCtrl = new System.Windows.Forms.TabControl();
			this.CommonTP = new System.Windows.Forms.TabPage();
			this.HpvTP = new System.Windows.Forms.TabPage();
			this.ElectricalTP = new System.Windows.Forms.TabPage();
			this.SystemDesignerTP = new System.Windows.Forms.TabPage();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.PathsTabCtrl.SuspendLayout();
			this.SuspendLayout();
			// 
			// LocalDataFolderLbl
			// 
			resources.ApplyResources(this.LocalDataFolderLbl, "LocalDataFolderLbl");
			this.LocalDataFolderLbl.Name = "LocalDataFolderLbl";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = global::PelviNix.Properties.ImageResources.folder_belvilix;
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label4.Name = "label4";
			// 
			// CloseBtn
			// 
			resources.ApplyResources(this.CloseBtn, "CloseBtn");
			this.CloseBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.CloseBtn.Name = "CloseBtn";
			this.CloseBtn.UseVisualStyleBackColor = true;
			// 
			// PathsTabCtrl
			// 
			resources.ApplyResources(this.PathsTabCtrl, "PathsTabCtrl");
			this.PathsTabCtrl.Controls.Add(this.CommonTP);
			this.PathsTabCtrl.Controls.Add(this.HpvTP);
			this.PathsTabCtrl.Controls.Add(this.ElectricalTP);
			this.PathsTabCtrl.Controls.Add(this.SystemDesignerTP);
			this.PathsTabCtrl.Name = "PathsTabCtrl";
			this.PathsTabCtrl.SelectedIndex = 0;
			// 
			// CommonTP
			// 
			resources.ApplyResources(this.CommonTP, "CommonTP");
			this.CommonTP.Name = "CommonTP";
			this.CommonTP.UseVisualStyleBackColor = true;
			// 
			// HpvTP
			// 
			resources.ApplyResources(this.HpvTP, "HpvTP");
			this.HpvTP.Name = "HpvTP";
			this.HpvTP.UseVisualStyleBackColor = true;
			// 
			// ElectricalTP
			// 
			resources.ApplyResources(this.ElectricalTP, "ElectricalTP");
			this.ElectricalTP.Name = "ElectricalTP";
			this.ElectricalTP.UseVisualStyleBackColor = true;
			// 
			// SystemDesignerTP
			// 
			resources.ApplyResources(this.SystemDesignerTP, "SystemDesignerTP");
			this.SystemDesignerTP.Name = "SystemDesignerTP";
			this.SystemDesignerTP.UseVisualStyleBackColor = true;
			// 
			// PathsFrm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.PathsTabCtrl);
			this.Controls.Add(this.LocalDataFolderLbl);
			this.Controls.Add(this.CloseBtn);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.label4);
			this.Name = "PathsFrm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PathsFrm_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.PathsTabCtrl.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button CloseBtn;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label LocalDataFolderLbl;
		private System.Windows.Forms.TabControl PathsTabCtrl;
		private System.Windows.Forms.TabPage CommonTP;
		private System.Windows.Forms.TabPage HpvTP;
		private System.Windows.Forms.TabPage ElectricalTP;
		private System.Windows.Forms.TabPage SystemDesignerTP;
	}
}
