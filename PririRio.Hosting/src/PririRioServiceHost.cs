/*
 * Base WCF host that runs a queue-availability check before opening and logs its endpoint list
 * once opened and again when closing. Derived hosts pass the logger through either constructor.
 * OnOpening marks the host as opened before the base step runs, and OnOpened and OnClosing both
 * hand a heading to LogHostDetails, which formats the current description.
 */
using System;
using System.ServiceModel;
using PririRio.Logging.Interfaces;
using System.Reflection;
using System.Text;
using PririRio.ServiceModel;

namespace PririRio.Hosting
{
    /// <summary>
    /// Base class for subscriber hosts.
    /// </summary>
    public abstract class PririRioServiceHost : ServiceHost
    {
        private bool _wasOpened;
        #region Properties

        /// <summary>
        /// The system logger.
        /// </summary>
        protected ILogger Logger { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Uses ServiceHost's parameterless constructor, so no description exists until the
        /// subclass calls InitializeDescription itself.
        /// </summary>
        protected PririRioServiceHost(ILogger logger)
        {
            Logger = logger;
        }

        protected PririRioServiceHost(ILogger logger, Type serviceType, params Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        {
            Logger = logger;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Opens the connection to the subscriber.
        /// </summary>
        protected override void OnOpening()
        {
            // Set before the queue check, so it records that opening began, not that it succeeded;
            // OnClosing uses it to skip endpoint logging for a host that never started opening.
            _wasOpened = true;
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Ensuring queue availability and opening ServiceHost.");

            this.EnsureQueuesAvailable();

            base.OnOpening();
        }

        protected override void OnOpened()
        {
            base.OnOpened();

            LogHostDetails("Opened ServiceHost on the following endpoints:");
        }

        /// <summary>
        /// Closes the connection to the subscriber.
        /// </summary>
        protected override void OnClosing()
        {
            if(_wasOpened)
            {
                LogHostDetails("Closing ServiceHost on the following endpoints:");
            }

            base.OnClosing();
        }

        #endregion

        protected virtual void LogHostDetails(string description)
        {
            var details = new StringBuilder(string.Format("Service: {0}. ", Description.Name));
            details.AppendLine(description);
            foreach (var endpoint in Description.Endpoints)
            {
                details.AppendFormat("{0}, {1}, {2}", endpoint.Contract.ContractType.Name, endpoint.Binding.Name,
                                     endpoint.Address.Uri.ToString());
                details.AppendLine();
            }
            Logger.LogInfo(MethodBase.GetCurrentMethod(), details.ToString());
        }
    }
}
