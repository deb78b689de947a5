namespace PririRio.Configuration {
    using System.Configuration;

    
    /// <summary>
    /// Collection of Response configuration elements.
    /// </summary>    
    [ConfigurationCollection(typeof(Response), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = ResponsePropertyName)]
    public class Responses : global::System.Configuration.ConfigurationElementCollection {

        /// <summary>
        /// Gets the name of the 'response' configuration element.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ResponsePropertyName = "response";
        
        #region ConfigurationElementCollection methods

        /// <summary>
        /// Gets a value indicating the collection type.
        /// </summary>
        /// <returns>One of the <see cref="T:System.Configuration.ConfigurationElementCollectionType"/> values.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override global::System.Configuration.ConfigurationElementCollectionType CollectionType {
            get {
                // BasicMapAlternate is repeated here and in the class attribute; the two must
                // agree. With this type, items are written as plain "response" elements with no
                // add/remove/clear tags.
                return global::System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName {
            get {
                // ElementName and IsElementName must name the same tag, or child elements are
                // rejected as unrecognised while the config file is parsed.
                return ResponsePropertyName;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName) {
            // The comparison is exact and case-sensitive, so a "Response" tag is not recognised as
            // an item.
            return elementName == ResponsePropertyName;
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(global::System.Configuration.ConfigurationElement element) {
            // Items are keyed by Id. Under a BasicMap type, the configuration base class may raise
            // an error when two items share an Id, so Ids must be unique within one collection.
            return ((Response)(element)).Id;
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override global::System.Configuration.ConfigurationElement CreateNewElement() {
            // The configuration system calls this for each "response" element while parsing the
            // file.
            return new global::PririRio.Configuration.Response();
        }

        /// <summary>
        /// Gets the  at the specified index.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Response this[int index] {
            get {
                return ((Response)(BaseGet(index)));
            }
        }
        
        /// <summary>
        /// Gets the  with the specified id.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Response this[object id] {
            get {
                // Lookup is by Id and returns null when no item has that key.
                return (Response)BaseGet(id);
            }
        }

        /// <summary>
        /// Adds the specified response.
        /// </summary>
        /// <param name="response">The response.</param>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(Response response) {
            base.BaseAdd(response);
        }
        
        /// <summary>
        /// Removes the specified response.
        /// </summary>
        /// <param name="response">The response.</param>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(Response response) {
            // Removal goes through the key, so any element whose Id matches is removed, not only
            // the same instance.
            BaseRemove(GetElementKey(response));
        }
        
        /// <summary>
        /// Gets the item with the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Response GetItemAt(int index) {
            return ((Response)(BaseGet(index)));
        }
        
        /// <summary>
        /// Gets the item with the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Response GetItemByKey(string id) {
            // Equivalent to the object indexer but typed to string; the string is boxed to object
            // to select the key overload of BaseGet rather than the index overload.
            return ((Response)(BaseGet(((object)(id)))));
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <returns>true if this instance is read only; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
        #endregion
    }
}
