using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using PririRio.CacheItemConfiguration;
using PririRio.CacheManager.Interfaces;
using PririRio.Configuration.Interfaces;
using PririRio.ConfigurationService.Interfaces;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Messages;
using PririRio.Messages.Interfaces;
using PririRio.PerformanceCounters;
using PririRio.PerformanceCounters.Interfaces;
using PririRio.Pipeline;
using PririRio.Pipeline.Interfaces;
using PririRio.Queueing.Interfaces;
using PririRio.Queueing.TplDataflow;
using PririRio.Routing;
using PririRio.Routing.Interfaces;
using PririRio.Routing.SendPorts;
using PririRio.Subscription.Evaluators;
using PririRio.Subscription.Interfaces;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Transport.File;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Xunit;

namespace PririRio.Tests
{
    /// <summary>
    /// The routing jobs, run in an application domain whose configuration file holds the service
    /// bus and file publisher sections, with the routing parts joined in a container as the
    /// composition joins them. They run apart from the other tests, since their performance
    /// counter factory installs the counter category again while it starts.
    /// </summary>
    [Collection("Routing jobs")]
    public class RoutingTests
    {
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        public class SubscriberService : IOneWay, ITwoWay
        {
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();

            public IAsyncResult BeginProcessMessage(Message message, AsyncCallback callback, object state)
            {
                Received.Add(message.GetBody<string>());
                return Task.FromResult(0).ToAsync(callback, state);
            }

            public void EndProcessMessage(IAsyncResult asyncResult) { }

            public IAsyncResult BeginProcessRequest(Message message, AsyncCallback callback, object state)
            {
                var body = message.GetBody<string>();
                Received.Add(body);
                return Task.FromResult(Message.CreateMessage(message.Version, "urn:reply", "reply to " + body)).ToAsync(callback, state);
            }

            public Message EndProcessRequest(IAsyncResult asyncResult)
            {
                return ((Task<Message>)asyncResult).Result;
            }
        }

        /// <summary>
        /// Keeps the errors and warnings the processors log.
        /// </summary>
        public class RecordingLogger : NullLogger, ILogger
        {
            public readonly BlockingCollection<string> Entries = new BlockingCollection<string>();
            public new void LogError(System.Reflection.MethodBase currentMethod, string text, params object[] args) { Entries.Add(args.Length == 0 ? text : string.Format(text, args)); }
            public new void LogWarning(System.Reflection.MethodBase currentMethod, string text, params object[] args) { Entries.Add(args.Length == 0 ? text : string.Format(text, args)); }
        }

        public class Runner : MarshalByRefObject
        {
            private readonly RecordingLogger _logger = new RecordingLogger();
            private readonly UnityContainer _container = new UnityContainer();

            /// <summary>
            /// The registrations of DependencyManagerBase for routing and the in-memory repository,
            /// with the send ports, publishers and file transport a host adds.
            /// </summary>
            public Runner()
            {
                var singleton = new Func<ITypeLifetimeManager>(() => new ContainerControlledLifetimeManager());
                _container.RegisterInstance<IInternalConfiguration>(Configuration.ServiceBusConfigurationSection.Instance.InternalConfiguration)
                    .RegisterType<IServiceBusExtensionsConfiguration, Configuration.ServiceBusExtensionsConfiguration>(singleton())
                    .RegisterInstance<ILogger>(_logger)
                    .RegisterType<IMessageFactory, MessageFactory>(singleton())
                    .RegisterType<IQueueFactory, QueueFactory>(singleton())
                    .RegisterType<IQueueManager, QueueManager>(singleton())
                    .RegisterType<IPerformanceCounterConfiguration, PerformanceCounterConfiguration>(singleton())
                    .RegisterType<IPerformanceCounterFactory, PerformanceCounterFactory>(singleton())
                    .RegisterType<IPipelineFactory, PipelineFactory>(singleton())
                    .RegisterType<IPipelineManager, PipelineManager>(singleton())
                    .RegisterType<ICorrelationManager, CorrelationManager>(singleton())
                    .RegisterType<IMessageProcessor, ReceivePort>("ReceivePort", singleton())
                    .RegisterType<IMessageFilterFactory, MessageFilterFactory>(singleton())
                    .RegisterType<IEvaluator<PublisherConfiguration>, ReceivePortEvaluator>("ReceivePortEvaluator", singleton())
                    .RegisterType<IEvaluator<SubscriberConfiguration>, TopicEvaluator>("TopicEvaluator", singleton())
                    .RegisterType<IEvaluator<SubscriberConfiguration>, SubscriptionEvaluator>("SubscriptionEvaluator", singleton())
                    .RegisterType<ISubscriptionManager, SubscriptionManager>(singleton())
                    .RegisterType<ISubscriptionConfigurationManager, SubscriptionConfigurationManager>(singleton())
                    .RegisterType<IMessageProcessor, EvaluationManager>("EvaluationManager", singleton())
                    .RegisterType<ITransportFactory, TransportFactory>(InstanceNames.WcfTransportFactory, singleton())
                    .RegisterType<ITransportManager, TransportManager>(singleton())
                    .RegisterType<ICacheManager, PririRio.Caching.CacheManager>(singleton())
                    .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>("PersistencePublisherCacheItem", singleton(), new InjectionConstructor("PersistencePublisherCacheItem"))
                    .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>("PersistenceSubscriberCacheItem", singleton(), new InjectionConstructor("PersistenceSubscriberCacheItem"))
                    .RegisterType<ISubscriptionRepository, SubscriptionRepository.Cache.SubscriptionRepository>(singleton(), new InjectionConstructor(
                        new ResolvedParameter<ILogger>(), new ResolvedParameter<ICacheManager>(),
                        new ResolvedParameter<ICacheItemConfiguration>("PersistencePublisherCacheItem"),
                        new ResolvedParameter<ICacheItemConfiguration>("PersistenceSubscriberCacheItem")))
                    .RegisterType<IMessageProcessor, InMemoryPersistenceSendPort>("PersistenceSendPort", singleton())
                    .RegisterType<IMessageProcessor, DeliverySendPort>("DeliverySendPort", singleton())
                    .RegisterType<IMessageProcessor, InMemoryErrorProcessor>("ErrorManager", singleton())
                    .RegisterType<ITransportFactory, FileTransportFactory>("FileTransportFactory", singleton())
                    .RegisterType<IMessagePublisher, FileMessagePublisher>("FileMessagePublisher", singleton())
                    .RegisterType<IPublisherManager, PublisherManager>(singleton());
                _container.RegisterInstance(_container.Resolve<IMessageProcessor>("ReceivePort") as IReceivePort);
                _container.RegisterType<RoutingManager>(singleton());
                _container.Resolve<RoutingManager>();
            }

            private static EndpointInfo Endpoint(string id, string address, ExchangeTypeEnum exchangeType, TransportTypeEnum transportType = TransportTypeEnum.WcfTransport)
            {
                return new EndpointInfo { Id = id, Address = address, EndpointName = EndpointNameEnum.NetTcpEndpoint, ExchangeType = exchangeType, TransportType = transportType };
            }

            private static string TcpAddress(string path)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                return "net.tcp://127.0.0.1:" + port + "/" + path;
            }

            /// <summary>
            /// One subscriber with one subscription on the given action, through the configuration
            /// service.
            /// </summary>
            private void Subscribe(string id, string action, EndpointInfo endpoint, bool persistent, int? maxDeliveryAttemptCount = null)
            {
                var subscriber = new SubscriberInfo(id, false, null, new[] { new FilterInfo("f", FilterTypeEnum.Action, action) }, new[] { endpoint });
                subscriber.AddSubscriptionInfo(new SubscriptionDetail(id, "s", "s", endpoint.Id, persistent, null, (long?)1, maxDeliveryAttemptCount), "f");
                ((IConfigurationService)_container.Resolve<ISubscriptionManager>()).AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(subscriber));
            }

            private static List<string> Take(BlockingCollection<string> collection, int count, int idleMs)
            {
                var items = new List<string>();
                string item;
                while (collection.TryTake(out item, items.Count < count ? 20000 : idleMs))
                {
                    items.Add(item);
                }
                return items;
            }

            public string[] DeliverOneWay()
            {
                var service = new SubscriberService();
                var persistent = Endpoint("p", TcpAddress("persistent"), ExchangeTypeEnum.OneWay);
                var transient = Endpoint("t", TcpAddress("transient"), ExchangeTypeEnum.OneWay);
                var other = Endpoint("o", TcpAddress("other"), ExchangeTypeEnum.OneWay);
                var host = new ServiceHostFactory().CreateServiceHost(service, persistent, transient, other);
                host.Open();
                Subscribe("Persistent", "urn:order", persistent, true);
                Subscribe("Transient", "urn:order", transient, false);
                Subscribe("Other", "urn:invoice", other, false);

                var ack = _container.Resolve<IReceivePort>().ProcessMessage(Message.CreateMessage(MessageVersion.Default, "urn:order", "order 1"), null).Result;
                var received = Take(service.Received, 2, 2000);
                host.Close();
                return received.Concat(new[] { ack.Headers.Action }).ToArray();
            }

            public string RequestReply()
            {
                var service = new SubscriberService();
                var endpoint = Endpoint("r", TcpAddress("reply"), ExchangeTypeEnum.TwoWayRequestResponse);
                var host = new ServiceHostFactory().CreateServiceHost(service, endpoint);
                host.Open();
                Subscribe("Replier", "urn:ask", endpoint, false);

                var reply = _container.Resolve<IReceivePort>().ProcessMessage(Message.CreateMessage(MessageVersion.Default, "urn:ask", "question"), null, ExchangeTypeEnum.TwoWayRequestResponse).Result;
                host.Close();
                return reply.GetBody<string>();
            }

            /// <summary>
            /// Nobody listens on the subscriber's endpoint.
            /// </summary>
            public string[] FailDelivery()
            {
                Subscribe("Down", "urn:lost", Endpoint("d", TcpAddress("down"), ExchangeTypeEnum.OneWay), false, 2);
                _container.Resolve<IReceivePort>().ProcessMessage(Message.CreateMessage(MessageVersion.Default, "urn:lost", "lost"), null).Wait();
                var entries = new List<string>();
                string entry;
                while (_logger.Entries.TryTake(out entry, entries.Any(e => e.StartsWith("ERROR")) ? 2000 : 20000))
                {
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
                    return _container.Resolve<IReceivePort>().ProcessMessage(Message.CreateMessage(MessageVersion.Default, "urn:nobody", "?"), null, ExchangeTypeEnum.TwoWayRequestResponse).Result.Headers.Action;
                }
                catch (AggregateException ex)
                {
                    return ex.InnerException.GetType().Name;
                }
            }

            public string AddSubscribersWithoutSubscriber()
            {
                try
                {
                    ((IConfigurationService)_container.Resolve<ISubscriptionManager>()).AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(new SubscriberInfo[0]));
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
                using (var writer = XmlWriter.Create(Path.Combine(inbox, "in.xml")))
                {
                    Message.CreateMessage(MessageVersion.Default, "urn:file", "from a file").WriteMessage(writer);
                }
                _container.Resolve<IPublisherManager>().EnableAll();
                for (var i = 0; i < 100 && Directory.GetFiles(outbox).Length == 0; i++)
                {
                    Thread.Sleep(200);
                }
                _container.Resolve<IPublisherManager>().DisableAll();
                return Directory.GetFiles(inbox).Concat(Directory.GetFiles(outbox).Select(File.ReadAllText)).ToArray();
            }
        }

        private static readonly string Inbox = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        /// <summary>
        /// One domain for all the jobs: Mono cannot build a second Unity container in another
        /// domain of the process.
        /// </summary>
        private static readonly Lazy<Runner> SharedRunner = new Lazy<Runner>(() =>
        {
            var configFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(configFile, @"<configuration><configSections>
  <section name=""serviceBusConfigurationSection"" type=""PririRio.Configuration.ServiceBusConfigurationSection, PririRio.Configuration"" />
  <section name=""fileMessagePublisherConfigurationSection"" type=""PririRio.Transport.File.FileMessagePublisherConfigurationSection, PririRio.Transport.File"" />
</configSections>
<serviceBusConfigurationSection><internalConfiguration correlationTimeoutMs=""20000"" /></serviceBusConfigurationSection>
<fileMessagePublisherConfigurationSection><fileMessagePublisherConfigurations>
  <fileMessagePublisherConfiguration id=""inbox"" path=""" + Inbox + @""" filter=""*.xml"" pollingIntervalMs=""200"" />
</fileMessagePublisherConfigurations></fileMessagePublisherConfigurationSection></configuration>");
            var domain = AppDomain.CreateDomain("routing", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile });
            return (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
        });

        private static T InDomain<T>(Func<Runner, T> job)
        {
            lock (SharedRunner)
            {
                return job(SharedRunner.Value);
            }
        }

        [Fact]
        public void OneWayMessageReachesEveryMatchingSubscriberAndNoOther()
        {
            var result = InDomain(r => r.DeliverOneWay());
            Assert.Equal(new[] { "order 1", "order 1", "http://priririo.codeplex.com/ACK/" }, result);
        }

        [Fact]
        public void TwoWayRequestGetsTheSubscribersReply()
        {
            Assert.Equal("reply to question", InDomain(r => r.RequestReply()));
        }

        [Fact]
        public void FailedDeliveryIsRetriedAsTheSubscriptionSaysThenGoesToTheErrorProcessor()
        {
            var entries = InDomain(r => r.FailDelivery());
            Assert.Equal(2, entries.Length);
            Assert.StartsWith("Delivery attempt 1 of 2 failed", entries[0]);
            Assert.StartsWith("ERROR for", entries[1]);
        }

        [Fact]
        public void FilePublisherRoutesTheFilesOfItsFolder()
        {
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

    [CollectionDefinition("Routing jobs", DisableParallelization = true)]
    public class RoutingJobs
    {
    }
}
