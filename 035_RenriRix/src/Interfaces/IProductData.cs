using System.IO;

namespace RenriRix.Interfaces
{
    /// <summary>
    /// A product received from the selection: its ids and its product database stream.
    /// </summary>
    public interface IProductData
    {
        string ProductID { get; }
        string VariantID { get; }
        Stream QpdStream { get; }
    }
}
