/*
 * Creates WCF service hosts, either for a singleton instance or for a service type, with endpoints
 * generated from EndpointInfo records. Each overload builds the host with no base addresses and
 * then calls AddDynamicServiceEndpoints. That method asks ServiceEndpointFactory for one endpoint
 * per record, writes the resolved address back into the record, and replaces the host's endpoint
 * list with the new set. Hosts are returned unopened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PririRio.DataContracts;
using System.ServiceModel.Description;
using System.Collections.Concurrent;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;

namespace PririRio.Transport.Wcf
{
  public class ServiceHostFactory
  {
    public ServiceHostFactory()
    {
      this.ServiceEndpointFactory = new PririRio.Transport.Wcf.ServiceEndpointFactory();
    }

    private IServiceEndpointFactory ServiceEndpointFactory { get; set; }
    
    public ServiceHost CreateServiceHost(object singletonInstance, params EndpointInfo[] endpointInfos)
    {
      // The cast only selects the enumerable overload; the same array is passed through.
      return this.CreateServiceHost(singletonInstance, endpointInfos as IEnumerable<EndpointInfo>);
    }

    public ServiceHost CreateServiceHost(object singletonInstance, IEnumerable<EndpointInfo> endpointInfos)
    {
      {
        var serviceHost = new ServiceHost(singletonInstance, new Uri[]{});
        this.AddDynamicServiceEndpoints(serviceHost, endpointInfos);
        return serviceHost;
      }
    }

    public ServiceHost CreateServiceHost<T>(IEnumerable<EndpointInfo> endpointInfos)
    {
      return this.CreateServiceHost<T>(endpointInfos.ToArray());
    }

    public ServiceHost CreateServiceHost<T>(params EndpointInfo[] endpointInfos) 
    {
      var serviceHost = new ServiceHost(typeof(T), new Uri[] { });
      this.AddDynamicServiceEndpoints(serviceHost, endpointInfos);
      return serviceHost;
    }

    private void AddDynamicServiceEndpoints(ServiceHost serviceHost, IEnumerable<EndpointInfo> endpointInfos)
    {
      var newEndpoints = new List<ServiceEndpoint>();
      foreach (EndpointInfo endpointInfo in endpointInfos)
      {
        
        var serviceEndpoint = ServiceEndpointFactory.CreateDynamicServiceEndpoint(serviceHost, endpointInfo);
        newEndpoints.Add(serviceEndpoint);
        // The record is changed so callers can read the resolved absolute address. For net.msmq
        // this includes any "private/" segment the factory inserted.
        endpointInfo.Address = serviceEndpoint.Address.ToString();
      }

      // Endpoints loaded from configuration are dropped here. Any that matched a record by name
      // were already copied, with their binding and behaviors, into a new endpoint by the factory.
      serviceHost.Description.Endpoints.Clear();
      foreach (ServiceEndpoint newEndpoint in newEndpoints)
      {
        serviceHost.AddServiceEndpoint(newEndpoint);
      }
    }
  }
}
