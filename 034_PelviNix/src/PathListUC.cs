/*
 * Lists editable paths as PathUC rows stacked in a one-column table. AddPath adds one row per path
 * id. SetPaths writes every row's path back through the MainFrm singleton, so Params must already
 * be set there. CPathDefinition describes how one path id is chosen: its captions, whether a
 * folder or a file is selected, and the file filter.
 */
using System.Windows.Forms;

namespace PelviNix
{
    public class PathListUC : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel PathsTLP;

        public PathListUC()
        {
            InitializeComponent();
        }

        public void AddPath(ePaths pId, string pPath)
        {
            PathUC uc =  new PathUC(pId, pPath);
            uc.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            uc.Dock = DockStyle.Top;
            PathsTLP.Controls.Add(uc);
        }

        public void SetPaths()
        {
           // The loop casts every control in the table to PathUC, so adding any other control type
           // makes it throw.
           foreach(PathUC uc in PathsTLP.Controls)
            {
                MainFrm.GetInstance().Params.Paths.SetPath(uc.PathId, uc.Path);
            }
        }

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
            this.PathsTLP = new TableLayoutPanel();
            this.SuspendLayout();
            // 
            // PathsTLP
            // 
            this.PathsTLP.ColumnCount = 1;
            this.PathsTLP.ColumnStyles.Add(new ColumnStyle());
            this.PathsTLP.Dock = DockStyle.Fill;
            this.PathsTLP.Location = new System.Drawing.Point(0, 0);
            this.PathsTLP.Name = "PathsTLP";
            this.PathsTLP.RowCount = 1;
            this.PathsTLP.RowStyles.Add(new RowStyle());
            this.PathsTLP.Size = new System.Drawing.Size(344, 391);
            this.PathsTLP.TabIndex = 0;
            // 
            // PathListUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.PathsTLP);
            this.Name = "PathListUC";
            this.Size = new System.Drawing.Size(344, 391);
            this.ResumeLayout(false);
        }
    }
  public class CPathDefinition
  {
    public ePaths ID { get; set; }
    public FileOrFolderSelectionMode SelectionMode { get; set; }
    public string Caption { get; set; }
    public string PathSelectDlgCaption { get; set; }
    public string FileFilter { get; set; }

    /// <summary>
    /// Defaults to folder selection with an empty filter; for example, (id, caption, dlgCaption)
    /// equals (id, caption, dlgCaption, Folder, "").
    /// </summary>
    public CPathDefinition(ePaths pId, string pCaption, string pPathSelectDlgCaption) : this(pId, pCaption, pPathSelectDlgCaption, FileOrFolderSelectionMode.Folder, "")
    { }

    public CPathDefinition(ePaths pId, string pCaption, string pPathSelectDlgCaption, FileOrFolderSelectionMode pSelectionMode, string pFileFilter)
    {
      ID = pId;
      SelectionMode = pSelectionMode;
      Caption = pCaption;
      PathSelectDlgCaption = pPathSelectDlgCaption;
      FileFilter = pFileFilter;
    }
  }
}
