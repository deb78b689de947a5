namespace PririRio.Configuration {
    using System.Configuration;

using PririRio.DataContracts;

    /// <summary>
    /// Represents a NamespaceDefinition config element.
    /// </summary>
    public class NamespaceDefinition : global::System.Configuration.ConfigurationElement {
        /// <summary>
        /// Gets the name of the 'prefix' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PrefixPropertyName = "prefix";
        
        /// <summary>
        /// Gets the name of the 'namespace' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string NamespacePropertyName = "namespace";

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <returns>true if this instance is read only; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
        
        /// <summary>
        /// Gets or sets the Prefix.
        /// </summary>
        /// <returns>The Prefix.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The Namespace Prefix, used in the Subscription XPath expression.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(PrefixPropertyName, IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        public virtual string Prefix {
            // Required key; a subscription XPath expression can only use prefixes defined here.
            get {
                return ((string)(base[PrefixPropertyName]));
            }
            set {
                base[PrefixPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the Namespace.
        /// </summary>
        /// <returns>The Namespace.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The Namespace, used in the Subscription XPath expression.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(NamespacePropertyName, IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Namespace
        {
            get
            {
                return ((string)(base[NamespacePropertyName]));
            }
            set
            {
                base[NamespacePropertyName] = value;
            }
        }

        /// <summary>
        /// Copies both values into a new data-contract object, so later changes to this element do
        /// not reach an info object already created.
        /// </summary>
        public NamespaceInfo CreateNamespaceInfo()
        {
            NamespaceInfo result = new NamespaceInfo();
            result.Prefix = Prefix;
            result.Namespace = Namespace;
            return result;
        }
    }
}
