/*
 * Reads one named counter across every instance of its category on each call and gives each
 * instance's raw sample to the base class's buffers. Instances that drop out keep their last
 * published value, since nothing is removed here.
 */
using System.Diagnostics;
using PririRio.Monitoring.DataContracts.Configuration;

namespace PririRio.Monitoring
{
    class PerformanceCounterCollector : PerformanceCounterCollectorBase
	{
        public PerformanceCounterCollector(PerformanceCounterConfiguration pcc, int bufferSize)
            : base(pcc, bufferSize)
		{
        }

        public override void Collect()
        {

            var pcc = new PerformanceCounterCategory(PerformanceCounterConfigurationBase.CategoryName);

            var idcc = pcc.ReadCategory();

            if (idcc == null ||
                idcc.Count == 0)
            {
                return;
            }
            
            // Each instance gets its own buffer under the key formed by this counter's name and
            // that instance's name.
            foreach (InstanceData id in idcc[PerformanceCounterConfigurationBase.CounterName].Values)
            {
                AddCounterSample(PerformanceCounterConfigurationBase.CounterName, id.InstanceName, id.Sample);
            
            }
        }
	}
}
