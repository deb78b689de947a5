/*
 * Defines the sampled value of one performance counter as it travels in a response, plus the
 * aggregation kinds a configuration can request and a helper that joins array items. A sample is
 * fixed at construction except for Value. The constructor maps the reserved single-instance name
 * to an empty instance name, which CategoryType then reads as a single-instance category. Clone
 * rebuilds a sample through that same constructor.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Diagnostics;

namespace PririRio.Monitoring.DataContracts
{
    public static class PerformanceCounterExtensions
    {
        /// <summary>
        /// Joins the items' ToString results with comma and space and no trailing separator: {1, 2,
        /// 3} gives "1, 2, 3"; an empty array gives an empty string.
        /// </summary>
        public static string ArrayToString<T>(this T[] arr)
        {
            StringBuilder sb = new StringBuilder();

            if (arr.Length == 0)
            {
                return sb.ToString();
            }

            for (int i = 0; i < arr.Length - 1; i++)
            {
                sb.Append(arr[i].ToString());
                sb.Append(", ");
            }
            sb.Append(arr[arr.Length - 1].ToString());

            return sb.ToString();
        }
    }

    [DataContract(Namespace=NamespaceConstants.MonitoringNamespace)]
    public class PerformanceCounterInstance: ICloneable
    {
        /// <summary>
        /// Instance name that marks a counter of a single-instance category; the constructor stores
        /// an empty string in its place.
        /// </summary>
        public const string SINGLE_INSTANCE_NAME = "systemdiagnosticsperfcounterlibsingleinstance";

        private PerformanceCounterInstance()
        {

        }

        public PerformanceCounterInstance(string categoryName
            , string counterName
            , string instanceName
            , double value)
            : this()
        {
            this.CategoryName = categoryName;
            this.CounterName = counterName;
            // instanceName must not be null here, since Equals is called on it.
            if (instanceName.Equals(SINGLE_INSTANCE_NAME))
            {
                this.InstanceName = string.Empty;
            }
            else
            {
                this.InstanceName = instanceName;
            }
            this.Value = value;
        }



        [DataMember]
        public string CategoryName
        {
            get;
            private set;
        }

        [DataMember]
        public string CounterName
        {
            get;
            private set;
        }

        [DataMember]
        public string InstanceName
        {
            get;
            private set;
        }

        [DataMember]
        public double Value
        {
            get;
            set;
        }

        public PerformanceCounterCategoryType CategoryType
        {
            get
            {
                // Also checks the reserved name because values set by deserialization do not pass
                // through the constructor's mapping.
                if (string.IsNullOrEmpty(this.InstanceName) || this.InstanceName.Equals(SINGLE_INSTANCE_NAME))
                {
                    return PerformanceCounterCategoryType.SingleInstance;
                }
                else
                {
                    return PerformanceCounterCategoryType.MultiInstance;
                }
            }
        }

        public override string ToString()
        {
            // E.g. Processor, % Processor Time, _Total and 12.5 give \Processor\% Processor
            // Time\_Total: 12.5;
            return string.Format("\\{0}\\{1}\\{2}: {3};",
                this.CategoryName,
                this.CounterName,
                this.InstanceName,
                this.Value);
        }


        public object Clone()
        {
            return new PerformanceCounterInstance
                (
                    this.CategoryName,
                    this.CounterName,
                    this.InstanceName,
                    this.Value
                    );
        }
    }


    [DataContract(Namespace = NamespaceConstants.MonitoringNamespace)]
    public enum AggregationTypeEnum
    {
        /// <summary>
        /// Names, not numbers, go on the wire; LastValue is 0 and the others follow as 1 to 4.
        /// </summary>
        [EnumMember]
        LastValue = 0,

        [EnumMember]
        MovingAverage,

        [EnumMember]
        MovingTotal,

        [EnumMember]
        MovingMin,

        [EnumMember]
        MovingMax,
    }

}
