using PririRio.DataContracts;
using System;
using System.ServiceModel;

namespace PririRio.Hosting.Interfaces
{
    /// <summary>
    /// Creates the service host that listens on a receive port's endpoint.
    /// </summary>
    public interface IReceivePortServiceHostFactory
    {
        ServiceHostBase CreateServiceHost(ReceivePortInfo receivePortInfo, Uri[] baseAddresses);
    }
}
