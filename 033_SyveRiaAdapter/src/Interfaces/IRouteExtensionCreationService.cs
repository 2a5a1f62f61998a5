using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Parameter;

namespace SyveRia.Adapter.Interfaces;

/// <summary>
/// Adds end pieces to the supply and return routes of a result.
/// </summary>
public interface IRouteExtensionCreationService
{
    bool TryAddRouteExtensions(MADResult result, MADParameter parameter);

    void AddRouteExtensions(MADResult result, MADParameter parameter);
}
