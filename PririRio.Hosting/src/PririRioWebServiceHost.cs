using System.Reflection;
using System.Text;
using System.ServiceModel.Web;
using PririRio.Logging.Interfaces;
using System;
using System.ServiceModel;

namespace PririRio.Hosting
{
    /// <summary>
    /// Base class for subscriber hosts.
    /// </summary>
    public abstract class PririRioWebServiceHost : WebServiceHost
    {
        /// <summary>
        /// Set once opening starts, so a host closed without opening does not log its endpoints.
        /// </summary>
        private bool _wasOpened;
        #region Properties

        /// <summary>
        /// The system logger.
        /// </summary>
        protected ILogger Logger { get; private set; }

        #endregion

        #region Constructors

        protected PririRioWebServiceHost(ILogger logger, Type serviceType, params Uri[] baseAddresses)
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
            // Unlike PririRioServiceHost, queues are not checked here before opening.
            _wasOpened = true;
            base.OnOpening();
        }

        protected override void OnOpened()
        {
            base.OnOpened();

            // Logged after base.OnOpened, so the list shows the endpoints in effect once the host
            // is open.
            LogHostDetails("Opened ServiceHost on the following endpoints:");
        }

        /// <summary>
        /// Closes the connection to the subscriber.
        /// </summary>
        protected override void OnClosing()
        {
            if (_wasOpened)
            {
                LogHostDetails("Closing ServiceHost on the following endpoints:");
            }

            base.OnClosing();
        }

        #endregion

        /// <summary>
        /// Same format as PririRioServiceHost: a header line, then one "contract, binding, address"
        /// line per endpoint.
        /// </summary>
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
