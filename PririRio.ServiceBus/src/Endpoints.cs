namespace PririRio.ServiceBus
{
    using System;
    using System.CodeDom.Compiler;
    using System.Configuration;

    /// <summary>
    /// Endpoints Class
    /// </summary>
    [ConfigurationCollection(typeof(Endpoint), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="endpoint")]
    public class Endpoints : ConfigurationElementCollection
    {
        /// <summary>
        /// Endpoint Property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string EndpointPropertyName = "endpoint";

        /// <summary>
        /// BasicMapAlternate Property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        /// <summary>
        /// EndpointPropertyName Property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override string ElementName
        {
            get
            {
                return EndpointPropertyName;
            }
        }

        /// <summary>
        /// IsElementName Method
        /// </summary>
        /// <param name="elementName">Element name</param>
        /// <returns>True if Element name is endpoint property name, Otherwise False.</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName==EndpointPropertyName);
        }

        /// <summary>
        /// GetElementKey Method
        /// </summary>
        /// <param name="element">Configuration element</param>
        /// <returns>Id of the element as an Endpoint</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Endpoint)(element)).Id;
        }
        
        /// <summary>
        /// Create new Endpoint element.
        /// </summary>
        /// <returns>Endpoint</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Endpoint();
        }
        
        /// <summary>
        /// this Property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Endpoint this[int index]
        {
            get
            {
                return ((Endpoint)(BaseGet(index)));
            }
        }
        
        /// <summary>
        /// this Property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Endpoint this[object id]
        {
            get
            {
                return ((Endpoint)(BaseGet(id)));
            }
        }
        
        /// <summary>
        /// Add Method
        /// </summary>
        /// <param name="endpoint">An endpoint</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public void Add(Endpoint endpoint)
        {
            this.BaseAdd(endpoint);
        }
        
        /// <summary>
        /// Remove Method
        /// </summary>
        /// <param name="endpoint">An endpoint</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public void Remove(Endpoint endpoint)
        {
            BaseRemove(this.GetElementKey(endpoint));
        }

        /// <summary>
        /// GetItemAt Method
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Endpoint</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Endpoint GetItemAt(int index)
        {
            return ((Endpoint)(BaseGet(index)));
        }

        /// <summary>
        /// Get an item by its key.
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>Endpoint</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Endpoint GetItemByKey(string id)
        {
            return ((Endpoint)(BaseGet(id)));
        }

        /// <summary>
        /// IsReadOnly Method
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
