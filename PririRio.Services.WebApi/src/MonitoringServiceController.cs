/*
 * Publishes performance counters over HTTP by forwarding GET requests to an injected
 * IMonitoringService.
 */
using System.Web.Http;
using PririRio.Monitoring.DataContracts;
using PririRio.MonitoringService.Interfaces;

namespace PririRio.Services.WebApi
{
    public class MonitoringServiceController : ApiController, IMonitoringService
    {
        /// <summary>
        /// The monitoring implementation must come from the dependency resolver.
        /// </summary>
        public MonitoringServiceController(IMonitoringService monitoringService)
        {
            this.MonitoringService = monitoringService;
        }

        private IMonitoringService MonitoringService { get; set; }

        [HttpGet]
        [ActionName("GetCounters")]
        public PerformanceCountersResponse GetCounters()
        {
            return this.MonitoringService.GetCounters();
        }
    }
}
