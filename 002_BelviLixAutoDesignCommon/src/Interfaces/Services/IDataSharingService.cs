using BelviLix.AutoDesign.Common.Models;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Shares named values with other processes.
    /// </summary>
    public interface IDataSharingService
    {
        void ShareProperty(DataShareId id, string key, string propertyValue);
    }
}
