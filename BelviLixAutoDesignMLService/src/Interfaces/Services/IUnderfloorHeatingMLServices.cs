using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.ML.Service.Interfaces.Services
{
    /// <summary>
    /// ML adjustment of an underfloor heating parameter before the legacy engine routes it.
    /// </summary>
    public interface IUnderfloorHeatingMLServices
    {
        void AdjustParameter(IMADParameter parameter);
    }
}
