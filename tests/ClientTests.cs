/*
 * Tests the client side of the bus. A SubscriberService is driven directly through its one-way and
 * two-way contracts, and passes messages to a mocked IMessageHandler. A client running in a second
 * application domain, which reads TestData/Client/client.config, sends configuration calls to a
 * RecordingConfigurationService hosted in that same domain. A PublisherClient fails its first
 * ConfigureAsync while nothing listens, then configures and publishes once both hosts are open.
 * RecordingConfigurationService is used by the last two tests: it turns each received call into
 * one text line in Calls, and the tests join these lines with ";" and compare them to an expected
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using System.Xml;
using Moq;
using PririRio.ConfigurationService.Interfaces;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.ServiceBus;
using PririRio.Transport.Interfaces;
using Xunit;

namespace PririRio.Tests
{
    public class ClientTests
    {
        [Fact]
        public void SubscriberServiceHandsMessagesToTheHandlerAndReturnsItsReply()
        {
            var handler = new Mock<IMessageHandler>();
            // ProcessMessageAsync returns a task that has already finished, so the one-way End
            // call has nothing to wait for.
            handler.Setup(h => h.ProcessMessageAsync(It.IsAny<Message>(), It.IsAny<Transaction>())).Returns(Task.FromResult(0));
            // The reply keeps the request's message version and prefixes its string body with "re:
            // ", so a request body of "ask" becomes the "re: ask" that the last assertion checks.
            handler.Setup(h => h.ProcessRequestAsync(It.IsAny<Message>(), It.IsAny<Transaction>()))
                   .Returns((Message m, Transaction t) => Task.FromResult(Message.CreateMessage(m.Version, "urn:reply", "re: " + m.GetBody<string>())));
            var service = new SubscriberService(handler.Object);

            // The service is cast to each contract interface and used through the Begin/End pair,
            // with no callback and no state; End is called at once on the result of Begin.
            var oneWay = Message.CreateMessage(MessageVersion.Default, "urn:note", "note");
            ((IOneWay)service).EndProcessMessage(((IOneWay)service).BeginProcessMessage(oneWay, null, null));
            var request = Message.CreateMessage(MessageVersion.Default, "urn:ask", "ask");
            var twoWay = (ITwoWay)service;
            var reply = twoWay.EndProcessRequest(twoWay.BeginProcessRequest(request, null, null));

            // The handler must receive the very Message instance given to BeginProcessMessage,
            // whatever transaction comes with it.
            handler.Verify(h => h.ProcessMessageAsync(oneWay, It.IsAny<Transaction>()));
            Assert.Equal("re: ask", reply.GetBody<string>());
        }

        [Fact]
        public void ConfigurationRequestsFromTheClientSectionReachTheConfigurationService()
        {
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The child domain reads client.config instead of the test host's configuration file,
            // so the client section in that file decides which service address and settings the
            // client code uses.
            var setup = new AppDomainSetup { ApplicationBase = baseDirectory, ConfigurationFile = Path.Combine(baseDirectory, "TestData", "Client", "client.config") };
            var domain = AppDomain.CreateDomain("client.config", null, setup);
            // The domain is not unloaded: unloading crashes Mono's test host now and then.
            var runner = (ClientConfigRunner)domain.CreateInstanceAndUnwrap(typeof(ClientConfigRunner).Assembly.FullName, typeof(ClientConfigRunner).FullName);
            // The expected string holds two subscriber registrations for Billing, each flagged
            // dynamic, then the removal of OrderPublisher, then the removal of Billing, in the
            // order that Run makes its four awaited calls.
            Assert.Equal("AddOrUpdateSubscribers Billing dynamic;AddOrUpdateSubscribers Billing dynamic;RemovePublishers OrderPublisher;RemoveSubscribers Billing", runner.Run());
        }

        [Fact]
        public void APublisherThatFailedToConfigureWhileTheBusWasDownPublishesOnceItIsUp()
        {
            // ordersIn is the receive endpoint the publisher sends to, and bus is the
            // configuration service's address; both use fixed loopback ports, 47395 and 47394.
            var ordersIn = new EndpointInfo { Id = "OrdersIn", Address = "net.tcp://127.0.0.1:47395/Orders", EndpointName = EndpointNameEnum.NetTcpEndpoint, ExchangeType = ExchangeTypeEnum.OneWay };
            var bus = new EndpointInfo { Address = "net.tcp://127.0.0.1:47394/ConfigurationService", EndpointName = EndpointNameEnum.NetTcpEndpoint, ExchangeType = ExchangeTypeEnum.TwoWayRequestResponse };
            var publisher = new PublisherClient(new NullLogger(), new PublisherInfo("Orders", endpointInfos: new[] { ordersIn }), bus);
            // Nothing listens on the bus address yet, so this first attempt must fail; the rest of
            // the test checks that the same PublisherClient instance recovers.
            Assert.ThrowsAny<Exception>(() => publisher.ConfigureAsync().Wait());

            // Both hosts are created and opened only after the failed attempt.
            var service = new RecordingConfigurationService();
            var configurationHost = new ServiceHost(service);
            configurationHost.AddServiceEndpoint(typeof(IConfigurationService), new NetTcpBinding(SecurityMode.None), bus.Address);
            var orders = new TransportTests.EchoService();
            var ordersHost = new ServiceHost(orders);
            ordersHost.AddServiceEndpoint(typeof(IOneWay), new NetTcpBinding(SecurityMode.None), ordersIn.Address);
            configurationHost.Open();
            ordersHost.Open();
            try
            {
                publisher.ConfigureAsync().Wait();
                // The body is a string in the data contract serializer's XML form, so the receiver
                // can read it back with GetBody<string> as "order 1".
                var body = "<string xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">order 1</string>";
                publisher.PublishMessageAsync(XmlReader.Create(new StringReader(body)), "urn:order", "orders").Wait();
                // The wait is capped at 10 s, so a message that is never delivered fails the
                // assertion instead of blocking the test.
                Assert.True(orders.Received.Task.Wait(10000));
                Assert.Equal("order 1", orders.Received.Task.Result);
                // Only one configuration call is recorded, because the failed attempt never
                // reached a host.
                Assert.Equal("AddOrUpdatePublishers Orders", string.Join(";", service.Calls));
            }
            finally
            {
                // The hosts are closed in finally so the fixed ports are released even when an
                // assertion throws.
                ordersHost.Close();
                configurationHost.Close();
            }
        }

        /// <summary>
        /// A single instance context is what lets ServiceHost take the given object; WCF then uses
        /// it for every call, so Calls gathers all of them and the test can read it.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class RecordingConfigurationService : IConfigurationService
        {
            public readonly List<string> Calls = new List<string>();
            PririRioAck Record(string call) { Calls.Add(call); return new PririRioAck(); }
            /// <summary>
            /// Each subscriber is written as its Id followed by " static" or " dynamic", and
            /// several subscribers are joined by commas; one non-static Billing gives
            /// "AddOrUpdateSubscribers Billing dynamic".
            /// </summary>
            public PririRioAck AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest r) => Record("AddOrUpdateSubscribers " + string.Join(",", r.Subscribers.Select(s => s.Id + (s.IsStatic ? " static" : " dynamic"))));
            public PririRioAck RemoveSubscribers(RemoveSubscribersRequest r) => Record("RemoveSubscribers " + string.Join(",", r.SubscriberIds));
            public PririRioAck RemovePublishers(RemovePublishersRequest r) => Record("RemovePublishers " + string.Join(",", r.PublisherIds));
            public PririRioAck RemoveSubscriptions(RemoveSubscriptionsRequest r) => Record("RemoveSubscriptions");
            public PririRioAck RemoveReceivePorts(RemoveReceivePortsRequest r) => Record("RemoveReceivePorts");
            public PririRioAck RemoveAllSubscribers(RemoveAllSubscribersRequest r) => Record("RemoveAllSubscribers");
            public PririRioAck RemoveAllPublishers(RemoveAllPublishersRequest r) => Record("RemoveAllPublishers");
            public AddOrUpdatePublishersResponse AddOrUpdatePublishers(AddOrUpdatePublishersRequest r) { Record("AddOrUpdatePublishers " + string.Join(",", r.Publishers.Select(p => p.Id))); return new AddOrUpdatePublishersResponse(); }
            /// <summary>
            /// Both getters throw NotImplementedException if they are called.
            /// </summary>
            public SubscriberConfiguration GetSubscriberConfiguration() => throw new NotImplementedException();
            public PublisherConfiguration GetPublisherConfiguration() => throw new NotImplementedException();
        }

        /// <summary>
        /// Runs in the domain whose configuration is TestData/Client/client.config: the configuration
        /// service it names is hosted here; returns the calls it received.
        /// </summary>
        public class ClientConfigRunner : MarshalByRefObject
        {
            public string Run()
            {
                var service = new RecordingConfigurationService();
                var host = new ServiceHost(service);
                // This is a fixed loopback address; the clients below are given no address and
                // still have to reach this host.
                host.AddServiceEndpoint(typeof(IConfigurationService), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:47391/ConfigurationService");
                host.Open();
                try
                {
                    var environment = new ServiceBusEnvironment(new NullLogger());
                    environment.ConfigureSubscribersAsync().Wait();
                    var handler = new Mock<IMessageHandler>();
                    // The handler's Id becomes the subscriber id in the requests, which is why
                    // Billing appears in the recorded lines.
                    handler.Setup(h => h.Id).Returns("Billing");
                    var subscriber = new SubscriberClient(new NullLogger(), handler.Object);
                    // Each call is waited on before the next one starts, so the recorded order is
                    // fixed.
                    subscriber.SubscribeAsync(false).Wait();
                    environment.UnconfigurePublishersAsync().Wait();
                    subscriber.UnsubscribeAsync().Wait();
                    return string.Join(";", service.Calls);
                }
                finally
                {
                    host.Close();
                }
            }
        }
    }
}
