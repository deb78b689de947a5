/*
 * Exposes transport settings by reading DbTransportConfigurationSection.Instance on every property
 * get. It adds whole-second and nullable forms of some values, which MessageRepositoryHelper uses
 * as defaults when a subscription leaves them unset.
 */
namespace PririRio.Transport.Db
{
    using System;

    public class DbTransportConfigurationImpl : IDbTransportConfiguration
    {
        public DbTransportConfigurationImpl()
        {
        }

        public string Id { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.Id; } }
        public int MessageFragmentSize { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.MessageFragmentSize; } }
        public int PollingBatchSize { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.PollingBatchSize; } }
        public int PollingIntervalMs { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.PollingIntervalMs; } }
        public int DeliveryTimeout { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.DeliveryTimeout; } }
        public int DefaultMaxDeliveryAttemptCount { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.DefaultMaxDeliveryAttemptCount; } }
        public TimeSpan DefaultDeliveryAttemptInterval { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.DefaultDeliveryAttemptInterval; } }
        /// <summary>
        /// Casting TotalSeconds to long truncates the fraction: an interval of 90.7 seconds gives
        /// 90.
        /// </summary>
        public long DefaultDeliveryAttemptIntervalSecs { get { return (long)DbTransportConfigurationSection.Instance.DbTransportConfiguration.DefaultDeliveryAttemptInterval.TotalSeconds; } }
        public TimeSpan DefaultMessageValidityDuration { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.DefaultMessageValidityDuration; } }
        /// <summary>
        /// A zero duration yields null; any other duration yields its whole seconds, so 5 minutes
        /// gives 300.
        /// </summary>
        public long? DefaultMessageValidityDurationSecs { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.DefaultMessageValidityDuration != TimeSpan.Zero ? (long?)DbTransportConfigurationSection.Instance.DbTransportConfiguration.DefaultMessageValidityDuration.TotalSeconds : null; } }
        /// <summary>
        /// Zero or negative counts come back as null, while a count of 50 stays 50.
        /// </summary>
        public int? DefaultMessageBufferMaxCount { get { return DbTransportConfigurationSection.Instance.DbTransportConfiguration.DefaultMessageBufferMaxCount > 0 ? DbTransportConfigurationSection.Instance.DbTransportConfiguration.DefaultMessageBufferMaxCount : (int?)null; } }
    }
}
