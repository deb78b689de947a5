#pragma warning disable 1591

namespace PririRio.Configuration
{
    
    
    /// <summary>
    /// Enum of the configured TransactionIsolationLevel values
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
    public enum TransactionIsolationLevelEnum
    {
        
        /// <summary>
        /// Unspecified
        /// </summary>
        Unspecified = 6,
        
        /// <summary>
        /// Chaos
        /// </summary>
        Chaos = 5,
        
        /// <summary>
        /// ReadUncommitted
        /// </summary>
        ReadUncommitted = 3,
        
        /// <summary>
        /// ReadCommitted
        /// </summary>
        ReadCommitted = 2,
        
        /// <summary>
        /// RepeatableRead
        /// </summary>
        RepeatableRead = 1,
        
        /// <summary>
        /// Serializable
        /// </summary>
        Serializable = 0,
        
        /// <summary>
        /// Snapshot
        /// </summary>
        Snapshot = 4,
    }
}
#pragma warning restore 1591
