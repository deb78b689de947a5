/*
 * Wraps a batch of counter samples as the serializable result of a query.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PririRio.Monitoring.DataContracts
{
    [DataContract(Namespace = NamespaceConstants.MonitoringNamespace)]
    public class PerformanceCountersResponse
    {
        public PerformanceCountersResponse()
        {
        }
        public PerformanceCountersResponse(IEnumerable<PerformanceCounterInstance> instances)
            :this()
        {
            // Copies the samples into a new list so later changes to the caller's sequence do not
            // alter the response; a null sequence makes the List constructor throw.
            Instances = new List<PerformanceCounterInstance>(instances); 
        }

        [DataMember]
        public IEnumerable<PerformanceCounterInstance> Instances
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return Utilities.LinqExtensions.EnumerableToString<PerformanceCounterInstance>(this.Instances);
        }
    }
}
