namespace PririRio.ServiceBus
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;

    using PririRio.Configuration;
    using PririRio.DataContracts;
    using PririRio.Logging.Interfaces;

    /// <summary>
    /// PublisherClient
    /// </summary>
    public class PublisherClient
    {
        /// <summary>
        /// 0 means not configured and 1 means configured; ConfigureAsync and UnconfigureAsync flip
        /// it with CompareExchange so each runs once per state change.
        /// </summary>
        int _guard;

        /// <summary>
        /// Initializes a new instance of the <see cref="PublisherClient"/> class.
        /// </summary>
        /// <param name="logger">ILogger</param>
        /// <param name="pririRioEndpoint">PririRio transport endpoint</param>
        public PublisherClient(ILogger logger, EndpointInfo pririRioEndpoint = null)
        {
            Logger = logger;
            // Built without PublisherInfo; until ConfigureAsync succeeds, ClientTransport stays
            // null and publishing fails.
            ServiceBusEnvironment = new ServiceBusEnvironment(logger, pririRioEndpoint);
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        public ILogger Logger { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublisherClient"/> class.
        /// </summary>
        /// <param name="logger">ILogger</param>
        /// <param name="publisherId">The publisher id.</param>
        /// <param name="pririRioEndpoint">PririRio transport endpoint</param>
        public PublisherClient(ILogger logger, string publisherId, EndpointInfo pririRioEndpoint = null)
            : this(logger, pririRioEndpoint)
        {
            // Throws before any lookup when the client section or its publishers element is absent
            // from configuration.
            if (ServiceBusClientConfigurationSection.Instance == null || ServiceBusClientConfigurationSection.Instance.Publishers == null)
            {
                throw new ConfigurationErrorsException("The ServiceBus Publisher(s) were not configured. Pls. refer to PririRio.Configuration.ServiceBusClientConfigurationSection for the configuration schemas and documentation.");
            }

            var publisherConfiguration = ServiceBusClientConfigurationSection.Instance.Publishers.CreatePublisherConfiguration(false);
            // The dictionary indexer throws KeyNotFoundException when publisherId is not
            // configured.
            PublisherInfo = publisherConfiguration.EvaluationElementDictionary[publisherId];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublisherClient"/> class.
        /// </summary>
        /// <param name="logger">ILogger</param>
        /// <param name="publisherInfo">The publisher information.</param>
        /// <param name="pririRioEndpoint">PririRio transport endpoint</param>
        public PublisherClient(ILogger logger, PublisherInfo publisherInfo, EndpointInfo pririRioEndpoint = null)
            : this(logger, pririRioEndpoint)
        {
            PublisherInfo = publisherInfo;
        }

        /// <summary>
        /// Gets the ServiceBus environment.
        /// </summary>
        /// <value>
        /// The ServiceBus environment.
        /// </value>
        ServiceBusEnvironment ServiceBusEnvironment { get; set; }

        /// <summary>
        /// Gets the client transport.
        /// </summary>
        /// <value>
        /// The client transport.
        /// </value>
        ClientTransport ClientTransport { get; set; }

        /// <summary>
        /// Gets the publisher information.
        /// </summary>
        /// <value>
        /// The publisher information.
        /// </value>
        public PublisherInfo PublisherInfo { get; private set; }

        /// <summary>
        /// Publishes the message to PririRio transport asynchronously.
        /// </summary>
        /// <typeparam name="TRequest">The type of the T request.</typeparam>
        /// <param name="request">The request.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The send message task.</returns>
        public Task PublishMessageAsync<TRequest>(TRequest request, string topic = null)
        {
            // Needs a completed ConfigureAsync, because ClientTransport is only assigned there.
            return ClientTransport.SendMessageAsync(request, topic: topic);
        }

        /// <summary>
        /// Publishes the request to PririRio transport asynchronously.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="request">The request.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The send message task.</returns>
        public Task<TResponse> PublishRequestAsync<TRequest, TResponse>(TRequest request, string topic = null)
        {
            return ClientTransport.SendRequestAsync<TRequest, TResponse>(request, topic: topic);
        }

        /// <summary>
        /// Publishes the message asynchronous.
        /// </summary>
        /// <param name="requestReader">The request reader.</param>
        /// <param name="action">The action.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The publish message task.</returns>
        public Task PublishMessageAsync(XmlReader requestReader, string action, string topic = null)
        {
            return ClientTransport.SendMessageAsync(requestReader, action, topic: topic);
        }

        /// <summary>
        /// Publishes the request asynchronous.
        /// </summary>
        /// <param name="requestReader">The request reader.</param>
        /// <param name="action">The action.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The publish request task.</returns>
        public Task<XmlReader> PublishRequestAsync(XmlReader requestReader, string action, string topic = null)
        {
            return ClientTransport.SendRequestAsync(requestReader, action, topic: topic);
        }

        /// <summary>
        /// Configures the publisher asynchronously.
        /// </summary>
        /// <returns>The configure task.</returns>
        public async Task ConfigureAsync()
        {
            // With no PublisherInfo nothing is configured and ClientTransport stays null; a call
            // after a successful one skips everything because the guard is already 1.
            if (PublisherInfo != null && Interlocked.CompareExchange(ref _guard, 1, 0) == 0)
            {
                var request = new AddOrUpdatePublishersRequest(PublisherInfo);
                AddOrUpdatePublishersResponse response;
                try
                {
                    response = await ServiceBusEnvironment.AddOrUpdatePublishersWithResponseAsync(request).ConfigureAwait(false);
                }
                catch
                {
                    // A failed call resets the guard, so the next ConfigureAsync tries again.
                    Interlocked.Exchange(ref _guard, 0);
                    throw;
                }

                foreach (var endpoint in response.Endpoints)
                {
                    // Endpoints returned by the service overwrite local ones that have the same
                    // Id.
                    PublisherInfo.EndpointInfoDictionary[endpoint.Id] = endpoint;
                }

                // Dictionary order is not defined, so with several endpoints the one chosen here
                // is arbitrary.
                var publisherEndpointInfo = PublisherInfo.EndpointInfoDictionary.Values.FirstOrDefault();
                if (publisherEndpointInfo == null)
                {
                    // Falls back to the bus endpoint given to the constructor or set up by the
                    // environment.
                    publisherEndpointInfo = ServiceBusEnvironment.GetPririRioEndpoint();
                }

                ClientTransport = new ClientTransport(Logger, publisherEndpointInfo);
            }
        }

        /// <summary>
        /// Unconfigures the publisher asynchronously.
        /// </summary>
        /// <returns>The unconfigure asynchronous task.</returns>
        public Task UnconfigureAsync()
        {
            if (PublisherInfo == null)
            {
                // A client without PublisherInfo never registered, so there is nothing to remove.
                return Task.FromResult(true);
            }

            // Resets the guard from 1 to 0; a result of 0 means it was never configured or was
            // already unconfigured.
            var exchanged = Interlocked.CompareExchange(ref _guard, 0, 1);
            if (exchanged == 0)
            {
                return Task.FromResult(true);
            }

            var request = new RemovePublishersRequest(PublisherInfo.Id);
            // ClientTransport is kept, so publishing can still go through the old transport after
            // this call.
            return ServiceBusEnvironment.RemovePublishersAsync(request);
        }
    }
}
