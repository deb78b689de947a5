using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// A subscription of a subscriber: its detail and the Ids of the filters it uses.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class SubscriptionInfo : EvaluationElementInfoBase<SubscriptionDetail>
    {
        private SubscriptionInfo()
        {
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public SubscriptionInfo(SubscriberInfo subscriberInfo, SubscriptionDetail detail, IEnumerable<string> filterIds = null)
            : base(detail, filterIds)
        {
            SubscriberInfo = subscriberInfo;
        }

        /// <summary>
        /// Not serialized; SubscriberInfo sets it again after deserialization.
        /// </summary>
        [IgnoreDataMember]
        public SubscriberInfo SubscriberInfo { get; set; }

        /// <summary>
        /// The subscriber's endpoint named by Detail.EndpointId; a missing one throws.
        /// </summary>
        public EndpointInfo EndpointInfo
        {
            get { return SubscriberInfo.EndpointInfoDictionary[Detail.EndpointId]; }
        }

        /// <summary>
        /// Deferred: a filter Id missing from the subscriber's dictionary throws when reached.
        /// </summary>
        public IEnumerable<FilterInfo> GetFilterInfoEnumerator()
        {
            foreach (string filterId in FilterIds)
            {
                yield return SubscriberInfo.FilterInfoDictionary[filterId];
            }
        }
    }
}
