using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories;
using BelviLix.AutoDesign.Engine.Adapter.Services;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Engine.Adapter.Factories
{
    public class OptionsComparerFactory : IOptionsComparerFactory
    {
        /// <summary>
        /// Only underfloor heating has an options comparer. Any other domain throws
        /// InvalidOperationException, with the domain named in the message.
        /// </summary>
        public IEqualityComparer<IOptions> Create(DesignDomain domain)
        {
            return domain switch
            {
                DesignDomain.UnderfloorHeating => new UFHOptionsComparer(),
                _ => throw new InvalidOperationException($"No comparer for domain {domain}"),
            };
        }
    }
}
