/*
 * Builds WCF bindings for each kind of endpoint and records the binding type and URI scheme that
 * each kind uses. The constructor fills two read-only lookup tables keyed by endpoint name.
 * CreateBinding constructs a fresh binding with a chosen security mode. Both tables hold the same
 * nine keys, and Custom is in neither, so looking Custom up in either table throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Microsoft.ServiceModel.Interop.Metro;
using Microsoft.ServiceModel.Interop.WebLogic;
using Microsoft.ServiceModel.Interop.WebSphere;
using Microsoft.ServiceModel.Interop.Wso2;
using PririRio.DataContracts;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Collections.Concurrent;

namespace PririRio.Transport.Wcf
{
  /// <summary>
  /// Creates bindings and maps endpoint names to binding types and schemes
  /// </summary>
  public class BindingFactory
  {
    public BindingFactory()
    {
      // Maps each non-custom endpoint kind to the binding class that CreateBinding instantiates
      // for it. This table, SchemeMap and the switch below must be kept in step when a kind is
      // added.
      this.BindingTypeMap = new Dictionary<EndpointNameEnum, Type> 
      { 
        { EndpointNameEnum.BasicHttpEndpoint, typeof(BasicHttpBinding) },
        { EndpointNameEnum.NetMsmqEndpoint , typeof(NetMsmqBinding) },
        { EndpointNameEnum.NetNamedPipeEndpoint , typeof(NetNamedPipeBinding) },
        { EndpointNameEnum.NetTcpEndpoint , typeof(NetTcpBinding) },
        { EndpointNameEnum.WsHttpEndpoint , typeof(WSHttpBinding) },
        { EndpointNameEnum.MetroEndpoint , typeof(MetroBinding) },
        { EndpointNameEnum.WebLogicEndpoint , typeof(WebLogicBinding) },
        { EndpointNameEnum.WebSphereEndpoint , typeof(WebSphereBinding) },
        { EndpointNameEnum.Wso2InteropEndpoint , typeof(Wso2InteropBinding) }
      };
      // Every HTTP-based kind, including the four interop bindings, shares the "http" scheme, so
      // the scheme alone cannot tell them apart when base addresses are matched by scheme.
      this.SchemeMap = new Dictionary<EndpointNameEnum, string> 
      { 
        { EndpointNameEnum.BasicHttpEndpoint, "http" },
        { EndpointNameEnum.NetMsmqEndpoint , "net.msmq" },
        { EndpointNameEnum.NetNamedPipeEndpoint , "net.pipe" },
        { EndpointNameEnum.NetTcpEndpoint , "net.tcp" },
        { EndpointNameEnum.WsHttpEndpoint , "http" },
        { EndpointNameEnum.MetroEndpoint , "http" },
        { EndpointNameEnum.WebLogicEndpoint , "http" },
        { EndpointNameEnum.WebSphereEndpoint , "http" },
        { EndpointNameEnum.Wso2InteropEndpoint , "http" }
      };
    }

    /// <summary>
    /// Creates a default Binding for the given endpoint name
    /// </summary>
    public Binding CreateBinding(EndpointNameEnum endpointName,
      SecurityMode defaultSecurityMode = SecurityMode.None)
    {
      Binding binding = null;

      // Enum values with no case here fall through, and the method returns null instead of
      // throwing.
      switch (endpointName)
      {
        case EndpointNameEnum.NetMsmqEndpoint:
          // The cast goes by numeric value: SecurityMode.None (0) becomes NetMsmqSecurityMode.None
          // (0). Other modes map to whichever member has the same number.
          binding = new NetMsmqBinding((NetMsmqSecurityMode)defaultSecurityMode);
          break;
        case EndpointNameEnum.NetNamedPipeEndpoint:
          binding = new NetNamedPipeBinding((NetNamedPipeSecurityMode)defaultSecurityMode);
          break;
        case EndpointNameEnum.NetTcpEndpoint:
          binding = new NetTcpBinding(defaultSecurityMode);
          break;
        case EndpointNameEnum.BasicHttpEndpoint:
          binding = new BasicHttpBinding((BasicHttpSecurityMode)defaultSecurityMode);
          break;
        case EndpointNameEnum.WsHttpEndpoint:
          binding = new WSHttpBinding(defaultSecurityMode);
          break;
        case EndpointNameEnum.Custom:
          // Custom endpoints have no default binding. Callers must resolve them from configuration
          // first, as TransportFactory does when at least one client endpoint is configured.
          throw new System.Configuration.ConfigurationErrorsException("Cannot create default Binding for Custom endpoints.");
        case EndpointNameEnum.WebSphereEndpoint:
          binding = new WebSphereBinding(defaultSecurityMode);
          break;
        case EndpointNameEnum.WebLogicEndpoint:
          binding = new WebLogicBinding(defaultSecurityMode);
          break;
        case EndpointNameEnum.MetroEndpoint:
          binding = new MetroBinding(defaultSecurityMode);
          break;
        case EndpointNameEnum.Wso2InteropEndpoint:
          // Only this binding ignores defaultSecurityMode and is built with its own defaults.
          binding = new Wso2InteropBinding();
          break;
      }
      return binding;
    }

    /// <summary>
    /// EndpointNameEnum to Binding Type Map
    /// </summary>
    public IReadOnlyDictionary<EndpointNameEnum, Type> BindingTypeMap { get; private set; }

    /// <summary>
    /// Endpoint to scheme map
    /// </summary>
    public IReadOnlyDictionary<EndpointNameEnum, string> SchemeMap { get; private set; }
  }
}
