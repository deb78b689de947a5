#pragma warning disable 1591

namespace PririRio.Configuration
{
    using System.Configuration;
    
    
    /// <summary>
    /// Class to represent the configuration element
    ///       &lt;pipelineComponent&gt;.
    /// </summary>
    public class PipelineComponent : ConfigurationElement
    {
        
        #region Constants
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string TypeNamePropertyName = "typeName";
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ActivePropertyName = "active";
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string SoapActionFilterPropertyName = "soapActionFilter";
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PropertyBagPropertyName = "propertyBag";
        
        #endregion
        
        #region Public Properties
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false ;
        }
        
        /// <summary>
        /// The Id.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty("id", IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        [System.ComponentModel.Description("The Id.")]
        public virtual string Id {
            get {
                return ((string)(base[IdPropertyName]));
            }
            set {
                base[IdPropertyName] = value;
            }
        }
        
        /// <summary>
        /// The TypeName.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty("typeName", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        [System.ComponentModel.Description("The TypeName.")]
        public virtual string TypeName {
            get {
                return ((string)(base[TypeNamePropertyName]));
            }
            set {
                base[TypeNamePropertyName] = value;
            }
        }

        /// <summary>
        /// The Active.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty("active", IsRequired=false, IsKey=false, IsDefaultCollection=false, DefaultValue=true)]
        [System.ComponentModel.Description("The Active.")]
        public virtual bool Active {
            get {
                return ((bool)(base[ActivePropertyName]));
            }
            set {
                base[ActivePropertyName] = value;
            }
        }
        
        /// <summary>
        /// The SoapActionFilter.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty("soapActionFilter", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        [System.ComponentModel.Description("The SoapActionFilter.")]
        public virtual string SoapActionFilter {
            get {
                return ((string)(base[SoapActionFilterPropertyName]));
            }
            set {
                base[SoapActionFilterPropertyName] = value;
            }
        }
        
        /// <summary>
        /// The PropertyBag.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty("propertyBag", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        [System.ComponentModel.Description("The PropertyBag.")]
        public virtual PririRio.Configuration.PropertyBag PropertyBag {
            get {
                return ((PririRio.Configuration.PropertyBag)(base[PropertyBagPropertyName]));
            }
            set {
                base[PropertyBagPropertyName] = value;
            }
        }
        #endregion
        public DataContracts.PipelineComponentInfo CreatePipelineComponentInfo()
        {
            return new DataContracts.PipelineComponentInfo(Id, TypeName, Active, SoapActionFilter, PropertyBag.CreateKeyValuePairs());
        }
    }
}
#pragma warning restore 1591
