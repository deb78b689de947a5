using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PririRio.ServiceModel
{
    public static class OperationContextExtensions
    {
        /// <summary>
        /// A copy of the incoming message properties, still readable after the operation returns.
        /// </summary>
        public static MessageProperties CopyMessageContext(this OperationContext operationContext)
        {
            return new MessageProperties(operationContext.IncomingMessageProperties);
        }
    }
}
