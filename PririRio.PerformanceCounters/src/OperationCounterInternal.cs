/*
 * Opens the five counters kept for each operation name in a category and instance: executing,
 * completed, failed, completion rate and failure rate. Counter names come from the metadata helper
 * for the given operation. readOnly is passed straight to each PerformanceCounter, and a writable
 * set zeroes each counter as it opens it. The factory caches one writable set per name for its
 * OperationCounter handles, and ReadOnlyOperationCounter reads through a read-only set.
 */
using System.Diagnostics;
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.PerformanceCounters
{
    public class OperationCounterInternal
    {
        /// <summary>
        /// These fields are internal so the handle classes in this assembly can reach the counters
        /// directly.
        /// </summary>
        internal readonly PerformanceCounter _executingCounter;
        internal readonly PerformanceCounter _completedCounter;
        internal readonly PerformanceCounter _failedCounter;
        internal readonly PerformanceCounter _completionRateCounter;
        internal readonly PerformanceCounter _failureRateCounter;

        public OperationCounterInternal(string categoryName, string operationName,
            string instanceName, bool readOnly)
        {
            var counterName = PririRioPerformanceCounterMetadata.GetExecutingCounterName(operationName);
            _executingCounter = new PerformanceCounter(categoryName, counterName, instanceName, readOnly);
            // Only a writable counter may set RawValue; zeroing it means this instance's figures
            // start again from 0 whenever a set is built with readOnly false.
            if (!readOnly)
            {
                _executingCounter.RawValue = 0;
            }
            counterName = PririRioPerformanceCounterMetadata.GetCompletedCounterName(operationName);
            _completedCounter = new PerformanceCounter(categoryName, counterName, instanceName, readOnly);
            if (!readOnly)
            {
                _completedCounter.RawValue = 0;
            }

            counterName = PririRioPerformanceCounterMetadata.GetFailedCounterName(operationName);
            _failedCounter = new PerformanceCounter(categoryName, counterName, instanceName, readOnly);

            if (!readOnly)
            {
                _failedCounter.RawValue = 0;
            }

            counterName = PririRioPerformanceCounterMetadata.GetCompletionRateCounterName(operationName);
            _completionRateCounter = new PerformanceCounter(categoryName, counterName, instanceName, readOnly);

            if (!readOnly)
            {
                _completionRateCounter.RawValue = 0;
            }

            counterName = PririRioPerformanceCounterMetadata.GetFailureRateCounterName(operationName);
            _failureRateCounter = new PerformanceCounter(categoryName, counterName, instanceName, readOnly);
            if (!readOnly)
            {
                _failureRateCounter.RawValue = 0;
            }
        }
    }
}
