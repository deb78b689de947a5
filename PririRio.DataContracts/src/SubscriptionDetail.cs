/*
 * Carries a subscription's settings on top of the shared Detail fields: an optional message
 * validity duration, a delay between delivery attempts and a maximum delivery attempt count. All
 * three public constructors end in the first one, which passes the common values to Detail. The
 * other two accept the delivery settings either as whole seconds or as TimeSpans, and both store
 * them as seconds. A setting that is not supplied or is zero stays null, and for seconds and
 * counts a negative value also stays null, so null means the setting was not given.
 */
using System;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// PririRio Subscription declaration.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class SubscriptionDetail : Detail
    {
        private SubscriptionDetail()
        {
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public SubscriptionDetail(string parentId, string id, string name, string endpointId, bool persistent, bool paused = false, DateTime? expiryDateTimeUtc = null, string requestPipelineId = null, string responsePipelineId = null)
            : base(parentId, id, name, endpointId, persistent, paused, expiryDateTimeUtc, requestPipelineId, responsePipelineId)
        {
            if (expiryDateTimeUtc != null && expiryDateTimeUtc.Value != DateTime.MinValue)
            {
                ExpiryDateTimeUtc = expiryDateTimeUtc;
            }
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public SubscriptionDetail(string parentId, string id, string name, string endpointId, bool persistent, long? messageValidityDurationSecs, long? deliveryAttemptIntervalSecs, int? maxDeliveryAttemptCount, bool paused = false, DateTime? expiryDateTimeUtc = null, string requestPipelineId = null, string responsePipelineId = null)
            : this(parentId, id, name, endpointId, persistent, paused, expiryDateTimeUtc, requestPipelineId, responsePipelineId)
        {
            if (messageValidityDurationSecs != null)
            {
                // Only strictly positive seconds are kept; 0 or -5 leaves the property null.
                if (messageValidityDurationSecs > 0)
                {
                    MessageValidityDurationSecs = messageValidityDurationSecs;
                }
            }
            if (deliveryAttemptIntervalSecs != null)
            {
                if (deliveryAttemptIntervalSecs > 0)
                {
                    DeliveryAttemptIntervalSecs = deliveryAttemptIntervalSecs;
                }
            }
            if (maxDeliveryAttemptCount != null)
            {
                // Only a positive count is stored: 3 is kept, 0 or -1 leaves the property null.
                if (maxDeliveryAttemptCount > 0)
                {
                    MaxDeliveryAttemptCount = maxDeliveryAttemptCount;
                }
            }
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public SubscriptionDetail(string parentId, string id, string name, string endpointId, bool persistent, TimeSpan? messageValidityDuration, TimeSpan? deliveryAttemptInterval, int? maxDeliveryAttemptCount, bool paused = false, DateTime? expiryDateTimeUtc = null, string requestPipelineId = null, string responsePipelineId = null)
            : this(parentId, id, name, endpointId, persistent, paused, expiryDateTimeUtc, requestPipelineId, responsePipelineId)
        {
            // Only TimeSpan.Zero is excluded here, so a negative span passes and is stored as
            // negative seconds.
            if (messageValidityDuration != null && messageValidityDuration.Value != TimeSpan.Zero)
            {
                // Convert.ToInt64 rounds TotalSeconds to the nearest whole number with ties to
                // even: 1.5 s gives 2, 2.5 s gives 2 and 0.4 s gives 0, so a short non-zero span
                // can still be stored as 0.
                MessageValidityDurationSecs = Convert.ToInt64(messageValidityDuration.Value.TotalSeconds);
            }
            if (deliveryAttemptInterval != null && deliveryAttemptInterval.Value != TimeSpan.Zero)
            {
                // Uses the same rounding, so an interval of 90.5 s is stored as 90 and one of 91.5
                // s as 92.
                DeliveryAttemptIntervalSecs = Convert.ToInt64(deliveryAttemptInterval.Value.TotalSeconds);
            }
            if (maxDeliveryAttemptCount != null)
            {
                // Counts follow the same rule as the seconds overload: only values above zero are
                // stored.
                if (maxDeliveryAttemptCount > 0)
                {
                    MaxDeliveryAttemptCount = maxDeliveryAttemptCount;
                }
            }
        }

        /// <summary>
        /// Message validity duration.
        /// </summary>
        [DataMember]
        public long? MessageValidityDurationSecs { get; set; }

        /// <summary>
        /// Delay between delivery attempts.
        /// </summary>
        [DataMember]
        public long? DeliveryAttemptIntervalSecs { get; set; }

        /// <summary>
        /// Max count of delivery attempts.
        /// </summary>
        [DataMember]
        public int? MaxDeliveryAttemptCount { get; set; }
    }
}
