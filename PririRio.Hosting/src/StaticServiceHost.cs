using System;
using System.ServiceModel;
using PririRio.Logging.Interfaces;
using System.Reflection;

namespace PririRio.Hosting
{
    /// <summary>
    /// Handles hosting static WCF services. This is useful for receiving async messages in an ASP.NET MVC3 application.
    /// </summary>
    /// <typeparam name="TServiceType">Service type to host.</typeparam>
    public class StaticServiceHost<TServiceType> : PririRioServiceHost
    {
        #region Constructor

        /// <summary>
        /// Creates a static service host around a given class.
        /// </summary>
        /// <param name="logger">System logger.</param>
        /// <param name="baseAddresses">SOAP endpoints for the WCF service.</param>
        public StaticServiceHost(ILogger logger, params Uri[] baseAddresses)
            : base(logger, typeof(TServiceType), baseAddresses)
        {
            // The description is already built by the base constructor, so removing endpoints here
            // affects the host that opens.
            Logger.LogInfo(MethodBase.GetCurrentMethod(),"Creating StaticServiceHost for type: {0}", typeof(TServiceType).Name);
            // Drops endpoints marked DynamicServiceEndpointBehavior, leaving only the statically
            // configured ones.
            Description.ClearDynamicEndpoints();
        }

        #endregion
    }
}
