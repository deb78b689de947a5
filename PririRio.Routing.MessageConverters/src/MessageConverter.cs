/*
 * Converts between WCF Message objects and RoutedMessage values by moving a RoutingHeader in and
 * out of the message headers under a fixed name and namespace. FromMessage lifts the header out
 * into the RoutedMessage, and ToMessage can write it back onto the wrapped message.
 */
using System.ServiceModel.Channels;
using PririRio.DataContracts;
using PririRio.Routing.Interfaces;

namespace PririRio.Routing.MessageConverters
{
    public class MessageConverter : IMessageConverter
    {
        public Message ToMessage(RoutedMessage routedMessage)
        {
            // Defaults to writing the routing header back.
            return ToMessage(routedMessage, true);
        }

        public Message ToMessage(RoutedMessage routedMessage, bool addRoutingHeader)
        {
            Message message = routedMessage.MessageWrapper.Message;
            // A null RoutingHeader, or addRoutingHeader false, returns the wrapped message
            // unchanged.
            if (routedMessage.RoutingHeader != null)
            {
                if (addRoutingHeader)
                {
                    MessageHeader messageHeader = MessageHeader.CreateHeader("RoutingHeader", "http://priririo.codeplex.com/", routedMessage.RoutingHeader);
                    // Adds to the wrapped Message object's own headers.
                    message.Headers.Add(messageHeader);
                }
            }
            return message;
        }

        public RoutedMessage FromMessage(Message message)
        {
            int headerIndex = message.Headers.FindHeader("RoutingHeader", "http://priririo.codeplex.com/");
            RoutingHeader routingHeader = null;
            // FindHeader gives a negative index when absent, leaving the RoutedMessage with a null
            // header.
            if (headerIndex >= 0)
            {
                routingHeader = message.Headers.GetHeader<RoutingHeader>(headerIndex);
                // Removed after reading, so the returned message no longer carries it.
                message.Headers.RemoveAt(headerIndex);
            }
            return new RoutedMessage(message, routingHeader);
        }
    }
}
