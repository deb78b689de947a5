/*
 * WCF web host factory that builds a StaticWebServiceHost for the requested service type and base
 * addresses, taking its logger from the already initialized global dependency manager.
 */
using PririRio.Composition.Interfaces;
using PririRio.Logging.Interfaces;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace PririRio.Hosting
{
    public class StaticWebServiceHostFactory : WebServiceHostFactory
    {
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            var host = new StaticWebServiceHost(DependencyManager.InitializedInstance.Resolve<ILogger>(), serviceType, baseAddresses);
            return host;
        }
    }
}
