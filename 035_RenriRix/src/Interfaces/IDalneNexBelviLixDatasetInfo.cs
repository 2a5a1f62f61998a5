using System.IO;

namespace RenriRix.Interfaces
{
    /// <summary>
    /// The CAD add-on's dataset as a host hands it in.
    /// </summary>
    public interface IDalneNexBelviLixDatasetInfo
    {
        MemoryStream DatasetStream { get; }
    }
}
