/*
 * Collects the XML namespace used by the data contracts and the SOAP action strings built from it.
 * Each action is a compile-time concatenation, so changing the namespace or the configuration
 * service prefix changes every action derived from it. Both ends of an exchange must compile
 * against the same values for actions to match.
 */
namespace PririRio.DataContracts
{
    /// <summary>
    /// Contains constants used by PririRio.
    /// </summary>
    public class StringConstants
    {
        /// <summary>
        /// Used as the Namespace of the DataContract attributes, so changing it changes the
        /// serialized XML names and breaks exchange with parties still using the old value.
        /// </summary>
        public const string PririRioNamespace = "http://priririo.codeplex.com/";
        /// <summary>
        /// Built directly on the namespace, outside the configuration service prefix.
        /// </summary>
        public const string PririRioAckAction = PririRioNamespace + "ACK/";

        /// <summary>
        /// Every action from here down except PersistenceMessageAction starts with this prefix.
        /// </summary>
        public const string ConfigurationServiceActionPrefix = PririRioNamespace + "configurationservice/";
        public const string ConfigurationServiceResponseAction =
            ConfigurationServiceActionPrefix + "ConfigurationServiceResponse/";
        public const string RemoveAllSubscribersAction = ConfigurationServiceActionPrefix + "RemoveAllSubscribers/";
        public const string RemoveAllPublishersAction = ConfigurationServiceActionPrefix + "RemoveAllPublishers/";
        public const string AddOrUpdateAction = ConfigurationServiceActionPrefix + "AddOrUpdate/";

        public const string GetSubscriberConfigurationAction = ConfigurationServiceActionPrefix + "GetSubscriberConfiguration/";
        public const string GetSubscriberConfigurationResponseAction = ConfigurationServiceActionPrefix + "GetSubscriberConfigurationResponse/";
        public const string AddOrUpdateSubscribersAction = ConfigurationServiceActionPrefix + "AddOrUpdateSubscribers/";
        /// <summary>
        /// The action text ends in RemoveSubscriberInfos, not the constant's name, so match on the
        /// value.
        /// </summary>
        public const string RemoveSubscribersAction = ConfigurationServiceActionPrefix + "RemoveSubscriberInfos/";
        public const string RemoveSubscriptionsAction = ConfigurationServiceActionPrefix + "RemoveSubscriptions/";
        public const string GetPublisherConfigurationAction = ConfigurationServiceActionPrefix + "GetPublisherConfiguration/";
        public const string GetPublisherConfigurationResponseAction = ConfigurationServiceActionPrefix + "GetPublisherConfigurationResponse/";
        public const string AddOrUpdatePublishersAction = ConfigurationServiceActionPrefix + "AddOrUpdatePublishers/";
        public const string AddOrUpdatePublishersResponseAction = ConfigurationServiceActionPrefix + "AddOrUpdatePublishersResponse/";
        public const string RemovePublishersAction = ConfigurationServiceActionPrefix + "RemovePublishers/";
        public const string RemoveReceivePortsAction = ConfigurationServiceActionPrefix + "RemoveReceivePorts/";

        /// <summary>
        /// Like the ack action, it sits directly under the namespace rather than under the
        /// configuration service prefix.
        /// </summary>
        public const string PersistenceMessageAction = PririRioNamespace + "PersistenceMessage/";

        public const string GetSubscriberAction = ConfigurationServiceActionPrefix + "GetSubscriber/";
    }
}
