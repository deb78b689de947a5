#pragma warning disable 1591

namespace PririRio.Configuration
{
    
    
    /// <summary>
    /// Enum to specify transport type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
    public enum TransportTypeEnum
    {
        
        /// <summary>
        /// Wcf Transport.
        /// </summary>
        WcfTransport = 0,
        
        /// <summary>
        /// File Transport.
        /// </summary>
        FileTransport = 1,
    }
}
#pragma warning restore 1591
