/*
 * Carries a message's id, action and topic; private setters fix them once the constructor sets
 * them.
 */
using System;
namespace PririRio.ServiceBus
{
    public class MessageContext
    {
        public MessageContext(Guid messageId, string action, string topic)
        {
            MessageId = messageId;
            Action = action;
            Topic = topic;
        }

        public Guid MessageId { get; private set; }
        public string Action { get; private set; }
        public string Topic { get; private set; }
    }
}
