/*
 * Round-trips one QpdImportMessage through a RabbitMQ broker. A MassTransit bus with its own
 * receive endpoint is started first, then MessagePublisher publishes the message, and the test
 * waits for the handler to complete a TaskCompletionSource. The bus host, its credentials and the
 * publisher all read the same ConfigurationProvider, so both sides reach the same broker.
 */
using DalneNex.Common.Messaging;
using DalneNex.Common.Messaging.Publisher;
using DalneNex.Utils.Configuration;
using MassTransit;
using Xunit;

namespace Messaging.Tests
{
    /// <summary>
    /// Needs RabbitMQ on 127.0.0.1:5672 (guest/guest), as .ci/run starts it; the settings come from App.config.
    /// </summary>
    public class MessagePublisherTests
    {
        [Fact]
        public async Task Publish_SendsContractToBroker_AndItIsReadBack()
        {
            var configuration = new ConfigurationProvider();
            // RunContinuationsAsynchronously keeps the awaiting test code from running inline on
            // the bus's consumer thread when the handler sets the result.
            var received = new TaskCompletionSource<QpdImportMessage>(TaskCreationOptions.RunContinuationsAsynchronously);
            var sent = new QpdImportMessage
            {
                QpdReference = Guid.NewGuid(),
                RevisionId = 42,
                ImportTime = new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc),
                UserName = "tester",
                ManufacturerName = "Maker",
                RevisionName = "r42"
            };

            var reader = Bus.Factory.CreateUsingRabbitMq(x =>
            {
                x.Host(new Uri(configuration.ConnectionString("RabbitMq")), h =>
                {
                    h.Username(configuration.AppSetting("MessageQueueUser"));
                    h.Password(configuration.AppSetting("MessageQueuePassword"));
                });
                // A fixed queue name can also deliver messages that other runs published, so the
                // handler below only accepts the message carrying this run's fresh Guid.
                x.ReceiveEndpoint("messaging-tests-qpd-import", e =>
                {
                    e.Handler<QpdImportMessage>(context =>
                    {
                        if (context.Message.QpdReference == sent.QpdReference)
                            received.TrySetResult(context.Message);
                        return Task.CompletedTask;
                    });
                });
            });
            // The endpoint is started before publishing, so its queue is bound and the published
            // message is not missed.
            await reader.StartAsync();
            try
            {
                Assert.True(new MessagePublisher(configuration).Publish(sent, throwOnError: true));

                // WaitAsync throws a TimeoutException if no matching message has arrived within 30
                // seconds.
                var got = await received.Task.WaitAsync(TimeSpan.FromSeconds(30));
                Assert.Equal(42, got.RevisionId);
                Assert.Equal("tester", got.UserName);
                // The received time is converted to UTC before comparing, so a time that comes
                // back in local form still matches the UTC value that was sent.
                Assert.Equal(sent.ImportTime, got.ImportTime.ToUniversalTime());
            }
            finally
            {
                await reader.StopAsync();
            }
        }
    }
}
