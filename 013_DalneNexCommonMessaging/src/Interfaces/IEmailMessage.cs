/*
 * Read-only email contract: id, sender address and display name, To/Cc/Bcc recipient sequences,
 * subject, body text, one attachment held as a base64 string with its content type and file name,
 * and embedded base64 images keyed by string.
 */
using System;
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IEmailMessage
    {
        Guid Id { get; }
        string SenderAddress { get; }
        string SenderDisplayName { get; }
        IEnumerable<string> To { get; }
        IEnumerable<string> Cc { get; }
        IEnumerable<string> Bcc { get; }
        string Subject { get; }
        string MessageBodyText { get; }
        string AttachmentAsBase64 { get; }
        string AttachmentContentType { get; }
        string AttachmentFileName { get; }
        Dictionary<string, string> EmbeddedImagesAsBase64 { get; }
    }
}
