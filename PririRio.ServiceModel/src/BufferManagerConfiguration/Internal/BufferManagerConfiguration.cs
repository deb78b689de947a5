namespace PririRio.ServiceModel.BufferManagerConfiguration.Internal
{
    public class BufferManagerConfiguration : System.Configuration.ConfigurationElement
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets The Key.
        /// </summary>
        /// <value>The Key.</value>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [System.Configuration.ConfigurationProperty(KeyPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false),
        System.ComponentModel.Description("The Key.")]
        public string Key
        {
            get
            {
                return (string)this[KeyPropertyName];
            }
            set
            {
                this[KeyPropertyName] = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string KeyPropertyName = "key";

        /// <summary>
        /// Gets The MaxBufferPoolSize.
        /// </summary>
        /// <value>The MaxBufferPoolSize.</value>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [System.Configuration.ConfigurationProperty(MaxBufferPoolSizePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false),
        System.ComponentModel.Description("The MaxBufferPoolSize.")]
        public long MaxBufferPoolSize
        {
            get
            {
                return (long)this[MaxBufferPoolSizePropertyName];
            }
            set
            {
                this[MaxBufferPoolSizePropertyName] = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string MaxBufferPoolSizePropertyName = "maxBufferPoolSize";

        /// <summary>
        /// Gets The MaxBufferSize.
        /// </summary>
        /// <value>The MaxBufferSize.</value>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [System.Configuration.ConfigurationProperty(MaxBufferSizePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false),
        System.ComponentModel.Description("The MaxBufferSize.")]
        public int MaxBufferSize
        {
            get
            {
                return (int)this[MaxBufferSizePropertyName];
            }
            set
            {
                this[MaxBufferSizePropertyName] = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string MaxBufferSizePropertyName = "maxBufferSize";
    }
}
