/*
 * Filters solver results with a filter's AllowResult predicate, through one lazily created
 * instance that is shared.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Engine.Common.Services.MPC
{
  public class MPCResultFilterService
  {
    static MPCResultFilterService _default;
    public static MPCResultFilterService Default
    {
      get
      {
        if (_default == null)
        {
          _default = new MPCResultFilterService();
        }
        return _default;
      }
    }

    /// <summary>
    /// The sequence is deferred, so AllowResult runs only when the caller enumerates it, as
    /// LimitResults does with ToList.
    /// </summary>
    public IEnumerable<IMPCSolverResult> FilterResults(List<IMPCSolverResult> results, IMPCResultFilter filter)
    {
      return results.Where(r => filter.AllowResult(r));
    }
  }
}
