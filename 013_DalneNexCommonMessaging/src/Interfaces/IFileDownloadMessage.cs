/*
 * Read-write id Guid and file type string for a file download.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IFileDownloadMessage
    {
        Guid Id { get; set; }

        string FileType { get; set; }
    }
}
