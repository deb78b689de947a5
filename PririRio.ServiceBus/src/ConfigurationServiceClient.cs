namespace PririRio.ServiceBus
{
    using System.Linq;

    using PririRio.Configuration;
    using PririRio.ConfigurationService.Interfaces;
    using PririRio.DataContracts;
    using PririRio.ServiceModel;
    using PririRio.Transport.Interfaces;

    /// <summary>
    /// Provides the client class for the <see cref="IConfigurationService"/>
    /// </summary>
    public class ConfigurationServiceClient : ClientBaseEx<IConfigurationService>, IConfigurationService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationServiceClient"/> class.
        /// </summary>
        /// <param name="args">The <see cref="ClientBaseArgs"/> arguments.</param>
        public ConfigurationServiceClient(ClientBaseArgs args)
            : base(args)
        {
        }

        /// <summary>
        /// Gets the <see cref="SubscriberConfiguration"/>.
        /// </summary>
        /// <returns>The <see cref="SubscriberConfiguration"/>.</returns>
        public SubscriberConfiguration GetSubscriberConfiguration()
        {
            // Every member of this class forwards its call unchanged to Contract, which the base
            // class provides. Nothing is validated, cached, retried or caught here, so the
            // service's reply or any exception from the call reaches the caller as is.
            return this.Contract.GetSubscriberConfiguration();
        }

        /// <summary>
        /// Adds or creates new subscribers.
        /// </summary>
        /// <param name="request">The request <see cref="AddOrUpdateSubscribersRequest"/>.</param>
        /// <returns>The <see cref="PririRioAck"/> indicating success or <see cref="PririRioException"/> if not.</returns>
        public PririRioAck AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request)
        {
            // The request is sent exactly as given. A null or incomplete request is not rejected
            // here; only the service decides whether it is acceptable.
            return this.Contract.AddOrUpdateSubscribers(request);
        }

        /// <summary>
        /// Removes the specified subscribers from processing.
        /// </summary>
        /// <param name="request">The <see cref="RemoveSubscribersRequest" />.</param>
        /// <returns>
        /// The <see cref="PririRioAck" /> indicating success or <see cref="PririRioException" /> if all is not OK.
        /// </returns>
        public PririRioAck RemoveSubscribers(RemoveSubscribersRequest request)
        {
            return this.Contract.RemoveSubscribers(request);
        }

        /// <summary>
        /// Removes the specified subscriptions from processing.
        /// </summary>
        /// <param name="request">The <see cref="RemoveSubscriptionsRequest" />.</param>
        /// <returns>
        /// The <see cref="PririRioAck" /> indicating success or <see cref="PririRioException" /> if all is not OK.
        /// </returns>
        public PririRioAck RemoveSubscriptions(RemoveSubscriptionsRequest request)
        {
            return this.Contract.RemoveSubscriptions(request);
        }

        /// <summary>
        /// Gets the <see cref="PublisherConfiguration" />.
        /// </summary>
        /// <returns>
        /// The <see cref="PublisherConfiguration" />.
        /// </returns>
        public PublisherConfiguration GetPublisherConfiguration()
        {
            return this.Contract.GetPublisherConfiguration();
        }

        /// <summary>
        /// Adds or creates new publishers.
        /// </summary>
        /// <param name="request">The <see cref="AddOrUpdatePublishersRequest" />.</param>
        /// <returns>
        /// The <see cref="AddOrUpdatePublishersResponse"/> indicating success or <see cref="PririRioException" /> if all is not OK.
        /// </returns>
        public AddOrUpdatePublishersResponse AddOrUpdatePublishers(AddOrUpdatePublishersRequest request)
        {
            // Unlike the other add or update call, this returns an AddOrUpdatePublishersResponse
            // rather than a PririRioAck, so callers must read a different result type.
            return this.Contract.AddOrUpdatePublishers(request);
        }

        /// <summary>
        /// Removes the specified publishers.
        /// </summary>
        /// <param name="request">The <see cref="RemovePublishersRequest" />.</param>
        /// <returns>
        /// The <see cref="PririRioAck" /> indicating success or <see cref="PririRioException" /> if all is not OK.
        /// </returns>
        public PririRioAck RemovePublishers(RemovePublishersRequest request)
        {
            return this.Contract.RemovePublishers(request);
        }

        /// <summary>
        /// Removes the specified <see cref="EndpointInfo"/> from processing.
        /// </summary>
        /// <param name="request">The <see cref="RemoveReceivePortsRequest" />.</param>
        /// <returns>
        /// The <see cref="PririRioAck" /> indicating success or <see cref="PririRioException" /> if all is not OK.
        /// </returns>
        public PririRioAck RemoveReceivePorts(RemoveReceivePortsRequest request)
        {
            // Receive ports are removed through their own request type, separately from the
            // subscriber and publisher calls.
            return this.Contract.RemoveReceivePorts(request);
        }

        /// <summary>
        /// Removes all the subscribers.
        /// </summary>
        /// <param name="request">The <see cref="RemoveAllSubscribersRequest" />.</param>
        /// <returns>
        /// The <see cref="PririRioAck" /> indicating success or <see cref="PririRioException" /> if all is not OK.
        /// </returns>
        public PririRioAck RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            // This and RemoveAllPublishers still take a request object, even though no subset is
            // chosen by the caller in this class.
            return this.Contract.RemoveAllSubscribers(request);
        }

        /// <summary>
        /// Removes all the publishers.
        /// </summary>
        /// <param name="request">The <see cref="RemoveAllPublishersRequest" />.</param>
        /// <returns>
        /// The <see cref="PririRioAck" /> indicating success or <see cref="PririRioException" /> if all is not OK.
        /// </returns>
        public PririRioAck RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            return this.Contract.RemoveAllPublishers(request);
        }
    }
}
