/*
 * Activation-time factory that WCF hosting instantiates from the entries DynamicServiceHelper
 * writes. It parses the constructor string into a publisher id and a receive port id, then looks
 * the receive port up in the current publisher configuration. It builds the host through the
 * container-resolved IReceivePortServiceHostFactory and registers it with the IServiceHostManager,
 * so later configuration updates can close it.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using PririRio.Composition.Interfaces;
using PririRio.DataContracts;
using PririRio.Hosting.Interfaces;
using PririRio.Routing.Interfaces;

namespace PririRio.Hosting.Web {
  /// <summary>
  /// This is the entry point for hosting the service
  /// </summary>
  public class DynamicWebReceivePortServiceHostFactory : ServiceHostFactory {

    private const string InvalidConstructorString = "The DynamicWebReceivePortServiceHostFactory must be constructed with the proper arguments: PublisherId and ReceivePortId";

    /// <summary>
    /// Each access resolves from the container again, so the factory keeps no state of its own and
    /// always uses the current registrations.
    /// </summary>
    private ISubscriptionConfigurationManager SubscriptionConfigurationManager { get { return DependencyManager.InitializedInstance.Resolve<ISubscriptionConfigurationManager>(); } }
    private IReceivePortServiceHostFactory ReceivePortServiceHostFactory { get { return DependencyManager.InitializedInstance.Resolve<IReceivePortServiceHostFactory>(); } }
    private IServiceHostManager ServiceHostManager { get { return DependencyManager.InitializedInstance.Resolve<IServiceHostManager>(); } }

    public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses) {
      // constructor String is semicolon-delimited
      //publisherId; receivePortId

      if (String.IsNullOrEmpty(constructorString)) {
        throw new ApplicationException(InvalidConstructorString);
      }

      // constructorStrings are semicolon delimited
      var parts = constructorString.Split(';');
      // Example: "p1;r1" gives two parts and passes. "p1" or "p1;r1;x" throws here, and ";r1"
      // passes this check but fails the empty test below.
      if (parts.Length != 2) {
        throw new ApplicationException(InvalidConstructorString);
      }

      var publisherId = parts[0];
      var receivePortId = parts[1];

      if (String.IsNullOrEmpty(publisherId) || String.IsNullOrEmpty(receivePortId)) {
        throw new ApplicationException(InvalidConstructorString);
      }

      var publisherConfiguration = SubscriptionConfigurationManager.PublisherConfiguration;
      ReceivePortInfo receivePortInfo = null;
      // A missing configuration, a failed lookup, or a lookup that succeeds with null all throw,
      // so no host is created for an unknown port.
      if (publisherConfiguration == null || !publisherConfiguration.TryFindReceivePortInfo(publisherId, receivePortId, out receivePortInfo) || receivePortInfo == null) {
        throw new ApplicationException($"The PublisherConfiguration for PublisherId {publisherId} and ReceivePortId {receivePortId} could not be determined. Verify the PublisherId and ReceivePortId configuration settings.");
      }

      var receivePortServiceHost = ReceivePortServiceHostFactory.CreateServiceHost(receivePortInfo, baseAddresses);

      // The host is registered before it is returned, so the manager tracks it as configured from
      // the start.
      ServiceHostManager.RegisterDynamicServiceHost(receivePortInfo, receivePortServiceHost);
      return receivePortServiceHost;
    }
  }
}
