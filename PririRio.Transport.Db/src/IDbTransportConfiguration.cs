using System;

namespace PririRio.Transport.Db
{
    /// <summary>
    /// The DB transport configuration.
    /// </summary>
    public interface IDbTransportConfiguration
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the size of the message fragment.
        /// </summary>
        int MessageFragmentSize { get; }

        /// <summary>
        /// Gets the size of the polling batch.
        /// </summary>
        int PollingBatchSize { get; }

        /// <summary>
        /// Gets the polling interval ms.
        /// </summary>
        int PollingIntervalMs { get; }

        /// <summary>
        /// Gets the delivery timeout.
        /// </summary>
        int DeliveryTimeout { get; }

        /// <summary>
        /// Gets the default maximum delivery attempt count. After a message has been attempted to be delivered for this number of times, the message will be put aside into an error message table.
        /// </summary>
        int DefaultMaxDeliveryAttemptCount { get; }

        /// <summary>
        /// Gets the default delivery attempt interval.
        /// </summary>
        /// <value>The default delivery attempt interval.</value>
        TimeSpan DefaultDeliveryAttemptInterval { get; }

        /// <summary>
        /// Gets the default delivery attempt interval expressed in seconds.
        /// </summary>
        long DefaultDeliveryAttemptIntervalSecs { get; }

        /// <summary>
        /// Gets the default message validity duration.
        /// </summary>
        TimeSpan DefaultMessageValidityDuration { get; }

        /// <summary>
        /// Gets the default message validity duration expressed in seconds.
        /// </summary>
        long? DefaultMessageValidityDurationSecs { get; }

        /// <summary>
        /// Gets the default message buffer max count.
        /// </summary>
        int? DefaultMessageBufferMaxCount { get; }
    }
}
