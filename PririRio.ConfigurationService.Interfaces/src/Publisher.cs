/*
 * Holds a publisher's serializable configuration and flattens it into a PublisherInfo lookup
 * model. CreatePublisherInfo keys namespaces by prefix, responses and filters by Id, and topics by
 * name. It builds one AdvertisementInfo per advertisement, each tied to the same PublisherInfo.
 * The constructors only start the collections empty, so they must be filled before conversion.
 */
namespace PririRio.ConfigurationService.Interfaces
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PririRio.DataContracts;

    [DataContract(Namespace = "http://messagebus.example/")]
    public class Publisher
    {
        /// <summary>
        /// Starts every collection empty so a new publisher can be filled and converted without
        /// null checks; DataContractSerializer does not run constructors, so deserialized instances
        /// get collections only from the data.
        /// </summary>
        public Publisher()
        {
            Namespaces = new NamespaceInfoCollection();
            Advertisements = new ClientAdvertisementInfoCollection();
            Responses = new ResponseInfoCollection();
        }

        public Publisher(string publisherId)
            : this()
        {
            Id = publisherId;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public NamespaceInfoCollection Namespaces { get; set; }

        [DataMember]
        public ClientAdvertisementInfoCollection Advertisements { get; set; }

        [DataMember]
        public ResponseInfoCollection Responses { get; set; }

        public PublisherInfo CreatePublisherInfo()
        {
            // Each call builds a fresh PublisherInfo from the current collections; nothing is
            // cached on this object.
            var publisherInfo = new PublisherInfo {Id = Id};

            foreach (var ns in Namespaces)
            {
                publisherInfo.NamespaceInfoDictionary.Add(ns.Prefix, ns);
            }

            foreach (var response in Responses)
            {
                publisherInfo.ResponseInfoDictionary.Add(response.Id, response);
            }

            foreach (var advertisement in Advertisements)
            {
                // Every filter in AdvertisementFilters is registered at publisher level, keyed by
                // its Id, whether or not the advertisement links to it below.
                foreach (var adFilter in advertisement.AdvertisementFilters)
                {
                    publisherInfo.FilterInfoDictionary.Add(adFilter.Id, adFilter);
                }

                publisherInfo.TopicInfoDictionary.Add(advertisement.TopicName, new TopicInfo{Name = advertisement.TopicName});
                var advertisementDetail = new AdvertisementDetail { Id = advertisement.Id, Paused = advertisement.Paused, ExpiryDateTimeUtc = advertisement.ExpiryDateTimeUtc};
                // Passing publisherInfo ties the advertisement to the object being built, and the
                // response settings are copied across.
                var advertisementInfo = new AdvertisementInfo(publisherInfo,advertisementDetail) { ResponseId = advertisement.ResponseId, GenerateDefaultResponse = advertisement.GenerateDefaultResponse };
                // Only the single AdvertisementFilter's Id is linked here, even when
                // AdvertisementFilters registered several filters above.
                advertisementInfo.FilterIds.Add(advertisement.AdvertisementFilter.Id);
                advertisementInfo.TopicNames.Add(advertisement.TopicName);
                // TryAdd keeps the first advertisement seen with a given Id and skips later ones
                // with that Id.
                publisherInfo.AdvertisementInfoDictionary.TryAdd(advertisementInfo.AdvertisementDetail.Id, advertisementInfo);
            }

            return publisherInfo;
        }

    }
}
