/*
 * Names the stages an IMessageProcessor can report through ProcessingStep.
 */
namespace PririRio.Routing.Interfaces {
	public enum MessageProcessorEnum {
		ReceivePort,
		EvaluationManager,
        PersistenceSendPort,
		PersistencePublisher,
        DeliverySendPort,
		ErrorManager
	}
}
