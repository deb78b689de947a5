/*
 * Adds the database-backed repositories, Web API services and named message processors to the
 * container that the base class builds, then replaces the default self-hosted hosting. The base
 * calls FillContainer before the "unity" configuration section is applied and calls the hosting
 * hook last. Because of that order, the hosting mappings made here win over the
 * IServiceHostManager mapping from the common phase.
 */
using Unity;
using Unity.Lifetime;
using PririRio.Hosting;
using PririRio.Hosting.Interfaces;
using PririRio.Hosting.Web;
using PririRio.Initialization;
using PririRio.Initialization.Interfaces;
using PririRio.Monitoring;
using PririRio.Monitoring.Interfaces;
using PririRio.Routing;
using PririRio.Routing.Interfaces;
using PririRio.Routing.SendPorts;
using PririRio.Services;
using PririRio.SubscriptionRepository.Db;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Transport.Db;
using PririRio.MessageRepository.Db;
using PririRio.MessageRepository.Interfaces;

namespace PririRio.Composition
{
    public class DbIisDependencyManager : DependencyManagerBase
    {
        /// <summary>
        /// Runs after the common registrations and before the configuration section is applied, so
        /// configured mappings can still override anything registered here.
        /// </summary>
        protected override void FillContainer(IUnityContainer container)
        {
            FillContainerWithSqlDbSubscriptionRespository(container);

            FillContainerWithSqlDbMessageRepository(container);

            FillContainerWithWebApiDependencies(container);

            // Each IMessageProcessor is registered under its own name, so the send ports and the
            // error manager sit alongside the base's ReceivePort and EvaluationManager instead of
            // replacing them; reusing one of those names would overwrite that entry.
            container.RegisterType<IMessageRepositoryHelper, MessageRepositoryHelper>(new ContainerControlledLifetimeManager())
                     .RegisterType<IMessageProcessor, DbMessageProcessor>("PersistenceSendPort", new ContainerControlledLifetimeManager())
                     .RegisterType<IMessageProcessor, DeliverySendPort>("DeliverySendPort", new ContainerControlledLifetimeManager())
                     .RegisterType<IMessageProcessor, DbErrorProcessor>("ErrorManager", new ContainerControlledLifetimeManager())
                     .RegisterType<IMessagePublisher, DbMessagePublisher>("DbMessagePublisher", new ContainerControlledLifetimeManager())
                     .RegisterType<IPublisherManager, PublisherManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<IInitialization, PublisherManagerInitialization>("PublisherManagerInitialization", new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Overrides the base hook entirely, so the self-hosted factory is never registered; since
        /// this phase runs last, DynamicServiceHostManager replaces the
        /// SelfHostedServiceHostManager mapped in the common phase.
        /// </summary>
        protected override void FillContainerWithHostingDependencies(IUnityContainer container)
        {
            container.RegisterType<IServiceHostManager, DynamicServiceHostManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<IReceivePortServiceHostFactory, WebReceivePortServiceHostFactory>(new ContainerControlledLifetimeManager())
                     .RegisterType<IInitialization, ServiceHostManagerInitialization>("ServiceHostManagerInitialization", new ContainerControlledLifetimeManager());
        }
    }
}
