namespace PririRio.Transport.File
{
    using System;

    using global::PririRio.DataContracts;
    using global::PririRio.Transport.Interfaces;

    /// <summary>
    /// Factory for File Transport
    /// </summary>
    public class FileTransportFactory : ITransportFactory
    {
        /// <summary>
        /// Gets the name of the transport.
        /// </summary>
        /// <value>
        /// The name of the transport.
        /// </value>
        public string TransportName { get { return TransportTypeEnum.FileTransport.ToString(); } }

        /// <summary>
        /// Creates the transport.
        /// </summary>
        /// <param name="endpointInfo">The endpoint.</param>
        /// <returns></returns>
        public ITransport CreateTransport(EndpointInfo endpointInfo)
        {
            // Only the one-way exchange types get a file transport. Any other exchange type throws
            // here, when the transport is created, not when a message is sent.
            switch (endpointInfo.ExchangeType)
            {
                case ExchangeTypeEnum.OneWay:
                case ExchangeTypeEnum.OneWayRequestResponse:
                    return new FileTransport(endpointInfo);

                default:
                    throw new NotImplementedException("No such thing as two-way FILE transport.");
            }
        }
    }
}
