/*
 * For one configuration entry, keeps a buffer and a published value for each counter and instance
 * pair; subclasses only decide which samples to feed in. AddCounterSample creates a pair's entry
 * on first use, adds the sample to its buffer and overwrites the pair's value with the configured
 * aggregate. GetSnapshot returns the published instances after passing them through Clone.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PririRio.Monitoring.DataContracts;
using PririRio.Monitoring.DataContracts.Configuration;
using PririRio.Utilities;

namespace PririRio.Monitoring
{
	public abstract class PerformanceCounterCollectorBase
	{
        public abstract void Collect();

		protected PerformanceCounterCollectorBase(PerformanceCounterConfigurationBase pcc, int bufferSize)
		{
            RoundRobinBufferDictionary = new ConcurrentDictionary<Tuple<string, string>, Tuple<PerformanceCounterInstance, RoundRobinBuffer>>();
            PerformanceCounterConfigurationBase = pcc;

            // LastValue needs only the newest value, so it gets a one-slot buffer; every other
            // aggregation spans bufferSize values.
            if (pcc.AggregationType == AggregationTypeEnum.LastValue)
            {
                BufferSize = 1;
            }
            else
            {
                BufferSize = bufferSize;
            }
		}

        public PerformanceCounterConfigurationBase PerformanceCounterConfigurationBase
        {
            get;
            protected set;
        }

        public int BufferSize
        {
            get;
            private set;
        }

        public ConcurrentDictionary<Tuple<string, string>, Tuple<PerformanceCounterInstance, RoundRobinBuffer>> RoundRobinBufferDictionary
        {
            get;
            private set;
        }

        protected void AddCounterSample(string counterName, string instanceName, CounterSample counterSample)
        {
            var key = new Tuple<string, string>(counterName, instanceName);

            if (!RoundRobinBufferDictionary.ContainsKey(key))
            {
                // If another thread adds the same key between the check and TryAdd, TryAdd returns
                // false and the lookup below reads the entry that was stored.
                RoundRobinBufferDictionary.TryAdd(key, new Tuple<PerformanceCounterInstance, RoundRobinBuffer>(new PerformanceCounterInstance(PerformanceCounterConfigurationBase.CategoryName, counterName, instanceName, 0.0d), new RoundRobinBuffer(BufferSize)));
            }

            // The published value stays 0.0 until the buffer holds a computed value, because a
            // pair's first sample only sets the baseline.
            var t = RoundRobinBufferDictionary[key];
            t.Item2.AddCounterSample(counterSample);

            // AggregationType.Value throws when the configuration leaves the aggregation unset,
            // although GetValue itself treats null as LastValue.
            t.Item1.Value = t.Item2.GetValue(PerformanceCounterConfigurationBase.AggregationType.Value);
        }

        public IEnumerable<PerformanceCounterInstance> GetSnapshot()
        {
            // Values of a ConcurrentDictionary is a point-in-time collection, so entries added or
            // removed during the call do not disturb it.
            return RoundRobinBufferDictionary.Values.Select(t => t.Item1).Clone();
        }
	}
}
