namespace PririRio.ServiceBus
{
    using PririRio.DataContracts;

    using System;
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.ComponentModel;

    public class NamespaceDefinition : ConfigurationElement
    {
        #region Section and Element Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string PrefixPropertyName = "prefix";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string NamespacePropertyName = "namespace";
        #endregion

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override Boolean IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// The Namespace Prefix, used in the Subscription XPath expression.
        /// </summary>
        [ConfigurationProperty(PrefixPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [Description("The Namespace Prefix, used in the Subscription XPath expression.")]
        public string Prefix
        {
            get
            {
                return ((string)(base[PrefixPropertyName]));
            }
            set
            {
                base[PrefixPropertyName] = value;
            }
        }

        /// <summary>
        /// The Namespace, used in the Subscription XPath expression.
        /// </summary>
        [ConfigurationProperty(NamespacePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [Description("The Namespace, used in the Subscription XPath expression.")]
        public string Namespace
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

        public NamespaceInfo CreateNamespaceInfo()
        {
            var info = new NamespaceInfo()
            {
                Prefix = Prefix,
                Namespace = Namespace
            };

            return info;
        }
    }
}
