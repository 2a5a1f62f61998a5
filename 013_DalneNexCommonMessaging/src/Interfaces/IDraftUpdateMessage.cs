/*
 * Read-write Guids for product, manufacturer, revision, connection, property set and product
 * version; IProductUpdate and IVariantUpdate inherit them.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IDraftUpdateMessage
    {
        Guid ProductReference { get; set; }
        Guid ManufacturerReference { get; set; }
        Guid RevisionReference { get; set; }
        Guid ConnectionId { get; set; }
        Guid PropertySetGuid { get; set; }
        Guid ProductVersionGuid { get; set; }
    }
}
