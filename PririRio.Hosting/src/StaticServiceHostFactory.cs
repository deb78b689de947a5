using PririRio.Composition.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.Services;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace PririRio.Hosting
{
    /// <summary>
    /// Creates the fixed routing service host. The constructor string is ignored.
    /// </summary>
    public class StaticServiceHostFactory : ServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            // The logger comes from the global dependency manager because this factory is created
            // without constructor arguments; the first host IIS asks for initializes the composition.
            var host = new StaticServiceHost<CbrService>(DependencyManager.InitializedInstance.Resolve<ILogger>(), baseAddresses);
            return host;
        }
    }
}
