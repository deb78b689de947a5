/*
 * Samples every counter and every instance of one category on each call and then drops the buffers
 * of pairs the category no longer reports. Each sample goes through the base class's
 * AddCounterSample, keyed by counter name and instance name.
 */
using System;
using System.Diagnostics;
using System.Linq;
using PririRio.Monitoring.DataContracts;
using PririRio.Monitoring.DataContracts.Configuration;
using System.Collections.Generic;

namespace PririRio.Monitoring
{
    public class PerformanceCounterCategoryCollector : PerformanceCounterCollectorBase
	{
        public PerformanceCounterCategoryCollector(PerformanceCounterCategoryConfiguration pcc, int bufferSize)
            : base(pcc, bufferSize)
		{
        }

        public override void Collect()
        {
            // The category is opened again on each call, so counters or instances added since the
            // last call are picked up.
            var pcc = new PerformanceCounterCategory(PerformanceCounterConfigurationBase.CategoryName);

            var idcc = pcc.ReadCategory();

            // An empty read returns before the cleanup below, so existing buffers and their
            // published values stay as they were.
            if (idcc == null ||
                idcc.Count == 0)
            {
                return;
            }

            // Holds the pairs seen in this read; tuples compare by value, so they match the
            // dictionary's keys.
            var hs = new HashSet<Tuple<string, string>>();

            foreach (InstanceDataCollection idc in idcc.Values)
            {
                foreach (InstanceData id in idc.Values)
                {
                    hs.Add(new Tuple<string, string>(idc.CounterName, id.InstanceName));

                    AddCounterSample(idc.CounterName, id.InstanceName, id.Sample);
                }
            }

            // need to remove old counters
            foreach (var key in RoundRobinBufferDictionary.Keys.ToArray())
            {
                // The keys were copied with ToArray, so removing entries does not change the
                // sequence being walked. A pair that is missing loses its history, and if it comes
                // back it starts again from a new baseline.
                if (!hs.Contains(key))
                {
                    Tuple<PerformanceCounterInstance, RoundRobinBuffer> t = null;
                    RoundRobinBufferDictionary.TryRemove(key, out t);
                }
            }
        }
	}
}
