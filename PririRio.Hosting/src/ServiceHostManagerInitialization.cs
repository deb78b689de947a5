/*
 * During initialization, starts the service host manager, which from then on reacts to
 * subscription configuration changes by opening and closing dynamic hosts.
 */
using PririRio.Hosting.Interfaces;
using PririRio.Initialization.Interfaces;
using PririRio.Logging.Interfaces;
using System.Reflection;

namespace PririRio.Hosting
{
    public class ServiceHostManagerInitialization : IInitialization
    {
        public ServiceHostManagerInitialization(ILogger logger, IServiceHostManager serviceHostManager)
        {
            Logger = logger;
            ServiceHostManager = serviceHostManager;
        }

        private ILogger Logger { get; set; }
        private IServiceHostManager ServiceHostManager { get; set; }

        public void Initialize()
        {
            Logger.LogInfo(MethodBase.GetCurrentMethod(), "Starting ServiceHostManager.");
            // Start only subscribes to change events; no hosts open here.
            ServiceHostManager.Start();
        }
    }
}
