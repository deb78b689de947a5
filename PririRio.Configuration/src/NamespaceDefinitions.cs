namespace PririRio.Configuration {
    using System.Configuration;

    
    /// <summary>
    /// Collection of NamespaceDefinition configuration elements.
    /// </summary>    
    [ConfigurationCollection(typeof(NamespaceDefinition), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = NamespaceDefinitionPropertyName)]
    public class NamespaceDefinitions : global::System.Configuration.ConfigurationElementCollection {

        /// <summary>
        /// Gets the name of the 'namespace' configuration element.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string NamespaceDefinitionPropertyName = "namespace";
        
        #region ConfigurationElementCollection methods

        /// <summary>
        /// Gets a value indicating the collection type.
        /// </summary>
        /// <returns>One of the <see cref="T:System.Configuration.ConfigurationElementCollectionType"/> values.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override global::System.Configuration.ConfigurationElementCollectionType CollectionType {
            get {
                // Must match the CollectionType named in the class attribute, so that "namespace"
                // child elements are read directly as items.
                return global::System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName {
            get {
                return NamespaceDefinitionPropertyName;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName) {
            // A match here is case-sensitive and must agree with ElementName.
            return elementName == NamespaceDefinitionPropertyName;
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(global::System.Configuration.ConfigurationElement element) {
            // Keyed by Prefix, so every prefix must be unique; the same namespace URI may still be
            // bound to several prefixes.
            return ((NamespaceDefinition)(element)).Prefix;
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override global::System.Configuration.ConfigurationElement CreateNewElement() {
            return new global::PririRio.Configuration.NamespaceDefinition();
        }

        /// <summary>
        /// Gets the  at the specified index.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public NamespaceDefinition this[int index] {
            get {
                return ((NamespaceDefinition)(BaseGet(index)));
            }
        }
        
        /// <summary>
        /// Gets the  with the specified prefix.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public NamespaceDefinition this[object prefix] {
            get {
                // Lookup is by prefix and returns null when the prefix is not defined.
                return (NamespaceDefinition)BaseGet(prefix);
            }
        }

        /// <summary>
        /// Adds the specified namespace.
        /// </summary>
        /// <param name="namespace">The namespace.</param>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(NamespaceDefinition @namespace) {
            base.BaseAdd(@namespace);
        }
        
        /// <summary>
        /// Removes the specified namespace.
        /// </summary>
        /// <param name="namespace">The namespace.</param>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(NamespaceDefinition @namespace) {
            // Removal goes through the key, so the item with a matching Prefix is removed.
            BaseRemove(GetElementKey(@namespace));
        }
        
        /// <summary>
        /// Gets the item with the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public NamespaceDefinition GetItemAt(int index) {
            return ((NamespaceDefinition)(BaseGet(index)));
        }
        
        /// <summary>
        /// Gets the item with the specified prefix.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <returns></returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public NamespaceDefinition GetItemByKey(string prefix) {
            // Boxing the string to object selects the key overload of BaseGet rather than the int
            // index overload.
            return ((NamespaceDefinition)(BaseGet(((object)(prefix)))));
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
