namespace PririRio.Transport.Db
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Configuration;

    /// <summary>
    /// Xml based Configuration Section.
    /// </summary>
    public class DbTransportConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// The static single instance in the HOST process of the configuration.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public static DbTransportConfigurationSection Instance
        {
            get
            {
                return ((DbTransportConfigurationSection)(ConfigurationManager.GetSection(DbTransportConfigurationSectionSectionName)));
            }
        }

        /// <summary>
        /// The XML name of the <see cref="DbTransportConfigurationSection"/>.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DbTransportConfigurationSectionSectionName = "dbTransportConfigurationSection";

        /// <summary>
        /// The XML name of the <see cref="Xmlns"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string XmlnsPropertyName = "xmlns";

        /// <summary>
        /// The XML name of the <see cref="DbTransportConfiguration"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DbTransportConfigurationPropertyName = "dbTransportConfiguration";

        /// <summary>
        /// Gets the xmlns.
        /// </summary>
        [ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public string Xmlns
        {
            get
            {
                return ((string)(base[XmlnsPropertyName]));
            }
        }

        /// <summary>
        /// Indicates whether the configuration element is read-only.
        /// </summary>
        /// <returns>true if the configuration element is read-only; otherwise, false.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the db transport configuration.
        /// </summary>
        [ConfigurationProperty(DbTransportConfigurationPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The DbTransportConfiguration.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual DbTransportConfiguration DbTransportConfiguration
        {
            get
            {
                return ((DbTransportConfiguration)(base[DbTransportConfigurationPropertyName]));
            }
            set
            {
                base[DbTransportConfigurationPropertyName] = value;
            }
        }
    }
}
