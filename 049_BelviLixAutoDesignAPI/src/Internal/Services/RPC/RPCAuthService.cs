/*
 * Signs and encrypts outgoing gRPC messages of two request types, handshake and method invoke.
 * SignRequest checks the required fields and looks up a per-app secret through SecretService. It
 * then serializes the protobuf message to bytes, base64-encodes them and stores the result of the
 * signing service in the message's Signature field. When there is no signing service or no secret,
 * it clears Signature and returns false instead of throwing. CryptPayload replaces Json with its
 * encrypted form using a key embedded per assembly major version, so the order of SignRequest and
 * CryptPayload decides whether the signature covers plain or encrypted Json.
 */
using System;
using Google.Protobuf;
using BelviLix.AutoDesign.Common.Interfaces.Services.Auth;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;
using BelviLix.AutoDesign.Common.Models.Auth;
using BelviLix.AutoDesign.GRPC;
using BelviLix.AutoDesign.GRPC.Common.Utils;
using BelviLix.AutoDesign.GRPC.Interfaces;

namespace BelviLix.AutoDesign.API.Internal.Services.RPC
{
    internal class RPCAuthService : IAuthService
    {        
        /// <summary>
        /// When the constructor receives null here, both SignRequest overloads return false before
        /// validating any field.
        /// </summary>
        public readonly ISigningService _signing ;

        /// <summary>
        /// Initialized again with the key on every CryptPayload call rather than once in the
        /// constructor.
        /// </summary>
        private IAsymmetricCryptographyService _crypter;


        public RPCAuthService(ISigningService signing, ISecretService secret, IAsymmetricCryptographyService crypter)
        {            
            SecretService = secret;
            _signing = signing;
            _crypter = crypter;
        }

        public ISecretService SecretService { get; }


        /// <summary>
        /// Returns true only when a signature was written; false means Signature was set to the
        /// empty string. A null request throws ArgumentNullException, and a missing signing service
        /// returns false before any field check. After that, App, Key, Version, Culture, Title,
        /// Json, Timestamp and Nonce must each be non-blank, or ArgumentException names the first
        /// one that is missing.
        /// </summary>
        public bool SignRequest(MADGRPCHandshakeRequest grpcHsRec)
        {
            if (grpcHsRec is null)
                throw new ArgumentNullException(nameof(grpcHsRec));

            if (_signing is null)
            {
                // Leave the request unsigned, clear signature field to indicate this:
                grpcHsRec.Signature = string.Empty;
                return false;
            }

            if (string.IsNullOrWhiteSpace(grpcHsRec.App))
                throw new ArgumentException("Missing property value", "grpcHsRec.App");

            if (string.IsNullOrWhiteSpace(grpcHsRec.Key))
                throw new ArgumentException("Missing property value", "grpcHsRec.Key");

            if (string.IsNullOrWhiteSpace(grpcHsRec.Version))
                throw new ArgumentException("Missing property value", "grpcHsRec.Version");

            if (string.IsNullOrWhiteSpace(grpcHsRec.Culture))
                throw new ArgumentException("Missing property value", "grpcHsRec.Culture");

            if (string.IsNullOrWhiteSpace(grpcHsRec.Title))
                throw new ArgumentException("Missing property value", "grpcHsRec.Title");

            if (string.IsNullOrWhiteSpace(grpcHsRec.Json))
                throw new ArgumentException("Missing property value", "grpcHsRec.Json");

            if (string.IsNullOrWhiteSpace(grpcHsRec.Timestamp))
                throw new ArgumentException("Missing property value", "grpcHsRec.Timestamp");

            if (string.IsNullOrWhiteSpace(grpcHsRec.Nonce))
                throw new ArgumentException("Missing property value", "grpcHsRec.Nonce");


            // The secret is looked up by the pair App and Key;
            // RoutingServiceSessionProvider.GlobalInit registers one under the design app's AppId
            // and PublicKey.
            var secret = SecretService.GetSecret(grpcHsRec.App, grpcHsRec.Key);

            if (secret is null)
            {
                // Leave the request unsigned, clear signature field to indicate this:
                grpcHsRec.Signature = string.Empty;
                return false;
            }

            // The whole message as it stands at this point is serialized and base64-encoded, and
            // Sign receives that text together with the secret string.
            var data = System.Convert.ToBase64String(grpcHsRec.ToByteArray());

            grpcHsRec.Signature = _signing.Sign(data, secret.Secret);

            return true;
        }

        /// <summary>
        /// Same flow as the handshake overload. A method invoke request must also carry non-blank
        /// SessionGuid, Method and Token, besides App, Culture, Key, Json, Timestamp, Nonce,
        /// Version and Title.
        /// </summary>
        public bool SignRequest(MADGRPCRequest grpcRec)
        {
            if (grpcRec is null)
                throw new ArgumentNullException(nameof(grpcRec));

            if (_signing is null)
            {
                // Leave the request unsigned, clear signature field to indicate this:
                grpcRec.Signature = string.Empty;
                return false;
            }

            if (string.IsNullOrWhiteSpace(grpcRec.App))
                throw new ArgumentException("Missing property value", "grpcRec.App");

            if (string.IsNullOrWhiteSpace(grpcRec.Culture))
                throw new ArgumentException("Missing property value", "grpcRec.Culture");

            if (string.IsNullOrWhiteSpace(grpcRec.Key))
                throw new ArgumentException("Missing property value", "grpcRec.Key");

            if (string.IsNullOrWhiteSpace(grpcRec.SessionGuid))
                throw new ArgumentException("Missing property value", "grpcRec.SessionGuid");

            if (string.IsNullOrWhiteSpace(grpcRec.Method))
                throw new ArgumentException("Missing property value", "grpcRec.Method");

            if (string.IsNullOrWhiteSpace(grpcRec.Json))
                throw new ArgumentException("Missing property value", "grpcRec.Json");

            if (string.IsNullOrWhiteSpace(grpcRec.Timestamp))
                throw new ArgumentException("Missing property value", "grpcRec.Timestamp");

            if (string.IsNullOrWhiteSpace(grpcRec.Nonce))
                throw new ArgumentException("Missing property value", "grpcRec.Nonce");

            if (string.IsNullOrWhiteSpace(grpcRec.Token))
                throw new ArgumentException("Missing property value", "grpcRec.Token");

            if (string.IsNullOrWhiteSpace(grpcRec.Version))
                throw new ArgumentException("Missing property value", "grpcRec.Version");

            if (string.IsNullOrWhiteSpace(grpcRec.Title))
                throw new ArgumentException("Missing property value", "grpcRec.Title");

            var secret = SecretService.GetSecret(grpcRec.App, grpcRec.Key);

            if (secret is null)
            {
                // Leave the request unsigned, clear signature field to indicate this:
                grpcRec.Signature = string.Empty;
                return false;
            }

            var data = System.Convert.ToBase64String(grpcRec.ToByteArray());

            grpcRec.Signature = _signing.Sign(data, secret.Secret);

            return true;
        }

        /// <summary>
        /// Always returns true; failures surface only as exceptions, including the
        /// ArgumentOutOfRangeException from GetPrivateKeyBase64. Initialize receives null as its
        /// first argument and the decoded key XML as its second.
        /// </summary>
        public bool CryptPayload(MADGRPCHandshakeRequest grpcHsRec)
        {
            _crypter.Initialize(null, GetPrivateKeyXML());
            grpcHsRec.Json = _crypter.Encrypt(grpcHsRec.Json);

            return true;
        }
        public bool CryptPayload(MADGRPCRequest grpcRec)
        {
            _crypter.Initialize(null, GetPrivateKeyXML());
            grpcRec.Json = _crypter.Encrypt(grpcRec.Json);

            return true;
        }

        /// <summary>
        /// Chooses the embedded key by the executing assembly's major version: major 0 returns the
        /// stored base64 string, and any other major throws.
        /// </summary>
        private string GetPrivateKeyBase64()
        {
            var major = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major;

            if (major == 0)
            {
                return "<RSA_KEY_XML_BASE64_PLACEHOLDER>";
            }
            else
            {
                throw new ArgumentOutOfRangeException("Public key hasn't been updated for this version.");
            }
        }

        /// <summary>
        /// Decodes the base64 key to UTF-8 XML text. A null or empty value yields null instead of
        /// reaching FromBase64String.
        /// </summary>
        private string GetPrivateKeyXML()
        {
            string result = GetPrivateKeyBase64();

            if (string.IsNullOrEmpty(result))
                // Signaling that no encryption was used for payload:
                return null;

            return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(result));
        }
    }
}
