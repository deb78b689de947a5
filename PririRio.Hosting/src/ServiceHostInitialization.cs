/*
 * During initialization, opens the WCF host for CbrService and hands it to the service host
 * manager as a static host, which keeps it apart from the configuration-driven dynamic hosts.
 */
using PririRio.Hosting.Interfaces;
using PririRio.Initialization.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.Services;
using System;
using System.Reflection;

namespace PririRio.Hosting
{
    public class ServiceHostInitialization : IInitialization
    {
        public ServiceHostInitialization(ILogger logger, IServiceHostManager serviceHostManager)
        {
            Logger = logger;
            ServiceHostManager = serviceHostManager;
        }

        private ILogger Logger { get; set; }
        private IServiceHostManager ServiceHostManager { get; set; }

        public void Initialize()
        {
            Logger.LogInfo(MethodBase.GetCurrentMethod(), "Opening static service hosts.");
            var serviceHost = new StaticServiceHost<CbrService>(Logger, new Uri[] { });
            // Open runs synchronously before registration, so if it throws, the host is never
            // registered.
            serviceHost.Open();
            ServiceHostManager.RegisterStaticServiceHost(serviceHost);
        }
    }
}
