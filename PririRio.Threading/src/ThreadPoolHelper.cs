/*
 * Reads thread pool limits from the application configuration, fills unset limits with the pool's
 * current values, applies them to the process-wide ThreadPool and reports the limits along with
 * the counts of threads now available. ApplyThreadPoolConfiguration builds a ThreadPoolSettings
 * from the configuration section, whose constructor calls GetThreadPoolSettings for the fallback
 * values. It then passes that to SetThreadPoolSettings and reads the pool back with
 * GetThreadPoolSettings. The only shared state is the runtime's global thread pool, so each change
 * affects the whole process.
 */
using System.Threading;

namespace PririRio.Threading
{
    using System;

    public static class ThreadPoolHelper
    {
        /// <summary>
        /// Returns the pool's settings as they stand afterwards, whether or not configuration was
        /// found and applied; with throwOnConfigurationNotFound both an absent section and a read
        /// failure raise InvalidOperationException.
        /// </summary>
        public static ThreadPoolSettingsExt ApplyThreadPoolConfiguration(bool throwOnConfigurationNotFound = false)
        {
            ThreadPoolSettings tps = null;
            // A missing section or element counts as no configuration, and so does one that can't
            // be read, for example on values that fail to parse; the pool keeps its limits unless
            // the caller asked to throw.
            try
            {
                // If the section exists but has no threadPoolConfiguration element, the element
                // reads with int values of zero, so every limit falls back to the pool's current
                // value.
                if (ThreadPoolConfigurationSection.Instance != null)
                    tps = new ThreadPoolSettings(ThreadPoolConfigurationSection.Instance.ThreadPoolConfiguration);
            }
            catch (Exception e)
            {
                if (throwOnConfigurationNotFound)
                    throw new InvalidOperationException("ThreadPoolConfiguration not found.", e);
            }

            // tps is still null here when the section is absent or when reading it threw and the
            // exception was swallowed.
            if (tps != null)
                SetThreadPoolSettings(tps);
            else if (throwOnConfigurationNotFound)
                throw new InvalidOperationException("ThreadPoolConfiguration not found.");

            return GetThreadPoolSettings();
        }

        /// <summary>
        /// The available counts are a snapshot of the maximum minus busy threads, for example 97
        /// with a maximum of 100 and 3 busy, and can change as soon as this returns.
        /// </summary>
        public static ThreadPoolSettingsExt GetThreadPoolSettings()
        {
            int workerCount, ioCount;
            ThreadPool.GetAvailableThreads(out workerCount, out ioCount);
            
            int minworkerThreads, minioThreads;
            ThreadPool.GetMinThreads(out minworkerThreads, out minioThreads);

            int maxworkerThreads, maxioThreads;
            ThreadPool.GetMaxThreads(out maxworkerThreads, out maxioThreads);

            return new ThreadPoolSettingsExt(minworkerThreads, maxworkerThreads, minioThreads, maxioThreads, workerCount, ioCount);
        }

        public static void SetThreadPoolSettings(ThreadPoolSettings tps)
        {
            // The maximum is set before the minimum because SetMinThreads fails when the new
            // minimum exceeds the current maximum; raising the worker limits from max 100 to min
            // 200 and max 400 works only in this order. If SetMaxThreads fails nothing has
            // changed, but if SetMinThreads fails the new maximum stays applied.
            if (!ThreadPool.SetMaxThreads(tps.MaxWorkerThreads, tps.MaxIoThreads))
                throw new InvalidOperationException(String.Format("Unable to set MaxThreads on ThreadPool to {0}/{1}",
                                                                  tps.MaxWorkerThreads, tps.MaxIoThreads));

            if (!ThreadPool.SetMinThreads(tps.MinWorkerThreads, tps.MinIoThreads))
                throw new InvalidOperationException(String.Format("Unable to set MinThreads on ThreadPool to {0}/{1}",
                                                                  tps.MinWorkerThreads, tps.MinIoThreads));
        }
    }

    /// <summary>
    /// Mutable holder for the four limits; nothing here checks that a minimum is at most its
    /// maximum.
    /// </summary>
    public class ThreadPoolSettings
    {
        public int MinWorkerThreads;
        public int MaxWorkerThreads;
        public int MinIoThreads;
        public int MaxIoThreads;

        public ThreadPoolSettings(int minWorkerThreads, int maxWorkerThreads, int minIoThreads, int maxIoThreads)
        {
            MinWorkerThreads = minWorkerThreads;
            MaxWorkerThreads = maxWorkerThreads;
            MinIoThreads = minIoThreads;
            MaxIoThreads = maxIoThreads;
        }

        /// <summary>
        /// Copies the configured values once, so later changes to the configuration element do not
        /// reach this instance. A limit that the element leaves out reads as zero and keeps the
        /// pool's current value.
        /// </summary>
        public ThreadPoolSettings(ThreadPoolConfiguration tpc)
        {
            var current = ThreadPoolHelper.GetThreadPoolSettings();
            MinWorkerThreads = tpc.MinWorkerThreads == 0 ? current.MinWorkerThreads : tpc.MinWorkerThreads;
            MaxWorkerThreads = tpc.MaxWorkerThreads == 0 ? current.MaxWorkerThreads : tpc.MaxWorkerThreads;
            MinIoThreads = tpc.MinIoThreads == 0 ? current.MinIoThreads : tpc.MinIoThreads;
            MaxIoThreads = tpc.MaxIoThreads == 0 ? current.MaxIoThreads : tpc.MaxIoThreads;
        }

        public override string ToString()
        {
            return String.Format("MinWorkerThreads: {0}; MaxWorkerThreads: {1}; MinIoThreads: {2}; MaxIoThreads: {3}",
                                 MinWorkerThreads, MaxWorkerThreads, MinIoThreads, MaxIoThreads);
        }
    }

    /// <summary>
    /// Adds the available counts that GetThreadPoolSettings fills in; SetThreadPoolSettings reads
    /// only the four inherited limits.
    /// </summary>
    public class ThreadPoolSettingsExt : ThreadPoolSettings
    {
        public int AvailableWorkerThreads;
        public int AvailableIoThreads;
        public ThreadPoolSettingsExt(int minWorkerThreads, int maxWorkerThreads, int minIoThreads, int maxIoThreads, int availableWorkerThreads, int availableIoThreads) 
            : base(minWorkerThreads, maxWorkerThreads, minIoThreads, maxIoThreads)
        {
            AvailableWorkerThreads = availableWorkerThreads;
            AvailableIoThreads = availableIoThreads;
        }

        public override string ToString()
        {
            return String.Format("{0}; AvailableWorkerThreads: {1}; AvailableIoThreads: {2}", base.ToString(), AvailableWorkerThreads, AvailableIoThreads);
        }
    }
}
