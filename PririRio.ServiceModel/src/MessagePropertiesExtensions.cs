using System.ServiceModel.Channels;
using PririRio.DataContracts;

namespace PririRio.ServiceModel
{
    public static class MessagePropertiesExtensions
    {
        public const string TopicHeaderPropertyName = "TopicHeader";
        public const string PublisherReceivePortInfoPropertyName = "PublisherReceivePortInfo";

        /// <summary>
        /// The topic header kept in the message properties, or null when there is none.
        /// </summary>
        public static object GetTopicHeader(this MessageProperties properties)
        {
            object topicHeader;
            properties.TryGetValue(TopicHeaderPropertyName, out topicHeader);
            return topicHeader;
        }

        /// <summary>
        /// Stamps the message with the publisher and receive port it arrived through.
        /// </summary>
        public static void SetPublisherReceivePortInfo(this MessageProperties properties, PublisherReceivePortInfo publisherReceivePortInfo)
        {
            properties[PublisherReceivePortInfoPropertyName] = publisherReceivePortInfo;
        }

        /// <summary>
        /// The address the message was received on (its Via), or null.
        /// </summary>
        public static string GetReceiveAddress(this MessageProperties properties)
        {
            return properties.Via == null ? null : properties.Via.ToString();
        }
    }
}
