/*
 * A contract for sending one message or a batch, synchronously or asynchronously. Each call
 * reports success as a bool, and throwOnError turns a failure into an exception instead.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

namespace DalneNex.Common.Messaging.Publisher
{
    public interface IMessagePublisher
    {
        bool Publish<T>(T message, bool throwOnError = false) where T : class;
        Task<bool> PublishAsync<T>(T message, bool throwOnError = false) where T : class;
        bool Publish<T>(IEnumerable<T> messages, bool throwOnError = false) where T : class;
        Task<bool> PublishAsync<T>(IEnumerable<T> messages, bool throwOnError = false) where T : class;
    }
}
