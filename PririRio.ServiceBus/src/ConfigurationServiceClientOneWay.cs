namespace PririRio.ServiceBus
{
    using PririRio.ConfigurationService.Interfaces;
    using PririRio.DataContracts;
    using PririRio.ServiceModel;

    /// <summary>
    /// ConfigurationServiceClient
    /// </summary>
    public class ConfigurationServiceClientOneWay : ClientBaseEx<IConfigurationServiceOneWay>, IConfigurationServiceOneWay
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationServiceClientOneWay"/> class.
        /// </summary>
        /// <param name="args">The args.</param>
        public ConfigurationServiceClientOneWay(ClientBaseArgs args)
            : base(args)
        {
        }

        /// <summary>
        /// Adds the or update subscribers.
        /// </summary>
        /// <param name="request">The request.</param>
        public void AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request)
        {
            // Every member forwards straight to the one-way contract, so no reply or service fault
            // comes back to the caller.
            Contract.AddOrUpdateSubscribers(request);
        }

        /// <summary>
        /// Removes the subscribers.
        /// </summary>
        /// <param name="request">The request.</param>
        public void RemoveSubscribers(RemoveSubscribersRequest request)
        {
            // Removal requests are sent as they are given; their contents are not checked here.
            Contract.RemoveSubscribers(request);
        }

        /// <summary>
        /// Removes the subscriptions.
        /// </summary>
        /// <param name="request">The request.</param>
        public void RemoveSubscriptions(RemoveSubscriptionsRequest request)
        {
            Contract.RemoveSubscriptions(request);
        }

        /// <summary>
        /// Adds the or update publishers.
        /// </summary>
        /// <param name="request">The request.</param>
        public void AddOrUpdatePublishers(AddOrUpdatePublishersRequest request)
        {
            Contract.AddOrUpdatePublishers(request);
        }

        /// <summary>
        /// Removes the publishers.
        /// </summary>
        /// <param name="request">The request.</param>
        public void RemovePublishers(RemovePublishersRequest request)
        {
            Contract.RemovePublishers(request);
        }

        /// <summary>
        /// Removes the receive ports.
        /// </summary>
        /// <param name="request">The request.</param>
        public void RemoveReceivePorts(RemoveReceivePortsRequest request)
        {
            Contract.RemoveReceivePorts(request);
        }

        /// <summary>
        /// Removes all subscribers.
        /// </summary>
        /// <param name="request">The request.</param>
        public void RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            // Removes every subscriber, not only the ones this client added.
            Contract.RemoveAllSubscribers(request);
        }

        /// <summary>
        /// Removes all publishers.
        /// </summary>
        /// <param name="request">The request.</param>
        public void RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            // Removes every publisher, not only the ones this client added.
            Contract.RemoveAllPublishers(request);
        }
    }
}
