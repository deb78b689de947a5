using PririRio.DataContracts;
using System.ServiceModel.Channels;

namespace PririRio.Routing.Interfaces
{
    /// <summary>
    /// Converts between WCF messages and routed messages, which pair a message with its routing
    /// header.
    /// </summary>
    public interface IMessageConverter
    {
        #region Public Methods

        /// <summary>
        ///     Converts from <see cref="RoutedMessage" /> to <see cref="Message" />
        ///     Adds a routing header to the message.
        /// </summary>
        Message ToMessage(RoutedMessage routedMessage);

        /// <summary>
        ///     Converts from <see cref="RoutedMessage" /> to <see cref="Message" />
        ///     If addRoutingHeader is true, then a routing header is added to the message.
        /// </summary>
        Message ToMessage(RoutedMessage routedMessage, bool addRoutingHeader);

        /// <summary>
        /// Builds a routed message from a WCF message.
        /// </summary>
        RoutedMessage FromMessage(Message message);

        #endregion
    }
}
