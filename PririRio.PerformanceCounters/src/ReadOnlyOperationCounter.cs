/*
 * Exposes one operation's five counters for reading, wrapping a counter set the factory opened
 * with readOnly true.
 */
using System.Collections.Generic;
using System.Diagnostics;
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.PerformanceCounters
{
    public class ReadOnlyOperationCounter : IReadOnlyOperationCounter
    {
        private readonly OperationCounterInternal _operationCounterInternal;

        internal ReadOnlyOperationCounter(OperationCounterInternal oci)
        {
            _operationCounterInternal = oci;
        }

        /// <summary>
        /// Yields lazily in a fixed order: executing, completed, failed, completion rate, failure
        /// rate; callers can tell the counters apart by that position.
        /// </summary>
        public IEnumerable<PerformanceCounter> GetValues()
        {
            yield return _operationCounterInternal._executingCounter;
            yield return _operationCounterInternal._completedCounter;
            yield return _operationCounterInternal._failedCounter;
            yield return _operationCounterInternal._completionRateCounter;
            yield return _operationCounterInternal._failureRateCounter;
        }
    }
}
