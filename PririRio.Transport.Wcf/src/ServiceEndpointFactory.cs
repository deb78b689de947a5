using System;
using System.Linq;
using System.Text;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel;
using PririRio.DataContracts;
using PririRio.Transport.Interfaces;
using System.Collections.Concurrent;
using PririRio.ServiceModel;

namespace PririRio.Transport.Wcf
{
  public class ServiceEndpointFactory : IServiceEndpointFactory
  {
    /// <summary>
    /// Shared static instance, so the binding and scheme maps are built once for all factories.
    /// </summary>
    private static readonly BindingFactory BindingFactory = new BindingFactory();

    /// <summary>
    /// Creates a ServiceEndpoint with properties on the ServiceHost as defined by a matching EndpointInfo.
    /// </summary>
    public ServiceEndpoint CreateDynamicServiceEndpoint(ServiceHost serviceHost,
      EndpointInfo endpointInfo, 
      SecurityMode securityMode = SecurityMode.None)
    {
      // Uses the host's own base addresses; a host created with an empty Uri array gives none, so
      // the endpoint address must then be absolute.
      return this.CreateDynamicServiceEndpoint(serviceHost, endpointInfo, serviceHost.BaseAddresses.ToArray(), securityMode);
    }

    /// <summary>
    /// Creates a ServiceEndpoint with properties on the ServiceHost as definedby a matching EndpointInfo.
    /// This override allows injection of Base Addresses to create endpoints for dynamic services
    /// </summary>
    public ServiceEndpoint CreateDynamicServiceEndpoint(ServiceHost serviceHost,
      EndpointInfo endpointInfo,
      System.Uri[] baseAddresses, 
      SecurityMode securityMode = SecurityMode.None)
    {
      // Resolved before the configuration lookup so both the reused and the newly built endpoint
      // get the same address.
      var absoluteUri = this.GetAbsoluteUri(endpointInfo, baseAddresses);

      // Reuse existing services from configuration that are setup with custom behaviors, etc.
      var reusableEndpoint = serviceHost.Description.Endpoints
        .FirstOrDefault(se => StringComparer.InvariantCultureIgnoreCase.Compare(se.Name, endpointInfo.EndpointConfigurationName) == 0);

      // Cannot add existing endpoint to open servicehost
      if (reusableEndpoint != null)
      {
        // A new ServiceEndpoint is built instead of returning the configured one, keeping its
        // contract, binding and address headers but replacing the address.
        var contract = reusableEndpoint.Contract;

        var endpointAddress = new EndpointAddress(absoluteUri,
            reusableEndpoint.Address.Headers.ToArray());

        var endpoint = new ServiceEndpoint(contract,
            reusableEndpoint.Binding,
            endpointAddress);
        endpoint.Name = reusableEndpoint.Name;
        foreach (var behavior in reusableEndpoint.Behaviors)
        {
          endpoint.Behaviors.Add(behavior);
        }
        return endpoint;
      }

      // Only reached when no configured endpoint matches by name, ignoring case.
      var contractDescription = this.GetContractDescription(endpointInfo);

      var binding = BindingFactory.CreateBinding(endpointInfo.EndpointName, securityMode);

      var address = new EndpointAddress(absoluteUri);

      var serviceEndpoint = new ServiceEndpoint(contractDescription, binding, address);

      // The name is set so later lookups by EndpointConfigurationName can match this endpoint.
      serviceEndpoint.Name = endpointInfo.EndpointConfigurationName;
      return serviceEndpoint;
    }

    /// <summary>
    /// Gets absolute endpoint address uri based on the service host base addresses and endpoint info.
    /// </summary>
    public Uri GetAbsoluteUri(EndpointInfo endpointInfo, Uri[] serviceHostBaseAddresses)
    {
      // Begin with null - if we cannot make the URI it means the base address can't be parsed (/'s) in the Fabric 
      Uri absoluteUri = null;

      // Throws KeyNotFoundException for Custom, which has no scheme entry.
      var scheme = this.GetScheme(endpointInfo);

      // If service host has a base address defined for the scheme and the ServiceEndpointRawData has a relative address, 
      // combine the base address with the relative address. Use the combined address for configuring
      // the service endpoint below.
      UriSchemeKeyedCollection uriSchemeKeyedCollection = new UriSchemeKeyedCollection(serviceHostBaseAddresses);
      // Only a base address whose scheme matches the endpoint kind is combined with the endpoint's
      // address.
      if (uriSchemeKeyedCollection.Contains(scheme) &&
        uriSchemeKeyedCollection[scheme] != null &&
        String.IsNullOrEmpty(uriSchemeKeyedCollection[scheme].ToString()) == false)
      {
        // Relative addresses start with ~
        absoluteUri = ConfigurationHelper.GetUri(uriSchemeKeyedCollection[scheme], endpointInfo.Address.Trim('~'));
      }

      // if null, assume base addresses don't exist
      if (absoluteUri == null)
      {
        // Falls back to treating the address as absolute; a relative address throws
        // UriFormatException here.
        absoluteUri = new Uri(endpointInfo.Address);
      }

      // Adjust the address based on scheme
      return this.AdjustUriForMsmq(absoluteUri);
    }
     
    /// <summary>
    /// Adjust the address for MSMQ service endpoints
    /// </summary>
    private Uri AdjustUriForMsmq(Uri uri)
    {
      // Segments[0] is always "/", so Segments[1] is the first path part; an MSMQ address with an
      // empty path has only one segment and indexing it throws.
      if (uri.Scheme == "net.msmq" &&
        uri.Segments[1] != "private/")
      {
        StringBuilder address = new StringBuilder();
        address.AppendFormat("net.msmq://{0}/private/", uri.Host);
        for (int i = 1; i < uri.Segments.Length; i++)
        {
          address.Append(uri.Segments[i]);
        }
        Uri msmqUri = new Uri(address.ToString());
        return msmqUri;
      }
      return uri;
    }

    /// <summary>
    /// Gets the name of the binding configuration of required binding type based on EndpointInfo
    /// </summary>
    /// <param name="endpointInfo"></param>
    /// <returns></returns>
    public string GetBindingConfigurationName(EndpointInfo endpointInfo)
    {
      // Stays null for Custom, whose binding comes only from configuration.
      string bindingConfigurationName = null;
      switch (endpointInfo.EndpointName)
      {
        case EndpointNameEnum.NetMsmqEndpoint:
          bindingConfigurationName = "netMsmqBinding";
          break;
        case EndpointNameEnum.NetNamedPipeEndpoint:
          bindingConfigurationName = "netNamedPipeBinding";
          break;
        case EndpointNameEnum.NetTcpEndpoint:
          bindingConfigurationName = "netTcpBinding";
          break;
        case EndpointNameEnum.BasicHttpEndpoint:
          bindingConfigurationName = "basicHttpBinding";
          break;
        case EndpointNameEnum.WsHttpEndpoint:
          bindingConfigurationName = "wsHttpBinding";
          break;
        case EndpointNameEnum.WebSphereEndpoint:
          bindingConfigurationName = "webSphereBinding";
          break;
        case EndpointNameEnum.WebLogicEndpoint:
          bindingConfigurationName = "webLogicBinding";
          break;
        case EndpointNameEnum.MetroEndpoint:
          bindingConfigurationName = "metroBinding";
          break;
        case EndpointNameEnum.Wso2InteropEndpoint:
          bindingConfigurationName = "wso2InteropBinding";
          break;
        case EndpointNameEnum.Custom:
          break;
      }
      return bindingConfigurationName;
    }

    /// <summary>
    /// ExchangeTypeEnum to ContractDescription map
    /// </summary>
    public ContractDescription GetContractDescription(EndpointInfo endpointInfo)
    {
      // OneWayRequestResponse is grouped with OneWay and sent one way; an unlisted exchange type returns null.
      ContractDescription cd = null;

      switch(endpointInfo.ExchangeType)
      {
        case ExchangeTypeEnum.OneWay:
        case ExchangeTypeEnum.OneWayRequestResponse:
            cd = ContractDescriptionHelper<IOneWay>.GetContractDescription();
            break;
        case ExchangeTypeEnum.TwoWayAck:
        case ExchangeTypeEnum.TwoWayAckRequestResponse:
        case ExchangeTypeEnum.TwoWayRequestResponse:
            cd = ContractDescriptionHelper<ITwoWay>.GetContractDescription();
            break;
      }

      return cd;
    }

    /// <summary>
    /// ExchangeTypeEnum to contract type map
    /// </summary>
    public System.Type GetContractType(EndpointInfo endpointInfo)
    {
      // Must keep the same grouping as GetContractDescription so the contract type and its
      // description agree.
      Type contractType = null;

      switch (endpointInfo.ExchangeType)
      {
        case ExchangeTypeEnum.OneWay:
        case ExchangeTypeEnum.OneWayRequestResponse:
          contractType = typeof(IOneWay);
          break;
        case ExchangeTypeEnum.TwoWayAck:
        case ExchangeTypeEnum.TwoWayAckRequestResponse:
        case ExchangeTypeEnum.TwoWayRequestResponse:
          contractType = typeof(ITwoWay);
          break;
      }

      return contractType;
    }

    /// <summary>
    /// Endpoint to scheme map
    /// </summary>
    public string GetScheme(EndpointInfo endpointInfo)
    {
      return BindingFactory.SchemeMap[endpointInfo.EndpointName];
    }
  }
}
