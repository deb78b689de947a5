/*
 * Delivers a routed message to the endpoints listed in its routing header, choosing them by the
 * subscription's delivery mode, and then handles what each endpoint sends back.
 * ProcessRoutedMessage picks the endpoints and sends to them in parallel through
 * ProcessDestinationEndpoint. That method converts the message, starts the transport and blocks
 * until ProcessDeliveryTaskResult has handled the outcome by exchange type. Acks are checked for
 * faults, and two-way replies go to the header's reply endpoint or, if there is none, to a second
 * send port. The round-robin counters are static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Threading;
using PririRio.Transport.Interfaces;

namespace PririRio.Routing.SendPorts
{

    public class DynamicSendPort : ISendPort
    {
        /// <summary>
        /// Keyed by subscription Id and shared by every instance in the process, so the rotation
        /// for a subscription carries on from one message to the next rather than restarting for
        /// each port.
        /// </summary>
        private static RoundRobinIndexDictionary<string> RoundRobinIndexDictionary = new RoundRobinIndexDictionary<string>(4);

        /// <summary>
        /// The response send port and its flag are used only for TwoWay replies whose routing
        /// header names no reply endpoint.
        /// </summary>
        public DynamicSendPort(ILogger logger,
            IMessageConverter messageConverter, 
            ITransportManager transportManager,
            ISendPort responseSendPort,
            bool useResponseSendPort)
        {
            Logger = logger;
            MessageConverter = messageConverter;
            TransportManager = transportManager;
            ResponseSendPort = responseSendPort;
            UseResponseSendPort = useResponseSendPort;
        }

        public ILogger Logger { get; set; }

        IMessageConverter MessageConverter { get; set; }

        ITransportManager TransportManager { get; set; }

        ISendPort ResponseSendPort { get; set; }

        public bool UseResponseSendPort { get; set; }

        public void ProcessRoutedMessage(RoutedMessage routedMessage, Transaction transaction)
        {
            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Processing message with Action {0}", routedMessage.MessageWrapper.Action);

            var routingHeader = routedMessage.RoutingHeader;

            var responseEndpoint = routingHeader.ReplyEndpoint;

            var routedEndpoints = new List<EndpointInfo>();

            // Direct and Multicast both send to every request endpoint, while RoundRobin and
            // Random send to exactly one. A mode not listed here leaves the list empty.
            switch (routingHeader.SubscriptionDetail.DeliveryMode)
            {
                case DeliveryModeEnum.Direct:
                    routedEndpoints.AddRange(routingHeader.RequestEndpoints);
                    break;
                case DeliveryModeEnum.Multicast:
                    routedEndpoints.AddRange(routingHeader.RequestEndpoints);
                    break;
                case DeliveryModeEnum.RoundRobin:
                    // The counter for this subscription is given the current endpoint count, and
                    // the value it returns is used directly as the list index, so it must stay
                    // below that count.
                    var index = RoundRobinIndexDictionary.Increment(routingHeader.SubscriptionDetail.Id, routingHeader.RequestEndpoints.Count);
                    routedEndpoints.Add(routingHeader.RequestEndpoints[index]);
                    break;
                case DeliveryModeEnum.Random:
                    // A new generator is made for each message. Next(0, n) yields 0 to n-1, so
                    // with three endpoints the index is 0, 1 or 2. With no endpoints Next returns
                    // 0 and the indexing throws.
                    var random = new Random();
                    var randomIndex = random.Next(0, routingHeader.RequestEndpoints.Count);
                    routedEndpoints.Add(routingHeader.RequestEndpoints[randomIndex]);
                    break;
            }
            // Reads the first chosen endpoint, so an empty selection fails here with an index
            // exception before anything is sent.
            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "DeliveryMode: {0}; Endpoint Count: {1}; First EndpointAddress: {2}", routingHeader.SubscriptionDetail.DeliveryMode, routedEndpoints.Count, routedEndpoints[0].Address);

            TransactionInfo transactionInfo = null;
            
            Parallel.ForEach(routedEndpoints, (requestEndpoint) =>
            {
                // Only direct mode builds a TransactionInfo per endpoint; other modes reuse the
                // first one built, so every endpoint after the first shares that endpoint's scope
                // option. Each endpoint keeps the one it took in a local, whatever other threads assign.
                var endpointTransactionInfo = transactionInfo;
                if (endpointTransactionInfo == null || routingHeader.SubscriptionDetail.DeliveryMode == DeliveryModeEnum.Direct)
                {
                    endpointTransactionInfo = new TransactionInfo(transaction, requestEndpoint.TransactionScopeOption);
                    transactionInfo = endpointTransactionInfo;
                }
                // Parallel.ForEach waits for every endpoint send to complete; an exception from any
                // endpoint ends up in an AggregateException thrown to the caller.
                ProcessDestinationEndpoint(routedMessage, transaction, routingHeader, responseEndpoint, endpointTransactionInfo, requestEndpoint);
            }
            );

        }

        private void ProcessDestinationEndpoint(RoutedMessage routedMessage, Transaction transaction, RoutingHeader routingHeader,
            EndpointInfo responseEndpoint, TransactionInfo transactionInfo, EndpointInfo requestEndpoint)
        {
            try
            {

                Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Transporting message with Action {0} to endpoint {1}", routedMessage.MessageWrapper.Action, requestEndpoint.Address);

                var senderClient = TransportManager.GetOrCreateClient(requestEndpoint);

                // The endpoint decides whether the routing header travels inside the converted WCF
                // message.
                var request = MessageConverter.ToMessage(routedMessage, requestEndpoint.AddRoutingHeader);

                var messageData = new MessageData(routingHeader.CorrelationId, request.Headers.Action, String.Empty,
                    requestEndpoint.Address, String.Empty,
                    MessageEventEnum.Info, LogLevelEnum.Debug);

                Logger.Log(MethodInfo.GetCurrentMethod(), messageData);

                var deliveryTask = senderClient.StartTransportMessage(request, transactionInfo);


                // The continuation runs after delivery, and this Wait blocks the parallel worker
                // until it finishes. Each endpoint's ack check or reply forwarding therefore
                // completes before ProcessRoutedMessage returns, and any exception from it reaches
                // the catch below.
                deliveryTask.ContinueWith(
                    t =>
                    {
                        // Rethrows a faulted or canceled delivery as an AggregateException, so a
                        // failed send never reaches the exchange-type handling.
                        t.Wait();
                        ProcessDeliveryTaskResult(routedMessage, transaction, routingHeader, responseEndpoint ,
                            ref transactionInfo, requestEndpoint, request, t);
                    },
                    TaskContinuationOptions.AttachedToParent).Wait();
            }
            catch (Exception ex)
            {
                // Logged here for each endpoint, then rethrown so Parallel.ForEach gathers it.
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);
                throw;
            }
        }
        /// <summary>
        /// Dispatches on the endpoint's exchange type: one-way kinds need nothing after the send,
        /// TwoWayAck checks the reply for a fault, and TwoWay forwards the reply.
        /// </summary>
        private void ProcessDeliveryTaskResult(RoutedMessage routedMessage, Transaction transaction, RoutingHeader routingHeader,
            EndpointInfo responseEndpoint, ref TransactionInfo transactionInfo, EndpointInfo requestEndpoint, System.ServiceModel.Channels.Message request,
            Task deliveryTask)
        {
            switch (requestEndpoint.ExchangeType)
            {
                case ExchangeTypeEnum.OneWay:
                case ExchangeTypeEnum.OneWayForward:
                    break;
                case ExchangeTypeEnum.TwoWayAck:
                    ProcessAck(deliveryTask, routingHeader, request, requestEndpoint);
                    break;
                case ExchangeTypeEnum.TwoWay:
                    ProcessResponse(deliveryTask, routingHeader, responseEndpoint, transaction);
                    break;
            }

        }

        /// <summary>
        /// The reply is only inspected, never forwarded. A fault reply is logged as an error record
        /// and turned into an exception that fails this endpoint's delivery.
        /// </summary>
        private void ProcessAck(Task deliveryTask, RoutingHeader routingHeader, System.ServiceModel.Channels.Message request, EndpointInfo requestEndpoint)
        {
            var result = deliveryTask.GetTaskWithResult<System.ServiceModel.Channels.Message>();

            if (result.Result.IsFault)
            {
                var messageData = new MessageData(routingHeader.CorrelationId, request.Headers.Action, String.Empty,
                    requestEndpoint.Address, "TwoWayAck message delivery failure due to fault exception received from subscriber",
                    MessageEventEnum.Info, LogLevelEnum.Error);

                Logger.Log(MethodInfo.GetCurrentMethod(), messageData);
                throw new Exception("TwoWayAck message delivery failure due to fault exception received from subscriber");
            }
        }

        /// <summary>
        /// Sends the reply to the header's reply endpoint when one is set, or otherwise through the
        /// response send port when that is enabled and present. With neither, the reply is dropped
        /// without logging.
        /// </summary>
        private void ProcessResponse(Task deliveryTask, RoutingHeader routingHeader, EndpointInfo responseEndpoint, Transaction transaction)
        {
            var result = deliveryTask.GetTaskWithResult<System.ServiceModel.Channels.Message>();
            var response = result.Result;

            if (responseEndpoint != null)
            {
                if (responseEndpoint.AddRoutingHeader)
                {
                    routingHeader.MarkAsResponse();
                    response.AddRoutingHeader(routingHeader);
                }

                var senderClient = TransportManager.GetOrCreateClient(responseEndpoint);

                // The reply gets its own TransactionInfo, built from the reply endpoint's scope
                // option. The send is waited for so that its failure surfaces here.
                var transactionInfo = new TransactionInfo(transaction, responseEndpoint.TransactionScopeOption);
                senderClient.StartTransportMessage(response, transactionInfo).Wait();
            }
            else if (UseResponseSendPort && ResponseSendPort != null)
            {
                // The reply is wrapped with the request's routing header and passed on under the
                // same transaction.
                var responseEnvelope = new RoutedMessage(response, routingHeader);
                ResponseSendPort.ProcessRoutedMessage(responseEnvelope, transaction);
            }
        }

    }
}
