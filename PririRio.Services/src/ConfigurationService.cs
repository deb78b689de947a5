/*
 * Exposes subscriber and publisher configuration through a request-reply contract and a one-way
 * contract, passing each request on unchanged. Both "Get" reads return properties of the static
 * configuration manager. Every add, update and remove goes to the static subscription manager,
 * cast to the request-reply contract at each call. The one-way members reuse those same
 * request-reply calls, so both contracts reach the same state. The static collaborators are
 * resolved from the dependency manager when the type is first used, so an exception thrown during
 * resolution would surface as a type initialization failure rather than at the call.
 */
using PririRio.ConfigurationService.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.DataContracts;
using PririRio.Routing.Interfaces;
using PririRio.Composition.Interfaces;
using PririRio.Transport.Interfaces;

namespace PririRio.Services
{
    /// <summary>
    /// Adapter from the configuration contracts onto the subscription manager, which holds the
    /// actual state.
    /// </summary>
    public class ConfigurationService : IConfigurationService, IConfigurationServiceOneWay
    {
        #region IConfigurationService
        SubscriberConfiguration IConfigurationService.GetSubscriberConfiguration()
        {
            // Reads come from the configuration manager, while changes go through the subscription
            // manager; the two are resolved separately below.
            return SubscriptionConfigurationManager.SubscriberConfiguration;
        }

        PririRioAck IConfigurationService.AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request)
        {
            // The field is typed as ISubscriptionManager, so this cast is checked at run time on
            // every call. The resolved object has to implement IConfigurationService as well, or
            // an InvalidCastException is raised here.
            return ((IConfigurationService)SubscriptionManager).AddOrUpdateSubscribers(request);
        }

        PririRioAck IConfigurationService.RemoveSubscribers(RemoveSubscribersRequest request)
        {
            return ((IConfigurationService)SubscriptionManager).RemoveSubscribers(request);
        }

        PririRioAck IConfigurationService.RemoveSubscriptions(RemoveSubscriptionsRequest request)
        {
            return ((IConfigurationService)SubscriptionManager).RemoveSubscriptions(request);
        }

        PublisherConfiguration IConfigurationService.GetPublisherConfiguration()
        {
            // Publisher reads mirror the subscriber read: they use the configuration manager, not
            // the subscription manager that applies changes. They return whatever that manager
            // currently exposes.
            return SubscriptionConfigurationManager.PublisherConfiguration;
        }

        AddOrUpdatePublishersResponse IConfigurationService.AddOrUpdatePublishers(AddOrUpdatePublishersRequest request)
        {
            // This is the only write whose result is a dedicated response type instead of
            // PririRioAck; the manager's response is returned as is.
            return ((IConfigurationService)SubscriptionManager).AddOrUpdatePublishers(request);
        }

        PririRioAck IConfigurationService.RemovePublishers(RemovePublishersRequest request)
        {
            return ((IConfigurationService)SubscriptionManager).RemovePublishers(request);
        }

        PririRioAck IConfigurationService.RemoveReceivePorts(RemoveReceivePortsRequest request)
        {
            return ((IConfigurationService)SubscriptionManager).RemoveReceivePorts(request);
        }

        /// <summary>
        /// Remove-all requests use the same cast and forwarding as the selective removals, and no
        /// checking or filtering of the request happens at this layer.
        /// </summary>
        PririRioAck IConfigurationService.RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            return ((IConfigurationService)SubscriptionManager).RemoveAllSubscribers(request);
        }

        PririRioAck IConfigurationService.RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            return ((IConfigurationService)SubscriptionManager).RemoveAllPublishers(request);
        }

        #endregion

        #region IConfigurationServiceOneWay

        /// <summary>
        /// The one-way variants call the request-reply operations and discard the acknowledgement,
        /// since a one-way contract cannot return it to the caller.
        /// </summary>
        void IConfigurationServiceOneWay.AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request)
        {
            ((IConfigurationService)SubscriptionManager).AddOrUpdateSubscribers(request);
        }

        /// <summary>
        /// Any exception from the subscription manager still propagates out of these void members;
        /// only the return value is dropped.
        /// </summary>
        void IConfigurationServiceOneWay.RemoveSubscribers(RemoveSubscribersRequest request)
        {
            ((IConfigurationService)SubscriptionManager).RemoveSubscribers(request);
        }

        void IConfigurationServiceOneWay.RemoveSubscriptions(RemoveSubscriptionsRequest request)
        {
            ((IConfigurationService)SubscriptionManager).RemoveSubscriptions(request);
        }

        void IConfigurationServiceOneWay.AddOrUpdatePublishers(AddOrUpdatePublishersRequest request)
        {
            ((IConfigurationService)SubscriptionManager).AddOrUpdatePublishers(request);
        }

        void IConfigurationServiceOneWay.RemovePublishers(RemovePublishersRequest request)
        {
            ((IConfigurationService)SubscriptionManager).RemovePublishers(request);
        }

        void IConfigurationServiceOneWay.RemoveReceivePorts(RemoveReceivePortsRequest request)
        {
            ((IConfigurationService)SubscriptionManager).RemoveReceivePorts(request);
        }

        void IConfigurationServiceOneWay.RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            ((IConfigurationService)SubscriptionManager).RemoveAllSubscribers(request);
        }

        void IConfigurationServiceOneWay.RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            ((IConfigurationService)SubscriptionManager).RemoveAllPublishers(request);
        }
        #endregion
        
        public static ILogger Logger = DependencyManager.Instance.Resolve<ILogger>();
        /// <summary>
        /// Static and resolved once for the type, so every instance and call works on the same
        /// subscription state.
        /// </summary>
        public static ISubscriptionManager SubscriptionManager = DependencyManager.Instance.Resolve<ISubscriptionManager>();
        /// <summary>
        /// This is resolved separately from SubscriptionManager: reads depend on this instance and
        /// writes on the other, so both registrations must resolve for the type to initialize.
        /// </summary>
        public static ISubscriptionConfigurationManager SubscriptionConfigurationManager = DependencyManager.Instance.Resolve<ISubscriptionConfigurationManager>();
    }
}
