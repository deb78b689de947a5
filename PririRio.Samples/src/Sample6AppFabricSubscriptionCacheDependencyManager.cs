/*
 * Builds a Unity container that wires up logging, a database subscription repository, an AppFabric
 * cache manager, subscription evaluators, routers, send ports, a transport manager and a database
 * message publisher, and hands out instances through two Resolve methods. The container is built
 * on the first access of the Container property, under a lock, and the same container serves every
 * later resolution. Every registration uses a container-controlled lifetime, so each registration,
 * including each named one, yields one shared instance for the life of this manager. Constructor
 * and property injection chain the pieces together: the publisher's router reaches the dynamic
 * send port, which reaches the transport manager and the response send port.
 */
using System;
using Microsoft.Practices.Unity;
using PririRio.CacheItemConfiguration;
using PririRio.CacheManager.AppFabric;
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
using PririRio.Transport.Db;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;
using PririRio.MessageRepository.Db;
using PririRio.ServiceModel;
using PririRio.ServiceModel.BufferManagerConfiguration;
using PririRio.SubscriptionRepository.Db;
using PririRio.SubscriptionRepository.Interfaces;

namespace PririRio.Samples
{
    /// <summary>
    /// Sample dependency manager that wires the bus components into a Unity container,
    /// using the AppFabric cache manager.
    /// </summary>
    public class Sample6AppFabricSubscriptionCacheDependencyManager : IDependencyManager
    {
        #region Property and Backing Fields

        /// <summary>
        /// These strings act as Unity registration names, as plain constructor arguments and as an
        /// injected property name. A Resolve&lt;T&gt;(name) call must pass the exact string to
        /// reach a named registration. OneWayRouter is the property Unity sets on the database
        /// message publisher, so it must match a writable property on that type.
        /// </summary>
        private const string OneWayRouter = "OneWayRouter";
        private const string RouterOneWay = "RouterOneWay";
        private const string RouterTwoWay = "RouterTwoWay";
        private const string DynamicSendPort = "DynamicSendPort";
        /// <summary>
        /// Each of these serves twice: as the registration name of an ICacheItemConfiguration and
        /// as the string handed to its constructor. Resolving the configuration named
        /// "PublisherCacheItem" therefore yields one built with "PublisherCacheItem".
        /// </summary>
        private const string PublisherCacheItem = "PublisherCacheItem";
        private const string SubscriberCacheItem = "SubscriberCacheItem";
        /// <summary>
        /// The subscription manager receives the advertisement evaluator as a one-element publisher
        /// array. The two subscriber evaluators arrive as one array, topic evaluator first, then
        /// subscription evaluator.
        /// </summary>
        private const string AdvertisementEvaluator = "AdvertisementEvaluator";
        private const string TopicEvaluator = "TopicEvaluator";
        private const string SubscriptionEvaluator = "SubscriptionEvaluator";
        /// <summary>
        /// This is a second name for the RouterOneWay type. Because the lifetime is per
        /// registration, it holds an instance separate from the one registered as RouterOneWay, and
        /// only the database message publisher receives it.
        /// </summary>
        private const string PublisherManagerOneWayRouter = "PublisherManagerOneWayRouter";
        private const string DbResponseSendPort = "DbResponseSendPort";
        /// <summary>
        /// Passed as a literal string to the evaluation result processor's constructor rather than
        /// resolved from the container.
        /// </summary>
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
        /// Guards container creation. CreateContainer takes the same lock again, which C# lock
        /// allows on the thread that already holds it.
        /// </summary>
        object _lockObject = new object();

        /// <summary>
        /// Stays null until the first Container access has finished building the container.
        /// </summary>
        IUnityContainer _container;
        /// <summary>
        /// Double-checked lazy creation. The unlocked null test skips the lock once the container
        /// exists. The second test inside the lock stops a thread that waited on the lock from
        /// building another container after a different thread finished.
        /// </summary>
        IUnityContainer Container
        {
            get
            {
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

        #endregion

        /// <summary>
        /// Fills a local container and assigns the field only after the last registration. The
        /// field therefore refers to a container only once every mapping is in place.
        /// </summary>
        private void CreateContainer()
        {
            // This nested lock does not block, because Container already holds the same lock on
            // this thread.
            lock (_lockObject)
            {
                IUnityContainer container = new UnityContainer();

                // Registrations only record mappings, and Unity builds objects at resolve time, so
                // the order here does not matter. For example, DynamicSendPort names
                // ITransportManager and DbResponseSendPort before either is registered. Resolving
                // IPublisherManager shows the chain: it gets an array holding one
                // DbMessagePublisher. That publisher's OneWayRouter property receives the
                // PublisherManagerOneWayRouter router, which takes DynamicSendPort.
                // DynamicSendPort takes the TransportManager, the DbResponseSendPort and the
                // literal true. The TransportManager's factory is registered under "CustomDb", the
                // enum member name that ToString returns.
                container.RegisterType<ILogger, Log4NetLogger>(new ContainerControlledLifetimeManager())

                    .RegisterType<ISubscriptionRepository, PririRio.SubscriptionRepository.Db.SubscriptionRepository>(new ContainerControlledLifetimeManager())
                    .RegisterType<IDbSubscriptionRepositoryConfiguration, DbSubscriptionRepositoryConfiguration>(new ContainerControlledLifetimeManager())

                    //App Fabric
                    .RegisterType<ICacheManager, PririRio.CacheManager.AppFabric.CacheManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<PririRio.CacheManager.AppFabric.ICacheManagerConfiguration, PririRio.CacheManager.AppFabric.CacheManagerConfiguration>(new ContainerControlledLifetimeManager())


                    //Publisher CacehItems
                    .RegisterType<ICacheItemConfiguration, PririRio.CacheItemConfiguration.CacheItemConfiguration>(PublisherCacheItem, new ContainerControlledLifetimeManager(), new InjectionConstructor(PublisherCacheItem))
                    .RegisterType<ICacheItemConfiguration, PririRio.CacheItemConfiguration.CacheItemConfiguration>(SubscriberCacheItem, new ContainerControlledLifetimeManager(), new InjectionConstructor(SubscriberCacheItem))

                    //Message Converter
                    .RegisterType<IMessageConverter, MessageConverter>(new ContainerControlledLifetimeManager())
                    .RegisterType<IResponseHandlerDictionary, ResponseHandlerDictionary>(new ContainerControlledLifetimeManager())

                    //Evaluators
                    .RegisterType<IEvaluator<PublisherConfiguration>, AdvertisementEvaluator>(AdvertisementEvaluator, new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluator<SubscriberConfiguration>, TopicEvaluator>(TopicEvaluator, new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluator<SubscriberConfiguration>, SubscriptionEvaluator>(SubscriptionEvaluator, new ContainerControlledLifetimeManager())
                    .RegisterType<IMessageFilterFactory, MessageFilterFactory>(new ContainerControlledLifetimeManager())

                    //dynamic send port
                    .RegisterType<ISendPort, DynamicSendPort>(DynamicSendPort,
                        new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(
                            new ResolvedParameter<ILogger>(),
                        new ResolvedParameter<IMessageConverter>(),

                            //Instiate Transport Manager
                        new ResolvedParameter<ITransportManager>(),
                        new ResolvedParameter<ISendPort>(DbResponseSendPort),
                            true

                        ))

                    .RegisterType<IRouter, RouterOneWay>(RouterOneWay,
                        new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(
                        new ResolvedParameter<ILogger>(),
                        new ResolvedParameter<IMessageConverter>(),
                        new ResolvedParameter<IEvaluationResultProcessor>(),
                        new ResolvedParameter<ISubscriptionManager>(),
                        new ResolvedParameter<ISendPort>(DynamicSendPort),
                        new ResolvedParameter<IResponseManager>()))

                    //two way router

                    .RegisterType<IRouter, RouterTwoWay>(RouterTwoWay, new ContainerControlledLifetimeManager(), new InjectionConstructor(
                        new ResolvedParameter<ILogger>(),
                        new ResolvedParameter<IMessageConverter>(),
                        new ResolvedParameter<IEvaluationResultProcessor>(),
                       new ResolvedParameter<ISubscriptionManager>(),
                        new ResolvedParameter<IResponseManager>()))



                    .RegisterType<IRouter, RouterOneWay>(PublisherManagerOneWayRouter,
                        new ContainerControlledLifetimeManager(),
                        new InjectionConstructor(
                        new ResolvedParameter<ILogger>(),
                        new ResolvedParameter<IMessageConverter>(),
                        new ResolvedParameter<IEvaluationResultProcessor>(),
                        new ResolvedParameter<ISubscriptionManager>(),
                        new ResolvedParameter<ISendPort>(DynamicSendPort),
                        new ResolvedParameter<IResponseManager>()))

                    //Resonse Manager
                    .RegisterType<IResponseManager, ResponseManager>(new ContainerControlledLifetimeManager())

                    .RegisterType<ISubscriptionManager, SubscriptionManager>(new ContainerControlledLifetimeManager()
                        , new InjectionConstructor(
                        new ResolvedParameter<ILogger>(),
                        new ResolvedParameter<ISubscriptionRepository>(),
                        new ResolvedParameter<ICacheManager>(),
                        new ResolvedParameter<ICacheItemConfiguration>(PublisherCacheItem),
                        new ResolvedParameter<ICacheItemConfiguration>(SubscriberCacheItem),
                         new ResolvedArrayParameter<IEvaluator<PublisherConfiguration>>(new ResolvedParameter<IEvaluator<PublisherConfiguration>>(AdvertisementEvaluator)),
                        new ResolvedArrayParameter<IEvaluator<SubscriberConfiguration>>(new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(TopicEvaluator),
                        new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(SubscriptionEvaluator))))




                    //Publisher manager
                    .RegisterType<IPublisherManager, PublisherManager>(new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(
                        new ResolvedParameter<ILogger>(),
                        new ResolvedArrayParameter<IMessagePublisher>(new ResolvedParameter<IMessagePublisher>(DbMessagePublisher))))

                    //create a transport type based on configuration
                    .RegisterType<ITransportFactory, PririRio.Transport.Wcf.TransportFactory>(TransportTypeEnum.CustomDb.ToString(),
                    new ContainerControlledLifetimeManager())


                    .RegisterType<ITransportManager, TransportManager>(
                    new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(
                        new ResolvedParameter<ILogger>(),
                        new ResolvedArrayParameter<ITransportFactory>(new ResolvedParameter<ITransportFactory>(TransportTypeEnum.CustomDb.ToString()))))


                    //Dependencies for db send port
                     .RegisterType<IBufferManager, BufferManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IBufferManagerConfiguration, BufferManagerConfiguration>(new ContainerControlledLifetimeManager())

                    .RegisterType<ISendPort, DbResponseSendPort>(DbResponseSendPort, new ContainerControlledLifetimeManager())

                    //Message repository
                    .RegisterType<PririRio.MessageRepository.Interfaces.IMessageRepository, PririRio.MessageRepository.Db.MessageRepository>(new ContainerControlledLifetimeManager())
                    .RegisterType<IDbMessageRepositoryConfiguration, DbMessageRepositoryConfiguration>(new ContainerControlledLifetimeManager())

                    //Transport
                    .RegisterType<IDbTransportConfiguration, DbTransportConfigurationImpl>(new ContainerControlledLifetimeManager())
                    //subscription evaluation result process to persist message
                    .RegisterType<IEvaluationResultProcessor, DbSubscriptionEvaluationResultProcessor>(new ContainerControlledLifetimeManager(), new InjectionConstructor(DbMessageTransport))

                    //Message Publisher
                    .RegisterType<IMessagePublisher, DbMessagePublisher>(DbMessagePublisher, new
                        ContainerControlledLifetimeManager(),
                                 new InjectionProperty(OneWayRouter, new ResolvedParameter<IRouter>(PublisherManagerOneWayRouter)));

                // The field is assigned last, so if any registration throws it stays null and the
                // next Container access tries again.
                _container = container;
            }
        }

        /// <summary>
        /// Resolves the unnamed registration for T and creates the container on first use. Because
        /// of the container-controlled lifetime, Resolve&lt;IPublisherManager&gt;() returns the
        /// same instance on every call.
        /// </summary>
        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// Resolves a named registration, such as ISendPort under "DbResponseSendPort", which
        /// returns that single shared send port. The name must match the registration exactly.
        /// </summary>
        public T Resolve<T>(string name)
        {
            return Container.Resolve<T>(name);
        }
    }
}
