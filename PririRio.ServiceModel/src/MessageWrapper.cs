using System;
using System.ServiceModel.Channels;

namespace PririRio.ServiceModel
{
    /// <summary>
    /// Holds a message for routing. With useBuffer the message is copied into a buffer of at most
    /// maxBufferSize bytes and every read of Message gives a fresh copy, so it can be sent more
    /// than once; without it Message is the original and can be read once.
    /// </summary>
    public class MessageWrapper : IDisposable
    {
        private readonly Message _message;

        public MessageWrapper(Message message, bool useBuffer, int maxBufferSize)
        {
            Action = message.Headers.Action;
            Version = message.Version;
            if (useBuffer)
            {
                MessageBuffer = message.CreateBufferedCopy(maxBufferSize);
            }
            else
            {
                _message = message;
            }
        }

        public string Action { get; private set; }

        public MessageVersion Version { get; private set; }

        public MessageBuffer MessageBuffer { get; private set; }

        public Message Message
        {
            get { return MessageBuffer != null ? MessageBuffer.CreateMessage() : _message; }
        }

        public void Dispose()
        {
            if (MessageBuffer != null)
            {
                MessageBuffer.Close();
            }
            else
            {
                _message.Close();
            }
        }
    }
}
