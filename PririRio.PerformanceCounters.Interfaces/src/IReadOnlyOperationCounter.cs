/*
 * Returns the System.Diagnostics performance counters that sit behind one operation counter.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace PririRio.PerformanceCounters.Interfaces
{
    public interface IReadOnlyOperationCounter
    {
        IEnumerable<PerformanceCounter> GetValues();
    }
}
