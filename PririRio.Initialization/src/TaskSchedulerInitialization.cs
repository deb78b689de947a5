using PririRio.Initialization.Interfaces;
using PririRio.Logging.Interfaces;
using System;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PririRio.Initialization
{
    /// <summary>
    /// <see cref="IInitialization"/> implementation that subscribes the logger to TaskScheduler.UnobservedTaskException
    /// </summary>
    public class TaskSchedulerInitialization : IInitialization
    {
        /// <summary>
        /// Static, so the guard is per process and shared by all instances, not per object.
        /// </summary>
        private static int _guard;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskSchedulerInitialization"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public TaskSchedulerInitialization(ILogger logger)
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
                // Any second call, from any instance or thread, returns without subscribing again,
                // so errors are logged once rather than once per handler.
                return;
            }

            this.Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Verbose, "Subscribing Logger to TaskScheduler.UnobservedTaskException.");

            try
            {
                // The handler captures this instance, so its Logger at event time is used and the
                // instance stays reachable for the process lifetime.
                TaskScheduler.UnobservedTaskException += delegate (object sender, UnobservedTaskExceptionEventArgs excArgs)
                {
                    StringBuilder excMessage = new StringBuilder("UnobservedTaskException: ");
                    excMessage.AppendLine(excArgs.Exception.ToString());

                    // The outer ToString already holds the full chain; this loop adds each inner
                    // message again on its own line for quick reading.
                    Exception innerEx = excArgs.Exception.InnerException;
                    while (innerEx != null)
                    {
                        excMessage.AppendLine(innerEx.Message);
                        innerEx = innerEx.InnerException;
                    }

                    string message = excMessage.ToString();

                    this.Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Error, message);

                    // Marking the exception observed stops the runtime's escalation policy from
                    // treating it as unhandled.
                    excArgs.SetObserved();
                };
            }
            catch(Exception x)
            {
                // Logger can be null here because the guard is taken before this point, so a null
                // Logger fails the earlier call.
                if (this.Logger != null)
                {
                    this.Logger.Log(MethodBase.GetCurrentMethod(), x);
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(x.ToString());
                }
            }
        }
    }
}
