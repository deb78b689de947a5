/*
 * Builds the names, help texts and counter types of five counters for each operation name from
 * fixed format strings. GetCounterNames and GetCounterCreationDatas yield the same names in the
 * same order, so an entry in one list can be matched to the entry at the same position in the
 * other.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace PririRio.PerformanceCounters.Interfaces
{
    /// <summary>
    /// Single source of counter names and creation data for the "PririRio" category, so the code
    /// that installs the category and the code that opens its counters agree on every name.
    /// </summary>
    public class PririRioPerformanceCounterMetadata
    {
        public const string CategoryName = "PririRio";
        public const string CategoryHelp = "The PririRio PerformanceCounter Category";

        /// <summary>
        /// Each format puts the operation name before a fixed suffix, so operation "Save" gives
        /// "Save.Executing"; string.Format treats a null name as empty, which gives ".Executing".
        /// </summary>
        private const string _executingFormat = "{0}.Executing";
        private const string _completedFormat = "{0}.Completed";
        private const string _failedFormat = "{0}.Failed";
        private const string _completionRateFormat = "{0}.CompletionRate";
        private const string _failureRateFormat = "{0}.FailureRate";

        public static string GetExecutingCounterName(string operationName)
        {
            return string.Format(_executingFormat, operationName);
        }

        public static string GetCompletedCounterName(string operationName)
        {
            return string.Format(_completedFormat, operationName);
        }

        public static string GetFailedCounterName(string operationName)
        {
            return string.Format(_failedFormat, operationName);
        }

        public static string GetCompletionRateCounterName(string operationName)
        {
            return string.Format(_completionRateFormat, operationName);
        }

        public static string GetFailureRateCounterName(string operationName)
        {
            return string.Format(_failureRateFormat, operationName);
        }

        /// <summary>
        /// This is a lazy iterator, so the names are formatted again on each enumeration. They come
        /// in the order Executing, Completed, Failed, CompletionRate, FailureRate.
        /// </summary>
        public static IEnumerable<string> GetCounterNames(string operationName)
        {
            yield return GetExecutingCounterName(operationName);
            yield return GetCompletedCounterName(operationName);
            yield return GetFailedCounterName(operationName);
            yield return GetCompletionRateCounterName(operationName);
            yield return GetFailureRateCounterName(operationName);
        }

        /// <summary>
        /// This yields new CounterCreationData objects each time it is enumerated, using the same
        /// name helpers as GetCounterNames. The first three counters are NumberOfItems32, so they
        /// show their raw value as a current count.
        /// </summary>
        public static IEnumerable<CounterCreationData> GetCounterCreationDatas(string operationName)
        {
            yield return new CounterCreationData
                (GetExecutingCounterName(operationName),
                 string.Format("Number of executing {0} operations", operationName),
                 PerformanceCounterType.NumberOfItems32);

            yield return new CounterCreationData
                (GetCompletedCounterName(operationName),
                 string.Format("Number of completed {0} operations", operationName),
                 PerformanceCounterType.NumberOfItems32);

            yield return new CounterCreationData
                (GetFailedCounterName(operationName),
                 string.Format("Number of failed {0} operations", operationName),
                 PerformanceCounterType.NumberOfItems32);

            // The two rate counters use RateOfCountsPerSecond32. Each one shows the change in its
            // raw count between two samples divided by the seconds elapsed, so a count rising by
            // 30 over 10 seconds shows 3 per second.
            yield return new CounterCreationData(GetCompletionRateCounterName(operationName), string.Format("Number of completed {0} operations per second", operationName),
                PerformanceCounterType.RateOfCountsPerSecond32);

            yield return new CounterCreationData(GetFailureRateCounterName(operationName), string.Format("Number of failed {0} operations per second", operationName),
                PerformanceCounterType.RateOfCountsPerSecond32);
        }
    }
}
