using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using PririRio.DataContracts;
using PririRio.ServiceModel;

namespace PririRio.Subscription.Interfaces
{
    /// <summary>
    ///     Results from the evaluation.
    /// </summary>
    public class EvaluationResult
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="T:EvaluationResult"/> class.
        /// </summary>
        /// <param name="messageWrapper">
        ///     Wrapper containing the message and corresponding metadata.
        /// </param>
        public EvaluationResult(
            MessageWrapper messageWrapper)
        {
            // Each result gets a fresh correlation id, so two evaluations of the same message
            // never share one.
            CorrelationId = Guid.NewGuid();
            MessageWrapper = messageWrapper;
            // Both dictionaries start empty, so HasSubscriptions is false until a delivery is
            // added.
            TopicInfoDictionary = new Dictionary<string, TopicInfo>();
            DeliveryInfoDictionary = new Dictionary<string, DeliveryInfo>();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="T:EvaluationResult"/> class.
        /// </summary>
        /// <param name="messageWrapper">
        ///     Wrapper containing the message and corresponding metadata.
        /// </param>
        /// <param name="deliveryInfo">
        ///     Subscription data preloaded for those subscriptions that meet all criteria.
        /// </param>
        public EvaluationResult(
            MessageWrapper messageWrapper,
            DeliveryInfo deliveryInfo)
            : this(messageWrapper)
        {
            // Runs after the chained constructor, which has already created the delivery
            // dictionary this call writes to.
            Add(deliveryInfo);
        }

        /// <summary>
        ///     Gets the correlation id of the evaluation.
        /// </summary>
        public Guid CorrelationId { get; private set; }

        /// <summary>
        ///     Gets the wrapper containing the message and corresponding metadata.
        /// </summary>
        public MessageWrapper MessageWrapper { get; private set; }

        /// <summary>
        ///     Gets or sets the response to the dispatcher based on processing in the pipeline.
        /// </summary>
        public Message Response { get; set; }

        /// <summary>
        ///     Gets or sets whether to generate a default response on request response endpoints.
        /// </summary>
        public bool GenerateDefaultResponse { get; set; }

        /// <summary>
        ///     Gets the dictionary of topic info.
        /// </summary>
        public IDictionary<string, TopicInfo> TopicInfoDictionary { get; private set; }

        /// <summary>
        ///     Gets the dictionary of delivery info.
        /// </summary>
        public IDictionary<string, DeliveryInfo> DeliveryInfoDictionary { get; private set; }

        /// <summary>
        ///     Adds a delivery info if it does not already exist.
        /// </summary>
        /// <param name="deliveryInfo">
        ///     Subscription data preloaded for those subscriptions that meet all criteria.
        /// </param>
        public void Add(DeliveryInfo deliveryInfo)
        {
            // Deliveries are keyed by subscription id, and the first one added for an id wins. A
            // later delivery with the same id is dropped silently rather than replacing it or
            // throwing. A null delivery info or subscription detail throws here, and so does a
            // null id.
            if (!DeliveryInfoDictionary.ContainsKey(deliveryInfo.SubscriptionDetail.Id))
            {
                DeliveryInfoDictionary.Add(deliveryInfo.SubscriptionDetail.Id, deliveryInfo);
            }
        }

        /// <summary>
        ///     Determines if there are any request response enpoints.
        /// </summary>
        /// <returns>
        ///     Determines if there are any request response enpoints.
        /// </returns>
        public bool ContainsRequestResponseEndpoint()
        {
            // Returns on the first delivery whose endpoints include a request-response endpoint.
            // With no deliveries the loop is skipped and the result is false.
            foreach (var deliveryInfo in DeliveryInfoDictionary.Values)
            {
                if (deliveryInfo.EndpointInfoCollection.ContainsRequestResponseEndpoint())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///     Determines if there are any subscriptions where at least one endpoint needs to be
        /// delivered to.
        /// </summary>
        public bool HasSubscriptions 
        {
            get
            {
                // Counts deliveries only. Topic entries and Response have no effect on this value.
                return DeliveryInfoDictionary.Count > 0;
            }
        }
    }
}
