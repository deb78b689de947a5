/*
 * Records a failed message as an error entry. The context is aborted, the first routing header is
 * serialized and the attempt count is read from the context. The request message is then written
 * to the repository as new message data, and an error record carrying the context's exception is
 * created against that new message id.
 */
namespace PririRio.Transport.Db
{
    using System;
    using System.Linq;
    using System.Reflection;

    using Logging.Interfaces;
    using DataContracts;
    using Messages.Interfaces;
    using Routing.Interfaces;

    public class DbErrorProcessor : IMessageProcessor
    {
        public DbErrorProcessor(
            ILogger logger,
            IMessageRepositoryHelper messageRepositoryHelper)
        {
            Logger = logger;
            MessageRepositoryHelper = messageRepositoryHelper;
        }

        public MessageProcessorEnum ProcessingStep
        {
            get { return MessageProcessorEnum.ErrorManager; }
        }

        public void ProcessMessage(IMessageContext messageContext)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Processing Error Message for: {0}", messageContext);
            messageContext.Abort();

            // Prepare Processing Info Data (last processor)
            byte[] routingHeaders = null;
            // Only the first routing header is kept; with none, the error record gets a null
            // header array.
            var routingHeader = messageContext.RoutingHeaders.FirstOrDefault();
            if (null != routingHeader)
            {
                routingHeaders = routingHeader.GetByteArray();
            }

            var deliveryAttemptCount = 0;
            object tmpDeliveryAttemptCount;
            // The attempt count defaults to 0 when the property is absent; when present it must be
            // a boxed int for the cast to succeed.
            if (messageContext.GetProperty("DeliveryAttemptCount", out tmpDeliveryAttemptCount))
            {
                deliveryAttemptCount = (int)tmpDeliveryAttemptCount;
            }
            
            var messageData = MessageRepositoryHelper.StoreMessage(messageContext.RequestMessage, messageContext.ProcessingData.CorrelationId);
            MessageRepositoryHelper.CreateErrorMessage(messageData.messageId, routingHeaders, deliveryAttemptCount, messageContext.Exception);
        }

        public ILogger Logger { get; set; }

        public IMessageRepositoryHelper MessageRepositoryHelper { get; set; }
    }
}
