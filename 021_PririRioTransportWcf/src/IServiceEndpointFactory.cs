using System.ServiceModel;
using System.ServiceModel.Description;
using PririRio.DataContracts;

namespace PririRio.Transport.Wcf
{
    public interface IServiceEndpointFactory
    {
        /// <summary>
        /// Security mode falls back to None when the caller does not supply one.
        /// </summary>
        ServiceEndpoint CreateServiceEndpoint(EndpointInfo endpointInfo,
                                              SecurityMode defaultSecurityMode = SecurityMode.None);
    }
}
