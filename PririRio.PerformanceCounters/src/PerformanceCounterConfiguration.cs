/*
 * Supplies the fixed settings the counter factory reads: the category name and help text, the four
 * operation names, the update interval taken from application configuration, and an instance name
 * and process start time captured once at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PririRio.Configuration.Interfaces;
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.PerformanceCounters
{
    public class PerformanceCounterConfiguration : IPerformanceCounterConfiguration
    {
        private readonly string _instanceName;
        private readonly int _updateIntervalMs;
        private readonly DateTime _processStartTime;

        public PerformanceCounterConfiguration(IInternalConfiguration configuration)
        {
            var currentProcess = Process.GetCurrentProcess();
            // Joins process name, process id and AppDomain id, e.g. a process Host with id 4321 in
            // domain 1 gives Host::4321::1, so separate processes and domains write separate
            // instances.
            _instanceName = string.Format("{0}::{1}::{2}", currentProcess.ProcessName, currentProcess.Id,
                AppDomain.CurrentDomain.Id);
            _processStartTime = currentProcess.StartTime;
            _updateIntervalMs = configuration.PerformanceCounterUpdateIntervalMs;
        }

        public string CategoryName { get { return "PririRio"; } }
        public string CategoryHelp { get { return "The PririRio PerformanceCounter Category"; } }
        public string InstanceName { get { return _instanceName; } }

        /// <summary>
        /// Each enumeration starts a fresh iterator that yields these four names in this order.
        /// </summary>
        public IEnumerable<string> OperationNames
        {
            get
            {
                yield return "ReceiveMessage";
                yield return "DeliverMessage";
                yield return "PersistMessage";
                yield return "PublishMessage";
            }
        }

        public int UpdateIntervalMs
        {
            get
            {
                return _updateIntervalMs;
            }
        }

        public DateTime ProcessStartTime
        {
            get { return _processStartTime; }
        }
    }
}
