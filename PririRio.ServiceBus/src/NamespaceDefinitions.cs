#pragma warning disable 1591

namespace PririRio.ServiceBus
{
    using System;
    using System.ServiceModel;
    using System.Configuration;
    
    
    /// <summary>
    /// Holds the known namespaces, keyed by prefix.
    /// </summary>
    [ConfigurationCollection(typeof(NamespaceDefinition), AddItemName="namespaceDefinition", CollectionType=ConfigurationElementCollectionType.BasicMapAlternate)]
    public class NamespaceDefinitions : ConfigurationElementCollection {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string NamespaceDefinitionPropertyName = "namespaceDefinition";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override ConfigurationElementCollectionType CollectionType {
            get {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override string ElementName {
            get {
                return NamespaceDefinitionPropertyName;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override bool IsElementName(string elementName) {
            return (elementName == NamespaceDefinitionPropertyName);
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override object GetElementKey(ConfigurationElement element) {
            return ((NamespaceDefinition)(element)).Prefix;
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override ConfigurationElement CreateNewElement() {
            return new NamespaceDefinition();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public NamespaceDefinition this[int index] {
            get {
                return ((NamespaceDefinition)(BaseGet(index)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public NamespaceDefinition this[object prefix] {
            get {
                return ((NamespaceDefinition)(BaseGet(prefix)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public void Add(NamespaceDefinition namespaceDefinition) {
            this.BaseAdd(namespaceDefinition);
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public void Remove(NamespaceDefinition namespaceDefinition) {
            BaseRemove(this.GetElementKey(namespaceDefinition));
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public NamespaceDefinition GetItemAt(int index) {
            return ((NamespaceDefinition)(BaseGet(index)));
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public NamespaceDefinition GetItemByKey( System.String prefix) {
            return ((NamespaceDefinition)(BaseGet(prefix)));
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override bool IsReadOnly() {
            return false;
        }
    }
}
#pragma warning restore 1591
