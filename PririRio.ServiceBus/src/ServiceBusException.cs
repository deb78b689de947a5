/*
 * Event arguments pairing a request message with the message that reports its failure; both stay
 * settable after construction.
 */
using System;
using System.ServiceModel.Channels;

namespace PririRio.ServiceBus
{
    public class ServiceBusException : EventArgs
    {
        public ServiceBusException(Message requestMessage, Message exceptionMessage)
        {
            RequestMessage = requestMessage;
            ExceptionMessage = exceptionMessage;
        }

        public Message RequestMessage { get; set; }
        public Message ExceptionMessage { get; set; }
    }
}
