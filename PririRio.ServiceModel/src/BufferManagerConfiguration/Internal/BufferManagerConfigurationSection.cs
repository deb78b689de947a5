namespace PririRio.ServiceModel.BufferManagerConfiguration.Internal
{
    public class BufferManagerConfigurationSection : System.Configuration.ConfigurationSection
    {
        /// <summary>
        /// Gets the bufferManagerConfigurationSection instance.
        /// </summary>
        /// <value>The instance.</value>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public static BufferManagerConfigurationSection Instance
        {
            get { return (BufferManagerConfigurationSection)System.Configuration.ConfigurationManager.GetSection(BufferManagerConfigurationSectionSectionName); }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string BufferManagerConfigurationSectionSectionName = "bufferManagerConfigurationSection";

        /// <summary>
        /// Gets the attribute Xmlns.
        /// </summary>
        /// <value>The Xmlns.</value>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [System.Configuration.ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public string Xmlns
        {
            get { return (string)this[XmlnsPropertyName]; }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string XmlnsPropertyName = "xmlns";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets BufferManagerConfigurations.
        /// </summary>
        /// <value>BufferManagerConfigurations.</value>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [System.Configuration.ConfigurationProperty(
            BufferManagerConfigurationsPropertyName,
            IsRequired = false,
            IsKey = false,
            IsDefaultCollection = false),
        System.ComponentModel.Description("The BufferManagerConfigurations.")]
        public BufferManagerConfigurations BufferManagerConfigurations
        {
            get
            {
                return (BufferManagerConfigurations)this[BufferManagerConfigurationsPropertyName];
            }
            set
            {
                this[BufferManagerConfigurationsPropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string BufferManagerConfigurationsPropertyName = "bufferManagerConfigurations";
    }
}
