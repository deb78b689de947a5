/*
 * Contract for one message in flight: its request and optional response, routing headers,
 * processing data, transaction, evaluation result and the publisher's completion source. It also
 * offers a property bag and Abort for failure.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.DataContracts;

namespace PririRio.Messages.Interfaces
{
    /// <summary>
    /// One message on its way through the processors, with its routing headers, processing data,
    /// transaction and the publisher's completion source.
    /// </summary>
    public interface IMessageContext
    {
        /// <summary>
        /// MessageContext returns the response once one is set, and the request otherwise.
        /// </summary>
        IMessage Message { get; }
        IMessage RequestMessage { get; }
        IMessage ResponseMessage { get; set; }
        ProcessingData ProcessingData { get; }
        IEnumerable<RoutingHeader> RoutingHeaders { get; }
        EvaluationResult EvaluationResult { get; set; }
        ReceivePortInfo ReceivePortInfo { get; }
        Transaction Transaction { get; }
        TaskCompletionSource<Message> PublisherTcs { get; }
        Exception Exception { get; set; }
        bool ThrowOnNoSubscriptions { get; }

        /// <summary>
        /// In MessageContext, both setters replace all existing headers and stamp each new one with
        /// the context's ProcessingData.
        /// </summary>
        void SetRoutingHeader(RoutingHeader routingHeader);
        void SetRoutingHeaders(IEnumerable<DeliveryInfo> deliveryInfos);
        bool IsCorrelatedSubscriberEndpoint();
        TransactionScope CreateTransactionScope(TransactionScopeOption transactionScopeOption);
        bool GetProperty(string key, out object value);
        void SetProperty(string key, object value);
        /// <summary>
        /// MessageContext rolls back an active transaction, then faults the publisher's task with
        /// Exception, or cancels it when Exception is null.
        /// </summary>
        void Abort();
    }
}
