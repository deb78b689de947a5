using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using System.Xml;
using PririRio.DataContracts;
using PririRio.Messages.Interfaces;

namespace PririRio.Messages
{
    /// <summary>
    /// Makes message contexts for the processors and the WCF messages they send. Every context
    /// made from another gets its own copy of the ProcessingData.
    /// </summary>
    public class MessageFactory : IMessageFactory
    {
        private const int MaxBufferSize = 4194304;
        private const int MaxSizeOfHeaders = 65536;

        public IMessageContext CreateMessageContext(Message message, RoutingHeader routingHeader)
        {
            return new MessageContext(new BufferedMessage(message, MaxBufferSize), routingHeader.ProcessingData,
                new[] { routingHeader }, null, null, null, null);
        }

        /// <summary>
        /// A new one-way message from a publisher, with new correlation and message ids.
        /// </summary>
        public IMessageContext CreateMessageContext(XmlReader reader, MessageVersion messageVersion)
        {
            var message = Message.CreateMessage(reader, MaxSizeOfHeaders, messageVersion);
            var processingData = new ProcessingData(Guid.NewGuid(), Guid.NewGuid(), ExchangeTypeEnum.OneWay, messageVersion);
            return new MessageContext(new BufferedMessage(message, MaxBufferSize), processingData, null, null, null, null, null);
        }

        public IMessageContext CreatePersistentMessageContext(ProcessingData processingData, IMessage requestMessage, Transaction transaction,
            IEnumerable<RoutingHeader> routingHeaders, TaskCompletionSource<Message> publisherTcs, EvaluationResult evaluationResult, ReceivePortInfo receivePortInfo)
        {
            return new MessageContext(requestMessage, new ProcessingData(processingData), routingHeaders, transaction, publisherTcs, evaluationResult, receivePortInfo);
        }

        /// <summary>
        /// Transient deliveries run outside the publisher's transaction.
        /// </summary>
        public IMessageContext CreateTransientMessageContext(ProcessingData processingData, IMessage requestMessage, RoutingHeader routingHeader,
            TaskCompletionSource<Message> publisherTcs, EvaluationResult evaluationResult, ReceivePortInfo receivePortInfo)
        {
            return new MessageContext(requestMessage, new ProcessingData(processingData), new[] { routingHeader }, null, publisherTcs, evaluationResult, receivePortInfo);
        }

        public IMessageContext CreateResponseMessageContext(IMessageContext requestMessageContext, Message response)
        {
            var responseMessageContext = CreateFromRequest(requestMessageContext, response);
            responseMessageContext.ProcessingData.MessageDirection = MessageDirectionEnum.InboundResponse;
            return responseMessageContext;
        }

        /// <summary>
        /// The fault is kept as the response and also set as the context's exception.
        /// </summary>
        public IMessageContext CreateFaultMessageContext(IMessageContext requestMessageContext, Message fault)
        {
            var faultMessageContext = CreateFromRequest(requestMessageContext, fault);
            var faultMessage = faultMessageContext.ResponseMessage.Message;
            faultMessageContext.Exception = new FaultException(MessageFault.CreateFault(faultMessage, MaxBufferSize), faultMessage.Headers.Action);
            return faultMessageContext;
        }

        private IMessageContext CreateFromRequest(IMessageContext requestMessageContext, Message response)
        {
            var routingHeaders = new List<RoutingHeader>();
            foreach (var routingHeader in requestMessageContext.RoutingHeaders)
            {
                routingHeaders.Add(new RoutingHeader(null, routingHeader.SubscriptionDetail, routingHeader.DestinationEndpoint));
            }
            var messageContext = new MessageContext(requestMessageContext.RequestMessage, new ProcessingData(requestMessageContext.ProcessingData),
                routingHeaders, requestMessageContext.Transaction, requestMessageContext.PublisherTcs,
                requestMessageContext.EvaluationResult, requestMessageContext.ReceivePortInfo);
            messageContext.ResponseMessage = new BufferedMessage(response, MaxBufferSize);
            messageContext.CopyProperties((MessageContext)requestMessageContext);
            return messageContext;
        }

        /// <summary>
        /// Copies the request (or the response) into the given version, with the routing header
        /// added when asked for.
        /// </summary>
        public Message CreateServiceModelMessage(IMessageContext messageContext, RoutingHeader routingHeader, MessageVersion messageVersion,
            bool useResponseMessage, bool addRoutingHeader)
        {
            var source = (useResponseMessage ? messageContext.ResponseMessage : messageContext.RequestMessage).Message;
            var message = Message.CreateMessage(messageVersion, source.Headers.Action, source.GetReaderAtBodyContents());
            message.Properties.CopyProperties(source.Properties);
            if (addRoutingHeader)
            {
                message.Headers.Add(MessageHeader.CreateHeader(RoutingHeader.HeaderName, StringConstants.PririRioNamespace, routingHeader));
            }
            return message;
        }

        /// <summary>
        /// The store keeps the routing header with the message, so it can be routed on later.
        /// </summary>
        public Message CreatePersistenceMessage(IMessageContext messageContext, RoutingHeader routingHeader, MessageVersion messageVersion)
        {
            return CreateServiceModelMessage(messageContext, routingHeader, messageVersion, messageContext.ProcessingData.IsResponse, true);
        }

        /// <summary>
        /// A message with a new body (and action) and the headers and properties of the source.
        /// </summary>
        public Message CreateMessage(XmlReader bodyReader, string action, Message source)
        {
            var message = Message.CreateMessage(source.Version, action, bodyReader);
            message.Headers.CopyHeadersFrom(source);
            message.Headers.Action = action;
            message.Properties.CopyProperties(source.Properties);
            return message;
        }
    }
}
