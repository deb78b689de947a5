/*
 * Builds message contexts for each stage of routing: incoming messages, persistent and transient
 * deliveries, and responses and faults to an existing request. It also turns contexts back into
 * WCF messages for sending or persisting.
 */
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;
using System.Xml;
using PririRio.DataContracts;

namespace PririRio.Messages.Interfaces
{
    public interface IMessageFactory
    {
        IMessageContext CreateMessageContext(Message message, RoutingHeader routingHeader);
        IMessageContext CreateMessageContext(XmlReader reader, MessageVersion messageVersion);
        /// <summary>
        /// A persistent context takes a transaction and several routing headers; a transient one
        /// takes no transaction and a single header.
        /// </summary>
        IMessageContext CreatePersistentMessageContext(ProcessingData processingData, IMessage requestMessage, Transaction transaction, IEnumerable<RoutingHeader> routingHeaders, TaskCompletionSource<Message> publisherTcs, EvaluationResult evaluationResult, ReceivePortInfo receivePortInfo);
        IMessageContext CreateTransientMessageContext(ProcessingData processingData, IMessage requestMessage, RoutingHeader routingHeader, TaskCompletionSource<Message> publisherTcs, EvaluationResult evaluationResult, ReceivePortInfo receivePortInfo);
        /// <summary>
        /// Both take the request's context, so the answer stays tied to the request it replies to.
        /// </summary>
        IMessageContext CreateResponseMessageContext(IMessageContext requestMessageContext, Message response);
        IMessageContext CreateFaultMessageContext(IMessageContext requestMessageContext, Message fault);
        Message CreateServiceModelMessage(IMessageContext messageContext, RoutingHeader routingHeader, MessageVersion messageVersion, bool useResponseMessage, bool addRoutingHeader);
        Message CreatePersistenceMessage(IMessageContext messageContext, RoutingHeader routingHeader, MessageVersion messageVersion);
        Message CreateMessage(XmlReader bodyReader, string action, Message source);
    }
}
