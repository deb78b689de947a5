/*
 * Declares how a WCF ServiceEndpoint is created on a ServiceHost from an EndpointInfo, plus
 * lookups of the absolute address, binding configuration name, contract description and contract
 * type for that same EndpointInfo.
 */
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
        ServiceEndpoint CreateDynamicServiceEndpoint(ServiceHost serviceHost, EndpointInfo endpointInfo,
                                              SecurityMode defaultSecurityMode = SecurityMode.None);

        /// <summary>
        /// Overload that also receives an explicit array of base addresses, with the same default
        /// of None for the security mode.
        /// </summary>
        ServiceEndpoint CreateDynamicServiceEndpoint(ServiceHost serviceHost, EndpointInfo endpointInfo, System.Uri[] baseAddresses,
                                              SecurityMode defaultSecurityMode = SecurityMode.None);

        /// <summary>
        /// Takes the host's base addresses so a relative endpoint address can be resolved to an
        /// absolute URI.
        /// </summary>
        System.Uri GetAbsoluteUri(EndpointInfo endpointInfo, System.Uri[] serviceHostBaseAddresses);

        string GetBindingConfigurationName(EndpointInfo endpointInfo);

        ContractDescription GetContractDescription(EndpointInfo endpointInfo);

        System.Type GetContractType(EndpointInfo endpointInfo);
    }
}
