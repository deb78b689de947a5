using System.ServiceModel.Channels;

namespace PririRio.Messages.Interfaces
{
    /// <summary>
    /// A buffered WCF message that can be read more than once: each read of Message gives a new copy.
    /// </summary>
    public interface IMessage
    {
        string Action { get; }
        Message Message { get; }
        MessageBuffer MessageBuffer { get; }
        MessageProperties Properties { get; }
        string GetMessageVersionAsString();
    }
}
