using System;
using System.Windows.Forms.Integration;

namespace BrowserControlLib.WPF
{
  /// <summary>
  /// The preview tab of the product properties: the geometry control (wireframe and solid 3D) hosted in WPF.
  /// </summary>
  public class Product3DGeometryUC : WindowsFormsHost, IDisposable
  {
    public Product3DGeometryUC()
    {
      GeometryControl = new CGeometryControl();
      Child = GeometryControl;
    }

    public CGeometryControl GeometryControl { get; private set; }
  }
}
