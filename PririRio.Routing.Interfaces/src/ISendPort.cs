/*
 * Declares a contract for processing one routed message under a given transaction.
 */
using System.Transactions;

namespace PririRio.Routing.Interfaces
{
    public interface ISendPort
    {
        #region Public Methods

        void ProcessRoutedMessage(RoutedMessage routedMessage, Transaction transaction);

        #endregion
    }
}
