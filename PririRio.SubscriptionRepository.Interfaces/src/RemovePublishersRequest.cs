/*
 * Lists the publisher ids to remove, as a serializable message.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PririRio.SubscriptionRepository.Interfaces
{
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public class RemovePublishersRequest
    {
        public RemovePublishersRequest()
        {
            this.PublisherIds = new List<string>();
        }

        /// <summary>
        /// Relies on the chained constructor to create the list before adding the single id.
        /// </summary>
        public RemovePublishersRequest(string publisherId) : this()
        {
            this.PublisherIds.Add(publisherId);
        }

        /// <summary>
        /// Copies the sequence into a new list; a null sequence makes the List constructor throw
        /// ArgumentNullException.
        /// </summary>
        public RemovePublishersRequest(IEnumerable<string> publisherIds)
        {
            this.PublisherIds = new List<string>(publisherIds);
        }

        [DataMember]
        public IList<string> PublisherIds { get; set; }
    }
}
