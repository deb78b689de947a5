namespace PririRio.Threading
{
    using System.Configuration;

    public class ThreadPoolConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// The section name.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string ThreadPoolConfigurationSectionSectionName = @"threadPoolConfigurationSection";

        /// <summary>
        /// The Configuration Section Instance.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public static ThreadPoolConfigurationSection Instance
        {
            get
            {
                return ((ThreadPoolConfigurationSection)(System.Configuration.ConfigurationManager.GetSection(ThreadPoolConfigurationSectionSectionName)));
            }
        }

        /// <summary>
        /// The xmlns attribute Property Name.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string XmlnsPropertyName = @"xmlns";

        /// <summary>
        /// Gets the Xmlns.
        /// </summary>
        [global::System.Configuration.ConfigurationPropertyAttribute(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public string Xmlns
        {
            get
            {
                return ((string)(base[XmlnsPropertyName]));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <returns>A boolean value representing is read only.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// The ThreadPoolConfiguration Property Name.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string ThreadPoolConfigurationPropertyName = @"threadPoolConfiguration";

        /// <summary>
        /// Gets or sets the ThreadPoolConfiguration.
        /// </summary>
        [global::System.Configuration.ConfigurationPropertyAttribute(ThreadPoolConfigurationPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [global::System.ComponentModel.DescriptionAttribute("The ThreadPoolConfiguration.")]
        public ThreadPoolConfiguration ThreadPoolConfiguration
        {
            get
            {
                return ((ThreadPoolConfiguration)(base[ThreadPoolConfigurationPropertyName]));
            }
            set
            {
                base[ThreadPoolConfigurationPropertyName] = value;
            }
        }
    }
}
