#pragma warning disable 1591

namespace PririRio.Configuration
{
    
    
    /// <summary>
    /// Backing type for the EndpointName property.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
    public enum EndpointNameEnum
    {
        
        /// <summary>
        /// .Net MSMQ endpoint
        /// </summary>
        NetMsmqEndpoint = 1,
        
        /// <summary>
        /// .NET Named Pipe endpoint
        /// </summary>
        NetNamedPipeEndpoint = 2,
        
        /// <summary>
        /// .NET Tcp Endpoint
        /// </summary>
        NetTcpEndpoint = 3,
        
        /// <summary>
        /// Basic HTTP (SOAP 1.1) endpoint
        /// </summary>
        BasicHttpEndpoint = 4,
        
        /// <summary>
        /// WS-* endpoint
        /// </summary>
        WsHttpEndpoint = 5,
        
        /// <summary>
        /// Custom Endpoint
        /// </summary>
        Custom = 10,
        
        /// <summary>
        /// WebSphere endpoint
        /// </summary>
        WebSphereEndpoint = 6,
        
        /// <summary>
        /// WebLogic endpoint
        /// </summary>
        WebLogicEndpoint = 7,
        
        /// <summary>
        /// Metro endpoint
        /// </summary>
        MetroEndpoint = 8,
        
        /// <summary>
        /// WSO2 Interop endpoint
        /// </summary>
        Wso2InteropEndpoint = 9,
        
        /// <summary>
        /// WS-2007 Federation endpoint
        /// </summary>
        Ws2007FederationHttpEndpoint = 11,
    }
}
#pragma warning restore 1591
