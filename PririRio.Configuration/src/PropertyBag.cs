#pragma warning disable 1591

namespace PririRio.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    
    
    /// <summary>
    /// Class to represent the configuration element
    ///       &lt;propertyBag&gt;.
    /// </summary>
    /// <remarks>
    /// This class is a collection.  It can contain the following types::
    /// <see cref="PririRio.Configuration.Property"/>.
    /// 
    /// </remarks>
    [ConfigurationCollection( typeof(Property), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="property" )]
    public class PropertyBag : ConfigurationElementCollection
    {
        
        #region Private Constants
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PropertyPropertyName = "property";
        #endregion
        
        #region public members
        
        /// <summary>
        /// Called to determine the <see cref="ConfigurationElementCollectionType"/> for this
        /// instance of the <see cref="PropertyBag"/>.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override ConfigurationElementCollectionType CollectionType {
            get {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        /// <summary>
        /// Gets the name of the <see cref="ConfigurationElement"/>.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName {
            get {
                return PropertyPropertyName;
            }
        }
        
        /// <summary>
        /// Indicates whether the specified name is the name of a collection element.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName) {
            return (elementName == PropertyPropertyName) ;
        }
        
        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override Object GetElementKey(ConfigurationElement element) {
            return ((Property)(element)).Key;
        }
        
        /// <summary>
        /// Creates a new <see cref="Property"/>.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement() {
            return new Property();
        }
        
        /// <summary>
        /// Gets the <see cref="Property"/> at the specified index.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Property this[int index] {
            get {
                return ((Property)(BaseGet(index)));
            }
        }
        
        /// <summary>
        /// Gets the <see cref="Property"/> with the specified key.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Property this[object key] {
            get {
                return ((Property)(BaseGet(key)));
            }
        }
        
        /// <summary>
        /// Adds the specified <see cref="Property"/> to the <see cref="PropertyBag"/>.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(Property property) {
            BaseAdd(property);
        }
        
        /// <summary>
        /// Removes the specified <see cref="Property"/> from the <see cref="PropertyBag"/>.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(Property property) {
            BaseRemove(GetElementKey(property));
        }
        
        /// <summary>
        /// Gets the <see cref="Property"/> at the specified index.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Property GetItemAt(int index) {
            return ((Property)(BaseGet(index)));
        }
        
        /// <summary>
        /// Gets the <see cref="Property"/> with the specified key.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Property GetItemByKey(string key) {
            return ((Property)(BaseGet(key)));
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
        #endregion
        public IEnumerable<KeyValuePair<string, string>> CreateKeyValuePairs()
        {
            foreach (var item in this)
            {
                var property = item as Property;
                yield return new KeyValuePair<string, string>(property.Key, property.Value);
            }
        }
    }
}
#pragma warning restore 1591
