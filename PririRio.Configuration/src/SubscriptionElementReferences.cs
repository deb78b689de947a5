using System.Configuration;

namespace PririRio.Configuration
{
    /// <summary>
    /// Class SubscriptionElementReferences.
    /// </summary>
    [ConfigurationCollection(typeof(SubscriptionElementReference), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = SubscriptionElementReferencePropertyName)]
    public class SubscriptionElementReferences : ConfigurationElementCollection
    {

        /// <summary>
        /// Gets the type of this collection.
        /// </summary>       
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        /// <summary>
        /// The subscription element reference property name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string SubscriptionElementReferencePropertyName = "ref";

        /// <summary>
        /// Gets a value indicating the name used to identify this collection of elements in the configuration file when overridden in a derived class.
        /// </summary>
        /// <remarks>The name used to identify this collection of elements in the configuration file. The default is an empty string ("").</remarks>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName
        {
            get
            {
                return SubscriptionElementReferencePropertyName;
            }
        }

        /// <summary>
        /// Indicates whether the specified <see cref="T:System.Configuration.ConfigurationElement" /> exists in the <see cref="T:System.Configuration.ConfigurationElementCollection" />.
        /// </summary>
        /// <param name="elementName">The name of the element to verify.</param>
        /// <returns>
        /// true if the element exists in the collection; otherwise, false. The default is false.
        /// </returns>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == SubscriptionElementReferencePropertyName);
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement" /> to return the key for.</param>
        /// <returns>An <see cref="T:System.Object" /> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement" />.</returns>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SubscriptionElementReference)element).Id;
        }

        /// <summary>
        /// Creates a new <see cref="T:System.Configuration.ConfigurationElement" />.
        /// </summary>
        /// <returns>A new <see cref="T:System.Configuration.ConfigurationElement" />.</returns>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new SubscriptionElementReference();
        }

        /// <summary>
        /// Subscription element reference 
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>SubscriptionElementReference.</returns>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public new SubscriptionElementReference this[int index]
        {
            get
            {
                return (SubscriptionElementReference)BaseGet(index);
            }
        }

        /// <summary>
        /// Subscription element reference 
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>SubscriptionElementReference.</returns>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public new SubscriptionElementReference this[object id]
        {
            get
            {
                return (SubscriptionElementReference)BaseGet(id);
            }
        }

        /// <summary>
        /// Adds the specified reference.
        /// </summary>
        /// <param name="ref">The reference.</param>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(SubscriptionElementReference @ref)
        {
            BaseAdd(@ref);
        }

        /// <summary>
        /// Removes the specified reference.
        /// </summary>
        /// <param name="ref">The reference.</param>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(SubscriptionElementReference @ref)
        {
            BaseRemove(GetElementKey(@ref));
        }

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>SubscriptionElementReference.</returns>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public SubscriptionElementReference GetItemAt(int index)
        {
            return (SubscriptionElementReference)BaseGet(index);
        }

        /// <summary>
        /// Gets the item by key.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>SubscriptionElementReference.</returns>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public SubscriptionElementReference GetItemByKey(string id)
        {
            return (SubscriptionElementReference)BaseGet(id);
        }


        /// <summary>
        /// Returns true if all the configuration properties are read-only.
        /// </summary>
        /// <returns>true if the properties are read-only; otherwise, false.</returns>
        /// <remarks>
        /// This method compares all
        /// members of the <see cref="T:System.Configuration.ConfigurationElementCollection" />
        /// class instance.
        /// </remarks>
        /// <exception cref="T:System.InvalidOperationException">
        /// The collection is write-enabled; certain properties might not be set.
        /// </exception>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
