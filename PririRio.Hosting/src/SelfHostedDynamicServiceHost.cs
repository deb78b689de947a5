using System.ServiceModel;
using System.ServiceModel.Configuration;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using System;
using PririRio.ServiceModel;
using System.Linq;
using System.Reflection;

namespace PririRio.Hosting
{
    public class SelfHostedDynamicServiceHost<TService> : ReceivePortServiceHostBase<TService>
    {
        #region Constructors

        /// <summary>
        /// Creates a ServiceHost instance for the particular subscriber type and applies configuration that was built as a result of the Specifications.
        /// </summary>
        /// <param name="logger">The system logger.</param>
        /// <param name="receivePortInfo">The receive port info.</param>
        public SelfHostedDynamicServiceHost(ILogger logger, ReceivePortInfo receivePortInfo)
            : base(logger, receivePortInfo.ReceiveEndpointInfo, receivePortInfo.GetPublisherReceivePortInfo())            
        {
            // Base addresses come from the TService template, so TemplateServiceElement must not
            // be null here or the loop below throws.
            Logger.LogInfo(MethodBase.GetCurrentMethod(), "Creating SelfHostedDynamicServiceHost on original address {0}", receivePortInfo.ReceiveEndpointInfo.Address);
            // Keyed by scheme, so two configured base addresses with the same scheme make Add
            // throw.
            var uriSchemeKeyedCollection = new UriSchemeKeyedCollection(new Uri[] {});
            foreach (BaseAddressElement baseAddressElement in TemplateServiceElement.Host.BaseAddresses)
            {
                uriSchemeKeyedCollection.Add(new Uri(baseAddressElement.BaseAddress));
            }

            // Must be set before InitializeDescription, which calls ApplyConfiguration and reads
            // these addresses.
            ReceivePortBaseAddresses = uriSchemeKeyedCollection.ToArray();
            // The host gets no base addresses of its own; the endpoint address is absolute, built
            // from ReceivePortBaseAddresses.
            InitializeDescription(typeof(TService), new UriSchemeKeyedCollection(new Uri[] { }));
        }
        #endregion
    }
}
