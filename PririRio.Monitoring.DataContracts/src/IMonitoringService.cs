using System.ServiceModel;
using PririRio.Monitoring.DataContracts;

namespace PririRio.MonitoringService.Interfaces
{
    /// <summary>
    /// Monitoring contract: returns the sampled performance counters.
    /// </summary>
    [ServiceContract(Namespace = NamespaceConstants.MonitoringNamespace)]
    public interface IMonitoringService
    {
        [OperationContract]
        PerformanceCountersResponse GetCounters();
    }
}
