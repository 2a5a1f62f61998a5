/*
 * Read-write page of geometry data typed only as object, with its page index and language.
 */
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IUpdateQsCachedGeometryDataMessage
    {
        List<object> GeometryDataList { get; set; }

        int PageIndex { get; set; }

        string Language { get; set; }
    }
}
