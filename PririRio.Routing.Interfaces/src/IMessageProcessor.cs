/*
 * Declares a message-handling step that reports which pipeline stage it implements.
 */
using PririRio.Messages.Interfaces;

namespace PririRio.Routing.Interfaces {
	public interface IMessageProcessor {
		MessageProcessorEnum ProcessingStep { get; }
		void ProcessMessage(IMessageContext messageContext);
	}
}
