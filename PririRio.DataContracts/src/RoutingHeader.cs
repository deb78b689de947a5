using System.IO;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Header used on each PririRio operation.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class RoutingHeader
    {
        #region Statics

        public const string HeaderName = "RoutingHeader";
        public const string DeliveryAttemptCountKey = "DeliveryAttemptCount";

        /// <summary>
        /// Inverse of GetByteArray; a payload that is a different type yields null from the as-cast
        /// rather than throwing.
        /// </summary>
        public static RoutingHeader CreateFromByteArray(byte[] routingHeaderByteArray)
        {
            using (var ms = new MemoryStream(routingHeaderByteArray))
            {
                // A new stream already starts at 0; setting it keeps the read correct if the
                // stream creation is changed.
                ms.Position = 0;
                var copy = _dcs.ReadObject(ms) as RoutingHeader;
                return copy;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// One shared serializer; instance methods of DataContractSerializer can be used from
        /// several threads.
        /// </summary>
        private static readonly DataContractSerializer _dcs =
            new DataContractSerializer(typeof (RoutingHeader));

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        private RoutingHeader() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="processingData">Processing data.</param>
        private RoutingHeader(ProcessingData processingData) : this()
        {
            ProcessingData = processingData;
            // Every header built by the public constructors gets a fresh ProcessorInfo, not one
            // taken from the caller.
            ProcessorInfo = new ProcessorInfo();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="processingData">Processing data.</param>
        /// <param name="deliveryInfo">Client information.</param>
        public RoutingHeader(ProcessingData processingData, DeliveryInfo deliveryInfo) : this(processingData)
        {
            // deliveryInfo must be non-null or this throws.
            DestinationEndpoint = deliveryInfo.EndpointInfo;
            SubscriptionDetail = deliveryInfo.SubscriptionDetail;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="processingData">Processing data.</param>
        /// <param name="subscriptionDetail">Client information.</param>
        /// <param name="destinationEndpoint">Destination endpoint info.</param>
        public RoutingHeader(ProcessingData processingData, SubscriptionDetail subscriptionDetail, EndpointInfo destinationEndpoint) : this(processingData)
        {
            SubscriptionDetail = subscriptionDetail;
            DestinationEndpoint = destinationEndpoint;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Processing data.
        /// </summary>
        [DataMember]
        public ProcessingData ProcessingData { get; set; }

        /// <summary>
        /// Processor information.
        /// </summary>
        [DataMember]
        public ProcessorInfo ProcessorInfo { get; private set; }

        /// <summary>
        /// Subscription information.
        /// </summary>
        [DataMember]
        public SubscriptionDetail SubscriptionDetail { get; set; }

        /// <summary>
        /// Destination endpoint.
        /// </summary>
        [DataMember]
        public EndpointInfo DestinationEndpoint { get; set; }

        /// <summary>
        /// Indicates whether the message is persistent (does not exits).
        /// </summary>
        public bool IsPersistent
        {
            get
            {
                // A header with no subscription counts as persistent.
                return SubscriptionDetail == null || SubscriptionDetail.Persistent;
            }
        }

        /// <summary>
        /// Indicates whether the message is a transactional message.
        /// </summary>
        public bool IsTransactional
        {
            get
            {
                // Throws when DestinationEndpoint is null, which the constructors allow.
                return DestinationEndpoint.IsTransactional;
            }
        }

        /// <summary>
        /// Indicates whether the message is part of a RequestResponse exchange.
        /// </summary>
        public bool IsRequestResponse
        {
            get
            {
                // Uses the destination endpoint's exchange type, not the publisher's in
                // ProcessingData, so the two can disagree.
                return DestinationEndpoint.ExchangeType == ExchangeTypeEnum.OneWayRequestResponse
                       || DestinationEndpoint.ExchangeType == ExchangeTypeEnum.TwoWayAckRequestResponse
                       || DestinationEndpoint.ExchangeType == ExchangeTypeEnum.TwoWayRequestResponse;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get the byte array of the whole RoutingHeader.
        /// </summary>
        public byte[] GetByteArray()
        {
            using (var ms = new MemoryStream())
            {
                _dcs.WriteObject(ms, this);
                return ms.ToArray();
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns property's values in a string format.
        /// </summary>
        public override string ToString()
        {
            // base.ToString() is object's, which gives the type name, not ProcessingData.
            return string.Format("{0}; Destination: {1}; ProcessorInfo: {2}", base.ToString(), DestinationEndpoint, ProcessorInfo);
        }

        #endregion


    }
}
