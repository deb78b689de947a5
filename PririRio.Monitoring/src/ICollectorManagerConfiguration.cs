using PririRio.Monitoring.DataContracts.Configuration;

namespace PririRio.Monitoring.Interfaces
{
    /// <summary>
    /// The monitoring setup the collector manager samples by.
    /// </summary>
    public interface ICollectorManagerConfiguration
    {
        MonitoringConfiguration MonitoringConfiguration { get; }
    }
}
