/*
 * Names one publisher and the advertisement ids to remove under it, as a serializable message.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PririRio.SubscriptionRepository.Interfaces
{
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public class RemoveAdvertisementsRequest
    {
        public RemoveAdvertisementsRequest()
        {
            this.AdvertisementIds = new List<string>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the list exists before Add runs; without that
        /// call Add would hit a null list.
        /// </summary>
        public RemoveAdvertisementsRequest(string publisherId, string advertisementId)
            : this()
        {
            this.PublisherId = publisherId;
            this.AdvertisementIds.Add(advertisementId);
        }

        /// <summary>
        /// Copies the ids into a new list, so later changes to the caller's sequence do not alter
        /// the request; a null sequence makes the List constructor throw ArgumentNullException.
        /// </summary>
        public RemoveAdvertisementsRequest(string publisherId, IEnumerable<string> advertisementIds)
        {
            this.PublisherId = publisherId;
            this.AdvertisementIds = new List<string>(advertisementIds);
        }

        [DataMember]
        public string PublisherId { get; set; }

        [DataMember]
        public IList<string> AdvertisementIds { get; set; }
    }
}
