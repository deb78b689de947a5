using PririRio.Initialization.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.Threading;
using System.Reflection;
using System.Threading;

namespace PririRio.Initialization
{
    /// <summary>
    /// <see cref="IInitialization"/> implementation that applies defaults to the system thread pool settings - <see cref="ThreadPoolHelper.ApplyThreadPoolConfiguration(bool)"/>
    /// </summary>
    public class ThreadPoolInitialization : IInitialization
    {
        /// <summary>
        /// Static, so the thread pool is configured at most once per process whatever the number of
        /// instances.
        /// </summary>
        private static int _guard;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadPoolInitialization"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public ThreadPoolInitialization(ILogger logger)
        {
            this.Logger = logger;
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        public ILogger Logger { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {

            // thread safe check to make sure we only run once
            if (Interlocked.CompareExchange(ref _guard, 1, 0) == 1)
            {
                // Later calls return silently, and since the guard is set before the work, a
                // failed first attempt is never retried.
                return;
            }

            this.Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Verbose, "Applying ThreadPoolSettings.");
            // The result is only passed to the log format below, so its string form is what gets
            // recorded.
            var ext = ThreadPoolHelper.ApplyThreadPoolConfiguration(false);
            this.Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Verbose, "ThreadPoolSettings: {0}", ext);
        }

    }
}
