/*
 * Declares an asynchronous entry point that accepts a raw channel message together with the
 * transaction it belongs to.
 */
using System.ServiceModel.Channels;
using System.Transactions;
using System.Threading.Tasks;

namespace PririRio.Routing.Interfaces
{
    public interface IRouter
    {
        #region Public Methods

        Task StartTransportMessage(Message message, Transaction transaction);

        #endregion
    }
}
