/*
 * Pairs a batch identifier with the queue entries handed out together by one dequeue call.
 */
using System;
using System.Collections.Generic;

namespace PririRio.MessageRepository.Interfaces
{
	public class DequeueResult
	{
		public DequeueResult(Guid batchId, IList<QueueEntry> queueEntries)
		{
			this.BatchId = batchId;
			this.QueueEntries = queueEntries;
		}

		public Guid BatchId { get; set; }

		public IList<QueueEntry> QueueEntries { get; set; }
	}
}
