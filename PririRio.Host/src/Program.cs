/*
 * Hosts WCF services in a console process. Dependencies are resolved and initialized and every
 * publisher is enabled. The RoutingService and CbrService hosts are then opened, each only if its
 * boolean app setting is true, and kept running until Enter is pressed. Because closing happens in
 * the finally block, hosts that were already opened are still closed if a later open fails.
 */
namespace PririRio.Host {
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Routing;
    using PririRio.Routing;
    using PririRio.Routing.Interfaces;
    using PririRio.Composition.Interfaces;
    using PririRio.Services;

    class Program {
        
        static PririRio.Logging.Interfaces.ILogger Logger { get; set; }

        static void Main(string[] args) {
            // Only a lone "INSTALLER" argument gets here; the process starts a new copy of its own
            // executable with no arguments and then exits.
            if (args.Length == 1 && args[0] == "INSTALLER") {
                Process.Start(Assembly.GetExecutingAssembly().Location);
                return;
            }

            Logger = DependencyManager.Instance.Resolve<PririRio.Logging.Interfaces.ILogger>();
            DependencyManager.Instance.Initialize();

            PublisherManager = DependencyManager.Instance.Resolve<IPublisherManager>();
            PublisherManager.EnableAll();

            // Convert.ToBoolean gives false when a setting is missing (null), but throws
            // FormatException for any text other than "true" or "false" in any casing.
            var hostRoutingService = Convert.ToBoolean(ConfigurationManager.AppSettings["HostRoutingService"]);
            var hostCbrService = Convert.ToBoolean(ConfigurationManager.AppSettings["HostCbrService"]);

            var hosts = new List<ServiceHost>();
            try {
                if (hostRoutingService) {
                    var host = OpenHost<RoutingService>();
                    hosts.Add(host);
                }

                if (hostCbrService) {
                    var host = OpenHost<CbrService>();
                    hosts.Add(host);
                }

                Console.WriteLine("Hit [Enter] to exit...");
                Console.ReadLine();
            } finally {
                foreach (var host in hosts) {
                    if (host != null) {
                        host.Close();
                    }
                }
            }
        }

        static IPublisherManager PublisherManager {
            get; set;
        }

        static ServiceHost OpenHost<T>() {
            Console.Write("Opening ServiceHost {0}... ", typeof(T).FullName);
            // The host is built from the service type alone, so its endpoints come from
            // configuration. If Open throws, the host is never returned, so it is not added to
            // Main's list.
            var host = new ServiceHost(typeof(T));
            host.Open();
            WriteHostDetails(host);
            Console.WriteLine();
            return host;
        }

        static void WriteHostDetails(ServiceHost host) {
            Console.WriteLine("Listening on urls:");

            foreach (var endpoint in host.Description.Endpoints) {
                Console.WriteLine("  " + endpoint.Address.Uri.ToString());
            }

            // This prompt is printed once for each opened host, before Main's own prompt.
            Console.WriteLine("Press [Enter] to exit.");
        }
    }
}
