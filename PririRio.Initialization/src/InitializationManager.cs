using PririRio.Initialization.Interfaces;
using PririRio.Logging.Interfaces;
using System.Collections.Generic;

namespace PririRio.Initialization
{
    /// <summary>
    /// <see cref="IInitializationManager"/> implementation that runs its child initializations
    /// </summary>
    public class InitializationManager : IInitializationManager, IInitialization
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InitializationManager"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="initializations">The children initializations to be initialized on <see cref="Initialize"/>.</param>
        public InitializationManager(ILogger logger, IInitialization[] initializations)
        {
            this.Logger = logger;
            // The array is copied, so changing the caller's array afterwards does not change which
            // children run; a null array throws here.
            this.Initializations = new List<IInitialization>(initializations);
        }

        private ILogger Logger { get; set; }

        private List<IInitialization> Initializations { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Children run in array order and one at a time; an exception from a child stops the
            // remaining ones and reaches the caller.
            foreach (IInitialization child in this.Initializations)
            {
                child.Initialize();
            }
        }
    }
}
