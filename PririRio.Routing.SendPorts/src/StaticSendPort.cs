/*
 * Sends every routed message to one configured request endpoint and, for two-way exchanges, passes
 * the reply on to a configured reply endpoint. ProcessRoutedMessage converts the message and
 * starts the send, then attaches a continuation that uses ProcessDeliveryTaskResult to check acks
 * or forward replies by exchange type. The continuation is not waited for, so the method returns
 * once the send has started. Errors after that point do not reach its catch block.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Transactions;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Threading;
using PririRio.Transport.Interfaces;

namespace PririRio.Routing.SendPorts
{
    public class StaticSendPort : ISendPort
    {

        public StaticSendPort(ILogger logger,
            IMessageConverter messageConverter, 
            ITransportManager transportManager, 
            IStaticSendPortConfiguration staticSendPortConfiguration)
        {
            Logger = logger;
            MessageConverter = messageConverter;
            TransportManager = transportManager;
            Configuration = staticSendPortConfiguration;
        }

        public ILogger Logger { get; set; }

        ITransportManager TransportManager { get; set; }

        IMessageConverter MessageConverter { get; set; }

        IStaticSendPortConfiguration Configuration { get; set; }


        public void ProcessRoutedMessage(RoutedMessage routedMessage, Transaction transaction)
        {
            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Processing message with Action {0}", routedMessage.MessageWrapper.Action);

            try
            {
                var requestEndpoint = Configuration.RequestEndpoint;
                var responseEndpoint = Configuration.ReplyEndpoint;
                var routingHeader = routedMessage.RoutingHeader;

                // When the routing header travels with the request, its ReplyEndpoint is first set
                // from configuration so the receiver sees where replies go. This changes the
                // caller's routed message.
                if (requestEndpoint.AddRoutingHeader)
                {
                    routedMessage.RoutingHeader.ReplyEndpoint = Configuration.ReplyEndpoint;
                }

                var senderClient = TransportManager.GetOrCreateClient(Configuration.RequestEndpoint);

                var request = MessageConverter.ToMessage(routedMessage, requestEndpoint.AddRoutingHeader);

                var messageData = new MessageData(routingHeader.CorrelationId, request.Headers.Action, String.Empty,
                    Configuration.RequestEndpoint.Address, string.Empty,
                    MessageEventEnum.Info, LogLevelEnum.Debug);

                Logger.Log(MethodInfo.GetCurrentMethod(), messageData);

                var transactionInfo = new TransactionInfo(transaction, Configuration.RequestEndpoint.TransactionScopeOption);

                var deliveryTask = senderClient.StartTransportMessage(request, transactionInfo);

                // NotOnFaulted and NotOnCanceled skip the continuation when delivery fails or is
                // canceled, so ProcessDeliveryTaskResult only sees completed sends.
                // AttachedToParent makes an enclosing parent task, if there is one, wait for the
                // continuation and collect its exceptions.
                deliveryTask.ContinueWith(t =>
                {
                    ProcessDeliveryTaskResult(t, request, routingHeader, transaction, requestEndpoint, responseEndpoint);
                }, TaskContinuationOptions.AttachedToParent | TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.NotOnCanceled);
            }
            catch (Exception ex)
            {
                // Only failures while resolving the client, converting, logging or starting the
                // send land here.
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);
                throw;
            }
        }

        /// <summary>
        /// Uses the same exchange-type dispatch as the dynamic port; one-way kinds finish with the
        /// send.
        /// </summary>
        private void ProcessDeliveryTaskResult(Task deliveryTask, System.ServiceModel.Channels.Message request, RoutingHeader routingHeader, Transaction transaction, EndpointInfo requestEndpoint, EndpointInfo responseEndpoint)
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
        /// A fault reply is logged as an error and thrown inside the continuation, so it fails that
        /// task rather than this port's caller.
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

        private void ProcessResponse(Task deliveryTask, RoutingHeader routingHeader, EndpointInfo responseEndpoint, Transaction transaction)
        {
            // With no configured reply endpoint, two-way replies are discarded.
            if (responseEndpoint == null) return;

            var result = deliveryTask.GetTaskWithResult<System.ServiceModel.Channels.Message>();
            var response = result.Result;

            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Sending response with Action {0}", response.Headers.Action);

            // Checks the header's ReplyEndpoint. ProcessRoutedMessage assigns it from
            // configuration only when the request endpoint adds routing headers; otherwise it is
            // whatever the incoming header held.
            if (routingHeader.ReplyEndpoint.AddRoutingHeader)
            {
                routingHeader.MarkAsResponse();
                response.AddRoutingHeader(routingHeader);
            }

            var senderClient = TransportManager.GetOrCreateClient(responseEndpoint);

            // A separate TransactionInfo that uses the reply endpoint's own scope option.
            var transactionInfo = new TransactionInfo(transaction, responseEndpoint.TransactionScopeOption);
            // The reply send is waited for, so its failure surfaces through the parent task.
            senderClient.StartTransportMessage(response, transactionInfo).Wait();
        }

    }
}
