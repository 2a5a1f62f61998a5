using System.Runtime.Serialization;

namespace IxvaNo.WcfAPI.GarnoNex
{
    /// <summary>
    /// One message between the channel host and the GarnoNex editor: the product database to edit
    /// and the state of the session.
    /// </summary>
    [DataContract]
    public class MessageParams
    {
        [DataMember]
        public string QpdFile { get; set; }

        [DataMember]
        public MessageStatus Status { get; set; }
    }
}
