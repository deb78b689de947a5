/*
 * Exposes one WCF service object for one-way and two-way (plain and acknowledged) contracts using
 * Begin/End asynchronous pairs. Each Begin method hands the Message to the injected
 * IMessageHandler and wraps the returned Task with a ToAsync extension. Each End method casts the
 * IAsyncResult back to a Task and throws a "Delivery Failure" exception naming the incoming action
 * when the cast fails or the task faulted. The two-way End methods otherwise return the reply
 * Message.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using PririRio.Transport.Interfaces;

namespace PririRio.ServiceBus 
{
    /// <summary>
    /// Single instance with Multiple concurrency means one ClientService, and so one
    /// MessageHandler, serves all calls concurrently.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single, 
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ClientService : IOneWay, ITwoWay, ITwoWayAck
    {
        public ClientService(string id, IMessageHandler messageHandler)
        {
            Id = id;
            MessageHandler = messageHandler;
        }

        public string Id { get; set; }

        private IMessageHandler MessageHandler { get; set; }

        IAsyncResult IOneWay.BeginProcessMessage(Message message, AsyncCallback callback, object state)
        {
            return MessageHandler.ProcessMessageAsync(message, null).ToAsync(callback, state);
        }

        void IOneWay.EndProcessMessage(IAsyncResult asyncResult)
        {
            // The cast succeeds only if Begin returned the Task itself; otherwise task is null and
            // the call is reported as a failure with no inner exception.
            var task = asyncResult as Task;

            if (task == null || task.Exception != null)
            {
                // The action is read from OperationContext.Current at End time, so it refers to
                // the incoming message of the current operation.
                var exception = new Exception(string.Format("Delivery Failure on message with action {0}", OperationContext.Current.IncomingMessageHeaders.Action), task == null ? null : task.Exception);
                
                throw exception;
            }
        }

        IAsyncResult ITwoWay.BeginProcessRequest(Message message, AsyncCallback callback, object state)
        {
            return MessageHandler.ProcessRequestAsync(message, null).ToAsync(callback, state);
        }

        Message ITwoWay.EndProcessRequest(IAsyncResult asyncResult)
        {
            // Same contract as EndProcessMessage, but the task must be a Task<Message> so its
            // Result can be returned as the reply.
            var task = asyncResult as Task<Message>;
            
            if (task == null || task.Exception != null)
            {
                var exception = new Exception(string.Format("Delivery Failure on message with action {0}", OperationContext.Current.IncomingMessageHeaders.Action), task == null ? null : task.Exception);
                
                throw exception;
            }

            return task.Result;
        }

        IAsyncResult ITwoWayAck.BeginProcessRequest(Message message, AsyncCallback callback, object state)
        {
            // Uses the same handler call as ITwoWay, so both two-way contracts process requests
            // identically.
            return MessageHandler.ProcessRequestAsync(message, null).ToAsync(callback, state);
        }

        Message ITwoWayAck.EndProcessRequest(IAsyncResult asyncResult)
        {
            var task = asyncResult as Task<Message>;

            if (task == null || task.Exception != null)
            {
                var exception = new Exception(string.Format("Delivery Failure on message with action {0}", OperationContext.Current.IncomingMessageHeaders.Action), task == null ? null : task.Exception);

                throw exception;
            }

            return task.Result;
        }
    }
}
