using PririRio.DataContracts;
using System.ServiceModel;

namespace PririRio.Hosting.Interfaces
{
    /// <summary>
    /// Keeps the receive-port service hosts in step with the publisher configuration and tracks
    /// the fixed hosts opened at startup.
    /// </summary>
    public interface IServiceHostManager
    {
        void Start();

        void RegisterDynamicServiceHost(ReceivePortInfo receivePortInfo, ServiceHostBase serviceHost);

        void RegisterStaticServiceHost(ServiceHostBase serviceHost);
    }
}
