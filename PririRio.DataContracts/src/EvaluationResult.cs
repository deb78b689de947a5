/*
 * Gathers the outcome of an evaluation. Subscription infos that are neither paused nor expired
 * become DeliveryInfos grouped by subscriber Id, and receive port infos are collected in a list.
 * Add(IEvaluationElementInfoBase) routes each info by its runtime type. AddSubscription filters
 * and logs, and Add(DeliveryInfo) groups and removes duplicates. GetDeliveryInfos then flattens
 * the groups back into one sequence.
 */
using PririRio.Logging.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Globalization;

namespace PririRio.DataContracts
{
    public class EvaluationResult
    {
        public EvaluationResult(ILogger logger)
        {
            Logger = logger;
            TopicInfoDictionary = new Dictionary<string, TopicInfo>();
            DeliveryInfoDictionary = new Dictionary<string, ICollection<DeliveryInfo>>();
            ReceivePortInfos = new List<ReceivePortInfo>();
        }

        ILogger Logger { get; set; }

        public IDictionary<string, TopicInfo> TopicInfoDictionary { get; private set; }
        public IDictionary<string, ICollection<DeliveryInfo>> DeliveryInfoDictionary { get; private set; }
        public ICollection<ReceivePortInfo> ReceivePortInfos { get; private set; }

        public void Add(DeliveryInfo deliveryInfo)
        {
            // The subscriber key is the detail's ParentId. The dictionary uses the default
            // comparer, so keys are case-sensitive.
            var subscriberId = deliveryInfo.SubscriptionDetail.ParentId;
            
            if (!DeliveryInfoDictionary.ContainsKey(subscriberId))
                DeliveryInfoDictionary.Add(subscriberId, new System.Collections.ObjectModel.Collection<DeliveryInfo>());
                
            var list = DeliveryInfoDictionary[subscriberId];
            
            // Within one subscriber, a second delivery with the same subscription Id (ordinal
            // Equals) is dropped. For example, adding a, a, b for subscriber S keeps a and b.
            if(!list.Any(di => di.SubscriptionDetail.Id.Equals(deliveryInfo.SubscriptionDetail.Id)))
                list.Add(deliveryInfo);
        }

        IEnumerable<DeliveryInfo> GetAllDeliveryInfos()
        {
            foreach (var collection in DeliveryInfoDictionary.Values)
            {
                foreach (var di in collection)
                    yield return di;
            }
        }

        public void Add(IList<IEvaluationElementInfoBase> infos)
        {
            foreach (var info in infos)
            {
                Add(info);
            }
        }

        public void Add(IEvaluationElementInfoBase info)
        {
            // Infos of any other type are ignored without notice.
            if (info is SubscriptionInfo)
                AddSubscription(info as SubscriptionInfo);
            else if (info is ReceivePortInfo)
                ReceivePortInfos.Add(info as ReceivePortInfo);
        }

        /// <summary>
        /// Excluded subscriptions never create a key, so this becomes true only once one delivery
        /// has been added.
        /// </summary>
        public bool HasSubscriptions { get { return DeliveryInfoDictionary.Count > 0; } }

        public void AddSubscriptions(IList<SubscriptionInfo> subscriptionList)
        {
            foreach (var subscription in subscriptionList)
                AddSubscription(subscription);
        }

        public void AddSubscription(SubscriptionInfo sci)
        {
            // The method returns before logging, because the log line dereferences Detail.
            if (sci == null || sci.Detail == null)
                return;

            // An expiry equal to the current moment counts as expired. An expiry of 10:00 checked
            // at 10:00 UTC is excluded, while a null expiry never is.
            if (sci == null || sci.Detail.Paused || sci.Detail == null || (sci.Detail.ExpiryDateTimeUtc.HasValue && sci.Detail.ExpiryDateTimeUtc <= DateTime.UtcNow))
            {
                Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Excluding subscription {0} for subscriber {1}, ExpiryDateTimeUtc {2}, Paused {3}", sci.Detail.Id, sci.SubscriberInfo.Id, sci.Detail.ExpiryDateTimeUtc.HasValue ? sci.Detail.ExpiryDateTimeUtc.Value.ToString(CultureInfo.CurrentCulture): "null", sci.Detail.Paused);
                return;
            }

            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Including subscription {0} for subscriber {1}", sci.Detail.Id, sci.SubscriberInfo.Id);
            var deliveryInfo = new DeliveryInfo(sci.Detail, sci.EndpointInfo);
            Add(deliveryInfo);
        }

        /// <summary>
        /// The groups are flattened lazily in dictionary order. Adding while this enumerates makes
        /// the dictionary enumerator throw.
        /// </summary>
        public IEnumerable<DeliveryInfo> GetDeliveryInfos()
        {
            foreach (var dictionaryValue in DeliveryInfoDictionary.Values)
            {
                foreach (var dictionaryValueListValue in dictionaryValue)
                {
                    yield return dictionaryValueListValue;
                }
            }
        }
    }
}
