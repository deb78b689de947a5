using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.DataContracts;
using PririRio.Messages.Interfaces;

namespace PririRio.Messages
{
    /// <summary>
    /// A message on its way through the processors. The routing headers carry the context's
    /// ProcessingData, so a header stored or sent on shows the context's direction.
    /// </summary>
    public class MessageContext : IMessageContext
    {
        private readonly ConcurrentDictionary<string, object> _properties = new ConcurrentDictionary<string, object>();
        private List<RoutingHeader> _routingHeaders = new List<RoutingHeader>();

        public MessageContext(IMessage requestMessage, ProcessingData processingData, IEnumerable<RoutingHeader> routingHeaders,
            Transaction transaction, TaskCompletionSource<Message> publisherTcs, EvaluationResult evaluationResult, ReceivePortInfo receivePortInfo)
        {
            RequestMessage = requestMessage;
            ProcessingData = processingData;
            Transaction = transaction;
            PublisherTcs = publisherTcs;
            EvaluationResult = evaluationResult;
            ReceivePortInfo = receivePortInfo;
            if (routingHeaders != null)
            {
                foreach (var routingHeader in routingHeaders.Where(rh => rh != null))
                {
                    SetRoutingHeaderInternal(routingHeader);
                }
            }
        }

        public IMessage Message { get { return ResponseMessage ?? RequestMessage; } }
        public IMessage RequestMessage { get; private set; }
        public IMessage ResponseMessage { get; set; }
        public ProcessingData ProcessingData { get; private set; }
        public IEnumerable<RoutingHeader> RoutingHeaders { get { return _routingHeaders; } }
        public EvaluationResult EvaluationResult { get; set; }
        public ReceivePortInfo ReceivePortInfo { get; private set; }
        public Transaction Transaction { get; private set; }
        public TaskCompletionSource<Message> PublisherTcs { get; private set; }
        public Exception Exception { get; set; }

        /// <summary>
        /// A publisher waiting for a reply cannot be answered without a subscriber, so for it no
        /// subscriptions is an error; other messages are discarded.
        /// </summary>
        public bool ThrowOnNoSubscriptions { get { return ProcessingData.IsPublisherRequestResponse; } }

        private void SetRoutingHeaderInternal(RoutingHeader routingHeader)
        {
            routingHeader.ProcessingData = ProcessingData;
            _routingHeaders.Add(routingHeader);
        }

        /// <summary>
        /// Replaces the routing headers with this one; null leaves none.
        /// </summary>
        public void SetRoutingHeader(RoutingHeader routingHeader)
        {
            _routingHeaders = new List<RoutingHeader>();
            if (routingHeader != null)
            {
                SetRoutingHeaderInternal(routingHeader);
            }
        }

        /// <summary>
        /// Replaces the routing headers with one per delivery info.
        /// </summary>
        public void SetRoutingHeaders(IEnumerable<DeliveryInfo> deliveryInfos)
        {
            _routingHeaders = new List<RoutingHeader>();
            foreach (var deliveryInfo in deliveryInfos)
            {
                SetRoutingHeaderInternal(new RoutingHeader(ProcessingData, deliveryInfo));
            }
        }

        public bool IsCorrelatedSubscriberEndpoint()
        {
            return _routingHeaders.Any(rh => rh.DestinationEndpoint != null && rh.DestinationEndpoint.IsCorrelated);
        }

        /// <summary>
        /// Required joins the context's transaction when it has one; otherwise the option applies
        /// as given.
        /// </summary>
        public TransactionScope CreateTransactionScope(TransactionScopeOption transactionScopeOption)
        {
            if (transactionScopeOption == TransactionScopeOption.Required && Transaction != null)
            {
                return new TransactionScope(Transaction);
            }
            return new TransactionScope(transactionScopeOption);
        }

        public bool GetProperty(string key, out object value)
        {
            return _properties.TryGetValue(key, out value);
        }

        public void SetProperty(string key, object value)
        {
            _properties[key] = value;
        }

        /// <summary>
        /// Takes over the properties of the request a response or fault answers (such as the
        /// queue entry id and the delivery attempts).
        /// </summary>
        internal void CopyProperties(MessageContext request)
        {
            foreach (var property in request._properties)
            {
                _properties[property.Key] = property.Value;
            }
        }

        /// <summary>
        /// Rolls back the transaction and fails the publisher's task with the context's exception.
        /// </summary>
        public void Abort()
        {
            if (Transaction != null && Transaction.TransactionInformation.Status == TransactionStatus.Active)
            {
                Transaction.Rollback(Exception);
            }
            if (PublisherTcs != null)
            {
                if (Exception != null)
                {
                    PublisherTcs.TrySetException(Exception);
                }
                else
                {
                    PublisherTcs.TrySetCanceled();
                }
            }
        }

        public override string ToString()
        {
            return string.Format("Action: {0}; {1}; RoutingHeaders: {2}", Message == null ? null : Message.Action, ProcessingData, _routingHeaders.Count);
        }
    }
}
