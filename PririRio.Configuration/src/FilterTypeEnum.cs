#pragma warning disable 1591

namespace PririRio.Configuration
{
    
    
    /// <summary>
    /// Backing type for the FilterType property.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
    public enum FilterTypeEnum
    {
        
        /// <summary>
        /// Match messages based on soap action
        /// </summary>
        Action = 0,
        
        /// <summary>
        /// Match messages based on endpoint address
        /// </summary>
        EndpointAddress = 1,
        
        /// <summary>
        /// Prefix endpoint address
        /// </summary>
        PrefixEndpointAddress = 2,
        
        /// <summary>
        /// AND two filters
        /// </summary>
        And = 3,
        
        /// <summary>
        /// Custom filter
        /// </summary>
        Custom = 4,
        
        /// <summary>
        /// Match messages base on endpoint name
        /// </summary>
        EndpointName = 5,
        
        /// <summary>
        /// Match all
        /// </summary>
        MatchAll = 6,
        
        /// <summary>
        /// XPath
        /// </summary>
        XPath = 7,
        
        /// <summary>
        /// Topic
        /// </summary>
        Topic = 8,
    }
}
#pragma warning restore 1591
