/*
 * Builds one collector per configured performance counter entry, runs them on a repeating timer
 * and merges their current values on request. The constructor reads the configuration once and
 * picks the collector class from each entry's runtime type, passing every collector the same
 * buffer size. Start creates a timer whose callback calls Collect with the UTC time. Collect asks
 * each collector in list order to sample, then records that time. GetSnapshot concatenates the
 * collectors' snapshots, and Stop disposes the timer so a later Start can create a new one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using PririRio.Monitoring.DataContracts;
using PririRio.Monitoring.Interfaces;
using PririRio.Utilities;
using PririRio.Logging.Interfaces;

namespace PririRio.Monitoring
{
    public class CollectorManager : ICollectorManager
	{
        /// <summary>
        /// Guards only the creation and disposal of CollectionTimer; Collect and GetSnapshot never
        /// take it.
        /// </summary>
        readonly object _lockObject = new object();

        public CollectorManager(ILogger logger, ICollectorManagerConfiguration configuration)
        {
            Logger = logger;
            Configuration = configuration;

            Collectors = new List<PerformanceCounterCollectorBase>();
            foreach (var pcc in Configuration.MonitoringConfiguration.PerformanceCounterConfigurations)
            {
                PerformanceCounterCollectorBase pccb = null;

                // The type checks run in this order, so an entry that matches more than one check
                // gets the collector of the first match.
                if (pcc is DataContracts.Configuration.PerformanceCounterCategoryConfiguration)
                {
                    pccb = new PerformanceCounterCategoryCollector(pcc as DataContracts.Configuration.PerformanceCounterCategoryConfiguration, Configuration.MonitoringConfiguration.BufferSize);
                }
                else if (pcc is DataContracts.Configuration.PerformanceCounterConfiguration)
                {
                    pccb = new PerformanceCounterCollector(pcc as DataContracts.Configuration.PerformanceCounterConfiguration, Configuration.MonitoringConfiguration.BufferSize);
                }
                else if (pcc is DataContracts.Configuration.PerformanceCounterInstanceConfiguration)
                {
                    pccb = new PerformanceCounterInstanceCollector(pcc as DataContracts.Configuration.PerformanceCounterInstanceConfiguration, Configuration.MonitoringConfiguration.BufferSize);
                }

                Collectors.Add(pccb);
            }
        }

        ILogger Logger
        {
            get;
            set;
        }

        ICollectorManagerConfiguration Configuration
        {
            get;
            set;
        }

        List<PerformanceCounterCollectorBase> Collectors
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the UTC time passed to the last Collect that ran all collectors; it starts at
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CollectionTimestamp
        {
            get;
            set;
        }

        public DateTime SnapshotTimestamp
        {
            get;
            set;
        }

        Timer CollectionTimer
        {
            get;
            set;
        }

        void CollectionTimerCallback(object state)
        {
            // Uses UTC, so CollectionTimestamp is UTC as well and never falls back with the local
            // clock. An exception escaping a timer callback would end the process, so a failed
            // collection is only logged.
            try
            {
                Collect(DateTime.UtcNow);
            }
            catch (Exception ex)
            {
                Logger.LogWarning(MethodBase.GetCurrentMethod(), "Collection failed: {0}", ex.Message);
            }
        }

        public IEnumerable<PerformanceCounterInstance> GetSnapshot()
        {
            if (Collectors == null)
            {
                return null;
            }

            // A new list is built on each call and filled in collector order, one collector's
            // instances after another's.
            var pcil = new List<PerformanceCounterInstance>();
            foreach (var pccb in Collectors)
            {
                pcil.AddRange(pccb.GetSnapshot());
            }

            return pcil;
        }
	
        void Collect(DateTime timestamp)
        {
            if (Collectors.IsNullOrEmpty())
            {
                return;
            }

            // An earlier timestamp is ignored, so a late callback cannot move CollectionTimestamp
            // backwards. An equal one still runs. The first call always passes because the
            // property starts at DateTime.MinValue.
            if (timestamp < CollectionTimestamp)
            {
                return;
            }

            foreach (var pcc in Collectors)
            {
                pcc.Collect();
            }

            // This is set only after every collector has finished; if one throws, the timestamp
            // keeps its old value and the callback logs the failure.
            CollectionTimestamp = timestamp;
        }

        public void Start()
        {
            // Double-checked test: the outer check skips the lock when a timer already exists, and
            // the inner check stops two racing callers from each creating a timer.
            if (CollectionTimer == null)
            {
                lock (_lockObject)
                {
                    if (CollectionTimer == null)
                    {
                        Logger.LogInfo(MethodBase.GetCurrentMethod(), "Starting CollectorManager CollectionTimer with interval configuration {0}", Configuration.MonitoringConfiguration.ToString());
                        // The first tick fires after one interval, not at once, and then repeats
                        // every CollectionIntervalMs, which is 1000 ms with
                        // CollectorManagerConfiguration.
                        CollectionTimer = new Timer(CollectionTimerCallback, null, Configuration.MonitoringConfiguration.CollectionIntervalMs, Configuration.MonitoringConfiguration.CollectionIntervalMs);
                    }
                }
            }
        }

        public void Stop()
        {
            if (CollectionTimer != null)
            {
                lock (_lockObject)
                {
                    if (CollectionTimer != null)
                    {
                        Logger.LogInfo(MethodBase.GetCurrentMethod(), "Stopping CollectorManager CollectionTimer with interval configuration {0}", Configuration.MonitoringConfiguration.ToString());
                        // Dispose stops further ticks, but a callback that is already running can
                        // still finish after Stop returns.
                        CollectionTimer.Dispose();
                        // Clearing the field lets a later Start pass its null checks and create a
                        // fresh timer.
                        CollectionTimer = null;
                    }
                }
            }
        }
    }
}
