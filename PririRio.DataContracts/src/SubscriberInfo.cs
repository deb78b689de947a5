/*
 * Describes a subscriber whose subscriptions live in the base class's InfoDictionary, each holding
 * a back-reference to this subscriber. Init restores those references and creates
 * PipelineInfoDictionary when it is null; it runs from both constructors and after
 * deserialization. Subscriptions are added together with the ids of their filters, and
 * PurgeExpired drops those whose expiry time has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Contains all the information about a particular subscriber application.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class SubscriberInfo : EvaluationElement<SubscriptionInfo, SubscriptionDetail>
    {
        private SubscriberInfo()
        {
            Init();
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public SubscriberInfo(string id, bool isStatic = false, IEnumerable<NamespaceInfo> namespaceInfos = null, IEnumerable<FilterInfo> filterInfos = null, IEnumerable<EndpointInfo> endpointInfos = null, IEnumerable<PipelineInfo> pipelineInfos = null,
            IEnumerable<SubscriptionInfo> infos = null,
            DateTime? modificationDateTimeUtc = null)
            : base(id, isStatic, namespaceInfos, filterInfos, endpointInfos, pipelineInfos, infos, modificationDateTimeUtc)
        {
            Init();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so back-references and the pipeline
            // dictionary are restored here after the members are read.
            Init();
        }

        private void Init()
        {
            foreach (var subscriptionInfo in InfoDictionary.Values)
            {
                subscriptionInfo.SubscriberInfo = this;
            }
            // Only a missing dictionary is replaced; one read from the stream or built by the base
            // is kept.
            if (PipelineInfoDictionary == null)
            {
                PipelineInfoDictionary = new CaseInsensitiveStringDictionary<PipelineInfo>();
            }
        }

        #region Methods

        /// <summary>
        /// Add Subscription element.
        /// </summary>
        public void AddSubscriptionInfo(SubscriptionDetail detail, IEnumerable<string> filterIds)
        {
            var subscriptionInfo = new SubscriptionInfo(this, detail, filterIds);
            InfoDictionary.Add(subscriptionInfo.Id, subscriptionInfo);
        }

        /// <summary>
        /// Add Subscription element.
        /// </summary>
        public void AddSubscriptionInfo(SubscriptionDetail detail, params string[] filterIds)
        {
            // The cast selects the IEnumerable overload; without it the string array would bind
            // back to this params overload and recurse without end.
            AddSubscriptionInfo(detail, (IEnumerable<string>)filterIds);
        }

        /// <summary>
        /// Remove the expired Subscription's element from the dictionary.
        /// </summary>
        public override void PurgeExpired(DateTime utcNow)
        {
            // Snapshot of the values so removals inside the loop do not alter the collection being
            // enumerated.
            foreach (var subscriptionInfo in InfoDictionary.Values.ToArray())
            {
                // A null expiry makes the lifted comparison false, so subscriptions without one
                // are never purged; one expiring exactly at utcNow stays until a later call.
                if (subscriptionInfo.Detail.ExpiryDateTimeUtc < utcNow)
                {
                    InfoDictionary.Remove(subscriptionInfo.Detail.Id);
                }
            }
        }

        #endregion
    }
}
