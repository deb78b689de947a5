/*
 * Declares how routed responses are handled inside a transaction and how a task yielding the
 * response message for a correlation id is obtained.
 */
using System;
using System.Threading.Tasks;
using System.ServiceModel.Channels;
using System.Transactions;

namespace PririRio.Routing.Interfaces
{
    public interface IResponseManager
    {
        #region Public Methods

        void HandleResponse(RoutedMessage routedMessage, Transaction transaction);

        Task<Message> CreateResponseHandler(RoutedMessage routedMessage, Guid correlationId);

        #endregion
    }
}
