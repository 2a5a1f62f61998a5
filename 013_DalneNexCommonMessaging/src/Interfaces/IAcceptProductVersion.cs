/*
 * Read-write ProductVersionGuid contract; IDraftUpdateMessage repeats this member without
 * inheriting it.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IAcceptProductVersion
    {
        Guid ProductVersionGuid { get; set; }
    }
}
