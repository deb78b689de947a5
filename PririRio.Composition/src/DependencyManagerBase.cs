/*
 * Builds the Unity container shared by every host variant in a fixed sequence of registration
 * phases, and the abstract and virtual hooks let a subclass plug in its own repositories,
 * transports and hosting. The common phase maps core services as per-container singletons, and the
 * subclass hook then adds its own mappings. The "unity" configuration section is applied on top of
 * those, and only then are the receive port and routing manager actually created, followed by the
 * hosting registrations. A later registration of the same type and name replaces an earlier one,
 * which is how the configuration section and the subclass hooks override defaults.
 */
using Unity;
using Unity.Lifetime;
using Unity.Injection;
using Microsoft.Practices.Unity.Configuration;
using System.Configuration;
using PririRio.Configuration;
using PririRio.Composition.Interfaces;
using PririRio.Configuration.Interfaces;
using PririRio.ConfigurationService.Interfaces;
using PririRio.DataContracts;
using PririRio.Hosting;
using PririRio.Hosting.Interfaces;
using PririRio.Initialization;
using PririRio.Initialization.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.Logging.Log4Net;
using PririRio.Messages;
using PririRio.Messages.Interfaces;
using PririRio.Monitoring;
using PririRio.Monitoring.Interfaces;
using PririRio.MonitoringService.Interfaces;
using PririRio.PerformanceCounters;
using PririRio.PerformanceCounters.Interfaces;
using PririRio.Pipeline;
using PririRio.Pipeline.Interfaces;
using PririRio.Queueing.Interfaces;
using PririRio.Queueing.TplDataflow;
using PririRio.Routing;
using PririRio.Routing.Interfaces;
using PririRio.Routing.SendPorts;
using PririRio.Services;
using PririRio.Services.SignalR;
using PririRio.Services.WebApi;
using PririRio.Subscription.Evaluators;
using PririRio.Subscription.Interfaces;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;
using PririRio.BufferManager;
using PririRio.BufferManager.Interfaces;
using PririRio.Caching;
using PririRio.CacheManager.Interfaces;
using PririRio.CacheItemConfiguration;
using PririRio.SubscriptionRepository.Cache;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.SubscriptionRepository.Db;

namespace PririRio.Composition
{
    /// <summary>
    /// Subclasses must supply FillContainer; the other phase methods are virtual defaults that a
    /// subclass may override or call from its own hook.
    /// </summary>
    public abstract class DependencyManagerBase : UnityDependencyManager
    {
        /// <summary>
        /// Called through the lazy holder in UnityDependencyManager; it returns the fully built
        /// container with RoutingManager already instantiated.
        /// </summary>
        protected override IUnityContainer CreateContainer()
        {
            var container = new UnityContainer();

            // Register common types - order of the registration is important

            FillContainerWithCommonDependencies1(container);

            // Subclass mappings come after the common ones so they can replace them, just as a
            // second unnamed IServiceHostManager registration wins over the first.
            FillContainer(container);

            // Assumes the application configuration declares a "unity" section. It is applied
            // after the code registrations so configured mappings take precedence, and before any
            // eager resolution so the first instances already reflect the configuration.
            var section = (UnityConfigurationSection)ConfigurationManager.GetSection("unity");
            section.Configure(container);
            
            // This phase resolves objects, so it must follow every mapping their constructors may
            // depend on; moving it earlier would build singletons from defaults that later
            // registrations could no longer replace.
            FillContainerWithCommonDependencies2(container);

            // Hosting is registered last, after routing exists, so it can override the
            // IServiceHostManager mapping from the common phase.
            FillContainerWithHostingDependencies(container);
            
            return container;
        }
        
        /// <summary>
        /// Where a subclass adds its repositories, processors and publishers, typically by calling
        /// the protected helpers below.
        /// </summary>
        protected abstract void FillContainer(IUnityContainer container);

        protected virtual void FillContainerWithCommonDependencies1(IUnityContainer container)
        {
            // Every mapping here uses ContainerControlledLifetimeManager, so each resolves to one
            // shared instance per container. Named registrations such as the IInitialization,
            // IMessageProcessor and IEvaluator entries coexist under one interface and are all
            // returned by ResolveAll, whereas an unnamed mapping is replaced by any later unnamed
            // registration of the same interface.
            container.RegisterInstance(ServiceBusConfigurationSection.Instance.InternalConfiguration as IInternalConfiguration, new ContainerControlledLifetimeManager())
                     .RegisterType<IServiceBusExtensionsConfiguration, ServiceBusExtensionsConfiguration>(new ContainerControlledLifetimeManager())
                     .RegisterType<ILogger, Log4NetLogger>(new ContainerControlledLifetimeManager())
                     .RegisterType<IMessageFactory, MessageFactory>(new ContainerControlledLifetimeManager())
                     .RegisterType<IInitialization, ThreadPoolInitialization>("ThreadPoolInitialization", new ContainerControlledLifetimeManager())
                     .RegisterType<IInitialization, TaskSchedulerInitialization>("TaskSchedulerInitialization", new ContainerControlledLifetimeManager())
                     .RegisterType<IInitialization, CollectorManagerInitialization>("CollectorManagerInitialization", new ContainerControlledLifetimeManager())
                     .RegisterType<IInitializationManager, InitializationManager>(new ContainerControlledLifetimeManager())

                     .RegisterType<IQueueFactory, QueueFactory>(new ContainerControlledLifetimeManager())
                     .RegisterType<IQueueManager, QueueManager>(new ContainerControlledLifetimeManager())

                     .RegisterType<IPerformanceCounterConfiguration, PerformanceCounterConfiguration>(new ContainerControlledLifetimeManager())
                     .RegisterType<IPerformanceCounterFactory, PerformanceCounterFactory>(new ContainerControlledLifetimeManager())

                     .RegisterType<ICollectorManagerConfiguration, CollectorManagerConfiguration>(new ContainerControlledLifetimeManager())
                     .RegisterType<ICollectorManager, CollectorManager>(new ContainerControlledLifetimeManager())

                     .RegisterType<IPipelineFactory, PipelineFactory>(new ContainerControlledLifetimeManager())
                     .RegisterType<IPipelineManager, PipelineManager>(new ContainerControlledLifetimeManager())

                     .RegisterType<ICorrelationManager, CorrelationManager>(new ContainerControlledLifetimeManager())

                     .RegisterType<IMessageProcessor, Routing.ReceivePort>("ReceivePort", new ContainerControlledLifetimeManager())
                     .RegisterType<IMessageFilterFactory, MessageFilterFactory>(new ContainerControlledLifetimeManager())

                     .RegisterType<IEvaluator<PublisherConfiguration>, ReceivePortEvaluator>("ReceivePortEvaluator", new ContainerControlledLifetimeManager())
                     .RegisterType<IEvaluator<SubscriberConfiguration>, TopicEvaluator>("TopicEvaluator", new ContainerControlledLifetimeManager())
                     .RegisterType<IEvaluator<SubscriberConfiguration>, SubscriptionEvaluator>("SubscriptionEvaluator", new ContainerControlledLifetimeManager())

                     .RegisterType<ISubscriptionManager, SubscriptionManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<ISubscriptionConfigurationManager, SubscriptionConfigurationManager>(new ContainerControlledLifetimeManager())

                     .RegisterType<IMessageProcessor, EvaluationManager>("EvaluationManager", new ContainerControlledLifetimeManager())

                     .RegisterType<IServiceEndpointFactory, ServiceEndpointFactory>(new ContainerControlledLifetimeManager())
                     .RegisterType<IServiceHostManager, SelfHostedServiceHostManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<ITransportFactory, TransportFactory>(InstanceNames.WcfTransportFactory, new ContainerControlledLifetimeManager())
                     
                     .RegisterType<ITransportManager, TransportManager>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Runs after the configuration section is applied, turning registrations into live
        /// objects.
        /// </summary>
        protected virtual void FillContainerWithCommonDependencies2(IUnityContainer container)
        {
            // Resolving by name creates the ReceivePort singleton now; the cast assumes that class
            // implements IReceivePort.
            var receivePort = container.Resolve<IMessageProcessor>("ReceivePort") as IReceivePort;
            // The variable's static type makes this an IReceivePort registration of the same
            // object, so anything needing IReceivePort, including constructors resolved
            // afterwards, shares the instance held under the name "ReceivePort".
            container.RegisterInstance(receivePort);
            
            // Registered by concrete type as a singleton, so the instance built on the next line
            // is the one every later resolution returns.
            container.RegisterType<Routing.RoutingManager>(new ContainerControlledLifetimeManager());

            // Resolved only to build RoutingManager during container creation; the result is
            // discarded here but the container keeps it, and any constructor failure surfaces from
            // CreateContainer rather than on first use.
            container.Resolve<Routing.RoutingManager>();
        }

        /// <summary>
        /// Cache-backed alternative to the SQL subscription repository, available for a subclass to
        /// call from FillContainer.
        /// </summary>
        protected virtual void FillContainerWithInMemorySubscriptionRespository(IUnityContainer container)
        {
            // Both cache item configurations share one concrete type and are told apart only by
            // name, each built with its own name as the constructor argument. The repository's
            // InjectionConstructor pins which named configuration fills which parameter, publisher
            // first and subscriber second, because resolving ICacheItemConfiguration without a
            // name would not select either entry.
            container.RegisterType<ICacheManager, PririRio.Caching.CacheManager>(new ContainerControlledLifetimeManager())   
                .RegisterType<ICacheItemConfiguration, PririRio.CacheItemConfiguration.CacheItemConfiguration>(
                "PersistencePublisherCacheItem", 
                new ContainerControlledLifetimeManager(), 
                new InjectionConstructor("PersistencePublisherCacheItem"))
                .RegisterType<ICacheItemConfiguration, PririRio.CacheItemConfiguration.CacheItemConfiguration>(
                "PersistenceSubscriberCacheItem", 
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor("PersistenceSubscriberCacheItem"))
                .RegisterType<ISubscriptionRepository, PririRio.SubscriptionRepository.Cache.SubscriptionRepository>(
                new ContainerControlledLifetimeManager(), 
                new InjectionConstructor( 
                    new ResolvedParameter<ILogger>(), 
                    new ResolvedParameter<ICacheManager>(), 
                    new ResolvedParameter<ICacheItemConfiguration>("PersistencePublisherCacheItem"),
                    new ResolvedParameter<ICacheItemConfiguration>("PersistenceSubscriberCacheItem")));
                
        }

        /// <summary>
        /// Pairs the SQL subscription repository with its configuration mapping, both as
        /// singletons; it replaces any earlier unnamed ISubscriptionRepository mapping.
        /// </summary>
        protected virtual void FillContainerWithSqlDbSubscriptionRespository(IUnityContainer container)
        {
            container.RegisterType<IDbSubscriptionRepositoryConfiguration, DbSubscriptionRepositoryConfiguration>(new ContainerControlledLifetimeManager())
                     .RegisterType<ISubscriptionRepository, PririRio.SubscriptionRepository.Db.SubscriptionRepository>(new ContainerControlledLifetimeManager());
        }
        
        /// <summary>
        /// All five mappings are unnamed singletons, so a later registration of any of these
        /// interfaces, for example from the configuration section, replaces it.
        /// </summary>
        protected virtual void FillContainerWithSqlDbMessageRepository(IUnityContainer container)
        {
            // The buffer manager configuration is read under the "DbMessageTransport" key.
            container.RegisterType<BufferManager.Interfaces.IBufferManagerConfiguration, BufferManager.BufferManagerConfiguration>(new ContainerControlledLifetimeManager(), new InjectionConstructor("DbMessageTransport"))
                     .RegisterType<BufferManager.Interfaces.IBufferManager, BufferManager.WcfBufferManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<PririRio.Transport.Db.IDbTransportConfiguration, PririRio.Transport.Db.DbTransportConfigurationImpl>(new ContainerControlledLifetimeManager())
                     .RegisterType<MessageRepository.Interfaces.IDbMessageRepositoryConfiguration, MessageRepository.Db.DbMessageRepositoryConfiguration>(new ContainerControlledLifetimeManager())
                     .RegisterType<MessageRepository.Interfaces.IMessageRepository, MessageRepository.Db.MessageRepository>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Default self-hosted setup; a subclass that overrides this method drops all three
        /// mappings. The IServiceHostManager line repeats the common-phase mapping, and the named
        /// ServiceHostManagerInitialization joins the other IInitialization entries.
        /// </summary>
        protected virtual void FillContainerWithHostingDependencies(IUnityContainer container)
        {
            container.RegisterType<IReceivePortServiceHostFactory, SelfHostedServiceHostFactory<CbrService>>(new ContainerControlledLifetimeManager())
                     .RegisterType<IServiceHostManager, SelfHostedServiceHostManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<IInitialization, ServiceHostManagerInitialization>("ServiceHostManagerInitialization", new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// The two services are singletons, while the controllers and the hub get no lifetime
        /// manager and so are built fresh on each resolution.
        /// </summary>
        protected virtual void FillContainerWithWebApiDependencies(IUnityContainer container)
        {
            container.RegisterType<IMonitoringService, PririRio.Services.MonitoringService>(new ContainerControlledLifetimeManager())
                     .RegisterType<IConfigurationService, PririRio.Services.ConfigurationService>(new ContainerControlledLifetimeManager())
                     .RegisterType<MonitoringServiceController>()
                     .RegisterType<ConfigurationServiceController>()
                     .RegisterType<MonitoringHub>();
        }
    }
}
