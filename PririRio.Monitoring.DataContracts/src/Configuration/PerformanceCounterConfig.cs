/*
 * Describes which performance counters to collect at three widths: a whole category, one counter
 * in a category, or one counter on a named instance. Each subclass builds its FullName path from
 * the shared category and counter names. An instance entry can be derived from any entry plus an
 * instance name. The KnownType list on the base lets a serialized sequence typed as the base carry
 * any of the three subclasses.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace PririRio.Monitoring.DataContracts.Configuration
{
    [KnownType(typeof(PerformanceCounterCategoryConfiguration))]
    [KnownType(typeof(PerformanceCounterConfiguration))]
    [KnownType(typeof(PerformanceCounterInstanceConfiguration))]
    [DataContract(Namespace = NamespaceConstants.MonitoringNamespace)]
    public abstract class PerformanceCounterConfigurationBase
    {
        /// <summary>
        /// Required in the contract, so deserialization fails when the category is missing; counter
        /// name and aggregation stay optional.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CategoryName { get; set; }

        [DataMember(IsRequired = false)]
        public string CounterName { get; set; }

        [DataMember(IsRequired = false)]
        public AggregationTypeEnum? AggregationType { get; set; }

        public abstract string FullName { get; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(String.Format("CategoryName: {0}", CategoryName ?? String.Empty));
            sb.AppendLine(String.Format("CounterName: {0}", CounterName  ?? String.Empty));
            // A null aggregation type formats as an empty string, because Nullable ToString
            // returns empty when there is no value.
            sb.AppendLine(String.Format("AggregationType: {0}", AggregationType.ToString()));

            return sb.ToString();
        }

    }

    [DataContract(Namespace = NamespaceConstants.MonitoringNamespace)]
    public class PerformanceCounterCategoryConfiguration : PerformanceCounterConfigurationBase
    {
        /// <summary>
        /// Wildcard over all counters of the category, e.g. category Processor gives Processor\*.
        /// </summary>
        public const string PerformanceCounterNameFormat =
            "{0}\\*";
        public override string FullName
        {
            get
            {
                return String.Format(PerformanceCounterNameFormat, CategoryName);
            }
        }
    }
    /// <summary>
    /// Configuration for a single performance counter
    /// </summary>
    [DataContract(Namespace = NamespaceConstants.MonitoringNamespace)]
    public class PerformanceCounterConfiguration : PerformanceCounterConfigurationBase
    {
        /// <summary>
        /// E.g. category Processor and counter % Processor Time give Processor\% Processor Time.
        /// </summary>
        public const string PerformanceCounterNameFormat =
            "{0}\\{1}";
        public override string FullName
        {
            get
            {
                return String.Format(PerformanceCounterNameFormat, CategoryName, CounterName);
            }
        }
    }

    /// <summary>
    /// Configuration for a single performance counter
    /// </summary>
    [DataContract(Namespace = NamespaceConstants.MonitoringNamespace)]
    public class PerformanceCounterInstanceConfiguration : PerformanceCounterConfigurationBase
    {
        public PerformanceCounterInstanceConfiguration()
        {

        }
        /// <summary>
        /// The instance is argument 2 but sits in parentheses after the category: Processor, %
        /// Processor Time and _Total give Processor(_Total)\% Processor Time.
        /// </summary>
        public const string PerformanceCounterInstanceNameFormat =
            "{0}({2})\\{1}";

        /// <summary>
        /// Expands a category or counter entry to one concrete instance by copying its category and
        /// counter names.
        /// </summary>
        public PerformanceCounterInstanceConfiguration(PerformanceCounterConfigurationBase pccb, string instanceName)
        {
            CategoryName = pccb.CategoryName;
            CounterName = pccb.CounterName;
            this.InstanceName = instanceName;
        }

        [DataMember(IsRequired = true)]
        public string InstanceName { get; set; }

        public override string FullName
        {
            get
            {
                return String.Format(PerformanceCounterInstanceNameFormat, CategoryName, CounterName, InstanceName);
            }
        }

        public override string ToString()
        {
            // Starts from the base dump, which already ends in a newline, so the instance line
            // follows on its own line.
            StringBuilder sb = new StringBuilder(base.ToString());

            sb.AppendLine(String.Format("InstanceName: {0}", InstanceName ?? String.Empty));

            return sb.ToString();
        }
    }
}
