/*
 * Holds a subscriber's serializable configuration and converts it into a SubscriberInfo lookup
 * model. CreateSubscriberInfo keys namespaces by prefix and endpoints and filters by Id. It then
 * builds one SubscriptionInfo per subscription, tied to the same SubscriberInfo and naming its
 * endpoint by EndpointId. The ActionAndXPath flag on each subscription decides which filter ids
 * that subscription is linked to.
 */
namespace PririRio.ConfigurationService.Interfaces
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PririRio.DataContracts;

    [DataContract(Namespace = "http://messagebus.example/")]
    public class Subscriber
    {
        /// <summary>
        /// Starts the collections empty so a new subscriber can be filled and converted without
        /// null checks.
        /// </summary>
        public Subscriber()
        {
            Endpoints = new EndpointInfoCollection();
            Namespaces = new NamespaceInfoCollection();
            Subscriptions = new ClientSubscriptionInfoCollection();
        }

        public Subscriber(string subscriberId)
            : this()
        {
            Id = subscriberId;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public NamespaceInfoCollection Namespaces { get; set; }

        [DataMember]
        public EndpointInfoCollection Endpoints { get; set; }

        [DataMember]
        public ClientSubscriptionInfoCollection Subscriptions { get; set; }

        public SubscriberInfo CreateSubscriberInfo()
        {
            // The subscriber Id is also passed into every SubscriptionDetail below, so each detail
            // carries its owner's Id.
            var subscriberInfo = new SubscriberInfo(Id);

            foreach (var ns in Namespaces)
            {
                subscriberInfo.NamespaceInfoDictionary.Add(ns.Prefix, ns);
            }

            foreach (var endpoint in Endpoints)
            {
                subscriberInfo.EndpointInfoDictionary.Add(endpoint.Id, endpoint);
            }

            foreach (var subscription in Subscriptions)
            {
                // All of a subscription's filters are registered at subscriber level, even when
                // the subscription itself links to only one.
                foreach (var filter in subscription.SubscriberFilters)
                {
                    subscriberInfo.FilterInfoDictionary.Add(filter.Id,filter);
                }

                var subscriptionDetail = new SubscriptionDetail(Id, subscription.Id, null, subscription.EndpointId, false, subscription.Paused, subscription.ExpiryDateTimeUtc);
                var subscriptionInfo = new SubscriptionInfo(subscriberInfo, subscriptionDetail);
                // When set, only SubscriptionFilter's Id is linked; otherwise every
                // SubscriberFilters Id is linked, so filters with Ids a and b give two linked ids.
                if (subscription.ActionAndXPath)
                {
                    subscriptionInfo.AddFilterIds(subscription.SubscriptionFilter.Id);
                }
                else
                {
                    foreach (var filter in subscription.SubscriberFilters)
                    {
                        subscriptionInfo.AddFilterIds(filter.Id);
                    }
                }
                // TryAdd keeps the first subscription seen with a given Id and skips later ones
                // with that Id.
                subscriberInfo.InfoDictionary.TryAdd(subscriptionInfo.Detail.Id, subscriptionInfo);
            }

            return subscriberInfo;
        }

    }
}
