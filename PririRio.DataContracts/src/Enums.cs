using System;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Type of delivery mode.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public enum DeliveryModeEnum
    {
        /// <summary>
        /// All messages are delivered to all subscribers.
        /// </summary>
        [EnumMember]
        Multicast
    }

    /// <summary>
    /// Type of exchange between message processors.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public enum ExchangeTypeEnum
    {
        /// <summary>
        /// Simple datagram oriented communication mechanism, which does not guarantee ordering or reliability.
        /// </summary>
        [EnumMember]
        OneWay,
        /// <summary>
        /// OneWay exchange in which all enqueued messages contains a SoapString header which will be used by the 
        /// subscriber.<br/>
        /// The client should listen in the UriReplyTo address specified in the EndpointAddress.
        /// </summary>
        [EnumMember]
        OneWayRequestResponse,
        /// <summary>
        /// Ensure that a message was valid-when the message was received by the subscriber endpoint. 
        /// The subscriber sends an acknowledgement when the message is received. <br/>
        /// If the message validity duration expires before the message reaches the subscriber 
        /// queue or the message is not acknowledged, it is treated as an undeliverable message.<br/> 
        /// This mechanism does not indicate whether the message was successfully processed by the application.
        /// </summary>
        [EnumMember]
        TwoWayAck,
        /// <summary>
        /// TwoWayAck exchange in which all enqueued messages contains a SoapString header which will be used by the
        /// subscriber.<br/>
        /// The client should listen in the UriReplyTo address specified in the EndpointAddress.
        /// </summary>
        [EnumMember]
        TwoWayAckRequestResponse,
        /// <summary>
        /// Ensure that a message was valid when it was received by the subscriber endpoint and a response 
        /// message was received. The subscriber sends a response on receipt of the message.<br/> 
        /// This mechanism indicates that the message was successfully processed by the application. 
        /// </summary>
        [EnumMember]
        TwoWayRequestResponse
    }

    /// <summary>
    /// Types of filters.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public enum FilterTypeEnum
    {
        ///<summary>
        /// Allows the filtering of messages based on the value of the WS-Addressing Action header.
        ///</summary>
        [EnumMember]
        Action,
        /// <summary>
        /// Allows the filtering of messages based on an EndpointAddress.
        /// </summary>
        [EnumMember]
        EndpointAddress,
		/// <summary>
		/// Allows the filtering of messages based on the address prefix of the endpoint to which the message is sent.
		/// </summary>
	    [EnumMember]
		PrefixEndpointAddress,
        /// <summary>
        /// Allow to combine two filters in one MessageFilter, in wich the conditional operator used is '&amp;&amp;'.
        /// </summary>
        [EnumMember]
        And,
        /// <summary>
        /// Allows the filtering of messages based on a predicate.
        /// </summary>
        [EnumMember]
        Custom,
        /// <summary>
        /// Allows the filtering of messages based on the name of the target endpoint.
        /// </summary>
        [EnumMember]
        EndpointName,
        /// <summary>
        /// Allows all messages to pass the filter. This filter is a predefined singleton.
        /// </summary>
        [EnumMember]
        MatchAll,
        /// <summary>
        /// Allows the filtering of messages based on an XPath. StringData property must have an XPath like:
        /// T[n].x.y.x[@attrib]='value' and
        /// T[n].x.y.x[@attrib]='value' or
        /// T[n]='value' and
        /// MessageProperty T[n]='value' and
        /// Header T[n]='value'
        /// </summary>
        [EnumMember]
        XPath,
        /// <summary>
        /// Allows the filtering of messages based on its topic. StringData property must have the topic name
        /// </summary>
        [EnumMember]
        Topic
    }

    /// <summary>
    /// Implementers expose an Id that serves as a lookup key.
    /// </summary>
    public interface IEvaluationElementInfoBase
    {
        string Id { get; }
    }
}
