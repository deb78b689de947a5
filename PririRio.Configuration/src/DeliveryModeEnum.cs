#pragma warning disable 1591

namespace PririRio.Configuration
{
    
    
    /// <summary>
    /// Enum of the configured DeliveryMode values
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
    public enum DeliveryModeEnum
    {
        
        /// <summary>
        /// Multicast
        /// </summary>
        Multicast = 0,
        
        /// <summary>
        /// RoundRobin
        /// </summary>
        RoundRobin = 2,
        
        /// <summary>
        /// Random
        /// </summary>
        Random = 3,
        
        /// <summary>
        /// MulticastTransactional
        /// </summary>
        MulticastTransactional = 1,
    }
}
#pragma warning restore 1591
