/*
 * Declares the repository operations, mirrored for subscribers and publishers. Each side has an
 * add-or-update that takes a whole configuration, removals by id through request objects, a
 * remove-all, and a getter that returns the whole configuration.
 */
using PririRio.DataContracts;

namespace PririRio.SubscriptionRepository.Interfaces
{
    public interface ISubscriptionRepository
    {
        void AddOrUpdateSubscriberConfiguration(SubscriberConfiguration subscriberConfiguration);

        void RemoveSubscribers(RemoveSubscribersRequest request);

        void RemoveSubscriptions(RemoveSubscriptionsRequest request);

        void RemoveAllSubscribers(RemoveAllSubscribersRequest request);

        /// <summary>
        /// Takes no filter, so callers receive the complete subscriber configuration.
        /// </summary>
        SubscriberConfiguration GetSubscriberConfiguration();

        // publisher

        void AddOrUpdatePublisherConfiguration(PublisherConfiguration publisherConfiguration);

        void RemovePublishers(RemovePublishersRequest request);

        /// <summary>
        /// Receive-port removal is the publisher-side counterpart of removing subscriptions.
        /// </summary>
        void RemoveReceivePorts(RemoveReceivePortsRequest request);

        void RemoveAllPublishers(RemoveAllPublishersRequest request);

        PublisherConfiguration GetPublisherConfiguration();
    }
}
