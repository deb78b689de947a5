/*
 * Exposes the configuration service over HTTP by passing every call straight to an injected
 * IConfigurationService and returning its result unchanged. It implements the same interface, so
 * each endpoint matches a service method. GET actions read subscriber or publisher configuration,
 * and POST actions add, update or remove entries from a request body that Web API binds.
 */
using System.Web.Http;
using PririRio.ConfigurationService.Interfaces;
using PririRio.DataContracts;
using PririRio.Transport.Interfaces;

namespace PririRio.Services.WebApi
{
    public class ConfigurationServiceController : ApiController, IConfigurationService
    {
        /// <summary>
        /// There is no parameterless constructor, so Web API can only build this controller when
        /// the dependency resolver supplies an IConfigurationService.
        /// </summary>
        public ConfigurationServiceController(IConfigurationService configurationService)
        {
            this.ConfigurationService = configurationService;
        }

        /// <summary>
        /// Holds the real implementation that every action delegates to; this class adds no logic
        /// of its own.
        /// </summary>
        private IConfigurationService ConfigurationService { get; set; }

        /// <summary>
        /// With the default route template, this action is reached as GET
        /// api/ConfigurationService/GetSubscriberConfiguration, because the action name replaces
        /// {action}.
        /// </summary>
        [ActionName("GetSubscriberConfiguration")]
        [HttpGet]
        public SubscriberConfiguration GetSubscriberConfiguration()
        {
            return this.ConfigurationService.GetSubscriberConfiguration();
        }

        /// <summary>
        /// POST body is deserialized into the request, and the service's acknowledgement is
        /// returned as JSON.
        /// </summary>
        [ActionName("AddOrUpdateSubscribers")]
        [HttpPost]
        public PririRioAck AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request)
        {
            return this.ConfigurationService.AddOrUpdateSubscribers(request);
        }

        [HttpPost]
        [ActionName("RemoveSubscribers")]
        public PririRioAck RemoveSubscribers(RemoveSubscribersRequest request)
        {
            return this.ConfigurationService.RemoveSubscribers(request);
        }

        [ActionName("RemoveSubscriptions")]
        [HttpPost]
        public PririRioAck RemoveSubscriptions(RemoveSubscriptionsRequest request)
        {
            return this.ConfigurationService.RemoveSubscriptions(request);
        }

        [HttpGet]
        [ActionName("GetPublisherConfiguration")]
        public PublisherConfiguration GetPublisherConfiguration()
        {
            return this.ConfigurationService.GetPublisherConfiguration();
        }

        /// <summary>
        /// Unlike the other mutations, this one returns a dedicated response type instead of a
        /// PririRioAck.
        /// </summary>
        [HttpPost]
        [ActionName("AddOrUpdatePublishers")]
        public AddOrUpdatePublishersResponse AddOrUpdatePublishers(AddOrUpdatePublishersRequest request)
        {
            return this.ConfigurationService.AddOrUpdatePublishers(request);
        }

        [HttpPost]
        [ActionName("RemovePublishers")]
        public PririRioAck RemovePublishers(RemovePublishersRequest request)
        {
            return this.ConfigurationService.RemovePublishers(request);
        }

        [HttpPost]
        [ActionName("RemoveReceivePorts")]
        public PririRioAck RemoveReceivePorts(RemoveReceivePortsRequest request)
        {
            return this.ConfigurationService.RemoveReceivePorts(request);
        }

        /// <summary>
        /// Still takes a request object, so callers must post a body even though no list of
        /// subscribers is needed.
        /// </summary>
        [ActionName("RemoveAllSubscribers")]
        [HttpPost]
        public PririRioAck RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            return this.ConfigurationService.RemoveAllSubscribers(request);
        }

        [ActionName("RemoveAllPublishers")]
        [HttpPost]
        public PririRioAck RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            return this.ConfigurationService.RemoveAllPublishers(request);
        }
    }
}
