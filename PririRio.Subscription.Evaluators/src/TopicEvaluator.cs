/*
 * Matches messages to subscriptions by topic name instead of by WCF message filters. Initialize
 * collects every Topic-type filter in the subscriber configuration, groups the subscriptions that
 * reference it under its pattern, and compiles each pattern into a Regex. Evaluate adds the
 * message's own topic header to the result's topic set. It then tests every compiled pattern
 * against every topic name in that set and adds the subscriptions of each match.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using PririRio.DataContracts;
using System.Text.RegularExpressions;
using PririRio.Logging.Interfaces;
using PririRio.Messages.Interfaces;
using PririRio.ServiceModel;
using PririRio.Subscription.Interfaces;

namespace PririRio.Subscription.Evaluators
{
    public class TopicEvaluator : IEvaluator<SubscriberConfiguration>
    {
        public TopicEvaluator(ILogger logger)
        {
            Logger = logger;
            TopicSubscriptionDictionary = new ConcurrentDictionary<Regex, List<SubscriptionInfo>>();
        }

        private ILogger Logger { get; set; }

        private SubscriberConfiguration SubscriberConfiguration { get; set; }

        private ConcurrentDictionary<Regex, List<SubscriptionInfo>> TopicSubscriptionDictionary { get; set; }

        public void Initialize(SubscriberConfiguration subscriberConfiguration)
        {
            SubscriberConfiguration = subscriberConfiguration;

            BuildTopicFilterDictionary();
        }

        /// <summary>
        /// Grouping first by the pattern string means identical patterns share one Regex. Regex
        /// keys compare by reference, so grouping on them directly would keep duplicates apart.
        /// </summary>
        private void BuildTopicFilterDictionary()
        {
            IDictionary<string, List<SubscriptionInfo>> tempTopicSubscriptionDictionary = new Dictionary<string, List<SubscriptionInfo>>();

            foreach (var si  in SubscriberConfiguration.EvaluationElementDictionary.Values.ToArray())
            {
                foreach (FilterInfo fi in si.FilterInfoDictionary.Values.ToArray())
                {
                    if(fi.FilterType ==  FilterTypeEnum.Topic)
                    {
                        if (!tempTopicSubscriptionDictionary.ContainsKey(fi.FilterData))
                        {
                            tempTopicSubscriptionDictionary.Add(fi.FilterData, new List<SubscriptionInfo>());
                        }

                        // Only subscriptions whose FilterIds include this filter are added. A
                        // subscription that references two Topic filters with the same pattern is
                        // added to that list twice.
                        tempTopicSubscriptionDictionary[fi.FilterData].AddRange(si.InfoDictionary.Values.Where(si1 => si1.FilterIds.Contains(fi.Id)));   
                    }
                }
            }
            
            TopicSubscriptionDictionary.Clear();

            foreach (var kvp in tempTopicSubscriptionDictionary)
            {
                // No options are passed, and the pattern is unanchored, so IsMatch succeeds on any
                // substring. For example, orders matches orders.created.
                var regex = new Regex(kvp.Key);
                TopicSubscriptionDictionary.TryAdd(regex, kvp.Value);
            }
        }

        public void Evaluate(IMessage messageWrapper, EvaluationResult evaluationResult)
        {
            var topicHeaderRaw = messageWrapper.Properties.GetTopicHeader();
            if (topicHeaderRaw != null)
            {
                var topicHeader = topicHeaderRaw as TopicHeader;
                // Assigning by name lets a header topic overwrite an existing result entry with
                // the same name.
                evaluationResult.TopicInfoDictionary[topicHeader.TopicInfo.Name] = topicHeader.TopicInfo;
            }

            foreach (var kvp in TopicSubscriptionDictionary.ToArray())
            {
                foreach (var topic in evaluationResult.TopicInfoDictionary)
                {
                    if (kvp.Key.IsMatch(topic.Key))
                    {
                        // A pattern that matches two topic names adds its subscription list once
                        // for each match.
                        evaluationResult.AddSubscriptions(kvp.Value);
                    }
                }
            }
        }
    }
}
