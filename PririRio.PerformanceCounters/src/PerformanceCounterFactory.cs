/*
 * Installs or repairs the multi-instance counter category on a background task at construction.
 * When that task finishes, it opens the uptime counter, starts a timer that refreshes it and
 * records the category. Until then CreateOperationCounter returns no-op placeholders and
 * GetReadOnlyOperationCounters yields nothing. After that, writable counter sets are built once
 * per operation name and cached, while read-only sets are opened fresh on each enumeration.
 * Installation checks that every expected counter exists and rebuilds the whole category if any is
 * missing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PririRio.Logging.Interfaces;
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.PerformanceCounters
{
    public class PerformanceCounterFactory : IPerformanceCounterFactory
    {
        private const string UpTimeCounterName = "UpTime";
        /// <summary>
        /// Static, so every factory in the AppDomain shares one writable counter set per operation
        /// name, and each set's counters are zeroed only when it is first added.
        /// </summary>
        private static readonly ConcurrentDictionary<string, OperationCounterInternal> _counterDictionary = new ConcurrentDictionary<string, OperationCounterInternal>(); 

        public PerformanceCounterFactory(ILogger logger, IPerformanceCounterConfiguration performanceCounterConfiguration)
        {
            Logger = logger;
            Configuration = performanceCounterConfiguration;

            // Installs the category in the background; until then operation counters are
            // placeholders.
            InitializationTask = EnsurePerformanceCounterInstallationAsync();
            // The continuation runs whether the task succeeds or faults; PostInitialization
            // inspects the exception itself.
            InitializationTask.ContinueWith(PostInitialization);
        }


        public ILogger Logger { get; private set; }
        public IPerformanceCounterConfiguration Configuration { get; private set; }
        private Task<PerformanceCounterCategory> InitializationTask { get; set; }

        private PerformanceCounterCategory _category;
        private Timer _updateTimer;
        private PerformanceCounter _upTimeCounter;

        public PerformanceCounterCategory Category
        {
            get { return _category; }
        }

        /// <summary>
        /// Set to true only in PostInitialization after a successful install; it stays false if
        /// installation threw.
        /// </summary>
        public bool IsInitialised { get; set; }

        public IOperationCounter CreateOperationCounter(string operationName)
        {
            // Only PostInitialization assigns _category, so a call made before the background
            // install finishes, or after it fails, gets a placeholder that ignores its calls.
            if (_category == null)
            {
                return new OperationCounterPlaceholder();
            }
            // Under contention GetOrAdd may run the delegate more than once, but it stores only
            // one result and returns that result to every caller for the name.
            var operationCounterInternal = _counterDictionary.GetOrAdd(operationName,
                    on =>
                        new OperationCounterInternal(Configuration.CategoryName, on, Configuration.InstanceName, false));

            return new OperationCounter(operationCounterInternal);
        }

        public IEnumerable<IReadOnlyOperationCounter> GetReadOnlyOperationCounters()
        {
            if (_category != null)
            {
                foreach (var operationName in Configuration.OperationNames)
                {
                    // Opened with readOnly true, so nothing is reset; each enumeration opens new
                    // counters for each configured operation name.
                    var operationCounterInternal = new OperationCounterInternal(Configuration.CategoryName, operationName,
                        Configuration.InstanceName, true);

                    yield return new ReadOnlyOperationCounter(operationCounterInternal);
                }
            }
        }

        private Task<PerformanceCounterCategory> EnsurePerformanceCounterInstallationAsync()
        {
            return Task.Run(() =>
            {
                // Exists alone is not enough. The category is then looked up by exact,
                // case-sensitive name, and each operation counter plus UpTime must be present;
                // otherwise the category is deleted and recreated.
                if (PerformanceCounterCategory.Exists(Configuration.CategoryName))
                {
                    var categories = PerformanceCounterCategory.GetCategories();
                    var category =
                        categories.FirstOrDefault(c => c.CategoryName.Equals(Configuration.CategoryName));

                    if (category == null)
                    {
                        return InstallPerformanceCounters();
                    }

                    // ensure each operation has the expected PerformanceCounters.
                    foreach (var operationName in Configuration.OperationNames)
                    {
                        foreach (var counterName in PririRioPerformanceCounterMetadata.GetCounterNames(operationName))
                        {
                            if (!PerformanceCounterCategory.CounterExists(counterName, Configuration.CategoryName))
                            {
                                Logger.LogWarning(System.Reflection.MethodBase.GetCurrentMethod(),
                                    "Category {0} has a missing PerformanceCounter: {1}.",
                                    Configuration.CategoryName, counterName);
                                // One missing counter triggers a full reinstall, because a
                                // category's counters can only be defined when the category is
                                // created.
                                return InstallPerformanceCounters();
                            }
                        }
                    }

                    if (!PerformanceCounterCategory.CounterExists(UpTimeCounterName, Configuration.CategoryName))
                    {
                        Logger.LogWarning(System.Reflection.MethodBase.GetCurrentMethod(),
                            "Category {0} has a missing PerformanceCounter: {1}.",
                            Configuration.CategoryName, UpTimeCounterName);
                        return InstallPerformanceCounters();
                    }

                    Logger.LogInfo(System.Reflection.MethodBase.GetCurrentMethod(),
                        "PerformanceCounterCategory installation was already correct for Category {0}.",
                        Configuration.CategoryName);

                    return category;
                }

                return InstallPerformanceCounters();
            });
        }

        private PerformanceCounterCategory InstallPerformanceCounters()
        {
            Logger.LogInfo(System.Reflection.MethodBase.GetCurrentMethod(), "(Re)Installing PerformanceCounterCategory {0}.",
                Configuration.CategoryName);
            if (PerformanceCounterCategory.Exists(Configuration.CategoryName))
            {
                // The category is deleted first so Create can define the full counter set under
                // the same name.
                PerformanceCounterCategory.Delete(Configuration.CategoryName);
            }

            var counterCreationDatas = new List<CounterCreationData>();
            foreach (var name in Configuration.OperationNames)
            {
                var creationDatas = PririRioPerformanceCounterMetadata.GetCounterCreationDatas(name);
                counterCreationDatas.AddRange(creationDatas);
            }
            // UpTime holds whole seconds as a plain 64-bit count, written by the timer callback.
            var upTimeCounter = new CounterCreationData(
                UpTimeCounterName,
                "Number of seconds this application has been running.",
                PerformanceCounterType.NumberOfItems64);
            counterCreationDatas.Add(upTimeCounter);

            var ccc = new CounterCreationDataCollection(counterCreationDatas.ToArray());

            // MultiInstance lets each process and AppDomain write its own instance, named by
            // Configuration.InstanceName.
            return PerformanceCounterCategory.Create(Configuration.CategoryName, Configuration.CategoryHelp,
                PerformanceCounterCategoryType.MultiInstance, ccc);
        }

        private void PostInitialization(Task<PerformanceCounterCategory> antecedent)
        {
            // On failure only the error is logged; the factory stays uninitialised and keeps
            // returning placeholders.
            if (antecedent.Exception != null)
            {
                Logger.LogError(System.Reflection.MethodBase.GetCurrentMethod(), antecedent.Exception.ToString());
                return;
            }

            _upTimeCounter = new PerformanceCounter(Configuration.CategoryName, UpTimeCounterName, Configuration.InstanceName,
                false);
            // The first tick fires after one interval, then once per interval; holding the timer
            // in a field keeps it referenced.
            _updateTimer = new Timer(UpdateTimerCallback, null, Configuration.UpdateIntervalMs, Configuration.UpdateIntervalMs);
            // Setting _category is what switches CreateOperationCounter and
            // GetReadOnlyOperationCounters from placeholder or empty output to real counters.
            _category = antecedent.Result;

            IsInitialised = true;
        }

        private void UpdateTimerCallback(object state)
        {
            // Elapsed time since process start is truncated to whole seconds, e.g. 90.7 seconds
            // stores 90.
            var span = DateTime.Now - Configuration.ProcessStartTime;
            _upTimeCounter.RawValue = (long)span.TotalSeconds;
        }
    }
}
