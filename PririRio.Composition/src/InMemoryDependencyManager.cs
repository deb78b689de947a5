/*
 * Fills the Unity container for the self-hosted in-memory setup. The in-memory subscription
 * repository and Web API registrations go in first, then three named message processors and the
 * publisher manager. Each is registered with a container-controlled lifetime, so the container
 * hands out one shared instance of each.
 */
using Unity;
using Unity.Lifetime;
using PririRio.Routing;
using PririRio.Routing.Interfaces;
using PririRio.Routing.SendPorts;

namespace PririRio.Composition
{
    /// <summary>
    /// Self-hosted variant that keeps subscriptions and messages in memory, so it needs neither
    /// IIS nor a database.
    /// </summary>
    public class InMemoryDependencyManager : DependencyManagerBase
    {
        protected override void FillContainer(IUnityContainer container)
        {
            FillContainerWithInMemorySubscriptionRespository(container);

            FillContainerWithWebApiDependencies(container);

            // The names let a particular IMessageProcessor be resolved by name, while
            // IPublisherManager is registered without a name.
            container.RegisterType<IMessageProcessor, InMemoryPersistenceSendPort>("PersistenceSendPort", new ContainerControlledLifetimeManager())
                     .RegisterType<IMessageProcessor, DeliverySendPort>("DeliverySendPort", new ContainerControlledLifetimeManager())
                     .RegisterType<IMessageProcessor, InMemoryErrorProcessor>("ErrorManager", new ContainerControlledLifetimeManager())
                     .RegisterType<IPublisherManager, PublisherManager>(new ContainerControlledLifetimeManager());
        }
    }
}
