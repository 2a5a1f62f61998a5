/*
 * Publishes messages to a RabbitMQ broker through MassTransit and builds a fresh bus for every
 * call. CreateBus reads the connection string, the SSL switch and the credentials from the
 * configuration provider. Each Publish or PublishAsync then starts that bus, sends, and stops it
 * in a finally block. A failure returns false unless throwOnError is set, in which case the
 * exception is rethrown. No bus is kept between calls; the configuration provider is the only
 * state the methods share.
 */
using System;
using System.Threading.Tasks;
using MassTransit;
using MassTransit.RabbitMqTransport;
using System.Linq;
using System.Security.Authentication;
using System.Collections.Generic;
using System.Net.Security;

namespace DalneNex.Common.Messaging.Publisher
{
    public class MessagePublisher : IMessagePublisher
    {
        /// <summary>
        /// Read again on each CreateBus call; nothing from it is cached in this class.
        /// </summary>
        private readonly Utils.Configuration.IConfigurationProvider _configuration;

        public MessagePublisher(Utils.Configuration.IConfigurationProvider configuration)
        {
            _configuration = configuration;
        }

        public bool Publish<T>(T message, bool throwOnError = false) where T : class
        {
            try
            {
                var bus = CreateBus();

                // start the service
                bus.Start();
                try
                {
                    //add a message to the Queue
                    bus.Publish(message).Wait();
                }
                finally
                {
                    // Stop runs even when Publish throws, so a bus started here does not stay
                    // running after a failure.
                    bus.Stop();
                }

                return true;
            }
            catch (Exception)
            {
                // With the synchronous Wait, a failed send arrives here wrapped in an
                // AggregateException, and that wrapper is what gets rethrown.
                if (throwOnError) throw;
                return false;
            }
        }

        public async Task<bool> PublishAsync<T>(T message, bool throwOnError = false) where T : class
        {
            try
            {
                var bus = CreateBus();

                // start the service
                await bus.StartAsync();
                try
                {
                    //add a message to the Queue
                    await bus.Publish(message);
                }
                finally
                {
                    await bus.StopAsync();
                }

                return true;
            }
            catch (Exception)
            {
                if (throwOnError) throw;
                return false;
            }
        }

        /// <summary>
        /// ToList enumerates the sequence once, then each message is sent and waited on before the
        /// next, in order. If the third of five fails, the first two are already published, the
        /// rest are skipped, and the call returns false.
        /// </summary>
        public bool Publish<T>(IEnumerable<T> messages, bool throwOnError = false) where T : class
        {
            try
            {
                var bus = CreateBus();

                // start the service
                bus.Start();
                try
                {
                    //add a message to the Queue
                    messages.ToList().ForEach(m => bus.Publish(m).Wait());
                }
                finally
                {
                    bus.Stop();
                }

                return true;
            }
            catch (Exception)
            {
                if (throwOnError) throw;
                return false;
            }
        }

        /// <summary>
        /// All sends are started at once and awaited together, so they overlap rather than run one
        /// by one. An empty sequence still starts and stops the bus and returns true.
        /// </summary>
        public async Task<bool> PublishAsync<T>(IEnumerable<T> messages, bool throwOnError = false) where T : class
        {
            try
            {
                var bus = CreateBus();

                // start the service
                await bus.StartAsync();
                try
                {
                    //add a message to the Queue
                    await Task.WhenAll(messages.Select(m => bus.Publish(m)));
                }
                finally
                {
                    await bus.StopAsync();
                }

                return true;
            }
            catch (Exception)
            {
                // Here await rethrows the first failure itself, not an AggregateException.
                if (throwOnError) throw;
                return false;
            }
        }

        private IBusControl CreateBus()
        {
            return Bus.Factory.CreateUsingRabbitMq(x =>
            {
                // The connection string must parse as an absolute URI; if it does not, the
                // exception reaches the caller's catch like any send failure.
                var hostAddress = new Uri(_configuration.ConnectionString("RabbitMq"));
                x.Host(hostAddress, h =>
                {
                    // SSL stays on unless the setting parses as true: "True" or "true" skip it,
                    // while a missing value, "yes" or "1" fail to parse and keep SSL.
                    if (!(bool.TryParse(_configuration.AppSetting("RabbitMqIgnoreSsl"), out var ignoreSsl) && ignoreSsl))
                    {
                        h.UseSsl(c =>
                        {
                            // An empty certificate path and passphrase mean no client certificate
                            // is offered. The server name below is the host from the connection
                            // URI, matched against the broker's certificate.
                            c.CertificatePassphrase = string.Empty;
                            c.CertificatePath = string.Empty;
                            c.ServerName = hostAddress.Host;
                            c.UseCertificateAsAuthenticationIdentity = false;
                            // Only TLS 1.2 is offered for the handshake.
                            c.Protocol = SslProtocols.Tls12;
                        });
                    }

                    h.Username(_configuration.AppSetting("MessageQueueUser"));
                    h.Password(_configuration.AppSetting("MessageQueuePassword"));
                });
            });
        }
    }
}
