using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;

namespace PririRio.BufferManager.Configuration
{
    /// <summary>
    /// The BufferManagerConfiguration
    /// </summary>
    internal class BufferManagerConfiguration : ConfigurationElement
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string KeyPropertyName = "key";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string MaxBufferPoolSizePropertyName = "maxBufferPoolSize";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string MaxBufferSizePropertyName = "maxBufferSize";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the Key.
        /// </summary>
        /// <value>The Key.</value>
        [ConfigurationProperty(KeyPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        [Description("The Key.")]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string Key
        {
            get
            {
                return (string)base[KeyPropertyName];
            }
            set
            {
                base[KeyPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the MaxBufferPoolSize.
        /// </summary>
        /// <value>The MaxBufferPoolSize.</value>
        [ConfigurationProperty(MaxBufferPoolSizePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [Description("The MaxBufferPoolSize.")]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual long MaxBufferPoolSize
        {
            get
            {
                return (long)base[MaxBufferPoolSizePropertyName];
            }
            set
            {
                base[MaxBufferPoolSizePropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the MaxBufferSize.
        /// </summary>
        /// <value>The MaxBufferSize.</value>
        [ConfigurationProperty(MaxBufferSizePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [Description("The MaxBufferSize.")]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual int MaxBufferSize
        {
            get
            {
                return (int)base[MaxBufferSizePropertyName];
            }
            set
            {
                base[MaxBufferSizePropertyName] = value;
            }
        }
    }
}
