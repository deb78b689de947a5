/*
 * Hands out a writable counter for each operation name and read-only views of the counters, and
 * reports whether initialisation has finished.
 */
using System.Collections.Generic;

namespace PririRio.PerformanceCounters.Interfaces
{
    public interface IPerformanceCounterFactory
    {
        IOperationCounter CreateOperationCounter(string operationName);

        IEnumerable<IReadOnlyOperationCounter> GetReadOnlyOperationCounters();

        bool IsInitialised { get; }
    }
}
