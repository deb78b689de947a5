using PririRio.DataContracts;

namespace PririRio.Hosting.Interfaces
{
    /// <summary>
    /// A service host serving one publisher's receive port.
    /// </summary>
    public interface IReceivePortServiceHost
    {
        PublisherReceivePortInfo PublisherReceivePortInfo { get; }
    }
}
