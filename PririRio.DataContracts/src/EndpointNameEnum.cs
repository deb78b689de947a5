using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Type of endpoint handled by PririRio.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public enum EndpointNameEnum
    {
        /// <summary>
        /// MSMQ endpoint
        /// </summary>
        [EnumMember]
        NetMsmqEndpoint = 1,
        /// <summary>
        /// Network IPC endpoint
        /// </summary>
        [EnumMember]
        NetNamedPipeEndpoint,
        /// <summary>
        /// Network TCP endpoint
        /// </summary>
        [EnumMember]
        NetTcpEndpoint,
        /// <summary>
        /// Basic HTTP endpoint
        /// </summary>
        [EnumMember]
        BasicHttpEndpoint,
        /// <summary>
        /// WS HTTP endpoint
        /// </summary>
        [EnumMember]
        WsHttpEndpoint,
        /// <summary>
        /// Websphere endpoint
        /// </summary>
        [EnumMember]
        WebSphereEndpoint,
        /// <summary>
        /// Weblogic endpoint
        /// </summary>
        [EnumMember]
        WebLogicEndpoint,
        /// <summary>
        /// Metro endpoint
        /// </summary>
        [EnumMember]
        MetroEndpoint,
        /// <summary>
        /// Wso2 interoperable endpoint
        /// </summary>
        [EnumMember]
        Wso2InteropEndpoint,
        /// <summary>
        /// Specify a custom binding name
        /// </summary>
        [EnumMember]
        Custom,
        /// <summary>
        /// WS 2007 Federation HTTP endpoint
        /// </summary>
        [EnumMember]
        Ws2007FederationHttpEndpoint
    }
}
