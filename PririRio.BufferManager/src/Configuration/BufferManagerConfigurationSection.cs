using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;

namespace PririRio.BufferManager.Configuration
{
    /// <summary>
    /// The BufferManagerConfigurationSection
    /// </summary>
    internal class BufferManagerConfigurationSection : ConfigurationSection
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string BufferManagerConfigurationSectionSectionName = "bufferManagerConfigurationSection";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string XmlnsPropertyName = "xmlns";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string BufferManagerConfigurationsPropertyName = "bufferManagerConfigurations";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public static BufferManagerConfigurationSection Instance
        {
            get
            {
                return (BufferManagerConfigurationSection)ConfigurationManager.GetSection(BufferManagerConfigurationSectionSectionName);
            }
        }

        [ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public string Xmlns
        {
            get
            {
                return (string)base[XmlnsPropertyName];
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the BufferManagerConfigurations.
        /// </summary>
        /// <value>The BufferManagerConfigurations.</value>
        [ConfigurationProperty(BufferManagerConfigurationsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The BufferManagerConfigurations.")]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual BufferManagerConfigurations BufferManagerConfigurations
        {
            get
            {
                return (BufferManagerConfigurations)base[BufferManagerConfigurationsPropertyName];
            }
            set
            {
                base[BufferManagerConfigurationsPropertyName] = value;
            }
        }
    }
}
