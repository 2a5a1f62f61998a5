/*
 * Wraps a given ISimulatable so it can be supplied wherever an ITransformationParent is needed;
 * the parent is fixed at construction.
 */
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Services;

public class TransformationParentProvider : ITransformationParent {
    public TransformationParentProvider(ISimulatable parent) {
        TransformationParent = parent;
    }

    public ISimulatable TransformationParent { get; }
}
