/*
 * Runs routing scenarios against the host's composition inside a second application domain and
 * checks what comes back to the test domain. Runner lives in that domain. The test methods reach
 * it through InDomain, which builds the domain and its configuration file on first use and then
 * passes every job to one shared Runner. Each job adds its own subscribers through the
 * configuration service and drives the receive port or the file publisher. It returns plain
 * strings: bodies a WCF subscriber received, log entries, an exception name or file contents. One
 * composition serves all jobs, so subscriptions from earlier jobs remain, and each job uses its
 * own action so they do not cross.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using PririRio.Composition;
using PririRio.ConfigurationService.Interfaces;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;
using Unity;
using Xunit;

namespace PririRio.Tests
{
    /// <summary>
    /// The routing jobs, run in an application domain whose configuration file holds the service
    /// bus and file publisher sections and a unity section adding the file transport and publisher,
    /// through the host's composition. They run apart from the other tests, since their performance
    /// counter factory installs the counter category again while it starts.
    /// </summary>
    [Collection("Routing jobs")]
    public class RoutingTests
    {
        /// <summary>
        /// A WCF host given an existing instance needs InstanceContextMode.Single;
        /// ConcurrencyMode.Multiple lets deliveries arrive concurrently, which the
        /// BlockingCollection tolerates.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        public class SubscriberService : IOneWay
        {
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();

            public IAsyncResult BeginProcessMessage(Message message, AsyncCallback callback, object state)
            {
                // The body is queued before the async result is built, so Take sees it as soon as
                // the call arrives; each delivery adds one entry, so a repeated delivery shows up
                // as a second item.
                Received.Add(message.GetBody<string>());
                return Task.FromResult(0).ToAsync(callback, state);
            }

            public void EndProcessMessage(IAsyncResult asyncResult) { }
        }

        /// <summary>
        /// Keeps the errors and warnings the processors log.
        /// </summary>
        public class RecordingLogger : NullLogger, ILogger
        {
            public readonly BlockingCollection<string> Entries = new BlockingCollection<string>();
            /// <summary>
            /// The class lists ILogger again, so interface calls map to these hiding methods rather
            /// than to NullLogger's. Text is formatted only when arguments are given, so a message
            /// holding literal braces and no arguments is stored as it is instead of going through
            /// string.Format.
            /// </summary>
            public new void LogError(System.Reflection.MethodBase currentMethod, string text, params object[] args) { Entries.Add(args.Length == 0 ? text : string.Format(text, args)); }
            public new void LogWarning(System.Reflection.MethodBase currentMethod, string text, params object[] args) { Entries.Add(args.Length == 0 ? text : string.Format(text, args)); }
        }

        /// <summary>
        /// The host's composition, with the logger replaced by one the jobs read.
        /// </summary>
        public class RoutingDependencyManager : InMemoryDependencyManager
        {
            public readonly RecordingLogger Logger = new RecordingLogger();

            /// <summary>
            /// The logger is registered after the base composition fills the container, so it
            /// replaces the ILogger registered there and the processors resolve the recording one.
            /// </summary>
            protected override void FillContainer(IUnityContainer container)
            {
                base.FillContainer(container);
                container.RegisterInstance<ILogger>(Logger);
            }
        }

        /// <summary>
        /// Created in the routing domain and used from the test domain through a proxy, so only its
        /// return values, strings and string arrays, cross the domain boundary.
        /// </summary>
        public class Runner : MarshalByRefObject
        {
            private readonly RoutingDependencyManager _composition = new RoutingDependencyManager();

            private static EndpointInfo Endpoint(string id, string address, ExchangeTypeEnum exchangeType, TransportTypeEnum transportType = TransportTypeEnum.WcfTransport)
            {
                return new EndpointInfo { Id = id, Address = address, EndpointName = EndpointNameEnum.NetTcpEndpoint, ExchangeType = exchangeType, TransportType = transportType };
            }

            /// <summary>
            /// The port is asked of HostTests.FreePort on every call, so each endpoint built here
            /// gets its own address.
            /// </summary>
            private static string TcpAddress(string path)
            {
                return "net.tcp://127.0.0.1:" + HostTests.FreePort() + "/" + path;
            }

            /// <summary>
            /// One subscriber with one subscription on the given action, through the configuration
            /// service.
            /// </summary>
            private void Subscribe(string id, string action, EndpointInfo endpoint, bool persistent, int? maxDeliveryAttemptCount = null)
            {
                // One filter named "f" matching the given action, and one subscription "s" bound
                // to the endpoint's id and attached to filter "f"; maxDeliveryAttemptCount goes
                // into the subscription detail as given.
                var subscriber = new SubscriberInfo(id, false, null, new[] { new FilterInfo("f", FilterTypeEnum.Action, action) }, new[] { endpoint });
                // The cast on the next line assumes the object resolved for ISubscriptionManager
                // also implements IConfigurationService; if it does not, an InvalidCastException
                // is thrown.
                subscriber.AddSubscriptionInfo(new SubscriptionDetail(id, "s", "s", endpoint.Id, persistent, null, (long?)1, maxDeliveryAttemptCount), "f");
                ((IConfigurationService)_composition.Resolve<ISubscriptionManager>()).AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(subscriber));
            }

            private static List<string> Take(BlockingCollection<string> collection, int count, int idleMs)
            {
                var items = new List<string>();
                string item;
                // Waits up to 20 seconds for each item until count are in, then only idleMs for
                // any further one, so extras are still collected. With count 1 and idleMs 2000 the
                // first delivery may take up to 20 s, and a second one within 2 s of it is
                // returned too, making the caller's array longer.
                while (collection.TryTake(out item, items.Count < count ? 20000 : idleMs))
                {
                    items.Add(item);
                }
                return items;
            }

            /// <summary>
            /// A persistent subscription (HostTests covers the transient ones).
            /// </summary>
            public string[] DeliverPersistent()
            {
                var service = new SubscriberService();
                var endpoint = Endpoint("p", TcpAddress("persistent"), ExchangeTypeEnum.OneWay);
                var host = new ServiceHostFactory().CreateServiceHost(service, endpoint);
                host.Open();
                Subscribe("Persistent", "urn:order", endpoint, true);

                // .Result blocks until the receive port has handled the message and gives the
                // acknowledgement whose action is returned last.
                var ack = _composition.Resolve<IReceivePort>().ProcessMessage(Message.CreateMessage(MessageVersion.Default, "urn:order", "order 1"), null).Result;
                var received = Take(service.Received, 1, 2000);
                host.Close();
                // Bodies first, then the acknowledgement's action; a repeated delivery would add a
                // second body and change the array the test compares.
                return received.Concat(new[] { ack.Headers.Action }).ToArray();
            }

            /// <summary>
            /// Nobody listens on the subscriber's endpoint.
            /// </summary>
            public string[] FailDelivery()
            {
                // maxDeliveryAttemptCount is 2 and no host is opened on this address, so every
                // attempt fails; the receive port's task is waited on before the log is read.
                Subscribe("Down", "urn:lost", Endpoint("d", TcpAddress("down"), ExchangeTypeEnum.OneWay), false, 2);
                _composition.Resolve<IReceivePort>().ProcessMessage(Message.CreateMessage(MessageVersion.Default, "urn:lost", "lost"), null).Wait();
                var entries = new List<string>();
                string entry;
                // Waits up to 20 s per entry until an entry starting with "ERROR" has been kept,
                // then only 2 s, so entries logged shortly after the error are still read before
                // returning.
                while (_composition.Logger.Entries.TryTake(out entry, entries.Any(e => e.StartsWith("ERROR")) ? 2000 : 20000))
                {
                    // Keeps only entries about urn:lost that are failed attempts or errors, so
                    // entries from other jobs or other log lines do not count.
                    if (entry.Contains("urn:lost") && (entry.StartsWith("Delivery attempt") || entry.StartsWith("ERROR")))
                    {
                        entries.Add(entry);
                    }
                }
                return entries.ToArray();
            }

            public string RequestWithoutSubscriber()
            {
                try
                {
                    // No subscriber matches urn:nobody; the two-way request's task then faults,
                    // and .Result wraps that fault in an AggregateException.
                    return _composition.Resolve<IReceivePort>().ProcessMessage(Message.CreateMessage(MessageVersion.Default, "urn:nobody", "?"), null, ExchangeTypeEnum.TwoWayRequestResponse).Result.Headers.Action;
                }
                catch (AggregateException ex)
                {
                    // Only the inner exception's type name is returned, so a string rather than
                    // the exception crosses back to the test domain.
                    return ex.InnerException.GetType().Name;
                }
            }

            public string AddSubscribersWithoutSubscriber()
            {
                try
                {
                    ((IConfigurationService)_composition.Resolve<ISubscriptionManager>()).AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(new SubscriberInfo[0]));
                    // Null means the empty request was accepted; the test expects the
                    // ValidationException message instead.
                    return null;
                }
                catch (ValidationException ex)
                {
                    return ex.Message;
                }
            }

            public string[] PublishFile(string inbox, string outbox)
            {
                Subscribe("Archive", "urn:file", Endpoint("a", outbox, ExchangeTypeEnum.OneWay, TransportTypeEnum.FileTransport), false);
                // Writes a serialized message into the folder the configuration file gives the
                // file publisher, matching its *.xml filter.
                using (var writer = XmlWriter.Create(Path.Combine(inbox, "in.xml")))
                {
                    Message.CreateMessage(MessageVersion.Default, "urn:file", "from a file").WriteMessage(writer);
                }
                // Publishers are enabled only after the writer is disposed, so the first poll
                // finds the file complete.
                _composition.Resolve<IPublisherManager>().EnableAll();
                string[] written = { };
                // Polls every 200 ms for at most 100 rounds, about 20 seconds, and stops at the
                // first round that reads at least one file from the outbox.
                for (var i = 0; i < 100 && written.Length == 0; i++)
                {
                    Thread.Sleep(200);
                    try
                    {
                        // FileTransport's writer shares the file for writing only: it is read once written.
                        written = Directory.GetFiles(outbox).Select(File.ReadAllText).ToArray();
                    }
                    catch (IOException)
                    {
                    }
                }
                _composition.Resolve<IPublisherManager>().DisableAll();
                // Inbox files still present come ahead of the outbox contents; the test expects
                // one entry in all, the routed message, so the inbox must be empty by then.
                return Directory.GetFiles(inbox).Concat(written).ToArray();
            }
        }

        /// <summary>
        /// Created once in the test domain and written into the routing domain's configuration as
        /// the file publisher's folder.
        /// </summary>
        private static readonly string Inbox = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        /// <summary>
        /// One domain for all the jobs: Mono cannot build a second Unity container in another
        /// domain of the process.
        /// </summary>
        private static readonly Lazy<Runner> SharedRunner = new Lazy<Runner>(() =>
        {
            // A fresh configuration file: correlationTimeoutMs 20000, the file transport factory
            // and file message publisher registered by name, and one file publisher polling Inbox
            // every 200 ms for *.xml.
            var configFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(configFile, @"<configuration><configSections>
  <section name=""serviceBusConfigurationSection"" type=""PririRio.Configuration.ServiceBusConfigurationSection, PririRio.Configuration"" />
  <section name=""fileMessagePublisherConfigurationSection"" type=""PririRio.Transport.File.FileMessagePublisherConfigurationSection, PririRio.Transport.File"" />
  <section name=""unity"" type=""Microsoft.Practices.Unity.Configuration.UnityConfigurationSection, Microsoft.Practices.Unity.Configuration"" />
</configSections>
<unity><container>
  <register type=""PririRio.Transport.Interfaces.ITransportFactory, PririRio.Transport.Interfaces"" mapTo=""PririRio.Transport.File.FileTransportFactory, PririRio.Transport.File"" name=""FileTransportFactory"" />
  <register type=""PririRio.Routing.Interfaces.IMessagePublisher, PririRio.Routing.Interfaces"" mapTo=""PririRio.Transport.File.FileMessagePublisher, PririRio.Transport.File"" name=""FileMessagePublisher"" />
</container></unity>
<serviceBusConfigurationSection><internalConfiguration correlationTimeoutMs=""20000"" /></serviceBusConfigurationSection>
<fileMessagePublisherConfigurationSection><fileMessagePublisherConfigurations>
  <fileMessagePublisherConfiguration id=""inbox"" path=""" + Inbox + @""" filter=""*.xml"" pollingIntervalMs=""200"" />
</fileMessagePublisherConfigurations></fileMessagePublisherConfigurationSection></configuration>");
            // ApplicationBase is the test domain's base directory, so the routing domain loads the
            // same assemblies; the domain is never unloaded.
            var domain = AppDomain.CreateDomain("routing", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile });
            return (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
        });

        private static T InDomain<T>(Func<Runner, T> job)
        {
            // Locking on the Lazy lets only one job at a time use the shared Runner, so jobs do
            // not interleave their subscriptions or log entries.
            lock (SharedRunner)
            {
                return job(SharedRunner.Value);
            }
        }

        [Fact]
        public void PersistentSubscriptionGetsTheMessageOnceThroughThePersistenceSendPort()
        {
            Assert.Equal(new[] { "order 1", "http://priririo.codeplex.com/ACK/" }, InDomain(r => r.DeliverPersistent()));
        }

        [Fact]
        public void FailedDeliveryIsRetriedAsTheSubscriptionSaysThenGoesToTheErrorProcessor()
        {
            var entries = InDomain(r => r.FailDelivery());
            // With maxDeliveryAttemptCount 2, the first attempt is logged as failed and the second
            // failure ends in the error entry.
            Assert.Equal(2, entries.Length);
            Assert.StartsWith("Delivery attempt 1 of 2 failed", entries[0]);
            Assert.StartsWith("ERROR for", entries[1]);
        }

        [Fact]
        public void FilePublisherRoutesTheFilesOfItsFolder()
        {
            // Each run gets its own outbox, deleted at the end, while the inbox is shared through
            // the static field.
            var outbox = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var files = InDomain(r => r.PublishFile(Inbox, outbox));
            Assert.Single(files);
            Assert.Contains("from a file", files[0]);
            Directory.Delete(outbox, true);
        }

        [Fact]
        public void TwoWayRequestWithoutSubscriberFailsWithARoutingException()
        {
            Assert.Equal("RoutingException", InDomain(r => r.RequestWithoutSubscriber()));
        }

        [Fact]
        public void ConfigurationRequestThatFailsValidationIsRefused()
        {
            Assert.StartsWith("ValidationResult: Invalid. Errors: ", InDomain(r => r.AddSubscribersWithoutSubscriber()));
        }
    }

    /// <summary>
    /// Tests in this collection do not run in parallel with other collections.
    /// </summary>
    [CollectionDefinition("Routing jobs", DisableParallelization = true)]
    public class RoutingJobs
    {
    }
}
