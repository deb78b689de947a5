/*
 * Lazily builds a Unity container whose every registration is a singleton, wiring a
 * database-backed message router, and hands out objects from it. The private Container property
 * reads the volatile field without a lock, then under _lockObject calls CreateContainer, which
 * fills a local container and assigns the field only at its end. Named registrations are keyed by
 * the string constants at the top, and constructor and property injections refer to those keys to
 * reach one another. For example, the DbMessagePublisher's router property points at the
 * PublisherManagerOneWayRouter registration. Resolve and its named overload are the only public
 * ways in, and both go through Container.
 */
#region using statements
using Microsoft.Practices.Unity;
using PririRio.CacheItemConfiguration;
using PririRio.CacheManager.EntLib;
using PririRio.CacheManager.Interfaces;
using PririRio.Composition.Interfaces;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Logging.Log4Net;
using PririRio.MessageRepository.Db;
using PririRio.MessageRepository.Interfaces;
using PririRio.Routing;
using PririRio.Routing.Interfaces;
using PririRio.Routing.MessageConverters;
using PririRio.Routing.SendPorts;
using PririRio.ServiceModel;
using PririRio.ServiceModel.BufferManagerConfiguration;
using PririRio.Subscription.Evaluators;
using PririRio.Subscription.Interfaces;
using PririRio.SubscriptionRepository.Db;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Transport.Db;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;
#endregion

namespace PririRio.Samples
{
    /// <summary>
    /// Every registration below uses ContainerControlledLifetimeManager, so each registration
    /// yields one shared instance for the container's life. Two registrations of the same type,
    /// such as the two RouterOneWay ones, still give two separate instances.
    /// </summary>
    public class Sample5DatabaseTransportDependencyManager : IDependencyManager
    {
        #region Registion Name Constant Members

        // All Router's registerations should be defined here , because injector class needs to point to names
        // Rule for building name: put registraion type before object name. 
        // for example: IRouter is registration type and OneWay is fr reigistration class name, so it should be "RouterOneWay"
        // unless it will be confusing to different registration names.
        private const string OneWayRouter = "OneWayRouter";
        /// <summary>
        /// A constant and a type share this name. In generic type arguments such as
        /// RegisterType&lt;IRouter, RouterOneWay&gt;, C# looks up only types, so there it means the
        /// class; as a method argument it means this string. The same holds for DynamicSendPort,
        /// the evaluator names and DbResponseSendPort.
        /// </summary>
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

        #endregion

        #region Container
        /// <summary>
        /// Volatile so the unlocked read in Container sees either null or the reference assigned at
        /// the end of CreateContainer, not a stale cached value.
        /// </summary>
        private volatile IUnityContainer _container;

        private IUnityContainer Container
        {
            get
            {
                // Fast path: once the container is built, callers return it without taking the
                // lock.
                if (_container != null) return _container;

                lock (_lockObject)
                {
                    // Checked again inside the lock because another thread may have built the
                    // container while this one waited. Without it, two containers would be built
                    // and the first set of singletons replaced.
                    if (_container == null)
                    {
                        CreateContainer();
                    }
                }

                return _container;
            }
        }

        private void CreateContainer()
        {
            // Locks again although the Container getter already holds the lock. Monitor locks are
            // reentrant for the same thread, so this does not deadlock.
            lock (_lockObject)
            {
                // Built in a local and copied to the field only after all registrations finish, so
                // the unlocked check never sees a partial one.
                IUnityContainer container = new UnityContainer();

                // Default ILogger singleton; every ResolvedParameter<ILogger>() below resolves to
                // this one instance.
                container.RegisterType<ILogger, Log4NetLogger>(new ContainerControlledLifetimeManager());

                #region PririRio.Routing
                container.RegisterType<IMessageConverter, MessageConverter>(new ContainerControlledLifetimeManager());
                #endregion PririRio.Routing

                #region IDbSubscriptionRepositoryConfiguration, ISubscriptionRepository Registration        

                // IDbSubscriptionRepositoryConfiguration registration. It should be registered before 
                // registrations of SubscriptionRepository and SubscriptionManager
                container.RegisterType<IDbSubscriptionRepositoryConfiguration, DbSubscriptionRepositoryConfiguration>(new ContainerControlledLifetimeManager());

                // ISubscriptionRepository registration. It should be registered before SubscriptionManager
                container.RegisterType<ISubscriptionRepository, SubscriptionRepository.Db.SubscriptionRepository>(new ContainerControlledLifetimeManager());

                #endregion IDbSubscriptionRepositoryConfiguration, ISubscriptionRepository Registration

                #region ICacheManager Registration
                // The registration name is also passed as the only constructor argument, so each
                // of the two cache item configurations is built with its own name string.
                // SubscriptionManager picks them by these same names.
                container.RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(PublisherCacheItem, new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(PublisherCacheItem));
                container.RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(SubscriberCacheItem, new ContainerControlledLifetimeManager(),
                   new InjectionConstructor(SubscriberCacheItem));

                container.RegisterType<ICacheManager, CacheManager.EntLib.CacheManager>(new ContainerControlledLifetimeManager());

                // Registered by name only, like the two subscriber evaluators, so they reach
                // SubscriptionManager only through the arrays listed in its registration.
                container.RegisterType<IEvaluator<PublisherConfiguration>, AdvertisementEvaluator>(AdvertisementEvaluator, new ContainerControlledLifetimeManager());
                container.RegisterType<IEvaluator<SubscriberConfiguration>, TopicEvaluator>(TopicEvaluator, new ContainerControlledLifetimeManager());
                container.RegisterType<IEvaluator<SubscriberConfiguration>, SubscriptionEvaluator>(SubscriptionEvaluator, new ContainerControlledLifetimeManager());

                container.RegisterType<IMessageFilterFactory, MessageFilterFactory>(new ContainerControlledLifetimeManager());
                #endregion

                #region PririRio.Routing.SendPorts

                // Arguments are resolved when the port is first built: the default logger,
                // converter and transport manager, plus the registration named DbResponseSendPort
                // as the ISendPort argument. The last argument is the literal true.
                container.RegisterType<ISendPort, DynamicSendPort>(DynamicSendPort, new ContainerControlledLifetimeManager(),
                      new InjectionConstructor(
                          new ResolvedParameter<ILogger>(),
                          new ResolvedParameter<IMessageConverter>(),
                          new ResolvedParameter<ITransportManager>(),
                          new ResolvedParameter<ISendPort>(DbResponseSendPort),
                          true));                

                #endregion PririRio.Routing.SendPorts

                #region IRouter registration
                // This registration and the PublisherManagerOneWayRouter one use identical
                // arguments but are separate registrations. They therefore yield two distinct
                // router instances that share the same singleton dependencies.
                container.RegisterType<IRouter, RouterOneWay>(RouterOneWay, new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(
                        new ResolvedParameter<ILogger>(),
                        new ResolvedParameter<IMessageConverter>(),
                        new ResolvedParameter<IEvaluationResultProcessor>(),
                         new ResolvedParameter<ISubscriptionManager>(),
                        new ResolvedParameter<ISendPort>(DynamicSendPort),
                         new ResolvedParameter<IResponseManager>()));

                // Same arguments as the one-way routers minus the send port, so this router gets
                // no DynamicSendPort.
                container.RegisterType<IRouter, RouterTwoWay>(RouterTwoWay, new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(
                        new ResolvedParameter<ILogger>(),
                        new ResolvedParameter<IMessageConverter>(),
                        new ResolvedParameter<IEvaluationResultProcessor>(),
                         new ResolvedParameter<ISubscriptionManager>(),
                         new ResolvedParameter<IResponseManager>()));

                container.RegisterType<IRouter, RouterOneWay>(PublisherManagerOneWayRouter, new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(
                        new ResolvedParameter<ILogger>(),
                        new ResolvedParameter<IMessageConverter>(),
                        new ResolvedParameter<IEvaluationResultProcessor>(),
                         new ResolvedParameter<ISubscriptionManager>(),
                        new ResolvedParameter<ISendPort>(DynamicSendPort),
                         new ResolvedParameter<IResponseManager>()));

                #endregion IRouter registration

                // The one IResponseManager that all three router registrations receive.
                container.RegisterType<IResponseManager, ResponseManager>(new ContainerControlledLifetimeManager());

                #region PririRio.Routing.ISubscriptionManager registration

                container.RegisterType<IResponseHandlerDictionary, ResponseHandlerDictionary>(new ContainerControlledLifetimeManager()); // Response dictionary should be register before Subscription Manager
                // ResolvedArrayParameter builds each array in the order listed. That gives one
                // publisher evaluator, then the subscriber evaluators with TopicEvaluator first
                // and SubscriptionEvaluator second.
                container.RegisterType<ISubscriptionManager, SubscriptionManager>(new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(
                                      new ResolvedParameter<ILogger>(),
                                        new ResolvedParameter<ISubscriptionRepository>(),
                                        new ResolvedParameter<ICacheManager>(),
                                        new ResolvedParameter<ICacheItemConfiguration>(PublisherCacheItem),
                                        new ResolvedParameter<ICacheItemConfiguration>(SubscriberCacheItem),
                                        new ResolvedArrayParameter<IEvaluator<PublisherConfiguration>>(new ResolvedParameter<IEvaluator<PublisherConfiguration>>(AdvertisementEvaluator)),
                                        new ResolvedArrayParameter<IEvaluator<SubscriberConfiguration>>(new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(TopicEvaluator), new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(SubscriptionEvaluator))
                                    ));

                #endregion PririRio.Routing.ISubscriptionManager registration

                #region Default transport  registration

                // The publisher array holds only the DbMessagePublisher registration. Another
                // publisher needs its own named registration and an entry in this array.
                container.RegisterType<IPublisherManager, PririRio.Routing.PublisherManager>(new ContainerControlledLifetimeManager(),
                   new InjectionConstructor(new ResolvedParameter<ILogger>(),
                       new ResolvedArrayParameter<IMessagePublisher>(new ResolvedParameter<IMessagePublisher>(DbMessagePublisher))));

                // Enum ToString yields the member name, so this factory is keyed by Wcf.
                // TransportManager below resolves it with the same expression, keeping the two
                // keys equal.
                container.RegisterType<ITransportFactory, TransportFactory>(TransportTypeEnum.Wcf.ToString(), new ContainerControlledLifetimeManager());

                container.RegisterType<ITransportManager, TransportManager>(new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(),
                    new ResolvedArrayParameter<ITransportFactory>(new ResolvedParameter<ITransportFactory>(TransportTypeEnum.Wcf.ToString()))));

                container.RegisterType<IBufferManager, BufferManager>(new ContainerControlledLifetimeManager());

                // The configuration is constructed with the DbMessageTransport constant string as
                // its sole constructor argument.
                container.RegisterType<IBufferManagerConfiguration, BufferManagerConfiguration>(new ContainerControlledLifetimeManager(), new InjectionConstructor(
                   DbMessageTransport));

                #endregion Default transport  registration

                #region PririRio.Transport.Db registration
                container.RegisterType<IDbMessageRepositoryConfiguration, DbMessageRepositoryConfiguration>(new ContainerControlledLifetimeManager());

                container.RegisterType<IMessageRepository, MessageRepository.Db.MessageRepository>(new ContainerControlledLifetimeManager());

                // Default IEvaluationResultProcessor; each router registration's unnamed
                // ResolvedParameter resolves to this database processor.
                container.RegisterType<IEvaluationResultProcessor, DbSubscriptionEvaluationResultProcessor>
                    (new ContainerControlledLifetimeManager());                

                container.RegisterType<IDbTransportConfiguration, DbTransportConfigurationImpl>(new ContainerControlledLifetimeManager());

                // The named registration that DynamicSendPort receives through
                // ResolvedParameter<ISendPort>(DbResponseSendPort).
                container.RegisterType<ISendPort, DbResponseSendPort>(DbResponseSendPort, new ContainerControlledLifetimeManager());
                #endregion

                #region PririRio.Transport.Db publisher registration   

                // InjectionProperty sets the publisher's property named by the OneWayRouter
                // constant after construction, filling it with the router registered as
                // PublisherManagerOneWayRouter. The constant must match a settable property name
                // on DbMessagePublisher.
                container.RegisterType<IMessagePublisher, DbMessagePublisher>(DbMessagePublisher, new ContainerControlledLifetimeManager(),
                    new InjectionProperty(OneWayRouter, new ResolvedParameter<IRouter>(PublisherManagerOneWayRouter)));

                #endregion

                // If any registration above throws, this line is never reached and the field stays
                // null. The next access then attempts a full rebuild.
                _container = container;
            }
        }
        #endregion

        #region public Methds
        /// <summary>
        /// Resolves the default, unnamed registration. Interfaces registered here only by name need
        /// the named overload: IRouter, ISendPort, IMessagePublisher, ITransportFactory,
        /// ICacheItemConfiguration and the evaluators.
        /// </summary>
        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// The name must equal one of the registration strings, for example
        /// Resolve&lt;IRouter&gt;("RouterTwoWay"). The first call to either overload builds the
        /// container.
        /// </summary>
        public T Resolve<T>(string name)
        {
            return Container.Resolve<T>(name);
        }

        #endregion
        #region private members

        /// <summary>
        /// Created with the instance, so it exists before the first lock. Being per instance, two
        /// manager instances build two independent containers with separate singletons.
        /// </summary>
        private object _lockObject = new object();
        #endregion

    }
}
