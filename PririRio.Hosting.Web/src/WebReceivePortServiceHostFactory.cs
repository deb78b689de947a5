using System;
using PririRio.DataContracts;
using PririRio.Hosting.Interfaces;
using PririRio.Logging.Interfaces;
using System.ServiceModel;

namespace PririRio.Hosting.Web {
  /// <summary>
  /// Builds a DynamicServiceHost for each receive port.
  /// </summary>
  public class WebReceivePortServiceHostFactory : IReceivePortServiceHostFactory {
    private ILogger Logger { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebReceivePortServiceHostFactory" /> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    public WebReceivePortServiceHostFactory(ILogger logger) {
      Logger = logger;
    }

    /// <summary>
    /// Creates the service host.
    /// </summary>
    /// <param name="receivePortInfo">The receive port information.</param>
    /// <param name="baseAddresses">The base addresses. The will be automatically set in the method. No need to set it.  It will be ignored, if set.</param>
    /// <returns></returns>
    public ServiceHostBase CreateServiceHost(ReceivePortInfo receivePortInfo, Uri[] baseAddresses) {
      var serviceHost = new DynamicServiceHost(Logger, receivePortInfo);
      return serviceHost;
    }
  }
}
