namespace PririRio.DataContracts
{
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an advertisement
    /// </summary>
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public class AdvertisementInfo
    {
        #region Constructors

        public AdvertisementInfo(PublisherInfo publisherInfo, AdvertisementDetail advertisementDetail)
        {
            PublisherInfo = publisherInfo;
            AdvertisementDetail = advertisementDetail;

            FilterIds = new List<string>();
            TopicNames = new List<string>();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Not serialized, so after deserialization this is null and the enumerator methods below
        /// fail until it is set again.
        /// </summary>
        [IgnoreDataMember]
        public PublisherInfo PublisherInfo { get; set; }

        [DataMember]
        public AdvertisementDetail AdvertisementDetail { get; set; }

        [DataMember]
        public IList<string> FilterIds { get; set; }

        [DataMember]
        public IList<string> TopicNames { get; set; }

        [DataMember]
        public string ResponseId { get; set; }

        [DataMember]
        public bool GenerateDefaultResponse { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the FilterInfo enumerator for the filterIds associated with the AdvertisementInfo object instance.
        /// </summary>
        /// <returns>An IEnumerable(T) of type FilterInfo for the AdvertisementInfo.</returns>
        public IEnumerable<FilterInfo> GetFilterInfoEnumerator()
        {
            // Deferred: lookups run during enumeration, and an id missing from the publisher's
            // dictionary throws at that point.
            foreach (string filterId in FilterIds)
            {
                yield return this.PublisherInfo.FilterInfoDictionary[filterId];
            }
        }

        /// <summary>
        /// Gets the TopicInfo enumerator for the TopicName associated with the AdvertisementInfo object instance.
        /// </summary>
        /// <returns>An IEnumerable(T) of type TopicInfo for the AdvertisementInfo.</returns>
        public IEnumerable<TopicInfo> GetTopicInfoEnumerator()
        {
            foreach (string topicName in TopicNames)
            {
                // Names are keys into the publisher's topic dictionary, so renaming a topic there
                // breaks this lookup.
                yield return this.PublisherInfo.TopicInfoDictionary[topicName];
            }
        }

        /// <summary>
        /// Adds FilterInfos' Ids to the AdvertisementInfo.
        /// </summary>
        public void AddFilterIds(IEnumerable<FilterInfo> filterInfos)
        {
            // Duplicates are kept, since the list is appended to without checking.
            foreach (FilterInfo filterInfo in filterInfos)
            {
                FilterIds.Add(filterInfo.Id);
            }
        }

        /// <summary>
        /// Adds TopicInfos' Names to the AdvertisementInfo.
        /// </summary>
        public void AddTopicNames(IEnumerable<TopicInfo> topicInfos)
        {
            foreach (TopicInfo topicInfo in topicInfos)
            {
                TopicNames.Add(topicInfo.Name);
            }
        }

        #endregion Methods
    }
}
