/*
 * Lists the subscriber ids to remove, as a serializable message.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PririRio.SubscriptionRepository.Interfaces
{
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public class RemoveSubscribersRequest
    {
        public RemoveSubscribersRequest()
        {
            this.SubscriberIds = new List<string>();
        }

        /// <summary>
        /// Relies on the chained constructor to create the list before adding the single id.
        /// </summary>
        public RemoveSubscribersRequest(string subscriberId)
            :this()
        {
            this.SubscriberIds.Add(subscriberId);
        }

        /// <summary>
        /// Copies the sequence into a new list; a null sequence makes the List constructor throw
        /// ArgumentNullException.
        /// </summary>
        public RemoveSubscribersRequest(IEnumerable<string> subscriberIds)
        {
            this.SubscriberIds = new List<string>(subscriberIds);
        }

        [DataMember]
        public IList<string> SubscriberIds { get; set; }
    }
}
