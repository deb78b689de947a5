using PririRio.DataContracts;

using PririRio.Transport.Interfaces;

namespace PririRio.Routing.Interfaces {
    public interface ITransportManager {
        /// <summary>
        /// Returns the existing transport for this endpoint, or creates one first.
        /// </summary>
        ITransport GetOrCreateClient(EndpointInfo key);
    }
}
