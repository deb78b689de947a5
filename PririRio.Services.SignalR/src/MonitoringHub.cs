/*
 * Pushes counter readings from the monitoring service to all connected clients on a timer.
 * StartTimer creates one static timer shared by all hub instances, and a lock guards it. The
 * timer's callback is bound to the instance that started it; it reads the counters and broadcasts
 * them. StopTimer disposes that timer so that a later StartTimer can create a new one.
 */
using System;
using System.Reflection;
using System.Threading;
using PririRio.Logging.Interfaces;
using PririRio.Monitoring.DataContracts;
using PririRio.MonitoringService.Interfaces;

namespace PririRio.Services.SignalR
{
    public class MonitoringHub : PririRioHubBase
    {
        public MonitoringHub(ILogger logger, IMonitoringService monitoringService)
            : base(logger)
        {
            this.MonitoringService = monitoringService;
        }

        private IMonitoringService MonitoringService { get; set; }
        /// <summary>
        /// Static, like the timer, so one lock covers starts and stops from every hub instance.
        /// </summary>
        private static readonly object _lockObject = new object();
        private static Timer UpdateTimer { get; set; }

        public void StartTimer()
        {
            if (UpdateTimer == null)
            {
                lock (_lockObject)
                {
                    // Checked again inside the lock so that two callers who both pass the outer
                    // check create only one timer.
                    if (UpdateTimer == null)
                    {
                        // The first tick comes 2000 ms after creation and then every 2000 ms; the
                        // state argument is unused and passed as null.
                        UpdateTimer = new Timer(new TimerCallback(UpdateCounters), null, 2000, 2000);
                    }
                }
            }
        }

        public void StopTimer()
        {
            if (UpdateTimer != null)
            {
                lock (_lockObject)
                {
                    if (UpdateTimer != null)
                    {
                        UpdateTimer.Dispose();
                        // Cleared so that the next StartTimer builds a new timer instead of seeing
                        // a disposed one.
                        UpdateTimer = null;
                    }
                }
            }
        }

        private void UpdateCounters(object state)
        {
            // An exception thrown here is caught so it stays off the timer thread; the next tick tries again.
            try
            {
                var results = this.MonitoringService.GetCounters();
                // updateCounters is a dynamic call, sent by name to the client-side handler on
                // every connection.
                Clients.All.updateCounters(results);
            }
            catch (Exception ex)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), ex);
            }
        }
    }
}
