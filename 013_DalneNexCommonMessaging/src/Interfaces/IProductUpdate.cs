/*
 * Draft update contract that adds a read-write sequence of IProperty values.
 */
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IProductUpdate : IDraftUpdateMessage
    {
        IEnumerable<IProperty> Properties { get; set; }
    }
}
