/*
 * Hosts subscriber endpoints and sends configuration requests to a bus endpoint. The constructor
 * takes the endpoint from its argument, or else from the client configuration section. It then
 * builds one ClientTransport that every configuration call shares. Subscriber hosts are kept in a
 * concurrent dictionary keyed by message handler Id, so opening and closing are paired by that Id
 * and Dispose closes whatever remains registered. Each configuration method turns a
 * message-contract request into a WCF Message with a typed converter and an action string, then
 * sends it through the shared transport.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading.Tasks;
using PririRio.Configuration;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.ServiceModel;
using PririRio.Transport.Wcf;

namespace PririRio.ServiceBus
{
    public class ServiceBusEnvironment : IDisposable
    {
        /// <summary>
        /// Default timeout of 30000 ms (30 seconds) for opening and closing hosts; Dispose also
        /// uses it for every host it closes.
        /// </summary>
        private const int DefaultWaitTimeoutMs = 30000;
        /// <summary>
        /// One host per message handler Id; the concurrent dictionary lets open, close and Dispose
        /// touch the registry from different threads.
        /// </summary>
        private readonly ConcurrentDictionary<string, ServiceHostBase> ServiceHosts = new ConcurrentDictionary<string, ServiceHostBase>();

        public ServiceBusEnvironment(ILogger logger, EndpointInfo pririRioEndpoint = null)
        {
            // Logger is assigned first because GetPririRioEndpoint logs through it, both on
            // success and before throwing.
            Logger = logger;
            if (pririRioEndpoint == null)
            {
                // With no endpoint passed, the configuration section supplies it, and a missing
                // configuration throws ConfigurationErrorsException out of the constructor.
                pririRioEndpoint = GetPririRioEndpoint();
            }
            ClientTransport = new ClientTransport(logger, pririRioEndpoint);
        }

        public ILogger Logger { get; private set; }
        public ClientTransport ClientTransport { get; private set; }

        public EndpointInfo GetPririRioEndpoint()
        {
            // Either a missing section or a missing PririRioEndpoint element counts as not
            // configured; the error is logged before it is thrown.
            if (ServiceBusClientConfigurationSection.Instance == null || ServiceBusClientConfigurationSection.Instance.PririRioEndpoint == null)
            {
                var configurationException = new ConfigurationErrorsException(
                    "The ServiceBus PririRioEndpoint was not configured. Pls. refer to PririRio.Configuration.ServiceBusClientConfigurationSection for the configuration schemas and documentation.");
                Logger.Log(MethodBase.GetCurrentMethod(), configurationException);
                throw configurationException;
            }
            var endpointInfo = ServiceBusClientConfigurationSection.Instance.PririRioEndpoint.CreateEndpointInfo();
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Using PririRio Endpoint {0}", endpointInfo);
            return endpointInfo;
        }

        public void Dispose()
        {
            // Hosts still registered are closed in parallel, each given the default timeout.
            Parallel.ForEach(ServiceHosts.Values,
                serviceHost =>
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "Closing ServiceHost {0}", serviceHost.Description);
                    serviceHost.TryCloseAsync(DefaultWaitTimeoutMs);
                });
        }

        /// <summary>
        /// Returns false without opening anything when a host is already registered under the
        /// handler's Id; otherwise returns the result of the open, with a faulted open logged and
        /// mapped to false.
        /// </summary>
        public Task<bool> TryCreateAndOpenServiceHostAsync(IMessageHandler messageHandler, EndpointInfo endpointInfo, int timeoutMs = DefaultWaitTimeoutMs)
        {
            var subscriberService = new SubscriberService(messageHandler);
            // The host is built before the duplicate check, so on a duplicate Id this new host is
            // dropped unopened.
            var serviceHost = new SubscriberServiceHost(Logger, subscriberService, endpointInfo);
            // The host is registered before it opens, so a concurrent second call with the same Id
            // gets false even while the first open is still running.
            if (!ServiceHosts.TryAdd(messageHandler.Id, serviceHost))
            {
                return Task.FromResult(false);
            }
            return serviceHost.TryOpenAsync(timeoutMs)
                              .ContinueWith(t =>
                                      {
                                          // Host details are logged whether the open succeeded or
                                          // faulted.
                                          Logger.LogDebug(MethodBase.GetCurrentMethod(), serviceHost.GetHostDetails());
                                          if (!t.IsFaulted)
                                          {
                                              return t.Result;
                                          }
                                          Logger.Log(MethodBase.GetCurrentMethod(), t.Exception);
                                          return false;
                                      });
        }

        /// <summary>
        /// Returns false when no host is registered under the Id; otherwise removes the host from
        /// the registry before closing it and reports the close result.
        /// </summary>
        public Task<bool> TryCloseServiceHost(string messageHandlerId, int timeoutMs = DefaultWaitTimeoutMs)
        {
            ServiceHostBase serviceHost;
            if (!ServiceHosts.TryRemove(messageHandlerId, out serviceHost))
            {
                return Task.FromResult(false);
            }
            return serviceHost.TryCloseAsync(timeoutMs)
                              .ContinueWith(t =>
                              {
                                  Logger.LogDebug(MethodBase.GetCurrentMethod(), serviceHost.GetHostDetails("ServiceHost Closed on urls:"));
                                  // A faulted close is not caught here: reading Result rethrows
                                  // its exception, wrapped in an AggregateException, so the
                                  // returned task faults.
                                  return t.Result;
                              });
        }

        #region Configuration Service API

        public Task ConfigureSubscribersAsync()
        {
            // Builds the subscriber configuration from the client configuration section and sends
            // all of it as a single add-or-update request.
            var subscriberInfo = ServiceBusClientConfigurationSection.Instance.Subscribers.CreateSubscriberConfiguration(false);
            var request = new AddOrUpdateSubscribersRequest(subscriberInfo);
            return AddOrUpdateSubscribersAsync(request);
        }

        public Task UnconfigureSubscribersAsync()
        {
            var subscriberInfo = ServiceBusClientConfigurationSection.Instance.Subscribers.CreateSubscriberConfiguration(false);
            // Removal needs only the Ids, taken from each entry in the configuration's evaluation
            // element dictionary.
            var request = new RemoveSubscribersRequest(subscriberInfo.EvaluationElementDictionary.Values.Select(si => si.Id));
            return RemoveSubscribersAsync(request);
        }

        public Task AddOrUpdateSubscribersAsync(AddOrUpdateSubscribersRequest request)
        {
            // The action string is set as the outgoing message's action, and each request type
            // uses its own.
            return SendConfigurationServiceMessageAsync(request, "http://priririo.codeplex.com/configurationservice/AddOrUpdateSubscribers/");
        }

        public Task RemoveSubscriptionsAsync(RemoveSubscriptionsRequest request)
        {
            return SendConfigurationServiceMessageAsync(request, "http://priririo.codeplex.com/configurationservice/RemoveSubscriptions/");
        }

        public Task RemoveSubscribersAsync(RemoveSubscribersRequest request)
        {
            return SendConfigurationServiceMessageAsync(request, "http://priririo.codeplex.com/configurationservice/RemoveSubscriberInfos/");
        }

        public Task RemoveAllSubscribersAsync()
        {
            var request = new RemoveAllSubscribersRequest();
            return SendConfigurationServiceMessageAsync(request, "http://priririo.codeplex.com/configurationservice/RemoveAllSubscribers/");
        }

        public Task ConfigurePublishersAsync()
        {
            var publisherInfo = ServiceBusClientConfigurationSection.Instance.Publishers.CreatePublisherConfiguration(false);
            var request = new AddOrUpdatePublishersRequest(publisherInfo);
            return AddOrUpdatePublishersAsync(request);
        }


        public Task UnconfigurePublishersAsync()
        {
            var publisherInfo = ServiceBusClientConfigurationSection.Instance.Publishers.CreatePublisherConfiguration();
            // As with subscribers, only the Ids of the configured publishers are sent for removal.
            var request = new RemovePublishersRequest(publisherInfo.EvaluationElementDictionary.Values.Select(si => si.Id));
            return RemovePublishersAsync(request);
        }

        public Task AddOrUpdatePublishersAsync(AddOrUpdatePublishersRequest request)
        {
            return SendConfigurationServiceMessageAsync(request, "http://priririo.codeplex.com/configurationservice/AddOrUpdatePublishers/");
        }

        /// <summary>
        /// Unlike AddOrUpdatePublishersAsync, this waits for the reply and converts it back into a
        /// typed response.
        /// </summary>
        public async Task<AddOrUpdatePublishersResponse> AddOrUpdatePublishersWithResponseAsync(AddOrUpdatePublishersRequest request)
        {
            var messageConverter = TypedMessageConverter.Create(
                typeof(AddOrUpdatePublishersRequest),
                "http://priririo.codeplex.com/configurationservice/AddOrUpdatePublishers/",
                "http://priririo.codeplex.com/");
            var requestMessage = messageConverter.ToMessage(request, ClientTransport.MessageVersion);
            // ConfigureAwait(false) lets the rest of the method run without returning to the
            // caller's synchronization context.
            var responseMessage = await ClientTransport.SendRequestAsync(requestMessage).ConfigureAwait(false);
            // The reply is read with its own converter, built for the response type and the
            // response action.
            var responseMessageConverter = TypedMessageConverter.Create(
                typeof(AddOrUpdatePublishersResponse),
                "http://priririo.codeplex.com/configurationservice/AddOrUpdatePublishersResponse/",
                "http://priririo.codeplex.com/");
            // The as cast yields null instead of throwing if the converted body is not an
            // AddOrUpdatePublishersResponse.
            return responseMessageConverter.FromMessage(responseMessage) as AddOrUpdatePublishersResponse;
        }

        public Task RemoveReceivePortsAsync(RemoveReceivePortsRequest request)
        {
            return SendConfigurationServiceMessageAsync(request, "http://priririo.codeplex.com/configurationservice/RemoveReceivePorts/");
        }

        public Task RemovePublishersAsync(RemovePublishersRequest request)
        {
            return SendConfigurationServiceMessageAsync(request, "http://priririo.codeplex.com/configurationservice/RemovePublishers/");
        }

        public Task RemoveAllPublishersAsync()
        {
            var request = new RemoveAllPublishersRequest();
            return SendConfigurationServiceMessageAsync(request, "http://priririo.codeplex.com/configurationservice/RemoveAllPublishers/");
        }

        /// <summary>
        /// Shared by the configuration calls that need no typed reply: the reply is neither
        /// converted nor returned, and the caller sees only the completion of the send.
        /// </summary>
        private Task SendConfigurationServiceMessageAsync<TRequest>(TRequest messageContract, String action)
        {
            // The converter is built from the runtime type of the contract rather than TRequest,
            // so the message shape follows the object actually passed; a null contract throws
            // here.
            var converter = TypedMessageConverter.Create(messageContract.GetType(), action, "http://priririo.codeplex.com/");
            // The transport's MessageVersion is used so the message matches the version the
            // transport sends with.
            var sendMessage = converter.ToMessage(messageContract, ClientTransport.MessageVersion);
            return ClientTransport.SendRequestAsync(sendMessage);
        }
        #endregion
    }
}
