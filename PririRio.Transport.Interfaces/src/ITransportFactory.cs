using PririRio.DataContracts;

namespace PririRio.Transport.Interfaces
{
    /// <summary>
    /// Defines the factory that builds ITransports.
    /// </summary>
    public interface ITransportFactory
    {
        /// <summary>
        /// Gets the protocol name that this class supports.
        /// </summary>
        string TransportName { get; }

        /// <summary>
        /// Creates a new ITransport of the type for which this factory was built.
        /// </summary>
        /// <param name="endpointInfo">The EndpointInfo to which the transport will connect.</param>
        /// <returns>A new ITransport.</returns>
        ITransport CreateTransport(EndpointInfo endpointInfo);
    }
}
