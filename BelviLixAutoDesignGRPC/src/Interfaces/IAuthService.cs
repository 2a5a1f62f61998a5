namespace BelviLix.AutoDesign.GRPC.Interfaces
{
    /// <summary>
    /// Signs the requests of a client and encrypts their JSON payload before they are sent.
    /// </summary>
    public interface IAuthService
    {
        bool SignRequest(MADGRPCHandshakeRequest grpcHsRec);

        bool SignRequest(MADGRPCRequest grpcRec);

        bool CryptPayload(MADGRPCHandshakeRequest grpcHsRec);

        bool CryptPayload(MADGRPCRequest grpcRec);
    }
}
