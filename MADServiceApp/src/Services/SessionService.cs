using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

namespace BelviLix.AutoDesign.ServiceApp.Services
{
    /// <summary>
    /// Sessions opened by handshakes: each has its GUID and a random token that every method invocation of the
    /// session must carry, from the same application and key.
    /// </summary>
    public class SessionService
    {
        private readonly ConcurrentDictionary<string, Session> sessions = new ConcurrentDictionary<string, Session>();

        public Session Open(string app, string key)
        {
            var session = new Session(Guid.NewGuid().ToString("D"), Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)), app, key);
            sessions[session.SessionGuid] = session;
            return session;
        }

        public bool IsValid(string sessionGuid, string token, string app, string key)
        {
            if (string.IsNullOrEmpty(sessionGuid) || string.IsNullOrEmpty(token) || !sessions.TryGetValue(sessionGuid, out Session session))
                return false;

            return CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(session.Token), Encoding.UTF8.GetBytes(token))
                && session.App == app && session.Key == key;
        }

        public record Session(string SessionGuid, string Token, string App, string Key);
    }
}
