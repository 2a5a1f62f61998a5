using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interact.Models;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.Interact.Interfaces
{
    /// <summary>
    /// Gives the shapes a viewer draws for an environment.
    /// </summary>
    public interface IDisplayObjectInfoService
    {
        List<DisplayObjectInfo> EnvironmentDisplayObjectInfos(IEnvironment env, bool isSelected);
    }
}
