using System.ServiceModel;
using System.ServiceModel.Web;
using PririRio.DataContracts;
using PririRio.Transport.Interfaces;

namespace PririRio.ConfigurationService.Interfaces
{
    /// <summary>
    /// ConfigService contract
    /// </summary>
    [ServiceContract(Namespace = "http://priririo.codeplex.com/")]
    public interface IConfigurationService
    {
        #region Subscribers

        /// <summary>
        /// Get the subscriber config (including subscribers and subscriptions)
        /// </summary>
        /// <returns>Return the subscriber config</returns>
        [WebGet(UriTemplate = "/GetSubscriberConfiguration", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/configurationservice/GetSubscriberConfigurationResponse/",
            Action = "http://priririo.codeplex.com/configurationservice/GetSubscriberConfiguration/")]
        SubscriberConfiguration GetSubscriberConfiguration();

        /// <summary>
        /// Add or update subscribers
        /// </summary>
        /// <param name="request">AddOrUpdateSubscribers request</param>
        /// <returns>Return an acknowledgement</returns>
        [WebInvoke(Method = "POST", UriTemplate = "/AddOrUpdateSubscribers", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/ACK/",
            Action = "http://priririo.codeplex.com/configurationservice/AddOrUpdateSubscribers/")]
        PririRioAck AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request);

        /// <summary>
        /// Remove subscribers
        /// </summary>
        /// <param name="request">RemoveSubscribers request</param>
        /// <returns>Return an acknowledgement</returns>
        [WebInvoke(Method = "POST", UriTemplate = "/RemoveSubscribers", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/ACK/",
            Action = "http://priririo.codeplex.com/configurationservice/RemoveSubscriberInfos/")]
        PririRioAck RemoveSubscribers(RemoveSubscribersRequest request);

        /// <summary>
        /// Remove subscriptions
        /// </summary>
        /// <param name="request">RemoveSubscriptions request</param>
        /// <returns>Return an acknowledgement</returns>
        [WebInvoke(Method = "POST", UriTemplate = "/RemoveSubscriptions", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/ACK/",
            Action = "http://priririo.codeplex.com/configurationservice/RemoveSubscriptions/")]
        PririRioAck RemoveSubscriptions(RemoveSubscriptionsRequest request);

        #endregion
        #region Publishers

        /// <summary>
        /// Get the publisher config
        /// </summary>
        /// <returns>Return the publisher config</returns>
        [WebGet(UriTemplate = "/GetPublisherConfiguration", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/configurationservice/GetPublisherConfigurationResponse/",
            Action = "http://priririo.codeplex.com/configurationservice/GetPublisherConfiguration/")]
        PublisherConfiguration GetPublisherConfiguration();

        /// <summary>
        /// Add or update publishers
        /// </summary>
        /// <param name="request">AddOrUpdatePublishers request</param>
        /// <returns>Return AddOrUpdatePublishers response</returns>
        [WebInvoke(Method = "POST", UriTemplate = "/AddOrUpdatePublishers", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/configurationservice/AddOrUpdatePublishersResponse/",
            Action = "http://priririo.codeplex.com/configurationservice/AddOrUpdatePublishers/")]
        AddOrUpdatePublishersResponse AddOrUpdatePublishers(AddOrUpdatePublishersRequest request);

        /// <summary>
        /// Remove publishers
        /// </summary>
        /// <param name="request">RemovePublishers request</param>
        /// <returns>Return an acknowledgement</returns>
        [WebInvoke(Method = "POST", UriTemplate = "/RemovePublishers", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/ACK/",
            Action = "http://priririo.codeplex.com/configurationservice/RemovePublishers/")]
        PririRioAck RemovePublishers(RemovePublishersRequest request);

        /// <summary>
        /// Remove receive ports
        /// </summary>
        /// <param name="request">RemoveReceivePorts request</param>
        /// <returns>Return an acknowledgement</returns>
        [WebInvoke(Method = "POST", UriTemplate = "/RemoveReceivePorts", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/ACK/",
            Action = "http://priririo.codeplex.com/configurationservice/RemoveReceivePorts/")]
        PririRioAck RemoveReceivePorts(RemoveReceivePortsRequest request);

        #endregion

        /// <summary>
        /// Clears every subscriber. The Action URI is how SOAP callers reach this operation, so it
        /// must stay identical to the one-way contract's RemoveAllSubscribers Action or the two
        /// contracts stop sharing a dispatch target. Over Web HTTP it is a JSON POST to
        /// /RemoveAllSubscribers, and the caller gets the shared ACK reply rather than a dedicated
        /// response.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/RemoveAllSubscribers", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/ACK/",
            Action = "http://priririo.codeplex.com/configurationservice/RemoveAllSubscribers/")]
        PririRioAck RemoveAllSubscribers(RemoveAllSubscribersRequest request);

        /// <summary>
        /// Clears every publisher, matched to the one-way RemoveAllPublishers by its Action URI.
        /// Like the other removals it answers with the shared ACK ReplyAction, so callers cannot
        /// tell from the reply action which operation was acknowledged.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/RemoveAllPublishers", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/ACK/",
            Action = "http://priririo.codeplex.com/configurationservice/RemoveAllPublishers/")]
        PririRioAck RemoveAllPublishers(RemoveAllPublishersRequest request);
	}

    /// <summary>
    /// ConfigServiceOneWay
    /// </summary>
    [ServiceContract(Namespace = "http://priririo.codeplex.com/")]
    public interface IConfigurationServiceOneWay
    {
        #region Subscribers

        /// <summary>
        /// AddOrUpdateSubscribers
        /// </summary>
        /// <param name="request">AddOrUpdateSubscribers request</param>
        [OperationContract(IsOneWay = true, Action = "http://priririo.codeplex.com/configurationservice/AddOrUpdateSubscribers/")]
        void AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request);

        /// <summary>
        /// RemoveSubscribers
        /// </summary>
        /// <param name="request">RemoveSubscribers request</param>
        [OperationContract(IsOneWay = true, Action = "http://priririo.codeplex.com/configurationservice/RemoveSubscriberInfos/")]
        void RemoveSubscribers(RemoveSubscribersRequest request);

        /// <summary>
        /// RemoveSubscriptions
        /// </summary>
        /// <param name="request">RemoveSubscriptions request</param>
        [OperationContract(IsOneWay = true, Action = "http://priririo.codeplex.com/configurationservice/RemoveSubscriptions/")]
        void RemoveSubscriptions(RemoveSubscriptionsRequest request);

        #endregion

        #region Publishers

        /// <summary>
        /// AddOrUpdatePublishers
        /// </summary>
        /// <param name="request">AddOrUpdatePublishers request</param>
        [OperationContract(IsOneWay = true, Action = "http://priririo.codeplex.com/configurationservice/AddOrUpdatePublishers/")]
        void AddOrUpdatePublishers(AddOrUpdatePublishersRequest request);

        /// <summary>
        /// RemovePublishers
        /// </summary>
        /// <param name="request">RemovePublishers request</param>
        [OperationContract(IsOneWay = true, Action = "http://priririo.codeplex.com/configurationservice/RemovePublishers/")]
        void RemovePublishers(RemovePublishersRequest request);

        /// <summary>
        /// RemoveReceivePorts
        /// </summary>
        /// <param name="request">RemoveReceivePorts request</param>
        [OperationContract(IsOneWay = true, Action = "http://priririo.codeplex.com/configurationservice/RemoveReceivePorts/")]
        void RemoveReceivePorts(RemoveReceivePortsRequest request);

        #endregion

        /// <summary>
        /// One-way: the caller gets no reply and no fault, so a failed removal of all subscribers
        /// is invisible to the sender. The Action must match the request-reply contract's
        /// RemoveAllSubscribers so the same message can be sent to either endpoint.
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "http://priririo.codeplex.com/configurationservice/RemoveAllSubscribers/")]
        void RemoveAllSubscribers(RemoveAllSubscribersRequest request);

        /// <summary>
        /// One-way counterpart of RemoveAllPublishers; no reply or fault reaches the caller, and
        /// the Action must stay equal to the request-reply contract's.
        /// </summary>
        [OperationContract(IsOneWay = true, Action = "http://priririo.codeplex.com/configurationservice/RemoveAllPublishers/")]
        void RemoveAllPublishers(RemoveAllPublishersRequest request);
	}

	/// <summary>
	/// Separate contract holding the single-subscriber lookup. It has no WebGet or WebInvoke
	/// attribute, so it is reachable over SOAP only and not as a JSON web call. Its ReplyAction is
	/// the shared ACK action even though it returns a SubscriberInfo, so a client proxy expecting a
	/// dedicated response action will not match the reply; keep client and service contracts in
	/// step when changing it. The request type comes from the DataContracts.ConfigurationService
	/// namespace rather than the PririRio.DataContracts namespace imported for the other operations.
	/// </summary>
	[ServiceContract(Namespace = "http://priririo.codeplex.com/")]
    public interface IListConfigurationService
    {
        /// <summary>
        /// Get a subscriber
        /// </summary>
        /// <param name="request">GetSubscriber request</param>
        /// <returns>Return the subscriber</returns>
        [OperationContract(ReplyAction = "http://priririo.codeplex.com/ACK/",
            Action = "http://priririo.codeplex.com/configurationservice/GetSubscriber/")]
        SubscriberInfo GetSubscriber(DataContracts.ConfigurationService.GetSubscriberRequest request);
    }
}
