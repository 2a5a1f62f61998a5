/*
 * Parallels IProductUpdate rather than extending it, adding a variant Guid and its own Properties
 * sequence.
 */
using System;
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IVariantUpdate : IDraftUpdateMessage
    {
        Guid VariantReference { get; set; }


        IEnumerable<IProperty> Properties { get; set; }
    }
}
