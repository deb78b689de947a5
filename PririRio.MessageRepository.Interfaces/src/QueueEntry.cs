/*
 * Holds one queued delivery together with its parent message's metadata. It carries the receiver's
 * identity, the details of the dequeue claim (machine, process, processor and batch), attempt
 * counters, and the message's part count, size, correlation and receive information.
 */
using System;
using PririRio.DataContracts;

namespace PririRio.MessageRepository.Interfaces
{
	public class QueueEntry
	{
		public long Id { get; set; }

		public long MessageId { get; set; }

		public byte StateId { get; set; }

		public RoutingHeader RoutingHeader { get; set; }

		public int Priority { get; set; }

		public bool OrderedDelivery { get; set; }

		public DateTime EnqueueTime { get; set; }

		/// <summary>
		/// Nullable, so an entry can have no expiration; EnqueueEntry likewise takes a nullable
		/// validity duration.
		/// </summary>
		public DateTime? ExpirationTime { get; set; }

		public string ReceiverMachineName { get; set; }

		public int ReceiverProcessId { get; set; }

		public int ReceiverAppDomainId { get; set; }

		public string MachineName { get; set; }

		public int ProcessId { get; set; }

		public string ProcessorId { get; set; }

		public Guid BatchId { get; set; }

		public DateTime DequeueTime { get; set; }

		/// <summary>
		/// Kept separate from DeliveryAttemptCount, so the two counts can differ.
		/// </summary>
		public int DequeueAttemptCount { get; set; }

		public int DeliveryAttemptCount { get; set; }

		public bool IsResponse { get; set; }

		public int PartCount { get; set; }

		public int Size { get; set; }

		public string CorrelationId { get; set; }

		public string MessageVersion { get; set; }

		public string Action { get; set; }

		public DateTime ReceiveTime { get; set; }

		public string ReceiveAddress { get; set; }

		public DateTime CreateTime { get; set; }
	}
}
