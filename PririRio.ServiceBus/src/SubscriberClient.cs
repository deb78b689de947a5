namespace PririRio.ServiceBus
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Threading.Tasks;

    using PririRio.Configuration;
    using PririRio.DataContracts;
    using PririRio.Logging.Interfaces;

    /// <summary>
    /// Provides the class for the PririRio Subscriber
    /// </summary>
    public class SubscriberClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SubscriberClient" /> class.
        /// </summary>
        /// <param name="logger">The logger <see cref="ILogger" />.</param>
        /// <param name="messageHandler">The <see cref="IMessageHandler" />.</param>
        /// <param name="subscriberInfo">The <see cref="SubscriberInfo" />.</param>
        /// <param name="pririRioEndpoint">Optional PririRio <see cref="EndpointInfo" />. Used for tests.</param>
        /// <exception cref="ConfigurationErrorsException">When configuration is incorrect.</exception>
        public SubscriberClient(ILogger logger, IMessageHandler messageHandler, SubscriberInfo subscriberInfo = null, EndpointInfo pririRioEndpoint = null)
        {
            this.Logger = logger;
            this.ServiceBusEnvironment = new ServiceBusEnvironment(logger, pririRioEndpoint);
            this.MessageHandler = messageHandler;

            // Without an explicit SubscriberInfo, the subscriber is read from the application
            // configuration section. messageHandler.Id is only dereferenced on this path.
            if (subscriberInfo == null)
            {
                var config = ServiceBusClientConfigurationSection.Instance;
                // A missing section or a section without subscribers fails at construction, before
                // any subscribe call is made.
                if (config == null || config.Subscribers == null)
                {
                    throw new ConfigurationErrorsException(
                        "The ServiceBus Subscriber(s) were not configured. Pls. refer to PririRio.Configuration.ServiceBusClientConfigurationSection for the configuration schemas and documentation.");
                }

                var subscriberConfiguration = config.Subscribers.CreateSubscriberConfiguration(false);
                // The handler's Id must match a subscriber key in the configuration, otherwise the
                // lookup fails here.
                subscriberInfo = subscriberConfiguration.EvaluationElementDictionary[messageHandler.Id];
            }

            this.SubscriberInfo = subscriberInfo;

            // Only one endpoint can be used, because SubscribeAsync hosts just the first value of
            // EndpointInfoDictionary. An empty dictionary passes this check, but SubscribeAsync
            // with openServiceHost true then throws InvalidOperationException from First().
            if (this.SubscriberInfo.EndpointInfoDictionary.Count > 1)
            {
                throw new ConfigurationErrorsException(
                    "For the moment, only 1 endpoint is supported.");
            }
        }

        /// <summary>
        /// Gets the <see cref="ILogger"/> instance.
        /// </summary>
        public ILogger Logger { get; private set; }

        /// <summary>
        /// Gets the <see cref="ServiceBusEnvironment"/>.
        /// </summary>
        private ServiceBusEnvironment ServiceBusEnvironment { get; set; }

        /// <summary>
        /// Gets the <see cref="SubscriberInfo"/> instance.
        /// </summary>
        private SubscriberInfo SubscriberInfo { get; set; }

        /// <summary>
        /// Gets the <see cref="IMessageHandler" />.
        /// </summary>
        private IMessageHandler MessageHandler { get; set; }

        /// <summary>
        /// Subscribes the <see cref="IMessageHandler" />.
        /// </summary>
        /// <param name="openServiceHost">if set to <c>true</c> [open service host].</param>
        /// <returns>
        /// The awaitable <see cref="Task" />.
        /// </returns>
        public async Task SubscribeAsync(bool openServiceHost = true)
        {
            // The host is opened before registering, so the endpoint is already listening when the
            // bus learns of the subscriber. Pass false when the handler's endpoint is hosted
            // elsewhere.
            if (openServiceHost)
            {
                // Create and open the ServiceHost.
                var tcpEndpoint =
                    this.SubscriberInfo.EndpointInfoDictionary.Values.First();

                await
                    this.ServiceBusEnvironment.TryCreateAndOpenServiceHostAsync(
                        this.MessageHandler,
                        tcpEndpoint);
            }

            // Create the SubscribeRequest.
            var subscriberConfiguration = new SubscriberConfiguration(new[] { this.SubscriberInfo });
            // The single subscriber is wrapped in a one-element configuration, so only this
            // subscriber is sent to the bus.
            var addOrUpdateSubscribersRequest =
                new AddOrUpdateSubscribersRequest(subscriberConfiguration);

            await this.ServiceBusEnvironment.AddOrUpdateSubscribersAsync(addOrUpdateSubscribersRequest);
        }

        /// <summary>
        /// Unsubscribes the <see cref="IMessageHandler" />.
        /// </summary>
        /// <returns>
        /// The awaitable <see cref="Task" />.
        /// </returns>
        public async Task UnsubscribeAsync()
        {
            // Close the ServiceHost.
            await
                this.ServiceBusEnvironment.TryCloseServiceHost(this.MessageHandler.Id);

            // Create the remove request.
            var removeSubscribeRequest = new RemoveSubscribersRequest(this.MessageHandler.Id);

            // Unsubscribe.
            await
                this.ServiceBusEnvironment.RemoveSubscribersAsync(removeSubscribeRequest);
        }
    }
}
