/*
 * Wires the sample's routing, subscription, caching and transport types into a Unity container and
 * hands out instances from it. The container is built once, on the first access to Container,
 * under a lock. Every registration uses ContainerControlledLifetimeManager, so each registration
 * yields one shared instance for the life of the container. Registrations are keyed by the string
 * constants below, and constructor or property injection picks specific named registrations:
 * routers get the DynamicSendPort, and the TransportManager gets both the Wcf and the File
 * transport factories. Callers use the two Resolve methods, which differ only in whether they look
 * up a named registration.
 */
using PririRio.CacheItemConfiguration;
using PririRio.CacheManager.Interfaces;
using PririRio.Composition.Interfaces;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Logging.Log4Net;
using PririRio.Routing;
using PririRio.Routing.Interfaces;
using PririRio.Routing.MessageConverters;
using PririRio.Routing.SendPorts;
using PririRio.Subscription.Evaluators;
using PririRio.Subscription.Interfaces;
using PririRio.Subscription.Processors;
using PririRio.SubscriptionRepository.Db;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;
using Microsoft.Practices.Unity;
using PririRio.Transport.File;

namespace PririRio.Samples
{
    /// <summary>
    /// Exposes the container only through IDependencyManager's Resolve methods, so callers never
    /// register types themselves.
    /// </summary>
    public class Sample4FileTransportDependencyManager :
        IDependencyManager
    {
        /// <summary>
        /// These strings are registration names, used both when a type is registered and when a
        /// ResolvedParameter asks for it by name, so changing one value moves both ends together.
        /// OneWayRouter is instead the name of the property that InjectionProperty sets on
        /// FileMessagePublisher.
        /// </summary>
        private const string OneWayRouter = "OneWayRouter";
        private const string RouterOneWay = "RouterOneWay";
        private const string RouterTwoWay = "RouterTwoWay";
        private const string DynamicSendPort = "DynamicSendPort";
        private const string PublisherCacheItem = "PublisherCacheItem";
        private const string SubscriberCacheItem = "SubscriberCacheItem";
        private const string AdvertisementEvaluator = "AdvertisementEvaluator";
        private const string TopicEvaluator = "TopicEvaluator";
        private const string SubscriptionEvaluator = "SubscriptionEvaluator";
        private const string PublisherManagerOneWayRouter = "PublisherManagerOneWayRouter";
        private const string DbResponseSendPort = "DbResponseSendPort";
        private const string DbMessageTransport = "DbMessageTransport";
        private const string DbMessagePublisher = "DbMessagePublisher";
        private const string FileMessagePublisher = "FileMessagePublisher";
        private const string CacheSubscriptionRepository = "CacheSubscriptionRepository";
        private const string DbSubscriptionEvaluationResultProcessor = "DbSubscriptionEvaluationResultProcessor";
        private const string EntLibCacheManager = "EntLibCacheManager";
        private const string AppFabricCacheManager = "AppFabricCacheManager";
        private const string DbSubscriptionRepository = "DbSubscriptionRepository";
        private const string StaticSendPort = "StaticSendPort";
        private const string ResponseSendPort = "ResponseSendPort";
        private const string PerMessageProcessor = "PerMessageProcessor";

        /// <summary>
        /// Guards container creation. The Container getter and CreateContainer both take it, which
        /// works because a Monitor lock can be re-entered by the thread that already holds it.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Stays null until CreateContainer has added every registration, so a non-null value
        /// stands for a complete container.
        /// </summary>
        private IUnityContainer _container;

        private IUnityContainer Container
        {
            get
            {
                // Double-checked test: the outer check skips the lock once the container exists.
                // The inner check stops a thread that waited on the lock from building a second
                // container after another thread finished.
                if (_container == null)
                {
                    lock (_lockObject)
                    {
                        if (_container == null)
                        {
                            CreateContainer();
                        }
                    }
                }

                return _container;
            }
        }

        /// <summary>
        /// Only registers; nothing is constructed here. Because Unity resolves lazily, a
        /// registration may name a dependency that is registered further down. The routers ask for
        /// IResponseManager before it is registered, and TransportManager names the File factory
        /// before its registration. All that matters is that every name exists by the time
        /// something is resolved.
        /// </summary>
        private void CreateContainer()
        {
            lock (_lockObject)
            {
                var container = new UnityContainer();
                // Plain ResolvedParameter<T>() picks up the unnamed mappings such as ILogger,
                // IMessageConverter and ITransportManager. Named ones must match a registration
                // name exactly. PerMessageProcessor is handed the StaticSendPort, not the
                // DynamicSendPort. DynamicSendPort receives the ResponseSendPort plus a literal
                // false as its last constructor argument.
                container.RegisterType<ILogger, Log4NetLogger>(new ContainerControlledLifetimeManager())
                    .RegisterType<ISendPort, ResponseSendPort>(ResponseSendPort, new ContainerControlledLifetimeManager())
                    .RegisterType<IStaticSendPortConfiguration, StaticSendPortPersistenceConfiguration>(
                        new ContainerControlledLifetimeManager())
                    .RegisterType<ISendPort, StaticSendPort>(StaticSendPort, new ContainerControlledLifetimeManager())
                    .RegisterType<IMessageConverter, MessageConverter>(new ContainerControlledLifetimeManager())
                    .RegisterType<IResponseHandlerDictionary, ResponseHandlerDictionary>(
                        new ContainerControlledLifetimeManager())
                    .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(
                        PublisherCacheItem, new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(PublisherCacheItem))
                    .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(
                        SubscriberCacheItem, new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(SubscriberCacheItem))
                    .RegisterType<ICacheManager, CacheManager.EntLib.CacheManager>(
                        new ContainerControlledLifetimeManager())
                    .RegisterType<IMessageFilterFactory, MessageFilterFactory>(
                        new ContainerControlledLifetimeManager())
                    .RegisterType<IDbSubscriptionRepositoryConfiguration, DbSubscriptionRepositoryConfiguration>(
                        new ContainerControlledLifetimeManager())
                    .RegisterType<ISubscriptionRepository, SubscriptionRepository.Db.SubscriptionRepository>(
                        new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluator<PublisherConfiguration>, AdvertisementEvaluator>(AdvertisementEvaluator,
                        new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluator<SubscriberConfiguration>, TopicEvaluator>(TopicEvaluator,
                        new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluator<SubscriberConfiguration>, SubscriptionEvaluator>(SubscriptionEvaluator,
                        new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluationResultProcessor, PerMessageProcessor>(
                        new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(new ResolvedParameter<ILogger>(),
                            new ResolvedParameter<ISendPort>(StaticSendPort)))
                    .RegisterType<ISendPort, DynamicSendPort>(DynamicSendPort, new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(new ResolvedParameter<ILogger>(),
                            new ResolvedParameter<IMessageConverter>(),
                            new ResolvedParameter<ITransportManager>(),
                            new ResolvedParameter<ISendPort>(ResponseSendPort),
                            false))
                    .RegisterType<IRouter, RouterOneWay>(RouterOneWay, new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(new ResolvedParameter<ILogger>(),
                            new ResolvedParameter<IMessageConverter>(),
                            new ResolvedParameter<IEvaluationResultProcessor>(),
                            new ResolvedParameter<ISubscriptionManager>(),
                            new ResolvedParameter<ISendPort>(DynamicSendPort),
                            new ResolvedParameter<IResponseManager>()));
                // RouterTwoWay is built without a send port. PublisherManagerOneWayRouter maps to
                // the same RouterOneWay class with the same arguments as the RouterOneWay
                // registration. Each registration has its own lifetime manager, so the two names
                // produce two separate router instances that share the same singleton
                // dependencies.
                container
                    .RegisterType<IRouter, RouterTwoWay>(RouterTwoWay, new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(new ResolvedParameter<ILogger>(),
                            new ResolvedParameter<IMessageConverter>(),
                            new ResolvedParameter<IEvaluationResultProcessor>(),
                            new ResolvedParameter<ISubscriptionManager>(),
                            new ResolvedParameter<IResponseManager>()))
                    .RegisterType<IRouter, RouterOneWay>(PublisherManagerOneWayRouter,
                        new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(new ResolvedParameter<ILogger>(),
                            new ResolvedParameter<IMessageConverter>(), new ResolvedParameter<IEvaluationResultProcessor>(),
                            new ResolvedParameter<ISubscriptionManager>(),
                            new ResolvedParameter<ISendPort>(DynamicSendPort),
                            new ResolvedParameter<IResponseManager>()))
                    .RegisterType<IResponseManager, ResponseManager>(new ContainerControlledLifetimeManager());
                // Both cache item configurations are the same class, told apart only by the name
                // passed to their constructor. The evaluator arrays list named registrations
                // explicitly, so a new evaluator must be registered and also added to its array to
                // take effect. IPublisherManager is mapped twice without a name, and Unity keeps
                // the later mapping. The PublisherManager actually built is therefore the one
                // given a logger and an array holding only FileMessagePublisher, which in turn
                // gets the PublisherManagerOneWayRouter through its OneWayRouter property.
                container.RegisterType<ISubscriptionManager, SubscriptionManager>(
                    new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(new ResolvedParameter<ILogger>(),
                        new ResolvedParameter<ISubscriptionRepository>(), new ResolvedParameter<ICacheManager>(),
                        new ResolvedParameter<ICacheItemConfiguration>(PublisherCacheItem),
                        new ResolvedParameter<ICacheItemConfiguration>(SubscriberCacheItem),
                        new ResolvedArrayParameter<IEvaluator<PublisherConfiguration>>(
                            new ResolvedParameter<IEvaluator<PublisherConfiguration>>(AdvertisementEvaluator)),
                        new ResolvedArrayParameter<IEvaluator<SubscriberConfiguration>>(
                            new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(TopicEvaluator),
                            new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(SubscriptionEvaluator))))
                    .RegisterType<IPublisherManager, PublisherManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<ITransportFactory, TransportFactory>(TransportTypeEnum.Wcf.ToString(),
                        new ContainerControlledLifetimeManager())
                    .RegisterType<ITransportManager, TransportManager>(new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(new ResolvedParameter<ILogger>(),
                            new ResolvedArrayParameter<ITransportFactory>(
                                new ResolvedParameter<ITransportFactory>(TransportTypeEnum.Wcf.ToString()),
                                new ResolvedParameter<ITransportFactory>(TransportTypeEnum.File.ToString()))))

                    //Add file transportation
                    .RegisterType<IMessagePublisher, FileMessagePublisher>(FileMessagePublisher,
                        new ContainerControlledLifetimeManager(),
                        new InjectionProperty(OneWayRouter,
                            new ResolvedParameter<IRouter>(PublisherManagerOneWayRouter)))
                    .RegisterType<ITransportFactory, FileTransportFactory>(TransportTypeEnum.File.ToString(),
                        new ContainerControlledLifetimeManager())

                    .RegisterType<IPublisherManager, PublisherManager>(new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(
            new ResolvedParameter<ILogger>(),
                            new ResolvedArrayParameter<IMessagePublisher>(
                                new ResolvedParameter<IMessagePublisher>(FileMessagePublisher))));
                // The field is set only after the whole chain above has run, so the getter's fast
                // path returns either null or a fully registered container.
                _container = container;
            }
        }

        /// <summary>
        /// Returns the unnamed registration for T, building the container on the first call. For a
        /// type such as IRouter, which has only named registrations here, the named overload is the
        /// one to use.
        /// </summary>
        public T Resolve<T>()
        {
            // Goes through the Container property rather than the field, so the lazy build happens
            // on whichever Resolve call comes first.
            return Container.Resolve<T>();
        }

        /// <summary>
        /// Looks up a named registration. For example, Resolve&lt;IRouter&gt;("RouterOneWay")
        /// builds a RouterOneWay from the logger, the converter, PerMessageProcessor (holding the
        /// StaticSendPort), SubscriptionManager, DynamicSendPort and ResponseManager. The
        /// DynamicSendPort itself holds the TransportManager, with both factories, and the
        /// ResponseSendPort. A second identical call returns the same instance.
        /// </summary>
        public T Resolve<T>(string name)
        {
            // The name must equal one of the registration strings, such as a constant's value or
            // TransportTypeEnum.File.ToString() for the file transport factory.
            return Container.Resolve<T>(name);
        }
    }
}
