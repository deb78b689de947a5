namespace PririRio.Configuration
{
    using System.Configuration;
    using System.ComponentModel;

    /// <summary>
    /// Defines the implementation of the ServiceBusClientConfigurationSection configuration element.
    /// </summary>
    public class ServiceBusClientConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Defines the internal property section name that handles access to the ServiceBusClientConfigurationSection value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ServiceBusClientConfigurationSectionSectionName = "serviceBusClientConfigurationSection";

        /// <summary>
        /// Defines the internal property name that handles access to the Xmlns value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string XmlnsPropertyName = "xmlns";

        /// <summary>
        /// Defines the internal property name that handles access to the PririRioEndpoint value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PririRioEndpointPropertyName = "pririRioEndpoint";

        /// <summary>
        /// Defines the internal property name that handles access to the Subscribers value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string SubscribersPropertyName = "subscribers";

        /// <summary>
        /// Defines the internal property name that handles access to the Publishers value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PublishersPropertyName = "publishers";

        /// <summary>
        /// Gets the default configuration section instance.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public static ServiceBusClientConfigurationSection Instance
        {
            get
            {
                return ((ServiceBusClientConfigurationSection)(ConfigurationManager.GetSection(ServiceBusClientConfigurationSectionSectionName)));
            }
        }

        /// <summary>
        /// Gets the xmlns.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(XmlnsPropertyName, IsRequired=false)]
        public string Xmlns
        {
            get
            {
                return ((string)(this[XmlnsPropertyName]));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the ServiceBusClientConfigurationSection is intended to be read-only.
        /// </summary>
        /// <returns>true, if the ServiceBusClientConfigurationSection is to be read-only; otherwise false.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets a value for the PririRioEndpoint defined in the ServiceBusClientConfigurationSection.
        /// </summary>
        [Description("The PririRioEndpoint.")]
        [ConfigurationProperty(PririRioEndpointPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual Endpoint PririRioEndpoint
        {
            get
            {
                return ((Endpoint)(this[PririRioEndpointPropertyName]));
            }
            set
            {
                this[PririRioEndpointPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the Subscribers defined in the ServiceBusClientConfigurationSection.
        /// </summary>
        [Description("The configuration for the subscribers.")]
        [ConfigurationProperty(SubscribersPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual ServiceBusSubscriberConfigurations Subscribers
        {
            get
            {
                return ((ServiceBusSubscriberConfigurations)(this[SubscribersPropertyName]));
            }
            set
            {
                this[SubscribersPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the Publishers defined in the ServiceBusClientConfigurationSection.
        /// </summary>
        [Description("The configuration for the publishers.")]
        [ConfigurationProperty(PublishersPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual ServiceBusPublisherConfigurations Publishers
        {
            get
            {
                return ((ServiceBusPublisherConfigurations)(this[PublishersPropertyName]));
            }
            set
            {
                this[PublishersPropertyName] = value;
            }
        }
    }
}
