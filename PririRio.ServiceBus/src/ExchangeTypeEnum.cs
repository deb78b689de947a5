namespace PririRio.ServiceBus {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
    public enum ExchangeTypeEnum {
        
        OneWay = 0,
        
        OneWayRequestResponse = 1,
        
        TwoWayAck = 2,
        
        TwoWayRequestResponse = 3,
    }
}
