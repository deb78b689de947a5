using System.Collections.Generic;
using PririRio.Monitoring.DataContracts;

namespace PririRio.Monitoring.Interfaces
{
    /// <summary>
    /// Samples the configured performance counters and hands out their current figures.
    /// </summary>
    public interface ICollectorManager
    {
        IEnumerable<PerformanceCounterInstance> GetSnapshot();

        void Start();
    }
}
