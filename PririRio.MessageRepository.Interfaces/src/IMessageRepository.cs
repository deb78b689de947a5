/*
 * Declares storage operations for messages split into fragments and for the queue entries that
 * route them to receivers. The signatures imply a sequence: create a message, add its fragments by
 * part index, complete it with a part count and size, then enqueue entries for it. Dequeuing
 * returns a batch, and each entry in it is then completed, rolled back or faulted by its id.
 */
using System;
using System.Threading.Tasks;

namespace PririRio.MessageRepository.Interfaces
{
	public interface IMessageRepository
	{
		long CreateMessage(string correlationId, string messageVersion, string action, DateTime receiveTime,
		                   string receiveAddress);

		long CreateMessageFragment(long messageId, int partIndex, byte[] body, int size);

		void CompleteMessage(long messageId, int partCount, int size);

		long EnqueueEntry(long messageId, byte[] routingHeaderByteArray, int priority, bool orderedDelivery,
		                  string receiverMachineName, int receiverProcessId, int receiverAppDomainId,
		                  long? validityDurationSecs, long deliveryAttemptIntervalSecs, int maxDeliveryAttemptCount, bool isResponse);

		/// <summary>
		/// Claims at most maxEntryCount entries for the given machine, process, app domain and
		/// processor; it is the only asynchronous member.
		/// </summary>
		Task<DequeueResult> StartDequeueEnties(int maxEntryCount, string machineName, int processId, int appDomainId, string processorId);

		byte[] GetMessageFragment(long messageId, int partIndex);

		void CompleteEntry(long queueEntryId);

		void RollbackEntry(long queueEntryId, Exception exception);

		void FaultEntry(long queueEntryId, Exception exception);

		void CreateErrorMessage(long messageId, byte[] routingHeaderByteArray, string machineName,
		                        int processId, int appDomainId, int deliveryAttemptCount, Exception exception);
	}
}
