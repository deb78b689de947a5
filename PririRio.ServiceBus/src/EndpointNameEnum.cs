namespace PririRio.ServiceBus {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
    public enum EndpointNameEnum {
        
        SsbEndpoint = 0,
        
        NetMsmqEndpoint = 1,
        
        NetNamedPipeEndpoint = 2,
        
        NetTcpEndpoint = 3,
        
        BasicHttpEndpoint = 4,
        
        WsHttpEndpoint = 5,
        
        WebSphereEndpoint = 6,
        
        WebLogicEndpoint = 7,
        
        MetroEndpoint = 8,
        
        Wso2InteropEndpoint = 9,
        
        Custom = 10,
    }
}
