using System.CodeDom.Compiler;
using System.Configuration;

namespace PririRio.BufferManager.Configuration
{
    /// <summary>
    /// The BufferManagerConfigurations
    /// </summary>
    [ConfigurationCollection(typeof(BufferManagerConfiguration), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "bufferManagerConfiguration")]
    internal class BufferManagerConfigurations : ConfigurationElementCollection
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string BufferManagerConfigurationPropertyName = "bufferManagerConfiguration";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName
        {
            get
            {
                return BufferManagerConfigurationPropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == BufferManagerConfigurationPropertyName);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((BufferManagerConfiguration)(element)).Key;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new BufferManagerConfiguration();
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public BufferManagerConfiguration this[int index]
        {
            get
            {
                return (BufferManagerConfiguration)BaseGet(index);
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public BufferManagerConfiguration this[object key]
        {
            get
            {
                return (BufferManagerConfiguration)BaseGet(key);
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(BufferManagerConfiguration bufferManagerConfiguration)
        {
            BaseAdd(bufferManagerConfiguration);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(BufferManagerConfiguration bufferManagerConfiguration)
        {
            BaseRemove(GetElementKey(bufferManagerConfiguration));
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public BufferManagerConfiguration GetItemAt(int index)
        {
            return (BufferManagerConfiguration)BaseGet(index);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public BufferManagerConfiguration GetItemByKey(string key)
        {
            return (BufferManagerConfiguration)BaseGet(key);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
