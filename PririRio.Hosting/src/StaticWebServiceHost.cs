using System.ServiceModel.Web;
using PririRio.Logging.Interfaces;
using System.Reflection;
using System;

namespace PririRio.Hosting
{
    /// <summary>
    /// Handles hosting static WCF services. This is useful for receiving async messages in an ASP.NET MVC3 application.
    /// </summary>
    public class StaticWebServiceHost : PririRioWebServiceHost
    {
        #region Constructor

        /// <summary>
        /// Creates a static service host around a given class.
        /// </summary>
        /// <param name="logger">System logger.</param>
        /// <param name="baseAddresses">SOAP endpoints for the WCF service.</param>
        public StaticWebServiceHost(ILogger logger, Type serviceType, params Uri[] baseAddresses)
            : base(logger, serviceType, baseAddresses)
        {
            // Dynamic endpoints are not removed here, unlike StaticServiceHost.
            Logger.LogInfo(MethodBase.GetCurrentMethod(), "Creating StaticWebServiceHost for type: {0}", serviceType.Name);
        }

        #endregion
    }

    /// <summary>
    /// Handles hosting static WCF services. This is useful for receiving async messages in an ASP.NET MVC3 application.
    /// </summary>
    /// <typeparam name="TServiceType">Service type to host.</typeparam>
    public class StaticWebServiceHost<TServiceType> : PririRioWebServiceHost
    {
        #region Constructor

        /// <summary>
        /// Creates a static service host around a given class.
        /// </summary>
        /// <param name="logger">System logger.</param>
        /// <param name="baseAddresses">SOAP endpoints for the WCF service.</param>
        public StaticWebServiceHost(ILogger logger, params Uri[] baseAddresses)
            : base(logger, typeof(TServiceType), baseAddresses)
        {
            // Same as the non-generic version, with the service type fixed by TServiceType.
            Logger.LogInfo(MethodBase.GetCurrentMethod(), "Creating StaticWebServiceHost for type: {0}", typeof(TServiceType).Name);
        }

        #endregion
    }
}
