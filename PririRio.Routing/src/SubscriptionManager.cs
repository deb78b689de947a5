/*
 * Serves the configuration service operations on top of the subscription configuration manager.
 * Each change follows one order: the request is checked by its validator where one is used, the
 * repository write is built against the static configuration, the configuration manager is made to
 * reload at once instead of waiting for its timer, and an acknowledgement is returned. Reads hand
 * back the configurations the manager holds, so a stored change shows in them only after that
 * reload. A failed validation throws before the repository is touched.
 */
using System;
using System.Linq;
using System.Reflection;
using FluentValidation;
using PririRio.ConfigurationService.Interfaces;
using PririRio.ConfigurationService.Validation;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.ServiceModel;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;
using ValidationException = PririRio.ConfigurationService.Interfaces.ValidationException;

namespace PririRio.Routing
{
    /// <summary>
    /// Configuration side of the bus: validates each request, stores the change through the
    /// subscription repository and has the configuration manager read and raise the new
    /// configurations. Subscribers and publishers from the configuration file are static and left
    /// out of every change.
    /// </summary>
    public class SubscriptionManager : ISubscriptionManager, IConfigurationService
    {
        /// <summary>
        /// Passed to ConfigurationHelper.GetBaseAddresses to find the base addresses that "~"
        /// receive endpoint addresses are resolved against.
        /// </summary>
        private const string CbrServiceFullName = "PririRio.Services.CbrService";

        public SubscriptionManager(ILogger logger,
            ISubscriptionRepository subscriptionRepository,
            ISubscriptionConfigurationManager subscriptionConfigurationManager)
        {
            Logger = logger;
            SubscriptionRepository = subscriptionRepository;
            SubscriptionConfigurationManager = subscriptionConfigurationManager;
        }

        private ILogger Logger { get; set; }
        private ISubscriptionRepository SubscriptionRepository { get; set; }
        private ISubscriptionConfigurationManager SubscriptionConfigurationManager { get; set; }

        /// <summary>
        /// Logs the validator's error text as a warning and throws it as a ValidationException, so
        /// the calling operation stops before any store or reload; a valid request returns with no
        /// effect.
        /// </summary>
        private void Validate<T>(IValidator<T> validator, T request)
        {
            var result = validator.Validate(request);
            if (!result.IsValid)
            {
                var errorString = result.ToErrorString();
                Logger.LogWarning(MethodBase.GetCurrentMethod(), errorString);
                throw new ValidationException(errorString);
            }
        }

        /// <summary>
        /// With the shown SubscriptionConfigurationManager, the reload and the change event run
        /// before the acknowledgement is returned, and a reload failure is logged there and not
        /// rethrown, so the request still succeeds. A manager without IWithTimerCallback is not
        /// reloaded here and catches up on its own schedule.
        /// </summary>
        private void RaiseConfigurationChanged()
        {
            var withTimerCallback = SubscriptionConfigurationManager as IWithTimerCallback;
            if (withTimerCallback != null)
            {
                withTimerCallback.ExecuteTimerCallback(null);
            }
        }

        SubscriberConfiguration IConfigurationService.GetSubscriberConfiguration()
        {
            // This is the merged static and stored configuration as of the last reload, not a
            // fresh repository read.
            return SubscriptionConfigurationManager.SubscriberConfiguration;
        }

        PririRioAck IConfigurationService.AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request)
        {
            Validate(new AddOrUpdateSubscribersRequestValidator(), request);
            SubscriptionRepository.AddOrUpdateSubscriberConfiguration(request.CreateSubscriberConfiguration(SubscriptionConfigurationManager.StaticSubscriberConfiguration));
            RaiseConfigurationChanged();
            return new PririRioAck();
        }

        PririRioAck IConfigurationService.RemoveSubscribers(RemoveSubscribersRequest request)
        {
            Validate(new RemoveSubscribersRequestValidator(), request);
            SubscriptionRepository.RemoveSubscribers(request.CreateRemoveSubscribersRequest(SubscriptionConfigurationManager.StaticSubscriberConfiguration));
            RaiseConfigurationChanged();
            return new PririRioAck();
        }

        PririRioAck IConfigurationService.RemoveSubscriptions(RemoveSubscriptionsRequest request)
        {
            // This request goes to the repository as it arrives, with no conversion against the
            // static configuration.
            SubscriptionRepository.RemoveSubscriptions(request);
            RaiseConfigurationChanged();
            return new PririRioAck();
        }

        PublisherConfiguration IConfigurationService.GetPublisherConfiguration()
        {
            return SubscriptionConfigurationManager.PublisherConfiguration;
        }

        /// <summary>
        /// The response lists the receive endpoints of the stored publishers' receive ports, with
        /// the addresses the host opens them at.
        /// </summary>
        AddOrUpdatePublishersResponse IConfigurationService.AddOrUpdatePublishers(AddOrUpdatePublishersRequest request)
        {
            Validate(new AddOrUpdatePublishersRequestValidator(), request);
            var publisherConfiguration = request.CreatePublisherConfiguration(SubscriptionConfigurationManager.StaticPublisherConfiguration);
            SubscriptionRepository.AddOrUpdatePublisherConfiguration(publisherConfiguration);
            // The reload runs before the response is built, so handlers see the new publishers by
            // the time the caller gets their endpoints.
            RaiseConfigurationChanged();
            // A copy, so the stored "~/..." addresses stay as they are.
            var baseAddresses = ConfigurationHelper.GetBaseAddresses(CbrServiceFullName).ToArray();
            // Walks every receive port of the publishers in this request's configuration, not the
            // whole merged one, drops ports without a receive endpoint and resolves each remaining
            // address.
            return new AddOrUpdatePublishersResponse(((PublisherConfiguration)publisherConfiguration.Clone()).EvaluationElementDictionary.Values
                .SelectMany(publisher => publisher.InfoDictionary.Values)
                .Select(receivePort => receivePort.ReceiveEndpointInfo)
                .Where(endpoint => endpoint != null)
                .Select(endpoint => Resolve(endpoint, baseAddresses)));
        }

        /// <summary>
        /// A "~/..." address joined to CbrService's base address of its scheme, as the self-hosted
        /// receive port is opened.
        /// </summary>
        private static EndpointInfo Resolve(EndpointInfo endpoint, Uri[] baseAddresses)
        {
            // Only addresses starting with "~" are rewritten; absolute and null addresses pass
            // through unchanged. The endpoint passed in is changed in place, not copied.
            if (endpoint.Address != null && endpoint.Address.StartsWith("~"))
            {
                endpoint.Address = new ServiceEndpointFactory().GetAbsoluteUri(endpoint, baseAddresses).ToString();
            }
            return endpoint;
        }

        PririRioAck IConfigurationService.RemovePublishers(RemovePublishersRequest request)
        {
            // The conversion against the static publisher configuration is the only step that
            // shapes this request before it is stored.
            SubscriptionRepository.RemovePublishers(request.CreateRemovePublishersRequest(SubscriptionConfigurationManager.StaticPublisherConfiguration));
            RaiseConfigurationChanged();
            return new PririRioAck();
        }

        PririRioAck IConfigurationService.RemoveReceivePorts(RemoveReceivePortsRequest request)
        {
            // Passed to the repository as it arrives.
            SubscriptionRepository.RemoveReceivePorts(request);
            RaiseConfigurationChanged();
            return new PririRioAck();
        }

        PririRioAck IConfigurationService.RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            // Passed to the repository as it arrives.
            SubscriptionRepository.RemoveAllSubscribers(request);
            RaiseConfigurationChanged();
            return new PririRioAck();
        }

        PririRioAck IConfigurationService.RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            // Passed to the repository as it arrives.
            SubscriptionRepository.RemoveAllPublishers(request);
            RaiseConfigurationChanged();
            return new PririRioAck();
        }
    }
}
