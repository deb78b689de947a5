/*
 * Creates client-side WCF transports from EndpointInfo records. CreateTransport picks a one-way or
 * two-way client by exchange type. Both paths share CreateClientBaseArgs, which prefers a client
 * endpoint from the system.serviceModel/client configuration section and otherwise falls back to a
 * default binding with security off. In both cases a SoapProcessingBehavior is appended to the
 * client's endpoint behaviors.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Routing;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.ServiceModel;
using PririRio.Transport.Interfaces;
using System.Configuration;

namespace PririRio.Transport.Wcf
{
  public class TransportFactory : ITransportFactory
  {
    private const SecurityMode DefaultSecurityMode = SecurityMode.None;

    private static readonly BindingFactory BindingFactory = new BindingFactory();

    public TransportFactory(ILogger logger)
    {
      this.Logger = logger;
    }

    private ILogger Logger { get; set; }
    
    public string TransportName
    {
      get { return TransportTypeEnum.WcfTransport.ToString(); }
    }

    public ITransport CreateTransport(EndpointInfo key)
    {
      this.Logger.LogDebug(MethodBase.GetCurrentMethod(), "Creating transport for {0}", key.Address);

      switch(key.ExchangeType)
      {
        case ExchangeTypeEnum.OneWay:
        case ExchangeTypeEnum.OneWayRequestResponse:
          return this.CreateOneWayTransport(key);
        case ExchangeTypeEnum.TwoWayAck:
        case ExchangeTypeEnum.TwoWayAckRequestResponse:
        case ExchangeTypeEnum.TwoWayRequestResponse:
          return this.CreateTwoWayTransport(key);  
      }
      // Exchange types not listed above yield null instead of a transport.
      return null;
    }

    private ITransport CreateOneWayTransport(EndpointInfo key)
    {
      var args = this.CreateClientBaseArgs(key);

      var client = new OneWayClient(args);

      var transport =
        new TransportOneWay(this.Logger, client, client.MessageVersion);

      return transport;
    }

    private ITransport CreateTwoWayTransport(EndpointInfo key)
    {
      var args = this.CreateClientBaseArgs(key);

      var client = new TwoWayClient(args);

      var transport =
        new TransportTwoWay(this.Logger, client, client.MessageVersion);

      return transport;
    }

    private ClientBaseArgs CreateClientBaseArgs(EndpointInfo endpointInfo)
    {

      ClientBaseArgs args = null;

      var behavior = new SoapProcessingBehavior();
      // Starting from an empty collection makes the loop below do nothing when the client section
      // is absent.
      var endpointConfigs = new ChannelEndpointElementCollection(); 
      var section = ConfigurationManager.GetSection(@"system.serviceModel/client") as ClientSection;
      if (section != null)
      {
        endpointConfigs = section.Endpoints;
      }

      foreach (ChannelEndpointElement endpointConfig in endpointConfigs)
      {
        // A Custom endpoint takes the first configured entry whatever its name, yet the args still
        // use the record's own configuration name. With no configured entries at all, Custom
        // reaches CreateBinding, which throws.
        if (StringComparer.InvariantCultureIgnoreCase.Compare(endpointConfig.Name, endpointInfo.EndpointConfigurationName) == 0 ||
          endpointInfo.EndpointName == EndpointNameEnum.Custom)
        {
          args = new ClientBaseArgs(endpointInfo.EndpointConfigurationName, endpointInfo.Address);
          args.AppendEndpointBehavior(behavior);
          return args;
        }
      }

      // This is reached when no configured name matches. DefaultSecurityMode is None, so a
      // NetTcpEndpoint, for example, gets an unsecured NetTcpBinding.
      var binding = BindingFactory.CreateBinding(endpointInfo.EndpointName, DefaultSecurityMode);
      args = new ClientBaseArgs(binding, endpointInfo.Address);
      args.AppendEndpointBehavior(behavior);
      
      return args;
    }

  }
}
