using System.Drawing;
using System.Windows.Forms;
using System;
using System.Runtime.InteropServices;

namespace BrowserControlLib
{
  public class CustomTreeview: TreeView
  {
    [DllImport("user32.dll")]
    static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

    const int TVM_SETEXTENDEDSTYLE = 0x1100 + 44;
    const int TVM_GETEXTENDEDSTYLE = 0x1100 + 45;
    const int TVS_EX_DOUBLEBUFFER = 0x0004;

    private System.ComponentModel.IContainer components;

    public CustomTreeview() : base()
    {
      InitializeComponent();

      applyOwnerDraw();
    }

    public CustomTreeview(System.ComponentModel.IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      container.Add(this);

      InitializeComponent();

      applyOwnerDraw();
    }

    /// <summary>
    /// Runs on every handle creation, so double buffering survives a recreated handle. It could not
    /// be set in the constructor, before a handle exists.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      int extendedStyle = (int)SendMessage(this.Handle, TVM_GETEXTENDEDSTYLE, IntPtr.Zero, IntPtr.Zero);
      extendedStyle |= TVS_EX_DOUBLEBUFFER;

      // The wParam mask limits the change to the double-buffer bit. Other bits in extendedStyle
      // are left as they are.
      IntPtr retval1 = SendMessage(this.Handle, TVM_SETEXTENDEDSTYLE, (IntPtr)TVS_EX_DOUBLEBUFFER, (IntPtr)extendedStyle);

      base.OnHandleCreated(e);
    }

    private void applyOwnerDraw()
    {
      // With OwnerDrawAll the control paints nothing itself. drawNode must draw the handle, the
      // background and the text.
      DrawMode = TreeViewDrawMode.OwnerDrawAll;

      // setup the handler for do the drawing
      DrawNode += new DrawTreeNodeEventHandler(drawNode);
    }

    float? m_nodeIndent = null; // this is a hack
    private void drawNode(object sender, DrawTreeNodeEventArgs eArgs)
    {
      Graphics g = eArgs.Graphics;
      TreeNode node = eArgs.Node;
      Rectangle bounds = eArgs.Bounds;

      // With no area to paint into, drawing falls back to the system.
      if (bounds.IsEmpty == true) {
        eArgs.DrawDefault = true;
        return;
      }

      // The handle slot is 80% of the row height, e.g. a 30 px row gives 24. If that exceeds the
      // opened image's height, the image height is used instead.
      float nodeSize = bounds.Height * 0.8f;
      float maxImageWidth = nodeSize;

      Size preferredSize = Properties.Images.TreeItemOpened.Size;
      if (maxImageWidth > preferredSize.Height) {
        preferredSize = Properties.Images.TreeItemOpened.Size;
        nodeSize = preferredSize.Height;
      }

      // These will move as we actually move the location in which the text is being drawn
      PointF drawLocation = new PointF(bounds.X, bounds.Y);

      // Setup the indentation before anything has been drawn
      if (m_nodeIndent == null) {
        // NOTE  the "4" is an extra padding between the tree-handle and the text center
        m_nodeIndent = nodeSize + 4;

        Indent = (int)m_nodeIndent;
      }

      // Adjust the local node helper bounds by the node's level of indentation
      drawLocation.X += (float)(m_nodeIndent * node.Level);

      // if this node has child-nodes, then show their [open/closed] state
      if (node.Nodes.Count > 0) {
        Bitmap tempImg;

        if (node.IsExpanded == true) {
          tempImg = Properties.Images.TreeItemOpened;
        }
        else {
          tempImg = Properties.Images.TreeItemClosed;
        }

        RectangleF imageFrame = new RectangleF(drawLocation.X, drawLocation.Y, nodeSize, nodeSize);
        g.DrawImage(tempImg, imageFrame);
      }

      // get the font to use with this text
      Font nodeFont = node.NodeFont;
      if (nodeFont == null) {
        nodeFont = Font;
      }

      // move the [drawing] location by the size of the handle
      // NOTE the "4" is an extra padding size
      drawLocation.X += nodeSize + 4;

      SizeF textSize = g.MeasureString(node.Text, nodeFont);
      RectangleF textBounds = new RectangleF(drawLocation, textSize);

      // create the fill-brush and select a color
      Brush textBrush = new SolidBrush(node.IsSelected ? SystemColors.HighlightText : SystemColors.WindowText);
      Brush backBrush = new SolidBrush(node.IsSelected ? SystemColors.Highlight : SystemColors.Window);

      // before we actually draw, clear the background that this text will be drawn on
      // NOTE: this is particularly important for the 'IsSelected' state
      g.FillRectangle(backBrush, textBounds);

      // draw the strings to their location and with the chosen font
      eArgs.Graphics.DrawString(node.Text, nodeFont, textBrush, textBounds);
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
      components = new System.ComponentModel.Container();
    }
  }
}
