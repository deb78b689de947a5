#region Using Directives

using System.ServiceModel;
using System.ServiceModel.Channels;


#endregion

namespace PririRio.Transport.Interfaces
{
    /// <summary>
    /// Contains the return message for Request-Acknowledge Sync calls.
    /// </summary>
    [MessageContract(
        WrapperName = "PririRioAck",
        WrapperNamespace = "http://priririo.codeplex.com/ACK/")]
    public class PririRioAck
    {
        /// <summary>
        /// Handy generator for ack messages.
        /// </summary>
        /// <param name="messageVersion">Version of Message to make.</param>
        /// <returns>The correct ack message.</returns>
        public static Message CreateMessage(
            MessageVersion messageVersion)
        {
            // The action string matches the wrapper namespace above, so receivers can tell an ack
            // from a real reply by action alone. The body is an empty PririRioAck, serialized as
            // just the wrapper element.
            return Message.CreateMessage(
                messageVersion,
                @"http://priririo.codeplex.com/ACK/",
                new PririRioAck());
        }
    }
}
