/*
 * Supplies a fixed monitoring setup: collection every second, buffers of ten values, and three
 * counter entries, one of each configuration kind, all using a moving average. Each read of
 * MonitoringConfiguration builds a new object with a new counter list, so nothing is shared
 * between reads.
 */
using System.Collections.Generic;
using PririRio.Monitoring.DataContracts;
using PririRio.Monitoring.DataContracts.Configuration;
using PririRio.Monitoring.Interfaces;
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.Monitoring
{
    public class CollectorManagerConfiguration : ICollectorManagerConfiguration
    {
        public CollectorManagerConfiguration(IPerformanceCounterConfiguration performanceCounterConfiguration)
        {
            PerformanceCounterConfiguration = performanceCounterConfiguration;
        }

        IPerformanceCounterConfiguration PerformanceCounterConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// Every get returns a fresh instance, so a change made through one reference is not seen
        /// by a later read.
        /// </summary>
        public MonitoringConfiguration MonitoringConfiguration
        {
            get
            {
                // With these numbers a moving average spans the last ten one-second values, about
                // ten seconds of data.
                return new MonitoringConfiguration()
                {
                    CollectionIntervalMs = 1000,
                    BufferSize = 10,
                    PerformanceCounterConfigurations = GetPerformanceCounters()
                };
            }
        }

        public IEnumerable<PerformanceCounterConfigurationBase> GetPerformanceCounters()
        {
            return new List<PerformanceCounterConfigurationBase>()
            {
                new PerformanceCounterInstanceConfiguration()
                    {
                        // This entry is sampled through one counter for one named instance. The
                        // memory entry below reads every instance of a single counter, and the
                        // category entry reads every counter and instance in its category.
                        CategoryName = "Processor",
                        CounterName = "% Processor Time",
                        InstanceName = "_Total",
                        AggregationType = AggregationTypeEnum.MovingAverage,
                    },

                new PerformanceCounterConfiguration()
                    {
                        CategoryName = "Memory",
                        CounterName = "Available MBytes",
                        AggregationType = AggregationTypeEnum.MovingAverage,
                    },


                new PerformanceCounterCategoryConfiguration()
                    {
                        CategoryName = "PririRio",
                        AggregationType = AggregationTypeEnum.MovingAverage,
                    }
            };
        }
    }
}
