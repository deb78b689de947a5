using System.ServiceModel.Channels;
using PririRio.DataContracts;
using PririRio.Messages.Interfaces;
using PririRio.ServiceModel;
using PririRio.Utilities;

namespace PririRio.Messages
{
    /// <summary>
    /// Holds a message as a buffer, so it can be evaluated, stored and sent more than once; each
    /// read of Message gives a new copy.
    /// </summary>
    public class BufferedMessage : IMessage
    {
        public BufferedMessage(Message message, int maxBufferSize)
        {
            Action = message.Headers.Action;
            Version = message.Version;
            Properties = new MessageProperties(message.Properties);
            // A topic sent as a SOAP header is kept in the properties, where the evaluators look.
            var topicHeaderIndex = message.Headers.FindHeader("TopicHeader", StringConstants.PririRioNamespace);
            if (topicHeaderIndex >= 0 && Properties.GetTopicHeader() == null)
            {
                Properties[MessagePropertiesExtensions.TopicHeaderPropertyName] = message.Headers.GetHeader<TopicHeader>(topicHeaderIndex);
            }
            MessageBuffer = message.CreateBufferedCopy(maxBufferSize);
        }

        public string Action { get; private set; }

        public MessageVersion Version { get; private set; }

        public MessageProperties Properties { get; private set; }

        public MessageBuffer MessageBuffer { get; private set; }

        public Message Message
        {
            get { return MessageBuffer.CreateMessage(); }
        }

        public string GetMessageVersionAsString()
        {
            return Conversions.ConvertWithTypeConverter<MessageVersion, string>(Version);
        }
    }
}
