/*
 * Builds one Unity container and hands out instances of the routing stack from it. That stack
 * includes the logger, a cache-backed subscription repository, the subscription manager and its
 * evaluators, routers, send ports and the WCF transport. Both Resolve overloads go through the
 * Container property, which builds the container on first use under double-checked locking. Every
 * registration uses ContainerControlledLifetimeManager, so each type and name pair yields one
 * shared instance per container. Objects are built only when first resolved, so the order of
 * registrations does not decide the order of construction.
 */
using PririRio.Routing;
using PririRio.Subscription.Interfaces;
using Microsoft.Practices.Unity;
using PublisherManager = PririRio.Routing.PublisherManager;
using PririRio.Logging.Interfaces;
using PririRio.Logging.Log4Net;
using SubscriptionEvaluator = PririRio.Subscription.Evaluators.SubscriptionEvaluator;
using PririRio.Routing.Interfaces;
using MessageConverter = PririRio.Routing.MessageConverters.MessageConverter;
using PririRio.DataContracts;
using PririRio.Composition.Interfaces;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.SubscriptionRepository.Db;
using PririRio.CacheManager.Interfaces;
using PririRio.CacheManager.EntLib;
using TransportFactory = PririRio.Transport.Wcf.TransportFactory;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;
using PririRio.CacheManager.AppFabric;
using PririRio.CacheItemConfiguration;
using PririRio.Routing.SendPorts;
using PririRio.ServiceModel;
using PririRio.SubscriptionRepository.Cache;
using PririRio.Subscription.Evaluators;
using PririRio.Subscription.Processors;


namespace PririRio.Samples
{
    /// <summary>
    /// Implements IDependencyManager by passing each request to a lazily built container. Callers
    /// never see the container itself.
    /// </summary>
    public class Sample1DurableCbrDependencyManager : IDependencyManager
    {

        #region fields
        /// <summary>
        /// Each of these strings is used as a registration name. A caller must pass exactly the
        /// same string to Resolve(name) to get the matching named instance.
        /// </summary>
        private const string OneWayRouter = "OneWayRouter";
        private const string RouterOneWay = "RouterOneWay";
        private const string RouterTwoWay = "RouterTwoWay";
        private const string DynamicSendPort = "DynamicSendPort";
        /// <summary>
        /// The cache item names serve twice: as registration names, and as the constructor argument
        /// of CacheItemConfiguration. The registration key and the configured item name are
        /// therefore the same string.
        /// </summary>
        private const string PublisherCacheItem = "PublisherCacheItem";
        private const string SubscriberCacheItem = "SubscriberCacheItem";
        private const string PersistencePublisherCacheItem = "PersistencePublisherCacheItem";
        private const string PersistenceSubscriberCacheItem = "PersistenceSubscriberCacheItem";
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
        /// <summary>
        /// Taken both in the Container getter and in CreateContainer. Monitor locks are reentrant,
        /// so the nested acquisition by the same thread does not deadlock.
        /// </summary>
        private object _lockObject = new object();
        private const string PerMessageProcessor = "PerMessageProcessor";
        /// <summary>
        /// Stays null until the first access to Container. It is assigned only after every
        /// registration has been made.
        /// </summary>
        private IUnityContainer _container;
        #endregion

        #region properties
        private IUnityContainer Container
        {
            get
            {
                // This unlocked check skips the lock on every call once the container exists.
                if (this._container == null)
                {
                    lock (_lockObject)
                    {
                        // The second check matters when two threads both pass the first check. The
                        // one that gets the lock second sees the container already built and skips
                        // CreateContainer. Without it, a second container would replace the first
                        // and hand out different singletons.
                        if (this._container == null)
                        {
                            this.CreateContainer();
                        }

                    }
                }

                return this._container;
            }
        }

        #endregion


        #region helpers


        /// <summary>
        /// Only registers types and creates no objects. Constructor dependencies are resolved
        /// later, when Resolve is called.
        /// </summary>
        private void CreateContainer()
        {

            lock (_lockObject)
            {

                // The container is built in a local variable, so _container is never seen half
                // configured by a thread that passes the unlocked null check.
                IUnityContainer container = new UnityContainer();

                // An InjectionConstructor selects the constructor by its argument list. A
                // ResolvedParameter without a name uses the unnamed registration, such as the
                // single ILogger, ICacheManager or ISubscriptionManager. SubscriptionManager gets
                // the CacheSubscriptionRepository, which wraps the EntLib cache manager and the
                // two Persistence cache item configurations. It also gets an array of one
                // publisher evaluator and an array of two subscriber evaluators, Topic then
                // Subscription. RouterOneWay and PublisherManagerOneWayRouter are separate
                // instances of the same class with identical arguments, since lifetime is per
                // name. TransportManager receives only the WCF factory, registered under
                // TransportTypeEnum.Wcf.ToString().
                container
                     .RegisterType<ILogger, Log4NetLogger>(new ContainerControlledLifetimeManager())
                    .RegisterType<ISendPort, ResponseSendPort>(ResponseSendPort, new ContainerControlledLifetimeManager())
                    .RegisterType<IStaticSendPortConfiguration, StaticSendPortPersistenceConfiguration>(new ContainerControlledLifetimeManager())
                    .RegisterType<ISendPort, StaticSendPort>(StaticSendPort, new ContainerControlledLifetimeManager())
                    .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(PersistencePublisherCacheItem, new ContainerControlledLifetimeManager(), new InjectionConstructor(PersistencePublisherCacheItem))
                    .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(PersistenceSubscriberCacheItem, new ContainerControlledLifetimeManager(), new InjectionConstructor(PersistenceSubscriberCacheItem))
                    .RegisterType<ISubscriptionRepository, SubscriptionRepository.Cache.SubscriptionRepository>(CacheSubscriptionRepository, new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<ICacheManager>(), new ResolvedParameter<ICacheItemConfiguration>(PersistencePublisherCacheItem), new ResolvedParameter<ICacheItemConfiguration>(PersistenceSubscriberCacheItem)))
                    .RegisterType<IMessageConverter, MessageConverter>(new ContainerControlledLifetimeManager())
                    .RegisterType<IResponseHandlerDictionary, ResponseHandlerDictionary>(new ContainerControlledLifetimeManager())
                    .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(PublisherCacheItem, new ContainerControlledLifetimeManager(), new InjectionConstructor(PublisherCacheItem))
                    .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(SubscriberCacheItem, new ContainerControlledLifetimeManager(), new InjectionConstructor(SubscriberCacheItem))
                    .RegisterType<IMessageFilterFactory, MessageFilterFactory>(new ContainerControlledLifetimeManager())
                    .RegisterType<ICacheManager, CacheManager.EntLib.CacheManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluator<PublisherConfiguration>, AdvertisementEvaluator>(AdvertisementEvaluator, new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluator<SubscriberConfiguration>, TopicEvaluator>(TopicEvaluator, new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluator<SubscriberConfiguration>, SubscriptionEvaluator>(SubscriptionEvaluator, new ContainerControlledLifetimeManager())
                    .RegisterType<IEvaluationResultProcessor, PerMessageProcessor>(new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<ISendPort>(StaticSendPort)))
                    .RegisterType<ISendPort, DynamicSendPort>(DynamicSendPort, new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<IMessageConverter>(), new ResolvedParameter<ITransportManager>(), new ResolvedParameter<ISendPort>(ResponseSendPort), false))
                    .RegisterType<IRouter, RouterOneWay>(RouterOneWay, new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<IMessageConverter>(), new ResolvedParameter<IEvaluationResultProcessor>(), new ResolvedParameter<ISubscriptionManager>(), new ResolvedParameter<ISendPort>(DynamicSendPort), new ResolvedParameter<IResponseManager>()))
                    .RegisterType<IRouter, RouterTwoWay>(RouterTwoWay, new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<IMessageConverter>(), new ResolvedParameter<IEvaluationResultProcessor>(), new ResolvedParameter<ISubscriptionManager>(), new ResolvedParameter<IResponseManager>()))
                    .RegisterType<IRouter, RouterOneWay>(PublisherManagerOneWayRouter, new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<IMessageConverter>(), new ResolvedParameter<IEvaluationResultProcessor>(), new ResolvedParameter<ISubscriptionManager>(), new ResolvedParameter<ISendPort>(DynamicSendPort), new ResolvedParameter<IResponseManager>()))
                    .RegisterType<IResponseManager, ResponseManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<ISubscriptionManager, SubscriptionManager>(new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<ISubscriptionRepository>(CacheSubscriptionRepository), new ResolvedParameter<ICacheManager>(), new ResolvedParameter<ICacheItemConfiguration>(PublisherCacheItem), new ResolvedParameter<ICacheItemConfiguration>(SubscriberCacheItem), new ResolvedArrayParameter<IEvaluator<PublisherConfiguration>>(new ResolvedParameter<IEvaluator<PublisherConfiguration>>(AdvertisementEvaluator)), new ResolvedArrayParameter<IEvaluator<SubscriberConfiguration>>(new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(TopicEvaluator), new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(SubscriptionEvaluator))))
                    .RegisterType<IPublisherManager, PublisherManager>(new ContainerControlledLifetimeManager())
                    .RegisterType<ITransportFactory, TransportFactory>(TransportTypeEnum.Wcf.ToString(), new ContainerControlledLifetimeManager())
                    .RegisterType<ITransportManager, TransportManager>(new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<ITransportFactory>(new ResolvedParameter<ITransportFactory>(TransportTypeEnum.Wcf.ToString()))))
;
                // Assigned as the last step inside the lock, after the whole chain of
                // registrations has completed.
                _container = container;
            }

        }

        #endregion

        #region interface implementation
        /// <summary>
        /// Resolves the unnamed registration of T. Interfaces that are registered only by name,
        /// such as IRouter, ISendPort and ITransportFactory, must go through the named overload
        /// instead.
        /// </summary>
        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// The name must match one of the registration strings above, or
        /// TransportTypeEnum.Wcf.ToString() for ITransportFactory. Repeated calls with the same
        /// name return the same instance, for example Resolve&lt;IRouter&gt;("RouterTwoWay") twice.
        /// </summary>
        public T Resolve<T>(string name)
        {
            return Container.Resolve<T>(name);
        }
        #endregion
    }

}
