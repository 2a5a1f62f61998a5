using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Models.Preparations.Interfaces.Services
{
    /// <summary>
    /// Prepares a routed result in place for the prepared parameter it was routed from.
    /// </summary>
    public interface IMADResultPreparationService
    {
        void Prepare(IMADResult result, IMADParameter parameter);
    }
}
