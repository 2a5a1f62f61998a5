using BelviLix.AutoDesign.Models.Interfaces;

namespace SyveRia.Adapter.Interfaces;

/// <summary>
/// Generation 1 routing engine (the legacy SyveRia engines): routes a parameter.
/// </summary>
public interface IAutoDesignService
{
    IMADResult Solve(IMADParameter parameter);
}
