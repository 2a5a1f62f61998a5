/*
 * Read-only cache refresh request: a System.Type, page size, language and version.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IUpdateQsCache
    {
        Type CacheType { get; }
        int PageSize { get; }
        string Language { get; }
        string Version { get; }
    }
}
