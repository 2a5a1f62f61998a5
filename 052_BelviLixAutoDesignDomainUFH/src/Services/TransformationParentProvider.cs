/*
 * Keeps the simulatable object given at construction and exposes it, unchanged, as the
 * transformation parent.
 */
using BelviLix.AutoDesign.Domain.Common.Interfaces;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;

namespace BelviLix.AutoDesign.Domain.UFH.Services;

public class TransformationParentProvider : ITransformationParent
{
  public TransformationParentProvider(ISimulatable parent)
  {
    TransformationParent = parent;
  }

  public ISimulatable TransformationParent { get; }
}
