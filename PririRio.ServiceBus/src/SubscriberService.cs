/*
 * Adapts a message handler to WCF's one-way and two-way asynchronous service contracts. Each Begin
 * method hands the incoming message and the current transaction to the handler, then wraps the
 * returned task as an IAsyncResult for WCF. The matching End method reads that task back,
 * returning the reply in the two-way case, and turns a fault into an exception naming the message
 * action.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.Transport.Interfaces;


namespace PririRio.ServiceBus
{
    /// <summary>
    /// A single instance serves all calls concurrently, so the one handler it wraps receives
    /// overlapping calls from multiple threads.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SubscriberService : IOneWay, ITwoWay
    {
        public SubscriberService(IMessageHandler messageHandler)
        {
            MessageHandler = messageHandler;
        }

        private IMessageHandler MessageHandler { get; set; }

        #region Implementation of IOneWay

        IAsyncResult IOneWay.BeginProcessMessage(Message message, AsyncCallback callback, Object state)
        {
            // Transaction.Current is read when WCF invokes the operation, so whatever transaction
            // is ambient then, or null if none, reaches the handler.
            return MessageHandler.ProcessMessageAsync(message, Transaction.Current).ToAsync(callback, state);
        }

        void IOneWay.EndProcessMessage(IAsyncResult asyncResult)
        {
            var task = asyncResult as Task;

            // End expects the IAsyncResult from Begin to be the task itself; any other object is
            // reported as a delivery failure with no inner exception.
            if (task == null || task.Exception != null)
            {
                var exception = new Exception(
                    string.Format("Delivery Failure on message with action {0}", OperationContext.Current.IncomingMessageHeaders.Action), 
                    (task == null) ? null : task.Exception);
                throw exception;
            }
        }
        #endregion

        #region Implementation of ITwoWay

        IAsyncResult ITwoWay.BeginProcessRequest(Message message, AsyncCallback callback, Object state)
        {
            return MessageHandler.ProcessRequestAsync(message, Transaction.Current).ToAsync(callback, state);
        }

        Message ITwoWay.EndProcessRequest(IAsyncResult asyncResult)
        {
            var task = asyncResult as Task<Message>;
            // Same check as the one-way path, with the faulted task's AggregateException becoming
            // the inner exception of the thrown one.
            if (task == null || task.Exception != null)
            {
                var exception = new Exception(
                    string.Format("Delivery Failure on message with action {0}", OperationContext.Current.IncomingMessageHeaders.Action),
                    (task == null) ? null : task.Exception);
                throw exception;
            }
            // Only reached for a task with no exception, whose Result is the reply message sent
            // back to the caller.
            return task.Result;
        }
        #endregion
    }
}
