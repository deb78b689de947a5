/*
 * Serves monitoring requests by turning the collector manager's current performance snapshot into
 * a PerformanceCountersResponse.
 */
using System;
using System.Linq;
using System.ServiceModel;
using PririRio.MonitoringService.Interfaces;
using PririRio.Monitoring.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Composition.Interfaces;
using System.Runtime.CompilerServices;
using PririRio.Monitoring.Interfaces;

namespace PririRio.Services
{
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.PerCall)]
    public class MonitoringService : IMonitoringService
    {
        /// <summary>
        /// Both dependencies are resolved once at type initialisation and shared by every per-call
        /// instance.
        /// </summary>
        public static ILogger Logger = DependencyManager.Instance.Resolve<ILogger>();
        public static ICollectorManager CollectorManager = DependencyManager.Instance.Resolve<ICollectorManager>();
   
        public PerformanceCountersResponse GetCounters()
        {
            var perfDetails = CollectorManager.GetSnapshot();
            // A null snapshot yields an empty response rather than null, so callers always receive
            // an object.
            if (perfDetails == null) return new PerformanceCountersResponse();

            var response = new PerformanceCountersResponse(perfDetails);
            return response;
        }
    }
}
