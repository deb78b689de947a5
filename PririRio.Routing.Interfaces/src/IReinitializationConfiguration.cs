/*
 * Exposes one read-only integer setting, the reinitialization interval in milliseconds.
 */
namespace PririRio.Routing.Interfaces {
    public interface IReinitializationConfiguration {
        int ReinitializationIntervalMs { get; }
    }
}
