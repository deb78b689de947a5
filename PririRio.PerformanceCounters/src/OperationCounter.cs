/*
 * Tracks one operation against shared Windows performance counters. Start raises the executing
 * count, and the first of Abort or Complete lowers it and bumps either the failed or the completed
 * total and rate. Two separate gates let each phase fire at most once, even when several threads
 * call.
 */
using System.Threading;
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.PerformanceCounters
{
    public class OperationCounter : IOperationCounter
    {
        private readonly OperationCounterInternal _operationCounterInternal;
        /// <summary>
        /// Only Start reads this gate; Abort and Complete check _endGate alone.
        /// </summary>
        private int _startGate;
        /// <summary>
        /// Abort and Complete share this gate, so once either has run the other returns without
        /// touching any counter; e.g. Complete then Abort leaves completed at +1 and failed
        /// unchanged.
        /// </summary>
        private int _endGate;

        internal OperationCounter(OperationCounterInternal oci)
        {
            _operationCounterInternal = oci;
        }

        public void Start()
        {
            var oldStart = Interlocked.CompareExchange(ref _startGate, 1, 0);
            if (oldStart == 1)
            {
                // already started this counter
                return;
            }
            _operationCounterInternal._executingCounter.Increment();
        }

        public void Abort()
        {
            var oldEnd = Interlocked.CompareExchange(ref _endGate, 1, 0);
            if (oldEnd == 1)
            {
                // already completed or aborted this counter
                return;
            }
            _operationCounterInternal._executingCounter.Decrement();
            _operationCounterInternal._failedCounter.Increment();
            _operationCounterInternal._failureRateCounter.Increment();
        }

        public void Complete()
        {
            var oldEnd = Interlocked.CompareExchange(ref _endGate, 1, 0);
            if (oldEnd == 1)
            {
                // already completed or aborted this counter
                return;
            }
            _operationCounterInternal._executingCounter.Decrement();
            _operationCounterInternal._completedCounter.Increment();
            _operationCounterInternal._completionRateCounter.Increment();
        }
    }
}
