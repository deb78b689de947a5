using System.CodeDom.Compiler;
using System.Configuration;
namespace PririRio.CacheItemConfiguration.Internal
{
     /// <summary>
    /// CacheItemConfigurations
    /// </summary>
    [ConfigurationCollection(typeof(Internal.CacheItemConfiguration), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "cacheItemConfiguration")]
    public class CacheItemConfigurations : ConfigurationElementCollection
    {
        /// <summary>
        /// cacheItemConfigurationPropertyName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        internal const string CacheItemConfigurationPropertyName = "cacheItemConfiguration";

        /// <summary>
        /// CollectionType
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        /// <summary>
        /// ElementName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        protected override string ElementName
        {
            get
            {
                return CacheItemConfigurationPropertyName;
            }
        }

        /// <summary>
        /// IsElementName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == CacheItemConfigurationPropertyName;
        }

        /// <summary>
        /// GetElementKey
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Internal.CacheItemConfiguration)element).Key;
        }

        /// <summary>
        /// Create NewElement
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Internal.CacheItemConfiguration();
        }

        /// <summary>
        /// This [index] method is used to 
        /// get or sets an item from the CacheItemConfigurations index.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public Internal.CacheItemConfiguration this[int index]
        {
            get
            {
                return (Internal.CacheItemConfiguration)BaseGet(index);
            }
        }

        /// <summary>
        /// This [index] method is used to 
        /// get or sets an item from the CacheItemConfigurations index.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public Internal.CacheItemConfiguration this[object key]
        {
            get
            {
                return (Internal.CacheItemConfiguration)BaseGet(key);
            }
        }

        /// <summary>
        /// This Add method is used to add a cacheItemConfiguration
        /// to the CacheItemConfigurations.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public void Add(Internal.CacheItemConfiguration cacheItemConfiguration)
        {
            this.BaseAdd(cacheItemConfiguration);
        }
 
        /// <summary>
        /// This Remove method is used to remove the cacheItemConfiguration
        /// from the CacheItemConfigurations.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public void Remove(Internal.CacheItemConfiguration cacheItemConfiguration)
        {
            this.BaseRemove(this.GetElementKey(cacheItemConfiguration));
        }

        /// <summary>
        /// This method is used to get the cacheItemConfiguration at the index
        /// in the CacheItemConfigurations.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public Internal.CacheItemConfiguration GetItemAt(int index)
        {
            return (Internal.CacheItemConfiguration)BaseGet(index);
        }

        /// <summary>
        /// This method is used to get the cacheItemConfiguration by the key
        /// in the CacheItemConfigurations.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public Internal.CacheItemConfiguration GetItemByKey(string key)
        {
            return (Internal.CacheItemConfiguration)BaseGet(key);
        }

        /// <summary>
        /// IsReadOnly
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
