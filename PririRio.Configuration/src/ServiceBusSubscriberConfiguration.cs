namespace PririRio.Configuration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Configuration;
    using System.ComponentModel;
    using PririRio.DataContracts;
    
    /// <summary>
    /// Represents the service bus subscriber configuration.
    /// </summary>
    public class ServiceBusSubscriberConfiguration : ConfigurationElement
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string NamespacesPropertyName = "namespaces";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string FiltersPropertyName = "filters";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string EndpointsPropertyName = "endpoints";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PipelinesPropertyName = "pipelines";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string SubscriptionsPropertyName = "subscriptions";
        
        /// <summary>
        /// Gets a value indicating whether the element is read-only.
        /// </summary>
        // <returns>true if the element is read-only; otherwise, false.</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
        
        [Description("The Id.")]
        [ConfigurationProperty(IdPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string Id
        {
            get
            {
                return ((string)(this[IdPropertyName]));
            }
            set
            {
                this[IdPropertyName] = value;
            }
        }
        
        [Description("The Namespaces.")]
        [ConfigurationProperty(NamespacesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual NamespaceDefinitions Namespaces
        {
            get
            {
                return ((NamespaceDefinitions)(this[NamespacesPropertyName]));
            }
            set
            {
                this[NamespacesPropertyName] = value;
            }
        }
        
        [Description("The Filters.")]
        [ConfigurationProperty(FiltersPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual Filters Filters
        {
            get
            {
                return ((Filters)(this[FiltersPropertyName]));
            }
            set
            {
                this[FiltersPropertyName] = value;
            }
        }
        
        [Description("The Endpoints.")]
        [ConfigurationProperty(EndpointsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual Endpoints Endpoints
        {
            get
            {
                return ((Endpoints)(this[EndpointsPropertyName]));
            }
            set
            {
                this[EndpointsPropertyName] = value;
            }
        }
        
        [Description("The Pipelines.")]
        [ConfigurationProperty(PipelinesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual Pipelines Pipelines
        {
            get
            {
                return ((Pipelines)(this[PipelinesPropertyName]));
            }
            set
            {
                this[PipelinesPropertyName] = value;
            }
        }
        
        [Description("The Subscriptions.")]
        [ConfigurationProperty(SubscriptionsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual Subscriptions Subscriptions
        {
            get
            {
                return ((Subscriptions)(this[SubscriptionsPropertyName]));
            }
            set
            {
                this[SubscriptionsPropertyName] = value;
            }
        }

        /// <summary>
        /// Creates information about the namespaces defined in the bus configuration.
        /// </summary>
        /// <returns>
        /// The <see cref="NamespaceInfo"/>.
        /// </returns>
        public IEnumerable<NamespaceInfo> CreateNamespaceInfos()
        {
            foreach (NamespaceDefinition namespaceDefinition in this.Namespaces)
            {
                yield return namespaceDefinition.CreateNamespaceInfo();
            }
        }

        /// <summary>
        /// Gets the filter information.
        /// </summary>
        /// <returns>The <see cref="FilterInfo"/>.</returns>
        public IEnumerable<FilterInfo> CreateFilterInfos()
        {
            foreach (Filter filter in this.Filters)
            {
                yield return filter.CreateFilterInfo();
            }
        }

        /// <summary>
        /// Gets the endpoint information.
        /// </summary>
        /// <returns>The <see cref="EndpointInfo"/>.</returns>
        public IEnumerable<EndpointInfo> CreateEndpointInfos()
        {
            foreach (Endpoint endpoint in this.Endpoints)
            {
                yield return endpoint.CreateEndpointInfo();
            }
        }

        /// <summary>
        /// Gets the pipeline information.
        /// </summary>
        /// <returns>The <see cref="PipelineInfo"/>.</returns>
        public IEnumerable<PipelineInfo> CreatePipelineInfos()
        {
            foreach (Pipeline pipeline in this.Pipelines)
            {
                yield return pipeline.CreatePipelineInfo();
            }
        }
    }
}
