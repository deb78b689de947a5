#pragma warning disable 1591

namespace PririRio.Configuration
{
    
    
    /// <summary>
    /// Backing type for the Transaction property.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
    public enum TransactionScopeOptionEnum
    {
        
        /// <summary>
        /// Participate in outer transaction or create a new one if no outer transaction
        /// </summary>
        Required = 0,
        
        /// <summary>
        /// Always create a new transaction
        /// </summary>
        RequiresNew = 1,
        
        /// <summary>
        /// Do not create a transaction even if one exists
        /// </summary>
        Suppress = 2,
    }
}
#pragma warning restore 1591
