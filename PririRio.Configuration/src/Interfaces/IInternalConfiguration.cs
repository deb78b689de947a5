namespace PririRio.Configuration.Interfaces
{
    /// <summary>
    /// The internal timings and limits of the serviceBusConfigurationSection that the routing,
    /// hosting, queueing and counter parts read.
    /// </summary>
    public interface IInternalConfiguration
    {
        int ReinitLockTimeoutMs { get; }

        int CorrelationTimeoutMs { get; }

        int PerformanceCounterUpdateIntervalMs { get; }

        int ServiceHostOpenTimeoutMs { get; }

        int MaxDegreeOfParallelism { get; }

        int DefaultTransientDeliveryAttemptIntervalSecs { get; }

        int DefaultTransientMaxDeliveryAttemptCount { get; }
    }
}
