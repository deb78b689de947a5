/*
 * Supplies the settings for a counter category: its name and help text, the operation names, an
 * instance name, an update interval and the process start time.
 */
using System;
using System.Collections.Generic;

namespace PririRio.PerformanceCounters.Interfaces
{
    public interface IPerformanceCounterConfiguration
    {
        string CategoryName { get; }
        string CategoryHelp { get; }

        IEnumerable<string> OperationNames { get; }

        string InstanceName { get; }
        int UpdateIntervalMs { get; }

        DateTime ProcessStartTime { get; }
    }
}
