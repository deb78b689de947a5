/*
 * Builds a Unity dependency-injection container for a publish/subscribe routing sample and exposes
 * it through two Resolve methods. The container is created lazily on the first read of the
 * Container property, under a lock, so every Resolve call uses the same registrations. Most
 * mappings are singletons. Several interfaces are registered more than once under string names, so
 * constructors are wired to specific named instances through InjectionConstructor and
 * ResolvedParameter. Types are resolved only when a caller asks for them, so the order of
 * registrations inside the chain does not matter.
 */
using PririRio.Composition.Interfaces;
using Microsoft.Practices.Unity;
using PririRio.Logging.Interfaces;
using PririRio.Logging.Log4Net;
using PririRio.Subscription.Interfaces;
using PririRio.Subscription.Evaluators;
using PririRio.Subscription.Processors;
using PririRio.CacheManager.Interfaces;
using PririRio.CacheManager.EntLib;
using PririRio.SubscriptionRepository.Db;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Routing;
using PririRio.DataContracts;
using PririRio.Routing.SendPorts;
using PririRio.Routing.MessageConverters;
using PririRio.Transport.Interfaces;
using PririRio.CacheItemConfiguration;
using PririRio.Transport.Wcf;

namespace PririRio.Samples
{
    public class Sample3DynamicPublishSubscribeDependencyManager : IDependencyManager
    {
        /// <summary>
        /// These string constants are registration names. A type registered under one of them is
        /// looked up by passing that same name to Resolve&lt;T&gt;(name) or to a ResolvedParameter.
        /// </summary>
        private const string OneWayRouter = "OneWayRouter";
        /// <summary>
        /// Some constants share a name with a class. In a type-argument position, such as
        /// RegisterType&lt;IRouter, RouterOneWay&gt;, the name means the class. In an argument
        /// position it means the string.
        /// </summary>
        private const string RouterOneWay = "RouterOneWay";
        /// <summary>
        /// RouterTwoWay is built without a send port, unlike both one-way routers, and is handed to
        /// PublisherManager as its second router.
        /// </summary>
        private const string RouterTwoWay = "RouterTwoWay";
        private const string DynamicSendPort = "DynamicSendPort";
        /// <summary>
        /// PublisherCacheItem and SubscriberCacheItem name two separate CacheItemConfiguration
        /// singletons, each constructed with its own name string as its only argument. The cache
        /// manager takes the subscriber one, while SubscriptionManager takes both.
        /// </summary>
        private const string PublisherCacheItem = "PublisherCacheItem";
        private const string SubscriberCacheItem = "SubscriberCacheItem";
        /// <summary>
        /// The evaluator names let SubscriptionManager receive explicit arrays: one publisher
        /// evaluator (AdvertisementEvaluator) and two subscriber evaluators, TopicEvaluator then
        /// SubscriptionEvaluator, in that order.
        /// </summary>
        private const string AdvertisementEvaluator = "AdvertisementEvaluator";
        private const string TopicEvaluator = "TopicEvaluator";
        private const string SubscriptionEvaluator = "SubscriptionEvaluator";
        /// <summary>
        /// This name registers the same RouterOneWay class with the same constructor arguments as
        /// the RouterOneWay name. Because each registration gets its own lifetime manager, it
        /// yields a second, separate singleton instance, which is the one PublisherManager
        /// receives.
        /// </summary>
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
        /// <summary>
        /// StaticSendPort is the port given to PerMessageProcessor, the unnamed
        /// IEvaluationResultProcessor that all three routers receive.
        /// </summary>
        private const string StaticSendPort = "StaticSendPort";
        /// <summary>
        /// ResponseSendPort is injected into DynamicSendPort, the send port that both one-way
        /// routers use. DynamicSendPort's last constructor argument is the literal false.
        /// </summary>
        private const string ResponseSendPort = "ResponseSendPort";
        private const string PerMessageProcessor = "PerMessageProcessor";

        /// <summary>
        /// Stays null until the first read of Container. After that it holds the one container that
        /// all Resolve calls share.
        /// </summary>
        private IUnityContainer _container;

        private IUnityContainer Container
        {
            get
            {
                // The unlocked check lets calls made after creation skip the lock. The second
                // check inside the lock stops two threads that both saw null from building two
                // containers.
                if(_container == null)
                {
                    lock(_lockObject)
                    {
                        if(_container == null)
                        {
                            // CreateContainer takes the same lock again. Monitor locks are
                            // re-entrant for the thread that holds them, so this nested lock does
                            // not deadlock.
                            CreateContainer();
                        }
                    }
                }

                return _container;
            }
        }

        private void CreateContainer()
        {
            lock(_lockObject)
            {
                // Each ContainerControlledLifetimeManager makes its registration a singleton
                // within this container. IResponseHandlerDictionary has no lifetime manager, so it
                // is built fresh on each resolve. The transport factory is registered under the
                // Wcf enum member's name string, and TransportManager gets an array holding only
                // that factory.
                _container = new UnityContainer()
                .RegisterType<ILogger, Log4NetLogger>(new ContainerControlledLifetimeManager())
                //response send port
                .RegisterType<ISendPort, ResponseSendPort>(ResponseSendPort, new ContainerControlledLifetimeManager())
                .RegisterType<IStaticSendPortConfiguration, StaticSendPortPersistenceConfiguration>( new ContainerControlledLifetimeManager()) //singleton
                .RegisterType<ISendPort, StaticSendPort>(StaticSendPort, new ContainerControlledLifetimeManager()) //singleton
                .RegisterType<PririRio.SubscriptionRepository.Db.IDbSubscriptionRepositoryConfiguration, PririRio.SubscriptionRepository.Db.DbSubscriptionRepositoryConfiguration>(new ContainerControlledLifetimeManager())
                .RegisterType<ISubscriptionRepository, PririRio.SubscriptionRepository.Db.SubscriptionRepository>(new ContainerControlledLifetimeManager()) //singleton
                .RegisterType<IMessageConverter, MessageConverter>(new ContainerControlledLifetimeManager()) //singleton
                .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(PublisherCacheItem, new ContainerControlledLifetimeManager(), new InjectionConstructor(PublisherCacheItem))
                .RegisterType<ICacheItemConfiguration, CacheItemConfiguration.CacheItemConfiguration>(SubscriberCacheItem, new ContainerControlledLifetimeManager(), new InjectionConstructor(SubscriberCacheItem))
                .RegisterType<PririRio.CacheManager.Interfaces.ICacheManager, PririRio.CacheManager.EntLib.CacheManager>(new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(new ResolvedParameter<ICacheItemConfiguration>(SubscriberCacheItem)))
                .RegisterType<IMessageFilterFactory, MessageFilterFactory>(new ContainerControlledLifetimeManager()) //singleton
                .RegisterType<IResponseHandlerDictionary, ResponseHandlerDictionary>()
                .RegisterType<IEvaluator<PublisherConfiguration>, AdvertisementEvaluator>(AdvertisementEvaluator, new ContainerControlledLifetimeManager())
                .RegisterType<IEvaluator<SubscriberConfiguration>, TopicEvaluator>(TopicEvaluator, new ContainerControlledLifetimeManager())
                .RegisterType<IEvaluator<SubscriberConfiguration>, SubscriptionEvaluator>(SubscriptionEvaluator, new ContainerControlledLifetimeManager())
                .RegisterType<IEvaluationResultProcessor, PerMessageProcessor>(new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<ISendPort>(StaticSendPort)))
                .RegisterType<ISendPort, DynamicSendPort>(DynamicSendPort, new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<IMessageConverter>(), new ResolvedParameter<ITransportManager>(), new ResolvedParameter<ISendPort>(ResponseSendPort), false))
                .RegisterType<IRouter, RouterOneWay>(RouterOneWay, new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<IMessageConverter>(), new ResolvedParameter<IEvaluationResultProcessor>(), new ResolvedParameter<ISubscriptionManager>(), new ResolvedParameter<ISendPort>(DynamicSendPort), new ResolvedParameter<IResponseManager>()))
                .RegisterType<IRouter, RouterTwoWay>(RouterTwoWay, new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<IMessageConverter>(), new ResolvedParameter<IEvaluationResultProcessor>(), new ResolvedParameter<ISubscriptionManager>(), new ResolvedParameter<IResponseManager>()))
                .RegisterType<IRouter, RouterOneWay>(PublisherManagerOneWayRouter, new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<IMessageConverter>(), new ResolvedParameter<IEvaluationResultProcessor>(), new ResolvedParameter<ISubscriptionManager>(), new ResolvedParameter<ISendPort>(DynamicSendPort), new ResolvedParameter<IResponseManager>()))
                .RegisterType<IResponseManager, ResponseManager>(new ContainerControlledLifetimeManager())
                .RegisterType<ISubscriptionManager, SubscriptionManager>(new ContainerControlledLifetimeManager(), 
                new InjectionConstructor(new ResolvedParameter<ILogger>(), new ResolvedParameter<ISubscriptionRepository>(), new ResolvedParameter<ICacheManager>(), new ResolvedParameter<ICacheItemConfiguration>(PublisherCacheItem), new ResolvedParameter<ICacheItemConfiguration>(SubscriberCacheItem), new ResolvedArrayParameter<IEvaluator<PublisherConfiguration>>(new ResolvedParameter<IEvaluator<PublisherConfiguration>>(AdvertisementEvaluator)), new ResolvedArrayParameter<IEvaluator<SubscriberConfiguration>>(new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(TopicEvaluator),new ResolvedParameter<IEvaluator<SubscriberConfiguration>>(SubscriptionEvaluator))))
                .RegisterType<IPublisherManager, PublisherManager>(new ContainerControlledLifetimeManager(),
                                                                    new InjectionConstructor(new ResolvedParameter<ILogger>(),
                                                                                            new ResolvedParameter<ISubscriptionManager>(),
                                                                                            new ResolvedParameter<ISubscriptionRepository>(),
                                                                                            new ResolvedParameter<IRouter>(PublisherManagerOneWayRouter),
                                                                                            new ResolvedParameter<IRouter>(RouterTwoWay)))
                .RegisterType<ITransportFactory, PririRio.Transport.Wcf.TransportFactory>(TransportTypeEnum.Wcf.ToString(), new ContainerControlledLifetimeManager())
                .RegisterType<ITransportManager, PririRio.Routing.SendPorts.TransportManager>(new ContainerControlledLifetimeManager(),
                                                                    new InjectionConstructor(new ResolvedParameter<ILogger>(),
                                                                                            new ResolvedArrayParameter<ITransportFactory>(new ResolvedParameter<ITransportFactory>(TransportTypeEnum.Wcf.ToString()))));
            }
        }

        /// <summary>
        /// Set by its field initializer before any constructor code runs, so it exists before the
        /// Container property can be read, even though it is declared after it.
        /// </summary>
        object _lockObject = new object();

        /// <summary>
        /// Resolves the default, unnamed registration. Every ISendPort, IRouter and
        /// ICacheItemConfiguration mapping here is named, so those types need the overload that
        /// takes a name.
        /// </summary>
        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// The name must match a registration name for the requested type, such as one of the
        /// constants above.
        /// </summary>
        public T Resolve<T>(string name)
        {
            return Container.Resolve<T>(name);
        }
    }
}
