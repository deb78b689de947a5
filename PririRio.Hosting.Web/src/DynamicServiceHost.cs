using System.Linq;
using System.Reflection;
using System.ServiceModel;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Services;

namespace PririRio.Hosting.Web {
  /// <summary>
  /// A service host for CbrService that listens on the base addresses IIS provides rather than on
  /// the address in the endpoint configuration.
  /// </summary>
  public class DynamicServiceHost : ReceivePortServiceHostBase<CbrService> {

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicServiceHost" /> class.
    /// </summary>
    /// <param name="receivePortInfo">The receive port information.</param>
    /// <param name="logger">The logger.</param>
    public DynamicServiceHost(ILogger logger, ReceivePortInfo receivePortInfo)
      : base(logger, receivePortInfo.ReceiveEndpointInfo, receivePortInfo.GetPublisherReceivePortInfo()) {
      base.Logger.LogInfo(MethodInfo.GetCurrentMethod(), "Creating DynamicServiceHost on original address {0}", receivePortInfo.ReceiveEndpointInfo.Address);

      // if this fails, then the service won't start, probably because the assigned address is not allowed through IIS
      base.ReceivePortBaseAddresses = DynamicServiceHelper.BaseAddresses.ToArray();
      // An empty collection is passed here because the addresses come from
      // ReceivePortBaseAddresses, set on the line above.
      InitializeDescription(typeof(CbrService), new UriSchemeKeyedCollection());
    }
  }
}
