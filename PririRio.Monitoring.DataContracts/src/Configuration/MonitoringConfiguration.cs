/*
 * Carries the collection settings for one monitored source as a serializable data contract: a
 * collection interval in milliseconds, a buffer size and a list of counter configurations that may
 * mix category, counter and instance entries. ToString gives a multi-line dump for logging.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace PririRio.Monitoring.DataContracts.Configuration
{
    /// <summary>
    /// Configuration for a single source
    /// </summary>
    [DataContract(Namespace = NamespaceConstants.MonitoringNamespace)]
    public class MonitoringConfiguration
    {
        public MonitoringConfiguration()
        {
        }

        /// <summary>
        /// The frequency that the performance counters of interest should be collected.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int CollectionIntervalMs { get; set; }

        [DataMember(IsRequired = false)]
        public int BufferSize { get; set; }

        [DataMember(IsRequired = false)]
        public IEnumerable<PerformanceCounterConfigurationBase> PerformanceCounterConfigurations { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(String.Format("CollectionIntervalMs: {0}", CollectionIntervalMs));
            sb.AppendLine(String.Format("BufferSize: {0}", BufferSize));
            // The counter list is optional in the contract and may be absent after
            // deserialization, so null is skipped instead of enumerated.
            if (PerformanceCounterConfigurations != null)
            {
                foreach (var pmc in PerformanceCounterConfigurations)
                {
                    sb.AppendLine(pmc.ToString());
                }
            }
            return sb.ToString();


        }
    }
}
