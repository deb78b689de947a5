#pragma warning disable 1591

namespace PririRio.Configuration
{
    
    
    /// <summary>
    /// Enum of the configured ExchangeType values
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
    public enum ExchangeTypeEnum
    {
        
        /// <summary>
        /// OneWay
        /// </summary>
        OneWay = 0,
        
        /// <summary>
        /// TwoWayAck
        /// </summary>
        TwoWayAck = 2,
        
        /// <summary>
        /// TwoWayRequestResponse
        /// </summary>
        TwoWayRequestResponse = 4,
        
        /// <summary>
        /// OneWayRequestResponse
        /// </summary>
        OneWayRequestResponse = 1,
        
        /// <summary>
        /// TwoWayAckRequestResponse
        /// </summary>
        TwoWayAckRequestResponse = 3,
    }
}
#pragma warning restore 1591
