/*
 * Sealed QPD import payload: QPD Guid, revision by long id and name, import time, user name, and
 * manufacturer by Guid and name.
 */
using System;

namespace DalneNex.Common.Messaging
{
    public sealed class QpdImportMessage
    {
        public Guid QpdReference { get; set; }
        public long RevisionId { get; set; }
        public DateTime ImportTime { get; set; }
        public string UserName { get; set; }
        public Guid ManufacturerReference { get; set; }
        public string ManufacturerName { get; set; }
        public string RevisionName { get; set; }
    }
}
