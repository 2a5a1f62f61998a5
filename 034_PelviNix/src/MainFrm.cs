/*
 * Shows a modal settings dialog through one shared MainFrm instance. A caller first runs
 * InitDialog to load the language names and online database locations. StartDialog then assigns
 * Params, which copies the values into the controls, and shows the form. Clicking OK copies the
 * control values back into that same SettingsParams object, which GetParams returns. The path
 * dialogs write into Params.Paths at the moment a path is picked, so those changes stay in Params
 * even when the dialog is later cancelled.
 */
using Welvidor.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PelviNix
{
  /// <summary>
  /// Carries the settings into and out of the dialog. Paths is created with the object and has no
  /// setter, so only its contents change.
  /// </summary>
  public class SettingsParams
  {
    public int Language { get; set; }
    public string OnlineProductDbLocationDesc { get; set; }
    public RibbonStyle UserInterfaceStyle { get; set; }
    private CPaths m_Paths = new CPaths();
    public CPaths Paths { get { return m_Paths; } }
    public bool ReloadUIOnStartUp { get; set; }
    public bool InsideAutoCAD { get; set; }

    public SettingsParams()
    {
    }
  }

  public static class CSimpleInterface
  {
    /// <summary>
    /// Every static call works on the one form instance, so values from an earlier StartDialog stay
    /// until they are replaced.
    /// </summary>
    private static readonly MainFrm m_Form = MainFrm.GetInstance();
    /// <summary>
    /// Returns 0 only for an OK close. OkBtn's Click handler has already copied the controls into
    /// Params by then; Cancel or closing the window returns -1.
    /// </summary>
    public static int StartDialog(SettingsParams pParams)
    {
      m_Form.Params = pParams;
      if (m_Form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        return 0;
      }
      return -1;
    }
    public static void InitDialog(Dictionary<int, string> pLanguages,  List<string> pProductDbLocations)
    {
      m_Form.Languages = pLanguages;
      m_Form.OnlineDbLocations = pProductDbLocations;
    }
    public static SettingsParams GetParams()
    {
      return m_Form.Params;
    }
  }

  public sealed class MainFrm : Form
  {

    private Dictionary<int, string> m_Languages = new Dictionary<int, string>();
    public Dictionary<int, string> Languages
    {
      get { return m_Languages; }
      // Binding a new DataSource can raise SelectedIndexChanged before Params is set, which is why
      // the handler checks m_Params for null.
      set
      {
        m_Languages = value;
        LanguagesCmbBx.DataSource = m_Languages.Values.ToList<string>();
      }
    }

    private List<string> m_OnlineDbLocations = new List<string>();
    public List<string> OnlineDbLocations
    {
      get { return m_OnlineDbLocations; }
      set
      {
        m_OnlineDbLocations = value;
        OnlineProductDbLocationsCmbBx.DataSource = m_OnlineDbLocations;
      }
    }
    private SettingsParams m_Params;

    public SettingsParams Params
    {
      get { return m_Params; }

      // The field is assigned before SetParams runs, so the SelectedIndexChanged that SetParams
      // triggers compares against the new Language and does not force a reload.
      set
      {
        m_Params = value;
        SetParams(m_Params);
      }
    }

    private static readonly MainFrm m_Instance = new MainFrm();
    public static MainFrm GetInstance()
    {
      return m_Instance;
    }

    private MainFrm()
    {
      InitializeComponent();
    }


    /// <summary>
    /// Needs Languages to be loaded first, because the language key is looked up in m_Languages; an
    /// unknown key leaves the current combo selection as it is. The reloadUI state is written last,
    /// so it replaces whatever the language change handler set.
    /// </summary>
    void SetParams(SettingsParams pParams)
    {
      string selectedLanguage;
      if (m_Languages.TryGetValue(pParams.Language, out selectedLanguage))
      {
        LanguagesCmbBx.SelectedItem = selectedLanguage;
      }
      OnlineProductDbLocationsCmbBx.SelectedItem = pParams.OnlineProductDbLocationDesc;
      magiFolderTxtBx.Text = pParams.Paths.GetRootPath();
      ProdDbFolderTxtBx.Text = pParams.Paths.GetDisplayPath(ePaths.LocalProductDbs);

      reloadUI.CheckState = (pParams.ReloadUIOnStartUp) ? CheckState.Checked : CheckState.Unchecked;
    }

    /// <summary>
    /// Runs on each Shown event and reads m_Params, so Params must be set before the form is shown.
    /// </summary>
    void InitializeFormData()
    {
      Text = PelviNix.Properties.Resources.UiFormText;
      LanguagesCmbBx.Enabled = !m_Params.InsideAutoCAD;
    }

    private void MainFrm_Shown(object sender, EventArgs e)
    {
      InitializeFormData();
    }


    private void selectMagiFolderBtn_Click(object sender, EventArgs e)
    {
      SelectPath(magiFolderTxtBx, ePaths.LocalData);
    }

    private void prodDataFolderBtn_Click(object sender, EventArgs e)
    {
      SelectPath(ProdDbFolderTxtBx, ePaths.LocalProductDbs);
    }

    /// <summary>
    /// Builds a folder or file dialog from the path definition and starts it at the path currently
    /// stored for pId.
    /// </summary>
    public void SelectPath(TextBox pObj, ePaths pId)
    {
      TextBox textBox = pObj;
      CPathDefinition pathDefinition = CPaths.GetPathDefinition(pId);
      // Check if file or folder
      System.Windows.Forms.CommonDialog dlg = null;
      if (pathDefinition.SelectionMode == FileOrFolderSelectionMode.Folder)
      {
        dlg = new FolderBrowserDialog()
        {
          SelectedPath = m_Params.Paths.GetPath(pId),
          Description = pathDefinition.PathSelectDlgCaption
        };
      }
      else
      {
        OpenFileDialog _dlg = new OpenFileDialog();
        string selectedPath = m_Params.Paths.GetPath(pId);
        // An empty stored path is skipped, because Path.GetFullPath does not accept an empty
        // string.
        if (selectedPath.Length > 0)
        {
          _dlg.InitialDirectory = Path.GetFullPath(selectedPath);
        }
        _dlg.Filter = pathDefinition.FileFilter;
        _dlg.Multiselect = false;
        dlg = _dlg;
      }

      ThreadedDlgOpener opener = new ThreadedDlgOpener();

      if (opener.ShowDialog(dlg) == DialogResult.OK)
      {
        string selectedPath = "";
        if (dlg is FolderBrowserDialog)
        {
          selectedPath = (dlg as FolderBrowserDialog).SelectedPath;
        }
        else if (dlg is OpenFileDialog)
        {
          selectedPath = (dlg as OpenFileDialog).FileName;
        }

        // LocalData goes through SetRootPath and every other id through SetPath.
        if (pId == ePaths.LocalData)
        {
          m_Params.Paths.SetRootPath(selectedPath);
        }
        else
        {
          m_Params.Paths.SetPath(pId, selectedPath);
        }
      }
      // Runs whether or not the dialog returned OK, so any text typed into the box is replaced by
      // the stored display path.
      textBox.Text = m_Params.Paths.GetDisplayPath(pId);
    }

    /// <summary>
    /// Reads back the typed path text and finds the language key by matching its display name. If
    /// no name matches, FirstOrDefault returns the default pair, so Language becomes 0.
    /// UserInterfaceStyle is set to Modern regardless of its earlier value.
    /// </summary>
    private void OkBtn_Click(object sender, EventArgs e)
    {
      m_Params.ReloadUIOnStartUp = (reloadUI.CheckState == CheckState.Checked);
      m_Params.Paths.SetRootPath(magiFolderTxtBx.Text);
      m_Params.Paths.SetPath(ePaths.LocalProductDbs, ProdDbFolderTxtBx.Text);
      KeyValuePair<int, string> keyValue = m_Languages.FirstOrDefault(x => x.Value == LanguagesCmbBx.SelectedItem as string);
      m_Params.Language = keyValue.Key;
      m_Params.OnlineProductDbLocationDesc = OnlineProductDbLocationsCmbBx.SelectedItem as string;
      m_Params.UserInterfaceStyle = RibbonStyle.Modern;
    }

    private void advancedBtn_Click(object sender, EventArgs e)
    {
      // Passes the shared Paths object, not a copy.
      PathsFrm frm = new PathsFrm(m_Params.Paths);
      frm.ShowDialog();
    }

    /// <summary>
    /// Checks the reload box when the chosen language differs from the stored one. Choosing the
    /// stored language again does not uncheck it.
    /// </summary>
    private void LanguagesCmbBx_SelectionIndexChanged(object sender, EventArgs e)
    {
      KeyValuePair<int, string> keyValue = m_Languages.FirstOrDefault(x => x.Value == LanguagesCmbBx.SelectedItem as string);
      if (m_Params != null && m_Params.Language != keyValue.Key)
      {
        reloadUI.CheckState = CheckState.Checked;
      }
    }

    private IContainer components = null;
    private Button button2;
    private Button OkBtn;
    private ComboBox OnlineProductDbLocationsCmbBx;
    private Label label2;
    private ComboBox LanguagesCmbBx;
    private Label label1;
    private PictureBox pictureBox1;
    private PictureBox PathIconPicBx;
    private Label label3;
    private PictureBox pictureBox3;
    private PictureBox pictureBox2;
    private Label label4;
    private Button selectMagiFolderBtn;
    private TextBox magiFolderTxtBx;
    private Button prodDataFolderBtn;
    private TextBox ProdDbFolderTxtBx;
    private Label label5;
    private Button advancedBtn;
    private CheckBox reloadUI;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// OkBtn and button2 have DialogResult values, so either one closes the modal form. The equal
    /// minimum and maximum heights of 571 fix the height, while the width can vary from 655 to
    /// 2000.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(MainFrm));
      this.reloadUI = new CheckBox();
      this.prodDataFolderBtn = new Button();
      this.ProdDbFolderTxtBx = new TextBox();
      this.label5 = new Label();
      this.selectMagiFolderBtn = new Button();
      this.magiFolderTxtBx = new TextBox();
      this.pictureBox2 = new PictureBox();
      this.label4 = new Label();
      this.pictureBox3 = new PictureBox();
      this.label3 = new Label();
      this.pictureBox1 = new PictureBox();
      this.PathIconPicBx = new PictureBox();
      this.OnlineProductDbLocationsCmbBx = new ComboBox();
      this.label2 = new Label();
      this.LanguagesCmbBx = new ComboBox();
      this.label1 = new Label();
      this.advancedBtn = new Button();
      this.button2 = new Button();
      this.OkBtn = new Button();
      ((ISupportInitialize)(this.pictureBox2)).BeginInit();
      ((ISupportInitialize)(this.pictureBox3)).BeginInit();
      ((ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((ISupportInitialize)(this.PathIconPicBx)).BeginInit();
      this.SuspendLayout();
      // 
      // reloadUI
      // 
      this.reloadUI.AutoSize = true;
      this.reloadUI.Location = new Point(104, 233);
      this.reloadUI.Name = "reloadUI";
      this.reloadUI.Size = new Size(263, 24);
      this.reloadUI.TabIndex = 17;
      this.reloadUI.Text = "Reload user interface on startup";
      this.reloadUI.UseVisualStyleBackColor = true;
      // 
      // prodDataFolderBtn
      // 
      this.prodDataFolderBtn.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
      this.prodDataFolderBtn.Location = new Point(566, 409);
      this.prodDataFolderBtn.Margin = new Padding(4, 5, 4, 5);
      this.prodDataFolderBtn.Name = "prodDataFolderBtn";
      this.prodDataFolderBtn.Size = new Size(54, 34);
      this.prodDataFolderBtn.TabIndex = 24;
      this.prodDataFolderBtn.Text = "...";
      this.prodDataFolderBtn.UseVisualStyleBackColor = true;
      this.prodDataFolderBtn.Click += new EventHandler(this.prodDataFolderBtn_Click);
      // 
      // ProdDbFolderTxtBx
      // 
      this.ProdDbFolderTxtBx.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.ProdDbFolderTxtBx.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.ProdDbFolderTxtBx.Location = new Point(104, 413);
      this.ProdDbFolderTxtBx.Margin = new Padding(4, 5, 4, 5);
      this.ProdDbFolderTxtBx.Name = "ProdDbFolderTxtBx";
      this.ProdDbFolderTxtBx.Size = new Size(451, 26);
      this.ProdDbFolderTxtBx.TabIndex = 23;
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new Point(100, 385);
      this.label5.Margin = new Padding(4, 0, 4, 0);
      this.label5.Name = "label5";
      this.label5.Size = new Size(147, 20);
      this.label5.TabIndex = 22;
      this.label5.Text = "Product databases:";
      // 
      // selectMagiFolderBtn
      // 
      this.selectMagiFolderBtn.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
      this.selectMagiFolderBtn.Location = new Point(566, 329);
      this.selectMagiFolderBtn.Margin = new Padding(4, 5, 4, 5);
      this.selectMagiFolderBtn.Name = "selectMagiFolderBtn";
      this.selectMagiFolderBtn.Size = new Size(54, 34);
      this.selectMagiFolderBtn.TabIndex = 21;
      this.selectMagiFolderBtn.Text = "...";
      this.selectMagiFolderBtn.UseVisualStyleBackColor = true;
      this.selectMagiFolderBtn.Click += new EventHandler(this.selectMagiFolderBtn_Click);
      // 
      // magiFolderTxtBx
      // 
      this.magiFolderTxtBx.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.magiFolderTxtBx.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.magiFolderTxtBx.Location = new Point(104, 333);
      this.magiFolderTxtBx.Margin = new Padding(4, 5, 4, 5);
      this.magiFolderTxtBx.Name = "magiFolderTxtBx";
      this.magiFolderTxtBx.Size = new Size(451, 26);
      this.magiFolderTxtBx.TabIndex = 20;
      // 
      // pictureBox2
      // 
      this.pictureBox2.Image = PelviNix.Properties.Resources.folder_belvilix;
      this.pictureBox2.Location = new Point(13, 299);
      this.pictureBox2.Margin = new Padding(4, 5, 4, 5);
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.Size = new Size(72, 74);
      this.pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
      this.pictureBox2.TabIndex = 19;
      this.pictureBox2.TabStop = false;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new Point(100, 305);
      this.label4.Margin = new Padding(4, 0, 4, 0);
      this.label4.Name = "label4";
      this.label4.Size = new Size(180, 20);
      this.label4.TabIndex = 18;
      this.label4.Text = "BelviLix program data:";
      // 
      // pictureBox3
      // 
      this.pictureBox3.Image = ((Image)(resources.GetObject("pictureBox3.Image")));
      this.pictureBox3.Location = new Point(13, 208);
      this.pictureBox3.Margin = new Padding(4, 5, 4, 5);
      this.pictureBox3.Name = "pictureBox3";
      this.pictureBox3.Size = new Size(72, 74);
      this.pictureBox3.SizeMode = PictureBoxSizeMode.CenterImage;
      this.pictureBox3.TabIndex = 16;
      this.pictureBox3.TabStop = false;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new Point(100, 208);
      this.label3.Margin = new Padding(4, 0, 4, 0);
      this.label3.Name = "label3";
      this.label3.Size = new Size(115, 20);
      this.label3.TabIndex = 12;
      this.label3.Text = "User Interface:";
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.Location = new Point(13, 110);
      this.pictureBox1.Margin = new Padding(4, 5, 4, 5);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new Size(72, 74);
      this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
      this.pictureBox1.TabIndex = 11;
      this.pictureBox1.TabStop = false;
      // 
      // PathIconPicBx
      // 
      this.PathIconPicBx.Image = ((Image)(resources.GetObject("PathIconPicBx.Image")));
      this.PathIconPicBx.Location = new Point(13, 14);
      this.PathIconPicBx.Margin = new Padding(4, 5, 4, 5);
      this.PathIconPicBx.Name = "PathIconPicBx";
      this.PathIconPicBx.Size = new Size(72, 74);
      this.PathIconPicBx.SizeMode = PictureBoxSizeMode.CenterImage;
      this.PathIconPicBx.TabIndex = 10;
      this.PathIconPicBx.TabStop = false;
      // 
      // OnlineProductDbLocationsCmbBx
      // 
      this.OnlineProductDbLocationsCmbBx.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.OnlineProductDbLocationsCmbBx.DropDownStyle = ComboBoxStyle.DropDownList;
      this.OnlineProductDbLocationsCmbBx.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.OnlineProductDbLocationsCmbBx.FormattingEnabled = true;
      this.OnlineProductDbLocationsCmbBx.Location = new Point(104, 137);
      this.OnlineProductDbLocationsCmbBx.Margin = new Padding(4, 5, 4, 5);
      this.OnlineProductDbLocationsCmbBx.Name = "OnlineProductDbLocationsCmbBx";
      this.OnlineProductDbLocationsCmbBx.Size = new Size(516, 33);
      this.OnlineProductDbLocationsCmbBx.TabIndex = 3;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new Point(100, 110);
      this.label2.Margin = new Padding(4, 0, 4, 0);
      this.label2.Name = "label2";
      this.label2.Size = new Size(246, 20);
      this.label2.TabIndex = 2;
      this.label2.Text = "Online product database location:";
      // 
      // LanguagesCmbBx
      // 
      this.LanguagesCmbBx.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.LanguagesCmbBx.DropDownStyle = ComboBoxStyle.DropDownList;
      this.LanguagesCmbBx.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.LanguagesCmbBx.FormattingEnabled = true;
      this.LanguagesCmbBx.Location = new Point(104, 42);
      this.LanguagesCmbBx.Margin = new Padding(4, 5, 4, 5);
      this.LanguagesCmbBx.Name = "LanguagesCmbBx";
      this.LanguagesCmbBx.Size = new Size(516, 33);
      this.LanguagesCmbBx.TabIndex = 1;
      this.LanguagesCmbBx.SelectedIndexChanged += new EventHandler(this.LanguagesCmbBx_SelectionIndexChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new Point(100, 14);
      this.label1.Margin = new Padding(4, 0, 4, 0);
      this.label1.Name = "label1";
      this.label1.Size = new Size(85, 20);
      this.label1.TabIndex = 0;
      this.label1.Text = "Language:";
      // 
      // advancedBtn
      // 
      this.advancedBtn.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
      this.advancedBtn.Location = new Point(13, 466);
      this.advancedBtn.Margin = new Padding(4, 5, 4, 5);
      this.advancedBtn.Name = "advancedBtn";
      this.advancedBtn.Size = new Size(162, 35);
      this.advancedBtn.TabIndex = 25;
      this.advancedBtn.Text = "Advanced...";
      this.advancedBtn.UseVisualStyleBackColor = true;
      this.advancedBtn.Click += new EventHandler(this.advancedBtn_Click);
      // 
      // button2
      // 
      this.button2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
      this.button2.DialogResult = DialogResult.Cancel;
      this.button2.Location = new Point(508, 466);
      this.button2.Margin = new Padding(4, 5, 4, 5);
      this.button2.Name = "button2";
      this.button2.Size = new Size(112, 35);
      this.button2.TabIndex = 1;
      this.button2.Text = "Cancel";
      this.button2.UseVisualStyleBackColor = true;
      // 
      // OkBtn
      // 
      this.OkBtn.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
      this.OkBtn.DialogResult = DialogResult.OK;
      this.OkBtn.Location = new Point(386, 466);
      this.OkBtn.Margin = new Padding(4, 5, 4, 5);
      this.OkBtn.Name = "OkBtn";
      this.OkBtn.Size = new Size(112, 35);
      this.OkBtn.TabIndex = 0;
      this.OkBtn.Text = "OK";
      this.OkBtn.UseVisualStyleBackColor = true;
      this.OkBtn.Click += new EventHandler(this.OkBtn_Click);
      // 
      // MainFrm
      // 
      this.AutoScaleDimensions = new SizeF(9F, 20F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(633, 515);
      this.Controls.Add(this.reloadUI);
      this.Controls.Add(this.advancedBtn);
      this.Controls.Add(this.prodDataFolderBtn);
      this.Controls.Add(this.ProdDbFolderTxtBx);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.button2);
      this.Controls.Add(this.selectMagiFolderBtn);
      this.Controls.Add(this.OkBtn);
      this.Controls.Add(this.magiFolderTxtBx);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pictureBox2);
      this.Controls.Add(this.LanguagesCmbBx);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.pictureBox3);
      this.Controls.Add(this.OnlineProductDbLocationsCmbBx);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.PathIconPicBx);
      this.Controls.Add(this.pictureBox1);
      this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new Padding(4, 5, 4, 5);
      this.MaximumSize = new Size(2000, 571);
      this.MinimumSize = new Size(655, 571);
      this.Name = "MainFrm";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "BelviLix User Settings";
      this.Shown += new EventHandler(this.MainFrm_Shown);
      ((ISupportInitialize)(this.pictureBox2)).EndInit();
      ((ISupportInitialize)(this.pictureBox3)).EndInit();
      ((ISupportInitialize)(this.pictureBox1)).EndInit();
      ((ISupportInitialize)(this.PathIconPicBx)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
