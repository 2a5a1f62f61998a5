/*
 * Declares two delegate types: one for a selected item and one for a mouse click.
 */
namespace BrowserControlLib
{
    public delegate void DSelectedChanged(object selectedItem);

    public delegate void diagramPictureClickedDelegate(object sender, System.Windows.Forms.MouseEventArgs e);
}
