/*
 * Turns an engine routing result's metadata into the models-layer RoutingSolutionMetaData. Create
 * checks the requested type first, then switches on the metadata's search method. Only MPC results
 * produce an object; the Default method yields null, and any other method throws.
 */
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result.MPC;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using BelviLix.AutoDesign.Engine.V2.Adapter.Extensions;
using BelviLix.AutoDesign.Engine.V2.Adapter.Interfaces.Factories;
using System;
using System.Linq;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Factories
{
    public class RoutingSolutionMetaDataFactory : IRoutingSolutionMetaDataFactory
    {
        public TMeta Create<TMeta>(IRoutingResultMeta data) where TMeta : class, IRoutingSolutionMetaData
        {
            // The test passes when TMeta is RoutingSolutionMetaData or a base type or interface it
            // implements; for any other TMeta the method returns null without reading data.
            if (typeof(TMeta).IsAssignableFrom(typeof(RoutingSolutionMetaData)))
                return CreateRoutingSolutionMetaData(data) as TMeta;

            return default;
        }

        private RoutingSolutionMetaData CreateRoutingSolutionMetaData(IRoutingResultMeta meta) => meta.SearchMethod switch
        {
            SearchMethod.Default => null,
            SearchMethod.Mpc => CreateRoutingSolutionMetaDataMPC((IRoutingResultMPCMeta)meta),
            _ => throw new ArgumentOutOfRangeException()
        };

        private RoutingSolutionMetaData CreateRoutingSolutionMetaDataMPC(IRoutingResultMPCMeta meta)
        {
            // ToList copies ControlValues into a new list and throws if ControlValues is null;
            // RelativeScore is read through the IRoutingResultMeta view of the metadata.
            return new RoutingSolutionMetaData()
            {
                Group = meta.Goal,
                Score = ((IRoutingResultMeta)meta).RelativeScore,
                ControlValues = meta.ControlValues.ToList(),
                CostComponents = RoutingResultMPCMetaExtensions.CostComponentsArray(meta),
                MLConfidenceLevel = meta.SeenConfidence
            };
        }
    }
}
