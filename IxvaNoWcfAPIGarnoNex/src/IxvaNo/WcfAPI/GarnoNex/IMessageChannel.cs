using System.ServiceModel;

namespace IxvaNo.WcfAPI.GarnoNex
{
    /// <summary>
    /// Contract of the channel the editor connects back to. The editor takes the host's message
    /// and posts its answer; both travel as data-contract XML of the message type.
    /// </summary>
    [ServiceContract(Namespace = "urn:IxvaNo.WcfAPI.GarnoNex")]
    public interface IMessageChannel
    {
        /// <summary>Waits for the host's next message and returns it.</summary>
        [OperationContract]
        string TakeMessage();

        /// <summary>Hands the editor's answer to the host.</summary>
        [OperationContract]
        void PostMessage(string message);
    }
}
