/*
 * Names one subscriber and the subscription ids to remove under it, as a serializable message.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PririRio.SubscriptionRepository.Interfaces
{
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public class RemoveSubscriptionsRequest
    {
        public RemoveSubscriptionsRequest()
        {
            this.SubscriptionIds = new List<string>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the list exists before Add runs; without that
        /// call Add would hit a null list.
        /// </summary>
        public RemoveSubscriptionsRequest(string subscriberId, string subscriptionId)
            : this()
        {
            this.SubscriberId = subscriberId;
            this.SubscriptionIds.Add(subscriptionId);
        }

        /// <summary>
        /// Copies the ids into a new list, detaching the request from the caller's sequence; a null
        /// sequence makes the List constructor throw ArgumentNullException.
        /// </summary>
        public RemoveSubscriptionsRequest(string subscriberId, IEnumerable<string> subscriptionIds)
        {
            this.SubscriberId = subscriberId;
            this.SubscriptionIds = new List<string>(subscriptionIds);
        }

        [DataMember]
        public string SubscriberId { get; set; }

        [DataMember]
        public IList<string> SubscriptionIds { get; set; }
    }
}
