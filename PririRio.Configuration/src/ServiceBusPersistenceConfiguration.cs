using System.CodeDom.Compiler;
using System.Configuration;

namespace PririRio.Configuration
{
    /// <summary>
    /// Used when using ServiceBusDispatcherFactory to optionally override the Endpoint Configuration for the RequestEndpoint and ResponseEndpoints.
    /// </summary>
    public class ServiceBusPersistenceConfiguration: ConfigurationElement
    {
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string RequestEndpointPropertyName = "requestEndpoint";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ResponseEndpointPropertyName = "responseEndpoint";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
    
        /// <summary>
        /// The RequestEndpoint.
        /// </summary>
        [System.Configuration.ConfigurationPropertyAttribute(ServiceBusPersistenceConfiguration.RequestEndpointPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The RequestEndpoint.")]
        public virtual Endpoint RequestEndpoint
        {
            get
            {
                return ((Endpoint)(this[RequestEndpointPropertyName]));
            }
            set
            {
                this[RequestEndpointPropertyName] = value;
            }
        }

        /// <summary>
        /// The ResponseEndpoint.
        /// </summary>
        [System.Configuration.ConfigurationPropertyAttribute(ResponseEndpointPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The ResponseEndpoint.")]
        public virtual Endpoint ResponseEndpoint
        {
            get
            {
                return ((Endpoint)(this[ResponseEndpointPropertyName]));
            }
            set
            {
                this[ResponseEndpointPropertyName] = value;
            }
        }
    }
}
