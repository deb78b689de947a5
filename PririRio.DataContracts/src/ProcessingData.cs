using System;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Contains the data used to keep track a message between services.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class ProcessingData
    {
        /// <summary>
        /// Empty constructor. Required by DataContractSerializer.
        /// </summary>
        private ProcessingData()
        {
        }

        /// <summary>
        /// Constructor. Use this one instead.
        /// </summary>
        /// <param name="correlationId">Guid that remains fixed on the complete lifecycle of a message.</param>
        /// <param name="messageId">Guid that represents each Publisher->Bus exchange (original message).</param>
        /// <param name="publisherExchangeType">Type of message exchange used by the publisher.</param>
        /// <param name="publisherMessageVersion">MessageVersion used by the publisher when it sent the message.</param>
        /// <param name="messageDirectionEnum">Message direction.</param>
        public ProcessingData(Guid correlationId, Guid messageId, ExchangeTypeEnum publisherExchangeType,
            MessageVersion publisherMessageVersion, MessageDirectionEnum messageDirectionEnum = MessageDirectionEnum.Received)
            : this()
        {
            // The serializer bypasses this constructor, so a deserialized instance has a null
            // PublisherMessageVersion.
            CorrelationId = correlationId;
            MessageId = messageId;
            PublisherExchangeType = publisherExchangeType;
            PublisherMessageVersion = publisherMessageVersion;
            MessageDirection = messageDirectionEnum;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other"><see cref="ProcessingData"/> to be copied to a new one.</param>
        public ProcessingData(ProcessingData other)
            : this(other.CorrelationId, other.MessageId, other.PublisherExchangeType, other.PublisherMessageVersion,
                   other.MessageDirection) { }

        #region Properties

        /// <summary>
        /// Guid that remains the same in the system (from publisher to subscriber).
        /// </summary>
        [DataMember]
        public Guid CorrelationId { get; protected set; }

        /// <summary>
        /// Message sent by publisher.
        /// </summary>
        [DataMember]
        public Guid MessageId { get; protected set; }

        /// <summary>
        /// Exchange type of message coming from publisher.
        /// </summary>
        [DataMember]
        public ExchangeTypeEnum PublisherExchangeType { get; set; }

        /// <summary>
        /// Message version of message coming from publisher.
        /// </summary>
        [IgnoreDataMember]
        public MessageVersion PublisherMessageVersion { get; set; }

        /// <summary>
        /// Direction of the message.
        /// </summary>
        [DataMember]
        public MessageDirectionEnum MessageDirection { get; set; }

        /// <summary>
        /// Indicates whether the Publisher Request/Response.
        /// </summary>
        public bool IsPublisherRequestResponse
        {
            get
            {
                // The same three request/response kinds are tested on the destination endpoint in
                // RoutingHeader.IsRequestResponse; keep both lists in step.
                return PublisherExchangeType == ExchangeTypeEnum.OneWayRequestResponse ||
                       PublisherExchangeType == ExchangeTypeEnum.TwoWayAckRequestResponse ||
                       PublisherExchangeType == ExchangeTypeEnum.TwoWayRequestResponse;
            }
        }

        /// <summary>
        /// Indicates whether the message is a request message.
        /// </summary>
        public bool IsRequest
        {
            get
            {
                // Received and End are neither request nor response, so both IsRequest and
                // IsResponse are false for them.
                return MessageDirection == MessageDirectionEnum.InboundRequest ||
                       MessageDirection == MessageDirectionEnum.OutboundRequest;
            }
        }

        /// <summary>
        /// Indicates whether the message is a response message.
        /// </summary>
        public bool IsResponse
        {
            get
            {
                return MessageDirection == MessageDirectionEnum.InboundResponse ||
                       MessageDirection == MessageDirectionEnum.OutboundResponse;
            }
        }

        /// <summary>
        /// Indicates whether the message is a inbound message.
        /// </summary>
        public bool IsInbound
        {
            get
            {
                // Received is not counted as inbound, and End is neither inbound nor outbound.
                return MessageDirection == MessageDirectionEnum.InboundRequest ||
                        MessageDirection == MessageDirectionEnum.InboundResponse;
            }
        }

        /// <summary>
        /// Indicates whether the message is a outbound message.
        /// </summary>
        public bool IsOutbound
        {
            get
            {
                return MessageDirection == MessageDirectionEnum.OutboundRequest ||
                       MessageDirection == MessageDirectionEnum.OutboundResponse;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns property's values in a string format.
        /// </summary>
        public override string ToString()
        {
            return
                string.Format("CorrelationId: {0}; MessageId: {1}; MessageDirection: {2}; Version: {3}",
                              CorrelationId,
                              MessageId,
                              MessageDirection,
                              PublisherMessageVersion);
        }

        #endregion
    }
}
