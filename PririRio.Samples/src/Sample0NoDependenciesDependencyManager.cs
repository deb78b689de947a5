/*
 * Builds, on first use, a single Unity container that wires up the routing, subscription, caching,
 * logging and WCF transport services, and hands out instances from it through the two Resolve
 * methods. The Container property creates the container lazily under a lock, and CreateContainer
 * fills it with registrations before publishing it to the volatile field. Every registration uses
 * a container-controlled lifetime, so each registration yields one shared instance for the life of
 * the container. Many registrations are named by the string constants, and constructor parameters
 * refer to other registrations by those same names, so the two must stay in step.
 */
namespace PririRio.Samples
{
    using System;
    using Microsoft.Practices.Unity;
    using Composition.Interfaces;
    using DataContracts;
    using Logging.Interfaces;
    using Logging.Log4Net;
    using Routing;
    using Routing.Interfaces;
    using Routing.MessageConverters;
    using PririRio.Routing.SendPorts;
    using CacheManager.Interfaces;
    using CacheItemConfiguration;
    using CacheManager.EntLib;
    using SubscriptionRepository.Cache;
    using SubscriptionRepository.Interfaces;
    using Subscription.Evaluators;
    using Subscription.Interfaces;
    using Subscription.Processors;
    using Transport.Interfaces;
    using Transport.Wcf;

    /// <summary>
    /// Minimal example of a dependency manager required by
    /// the library. The IDependencyManager abstraction allows
    /// us to use the IoC container dependency library of our choice.
    /// </summary>
    public class Sample0NoDependenciesDependencyManager : IDependencyManager
    {
        
        #region Constant Fields

        /// <summary>
        /// These constants serve as registration names in the container; a ResolvedParameter or
        /// Resolve&lt;T&gt;(name) lookup must use exactly the same string, or it will not find the
        /// intended registration.
        /// </summary>
        private const string OneWayRouter = "OneWayRouter";
        /// <summary>
        /// Where a constant shares its name with a type, as here, the generic type arguments in
        /// CreateContainer still bind to the type, because C# looks up type arguments only among
        /// types and namespaces, while the string argument binds to this constant.
        /// </summary>
        private const string RouterOneWay = "RouterOneWay";
        private const string RouterTwoWay = "RouterTwoWay";
        /// <summary>
        /// PerMessageProcessor and both one-way routers take the send port registered under this
        /// name; the reference is resolved only when the dependant is built, so it can appear in
        /// the chain before the send port's own registration.
        /// </summary>
        private const string DynamicSendPort = "DynamicSendPort";
        /// <summary>
        /// This string is used both as the registration name and as the constructor argument of its
        /// CacheItemConfiguration, so each configuration instance is created with the same name it
        /// is registered under; the three constants below follow the same pattern.
        /// </summary>
        private const string PublisherCacheItem = "PublisherCacheItem";
        private const string SubscriberCacheItem = "SubscriberCacheItem";
        private const string PersistencePublisherCacheItem = "PersistencePublisherCacheItem";
        private const string PersistenceSubscriberCacheItem = "PersistenceSubscriberCacheItem";
        /// <summary>
        /// The SubscriptionManager receives this evaluator as the single element of its
        /// publisher-configuration evaluator array.
        /// </summary>
        private const string AdvertisementEvaluator = "AdvertisementEvaluator";
        /// <summary>
        /// TopicEvaluator and SubscriptionEvaluator are passed to SubscriptionManager together, in
        /// that order, as its subscriber-configuration evaluator array.
        /// </summary>
        private const string TopicEvaluator = "TopicEvaluator";
        private const string SubscriptionEvaluator = "SubscriptionEvaluator";
        /// <summary>
        /// RouterOneWay is registered a second time under this name with the same constructor
        /// arguments; because lifetimes are held per registration, this name yields a different
        /// router instance from the one under RouterOneWay, though both share the same singleton
        /// dependencies.
        /// </summary>
        private const string PublisherManagerOneWayRouter = "PublisherManagerOneWayRouter";
        private const string DbResponseSendPort = "DbResponseSendPort";
        private const string DbMessageTransport = "DbMessageTransport";
        private const string DbMessagePublisher = "DbMessagePublisher";
        private const string FileMessagePublisher = "FileMessagePublisher";
        /// <summary>
        /// The subscription repository under this name is built with the EntLib cache manager and
        /// the two persistence cache item configurations, and is what SubscriptionManager receives.
        /// </summary>
        private const string CacheSubscriptionRepository = "CacheSubscriptionRepository";
        private const string DbSubscriptionEvaluationResultProcessor = "DbSubscriptionEvaluationResultProcessor";
        private const string EntLibCacheManager = "EntLibCacheManager";
        private const string AppFabricCacheManager = "AppFabricCacheManager";
        private const string DbSubscriptionRepository = "DbSubscriptionRepository";
        private const string StaticSendPort = "StaticSendPort";
        /// <summary>
        /// The response send port is handed to the dynamic send port, giving the dependency chain
        /// PerMessageProcessor, then DynamicSendPort, then ResponseSendPort.
        /// </summary>
        private const string ResponseSendPort = "ResponseSendPort";
        /// <summary>
        /// All three routers resolve the evaluation result processor by this name, so they share
        /// one PerMessageProcessor instance.
        /// </summary>
        private const string PerMessageProcessor = "PerMessageProcessor";

        #endregion

        #region Fields

        /// <summary>
        /// Guards the one-time creation of the container; both the Container getter and
        /// CreateContainer lock on it.
        /// </summary>
        private object _lockObject = new object();

        /// <summary>
        /// volatile makes the reference written at the end of CreateContainer visible to threads
        /// that read it outside the lock, which the unlocked first check in Container relies on.
        /// </summary>
        private volatile IUnityContainer _container;

        #endregion
        
        #region Properties

        /// <summary>
        /// Lazily creates the container on first access with double-checked locking, so
        /// construction happens once even when several threads resolve at the same time.
        /// </summary>
        private IUnityContainer Container
        {
            get
            {
                // Once the container exists this test fails, so every later call returns without
                // taking the lock.
                if (_container == null)
                {
                    lock (_lockObject)
                    {
                        // Rechecked under the lock because another thread may have created the
                        // container while this one waited; without it the container would be built
                        // twice.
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

        #region Private Methods

        /// <summary>
        /// Takes the same lock again; Monitor locks are re-entrant, so calling this from the
        /// Container getter, which already holds the lock, does not deadlock.
        /// </summary>
        private void CreateContainer()
        {
            lock (_lockObject)
            {

                // The field is assigned only after every registration is added, so another thread
                // that reads _container without the lock never sees a container that is only
                // partly registered.
                var container = new UnityContainer();

                // Registrations are only recorded here; no object is built until a Resolve call
                // needs it, so dependencies can be registered in any order. ResolvedParameter<T>()
                // without a name picks the unnamed registration of T, such as the ILogger,
                // IMessageConverter, ISubscriptionManager, IResponseManager and ITransportManager
                // entries. Types registered without an InjectionConstructor, such as
                // PublisherManager and ResponseManager, have their constructor chosen by Unity.
                // The WCF transport factory is named by TransportTypeEnum.Wcf.ToString(), the text
                // of the enum member name, and the transport manager looks it up by that same
                // string.
                container
                        // Registration of the PririRio.Logging.Log4Net ILogger
                        // registered using Log4Net.
                        .RegisterType<ILogger, Log4NetLogger>(
                            new ContainerControlledLifetimeManager())
                        // Registration of the response send port.
                        .RegisterType<ISendPort, ResponseSendPort>(
                            ResponseSendPort,
                            new ContainerControlledLifetimeManager())
                        // Registration of the per message processor.
                        .RegisterType<IEvaluationResultProcessor, PerMessageProcessor>(
                            PerMessageProcessor,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(
                                new ResolvedParameter<ILogger>(),
                                new ResolvedParameter<ISendPort>(DynamicSendPort)))
                        .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(
                            PersistencePublisherCacheItem,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(PersistencePublisherCacheItem))
                        .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(
                            PersistenceSubscriberCacheItem,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(PersistenceSubscriberCacheItem))
                        .RegisterType<ISubscriptionRepository, SubscriptionRepository>(
                            CacheSubscriptionRepository,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(
                                new ResolvedParameter<ILogger>(),
                                new ResolvedParameter<ICacheManager>(EntLibCacheManager),
                                new ResolvedParameter<ICacheItemConfiguration>(PersistencePublisherCacheItem),
                                new ResolvedParameter<ICacheItemConfiguration>(PersistenceSubscriberCacheItem)))
                            .RegisterType<IMessageConverter, MessageConverter>(
                                new ContainerControlledLifetimeManager())
                        // Registration of the IResponseHandlerDictionary
                            .RegisterType<IResponseHandlerDictionary, ResponseHandlerDictionary>(
                                new ContainerControlledLifetimeManager())
                        //
                        // Registration of the publisher configuration cache item.
                        //
                        .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(
                            PublisherCacheItem,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(PublisherCacheItem))
                        //
                        // Registration of the subscriber configuration cache item.
                        //
                        .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(
                            SubscriberCacheItem,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(SubscriberCacheItem))

                        // Registration of the EntLibCacheManager which manages our cached
                        // subscriptions.
                        .RegisterType<ICacheManager, CacheManager>(
                            EntLibCacheManager,
                            new ContainerControlledLifetimeManager())

                        // Registration of the message filter factory.
                        .RegisterType<IMessageFilterFactory, MessageFilterFactory>(
                            new ContainerControlledLifetimeManager())

                        // Registration of the AdvertisementEvaluator.
                        .RegisterType<IEvaluator<PublisherConfiguration>, AdvertisementEvaluator>(
                            AdvertisementEvaluator,
                            new ContainerControlledLifetimeManager())
                        // Registration of the TopicEvaluator.
                        .RegisterType<IEvaluator<SubscriberConfiguration>, TopicEvaluator>(
                            TopicEvaluator,
                            new ContainerControlledLifetimeManager())
                        // Registration of the SubscriptionEvaluator.
                        .RegisterType<IEvaluator<SubscriberConfiguration>, SubscriptionEvaluator>(
                            SubscriptionEvaluator,
                            new ContainerControlledLifetimeManager())

                        // Registration of the dynamic send port.
                        .RegisterType<ISendPort, DynamicSendPort>(
                            DynamicSendPort,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(
                                new ResolvedParameter<ILogger>(),
                                new ResolvedParameter<IMessageConverter>(),
                                new ResolvedParameter<ITransportManager>(),
                                new ResolvedParameter<ISendPort>(ResponseSendPort),
                                true))

                        // Registration of the message routers.
                        .RegisterType<IRouter, RouterOneWay>(
                            RouterOneWay,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(
                                new ResolvedParameter<ILogger>(),
                                new ResolvedParameter<IMessageConverter>(),
                                new ResolvedParameter<IEvaluationResultProcessor>(PerMessageProcessor),
                                new ResolvedParameter<ISubscriptionManager>(),
                                new ResolvedParameter<ISendPort>(DynamicSendPort),
                                new ResolvedParameter<IResponseManager>()))
                        .RegisterType<IRouter, RouterTwoWay>(
                            RouterTwoWay,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(
                                new ResolvedParameter<ILogger>(),
                                new ResolvedParameter<IMessageConverter>(),
                                new ResolvedParameter<IEvaluationResultProcessor>(PerMessageProcessor),
                                new ResolvedParameter<ISubscriptionManager>(),
                                new ResolvedParameter<IResponseManager>()))
                        .RegisterType<IRouter, RouterOneWay>(
                            PublisherManagerOneWayRouter,
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(
                                new ResolvedParameter<ILogger>(),
                                new ResolvedParameter<IMessageConverter>(),
                                new ResolvedParameter<IEvaluationResultProcessor>(PerMessageProcessor),
                                new ResolvedParameter<ISubscriptionManager>(),
                                new ResolvedParameter<ISendPort>(DynamicSendPort),
                                new ResolvedParameter<IResponseManager>()))
                        // Registration of the response manager.
                        .RegisterType<IResponseManager, ResponseManager>(
                                new ContainerControlledLifetimeManager())
                        .RegisterType<ISubscriptionManager, SubscriptionManager>(
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(
                                new ResolvedParameter<ILogger>(),
                                new ResolvedParameter<ISubscriptionRepository>(CacheSubscriptionRepository),
                                new ResolvedParameter<ICacheManager>(EntLibCacheManager),
                                new ResolvedParameter<ICacheItemConfiguration>(PublisherCacheItem),
                                new ResolvedParameter<ICacheItemConfiguration>(SubscriberCacheItem),
                                new ResolvedArrayParameter<IEvaluator<PublisherConfiguration>>(new ResolvedParameter<IEvaluator<PublisherConfiguration>>(AdvertisementEvaluator)),
                                new ResolvedArrayParameter<IEvaluator<SubscriberConfiguration>>(new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(TopicEvaluator), new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(SubscriptionEvaluator)) ))
                        // Registration of the publisher manager.
                        .RegisterType<IPublisherManager, PublisherManager>(
                            new ContainerControlledLifetimeManager())
                    // Registration of the message transport factories.
                    .RegisterType<ITransportFactory, TransportFactory>(
                            TransportTypeEnum.Wcf.ToString(),
                            new ContainerControlledLifetimeManager())
                        // Registration of the composite message transport factory.
                        .RegisterType<ITransportManager, Routing.SendPorts.TransportManager>(
                            new ContainerControlledLifetimeManager(),
                            new InjectionConstructor(
                                new ResolvedParameter<ILogger>(),
                                new ResolvedArrayParameter<ITransportFactory>(
                                    new ResolvedParameter<ITransportFactory>(TransportTypeEnum.Wcf.ToString()))));

                // The field is assigned nowhere else, so once set this container and its
                // singletons live as long as this manager.
                _container = container;
            }
        }

        #endregion

        #region Implementation of IDependencyManager

        /// <summary>
        /// Delegate to the container.
        /// </summary>
        /// <typeparam name="T">The type being resolved. Type T must 
        /// have an appropriate constructor and a matching constructor must have
        /// been registered.</typeparam>
        /// <returns>T object instance.</returns>
        public T Resolve<T>()
        {
            // Resolves the unnamed registration of T; types such as IRouter, ISendPort,
            // ICacheManager and ICacheItemConfiguration are registered here only under names, so
            // they must be requested through the named overload instead.
            return this.Container.Resolve<T>();
        }

        /// <summary>
        /// Delegate to the container.
        /// </summary>
        /// <typeparam name="T">The type being resolved. Type T must 
        /// have an appropriate constructor and a matching constructor must have
        /// been registered with the identifier passed in.</typeparam>
        /// <returns>T object instance.</returns>
        public T Resolve<T>(string name)
        {
            // Resolves the registration of T under name, for example
            // Resolve<IRouter>("RouterTwoWay"); because of the container-controlled lifetime,
            // repeated calls with the same type and name return the same instance.
            return this.Container.Resolve<T>(name);
        }

        #endregion
    }
}
