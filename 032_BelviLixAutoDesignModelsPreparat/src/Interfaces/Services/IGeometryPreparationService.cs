using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Models.Preparations.Interfaces.Services
{
    /// <summary>
    /// First step of every parameter preparation: cleans the geometry of the routing input.
    /// </summary>
    public interface IGeometryPreparationService
    {
        void Prepare(IMADParameter parameter);
    }
}
