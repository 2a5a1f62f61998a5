namespace BrowserControlLib
{
  partial class CDiagramInfoField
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CDiagramInfoField));
      this.m_picDiagram = new System.Windows.Forms.PictureBox();
      this.m_picSound = new System.Windows.Forms.PictureBox();
      this.m_splitDiagrams = new System.Windows.Forms.SplitContainer();
      this.m_lblSoundTip = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.m_picDiagram)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_picSound)).BeginInit();
      this.m_splitDiagrams.Panel1.SuspendLayout();
      this.m_splitDiagrams.Panel2.SuspendLayout();
      this.m_splitDiagrams.SuspendLayout();
      this.SuspendLayout();

      resources.ApplyResources(this.m_picDiagram, "m_picDiagram");
      this.m_picDiagram.Name = "m_picDiagram";
      this.m_picDiagram.TabStop = false;
      this.m_picDiagram.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_picDiagram_MouseClick);

      resources.ApplyResources(this.m_picSound, "m_picSound");
      this.m_picSound.Name = "m_picSound";
      this.m_picSound.TabStop = false;

      resources.ApplyResources(this.m_splitDiagrams, "m_splitDiagrams");
      this.m_splitDiagrams.Name = "m_splitDiagrams";
      this.m_splitDiagrams.Panel1.Controls.Add(this.m_picDiagram);
      this.m_splitDiagrams.Panel2.Controls.Add(this.m_lblSoundTip);
      this.m_splitDiagrams.Panel2.Controls.Add(this.m_picSound);

      resources.ApplyResources(this.m_lblSoundTip, "m_lblSoundTip");
      this.m_lblSoundTip.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.m_lblSoundTip.Name = "m_lblSoundTip";

      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_splitDiagrams);
      this.Name = "CDiagramInfoField";
      ((System.ComponentModel.ISupportInitialize)(this.m_picDiagram)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_picSound)).EndInit();
      this.m_splitDiagrams.Panel1.ResumeLayout(false);
      this.m_splitDiagrams.Panel2.ResumeLayout(false);
      this.m_splitDiagrams.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.PictureBox m_picDiagram;
    private System.Windows.Forms.PictureBox m_picSound;
    private System.Windows.Forms.SplitContainer m_splitDiagrams;
    private System.Windows.Forms.Label m_lblSoundTip;
  }
}
