using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services
{
    /// <summary>
    /// Generation 2 routing engine: routes a parameter and never throws.
    /// </summary>
    public interface IAutoDesignService
    {
        IMADResult Solve(IMADParameter parameter);
    }
}
