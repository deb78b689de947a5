namespace PririRio.Configuration
{
    using System.Configuration;
    using System.ComponentModel;

    /// <summary>
    /// Defines the implementation of the ServiceBusExtensions configuration element.
    /// </summary>
    public class ServiceBusExtensions : ConfigurationElement
    {
        /// <summary>
        /// Defines the internal property name that handles access to the ContentFolder value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ContentFolderPropertyName = "contentFolder";

        /// <summary>
        /// Defines the internal property name that handles access to the CustomAssembliesFolder value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string CustomAssembliesFolderPropertyName = "customAssembliesFolder";

        /// <summary>
        /// Gets a value indicating whether the Configuration Element is intended to be read-only.
        /// </summary>
        /// <returns>true, if the Configuration Elements is to be read-only; otherwise false.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets a value for the ContentFolder defined in the ServiceBusExtensions.
        /// </summary>
        [Description("The ContentFolder.")]
        [ConfigurationProperty(ContentFolderPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string ContentFolder
        {
            get
            {
                return ((string)(this[ContentFolderPropertyName]));
            }
            set
            {
                this[ContentFolderPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the CustomAssembliesFolder defined in the ServiceBusExtensions.
        /// </summary>
        [Description("The CustomAssembliesFolder.")]
        [ConfigurationProperty(CustomAssembliesFolderPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string CustomAssembliesFolder
        {
            get
            {
                return ((string)(this[CustomAssembliesFolderPropertyName]));
            }
            set
            {
                this[CustomAssembliesFolderPropertyName] = value;
            }
        }
    }
}
