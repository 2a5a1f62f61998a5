/*
 * Settable attachment Guid, user name and file name for an MRV import.
 */
using System;

namespace DalneNex.Common.Messaging
{
    public class MrvImportMessage
    {
        public Guid AttachmentGuid { get; set; }
        public string UserName { get; set; }
        public string FileName { get; set; }
    }
}
