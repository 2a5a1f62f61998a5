/*
 * Read-write keyword data list typed only as object, with keyword type and language strings.
 */
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IUpdateQsCachedKeywordDataMessage
    {
        List<object> KeywordDataList { get; set; }

        string KeywordType { get; set; }

        string Language { get; set; }
    }
}
