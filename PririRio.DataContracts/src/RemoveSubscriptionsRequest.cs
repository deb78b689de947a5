/*
 * Carries one subscriber Id and a list of subscription Ids as a WCF message contract; every
 * constructor chains back to the parameterless one, so the list starts as an empty List before any
 * Id is added.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Request to remove subscriptions belonging to one subscriber.
    /// </summary>
    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
    public class RemoveSubscriptionsRequest
    {
        public RemoveSubscriptionsRequest()
        {
            // Must stay a List, because the constructor taking many Ids casts to List to call
            // AddRange.
            this.SubscriptionIds = new List<string>();
        }

        /// <summary>
        /// With this constructor alone the Id list stays empty.
        /// </summary>
        public RemoveSubscriptionsRequest(string subscriberId)
            : this()
        {
            SubscriberId = subscriberId;
        }

        public RemoveSubscriptionsRequest(string subscriberId, string subscriptionId)
            : this(subscriberId)
        {
            this.SubscriptionIds.Add(subscriptionId);
        }

        /// <summary>
        /// A null subscriptionIds makes AddRange throw; duplicate Ids are kept as given.
        /// </summary>
        public RemoveSubscriptionsRequest(string subscriberId, IEnumerable<string> subscriptionIds)
            : this(subscriberId)
        {
            ((List<string>)this.SubscriptionIds).AddRange(subscriptionIds);
        }

        [MessageBodyMember]
        public string SubscriberId { get; set; }

        [MessageBodyMember]
        public ICollection<string> SubscriptionIds { get; private set; }
    }
}
