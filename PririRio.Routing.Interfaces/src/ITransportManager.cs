using PririRio.DataContracts;

using PririRio.Transport.Interfaces;

namespace PririRio.Routing.Interfaces {
    public interface ITransportManager {
        /// <summary>
        /// Returns a new transport for this endpoint; the caller disposes it (when it is
        /// IDisposable) once its send is over.
        /// </summary>
        ITransport GetOrCreateClient(EndpointInfo key);
    }
}
