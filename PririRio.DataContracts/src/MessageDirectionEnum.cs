using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Set of message flows in PririRio.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public enum MessageDirectionEnum
    {
        /// <summary>
        /// Received from publisher
        /// </summary>
        [EnumMember]
        Received,
        /// <summary>
        /// Request from subscriber
        /// </summary>
        [EnumMember]
        InboundRequest,
        /// <summary>
        /// Request to subscriber
        /// </summary>
        [EnumMember]
        OutboundRequest,
        /// <summary>
        /// Response from subscriber
        /// </summary>
        [EnumMember]
        InboundResponse,
        /// <summary>
        /// Response to subscriber
        /// </summary>
        [EnumMember]
        OutboundResponse,
        /// <summary>
        /// Reached at end
        /// </summary>
        [EnumMember]
        End,
        /// <summary>
        /// Dropped without delivery (no subscriber)
        /// </summary>
        [EnumMember]
        Discard
    }
}
