using System.IO;

namespace RenriRix.Interfaces
{
    /// <summary>
    /// A product received from the selection: its product database stream.
    /// </summary>
    public interface IProductData
    {
        Stream QpdStream { get; }
    }
}
