/*
 * Shows a data diagram above a sound diagram in the two panels of a split container, and lets
 * either panel be collapsed. The visibility properties map to the panels' collapsed flags. Setting
 * or clearing the sound image also toggles a tip label. Clicks on the data diagram are passed to
 * subscribers only while the control is marked clickable.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrowserControlLib
{
  public partial class CDiagramInfoField : UserControl
  {
    /*----------------------------------------------------------------
     *  CDiagramInfoField
     *
     *  Product 'Detail view'.
     *  Presents both a data-diagram and a sound-diagram that are each collapsible.
     *----------------------------------------------------------------*/
    public CDiagramInfoField()
    {
      InitializeComponent();

      // reset touches the picture boxes and the label, so it must run after InitializeComponent
      // has created them.
      reset();
      
      // make the data-diagram clickable by default and hide the sound-diagram
      diagramClickable = true;
      // Setting false collapses Panel2, so only the data diagram panel stays open.
      soundGraphVisible = false;
    }


    public bool diagramClickable
    {
      get;set;
    }

    public Image diagramPicture
    {
      set { m_picDiagram.Image = value;   }
      get { return m_picDiagram.Image; }
    }

    public Size diagramSize
    {
      get {return m_picDiagram.Size; }
    }

    /// <summary>
    /// Visibility is the inverse of Panel1Collapsed, so setting false collapses the diagram panel
    /// rather than just hiding the picture.
    /// </summary>
    public bool diagramVisible
    {
      get { return m_splitDiagrams.Panel1Collapsed == false; }
      set { m_splitDiagrams.Panel1Collapsed = (value == false); }
    }

    public Image soundGraphPicture
    {
      // The tip label is shown exactly when no sound image is set: null shows it, any image hides
      // it.
      set { m_lblSoundTip.Visible = (value == null);  m_picSound.Image = value; }
      get { return m_picSound.Image; }
    }

    public Size soundGraphSize
    {
      get { return m_picSound.Size; }
    }

    public bool soundGraphVisible
    {
      get { return m_splitDiagrams.Panel2Collapsed == false; }
      set { m_splitDiagrams.Panel2Collapsed = (value == false); }
    }

    public void reset()
    {
      m_picDiagram.Image = null;
      m_picDiagram.Invalidate();

      m_picSound.Image = null;
      m_picSound.Invalidate();
      m_lblSoundTip.Visible = true;
    }

    public event diagramPictureClickedDelegate diagramClicked;
    private void m_picDiagram_MouseClick(object sender, MouseEventArgs e)
    {
      // A click is dropped when diagramClickable is false or no handler is attached, and the
      // sender passed on is the picture box.
      if (diagramClickable == true  &&  diagramClicked != null)
      {
        diagramClicked(sender, e);
      }
    }

  }



}
