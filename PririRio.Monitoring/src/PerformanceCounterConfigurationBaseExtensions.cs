/*
 * Asks the platform's performance counter registry whether a configured counter exists or, for an
 * instance entry, whether its counter or its instance exists.
 */
using System.Diagnostics;
using PririRio.Monitoring.DataContracts.Configuration;

namespace PririRio.Monitoring
{
    public static class PerformanceCounterConfigurationBaseExtensions
    {
        public static bool CounterExists(this PerformanceCounterConfigurationBase pccb)
        {
            return PerformanceCounterCategory.CounterExists(pccb.CounterName, pccb.CategoryName);
        }

        public static bool Exists(this PerformanceCounterInstanceConfiguration pcic, PerformanceCounterCategoryType categoryType)
        {
            // A single-instance category has no instances, so only the counter is looked up. For a
            // multi-instance category only the instance name is checked and the counter name is
            // ignored. Any other category type counts as missing.
            switch (categoryType)
            {
                case PerformanceCounterCategoryType.SingleInstance:
                    return PerformanceCounterCategory.CounterExists(pcic.CounterName, pcic.CategoryName);
                case PerformanceCounterCategoryType.MultiInstance:
                    return PerformanceCounterCategory.InstanceExists(pcic.InstanceName, pcic.CategoryName);
                default:
                    return false;
            }
        }
    }
}
