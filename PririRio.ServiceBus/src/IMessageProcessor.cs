/*
 * Defines a handler that processes a message inside a transaction and sends any replies through a
 * callback.
 */
using System.Transactions;

namespace PririRio.ServiceBus
{
    public interface IMessageProcessor
    {
        void ProcessMessage(object message, Transaction transaction, System.Action<object> responseCallback);
    }
}
