/*
 * Hands each incoming message to event subscribers on a background task, then replies with an
 * acknowledgement message. All three public entry points pass the message to Process and ignore
 * the transaction and subscriber id. Subscribers attach through a lock-free event accessor.
 * Process reads the subscriber list when the task runs, calls each subscriber once, and returns an
 * acknowledgement built from the incoming message's version.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.ServiceModel.Channels;
using Message = System.ServiceModel.Channels.Message;
using PririRio.ServiceBus;
using System.ServiceModel;
using System.Threading.Tasks;
using PririRio.Transport.Interfaces;

namespace PririRio.TestClient
{
    public class MessageHandler : IMessageHandler
    {
        #region properties

        public string Id { get; set; }

        private EventHandler<MessageEventArgs> _onMessageReceived;
        public event EventHandler<MessageEventArgs> OnMessageReceived
        {
            add
            {
                // The compare-exchange loop keeps concurrent adds from losing a subscriber: if
                // another thread replaced the delegate between the read and the swap, the swap
                // fails and the loop retries with the newer delegate.
                EventHandler<MessageEventArgs> handler = _onMessageReceived;
                EventHandler<MessageEventArgs> comparand;
                do
                {
                    comparand = handler;
                    EventHandler<MessageEventArgs> newComparand =
                        (EventHandler<MessageEventArgs>)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange(ref _onMessageReceived, newComparand, comparand);
                } while (handler != comparand);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove so a concurrent add or remove is
                // not overwritten.
                EventHandler<MessageEventArgs> handler = _onMessageReceived;
                EventHandler<MessageEventArgs> comparand;
                do
                {
                    comparand = handler;
                    EventHandler<MessageEventArgs> newComparand =
                        (EventHandler<MessageEventArgs>)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange(ref _onMessageReceived, newComparand, comparand);
                } while (handler != comparand);
            }
        }
        #endregion

        #region module methods
        /// <summary>
        /// The task produced by Process is returned as a plain Task, so this caller gets no access
        /// to the acknowledgement message.
        /// </summary>
        public Task ProcessMessageAsync(Message message, System.Transactions.Transaction transaction)
        {
            return Process(message);
        }

        public Task<Message> ProcessRequestWithAck(string subscriberId, Message message, System.Transactions.Transaction transaction)
        {
            return Process(message);
        }

        public Task<Message> ProcessRequestAsync(Message message, System.Transactions.Transaction transaction)
        {
            return Process(message);
        }

        private Task<Message> Process(Message message)
        {
            // This runs before StartNew because OperationContext.Current belongs to the calling
            // thread.
            PririRio.ServiceModel.OperationContextExtensions.CopyMessageContext(OperationContext.Current);

            return Task<Message>.Factory.StartNew(() =>
            {
                if (_onMessageReceived != null)
                {
                    if (_onMessageReceived.GetInvocationList().Length > 0)
                    {
                        foreach (var handler in _onMessageReceived.GetInvocationList())
                        {//can't let a incorrectly behaved subscriber prevent other subscribers from receiving notice
                            try
                            {
                                // DynamicInvoke wraps a subscriber's exception in a
                                // TargetInvocationException, and the empty catch below discards
                                // it.
                                handler.DynamicInvoke(this, new MessageEventArgs(message));
                            }
                            catch { }
                        }
                    }
                }
                // The acknowledgement is returned even when there are no subscribers or when every
                // subscriber threw.
                return PririRioAck.CreateMessage(message.Version);
            });
        }
        #endregion
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(Message message)
        {
            Message = message;
        }
        public Message Message { get; set; }
    }
}
