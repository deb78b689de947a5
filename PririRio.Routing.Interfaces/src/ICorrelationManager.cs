using PririRio.Messages.Interfaces;

namespace PririRio.Routing.Interfaces {
	public interface ICorrelationManager {
        /// <summary>
        /// Try methods report success through the return value rather than throwing.
        /// </summary>
        bool TryStartInboundCorrelation(IMessageContext messageContext);
        bool TryStartOutboundCorrelation(IMessageContext messageContext);
        /// <summary>
        /// On true, correlatedMessageContext holds the context matched to this message.
        /// </summary>
        bool TrySatisfyInboundCorrelation(IMessageContext messageContext, out IMessageContext correlatedMessageContext);
        bool TrySatisfyOutboundCorrelation(IMessageContext messageContext, out IMessageContext correlatedMessageContext);
        /// <summary>
        /// Ends the inbound correlation of a context that will get no response.
        /// </summary>
        bool TryRemoveInboundCorrelation(IMessageContext messageContext);
	}
}
