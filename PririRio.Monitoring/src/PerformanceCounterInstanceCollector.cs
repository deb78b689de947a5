/*
 * Samples one named instance of one counter through a single PerformanceCounter created at
 * construction. On each call it first checks that the counter is still registered and then takes
 * the next raw sample.
 */
using System.Diagnostics;
using PririRio.Monitoring.DataContracts.Configuration;

namespace PririRio.Monitoring
{
    class PerformanceCounterInstanceCollector : PerformanceCounterCollectorBase
	{
        readonly PerformanceCounter _performanceCounterInstance;

        public PerformanceCounterInstanceCollector(PerformanceCounterInstanceConfiguration pcc, int bufferSize)
            : base(pcc, bufferSize)
		{
            InstanceName = pcc.InstanceName;
            // The last argument opens the counter read-only.
            _performanceCounterInstance = new PerformanceCounter(pcc.CategoryName, pcc.CounterName, pcc.InstanceName, true);
        }

        public string InstanceName
        {
            get;
            private set;
        }

        public override void Collect()
        {

            // Only the counter and its category are checked, not the instance. When the counter is
            // absent, no sample is added and the published value stays as it was.
            if (PerformanceCounterConfigurationBase.CounterExists())
            {
                // NextSample returns raw data; the buffer turns it into a value by comparing it
                // with the previous sample.
                var cs = _performanceCounterInstance.NextSample();
                AddCounterSample(PerformanceCounterConfigurationBase.CounterName, InstanceName, cs);
              
            }
        }
	}
}
