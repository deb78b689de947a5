#pragma warning disable 1591

namespace PririRio.Configuration
{
    using System.Configuration;
    
    
    /// <summary>
    /// Class to represent the configuration element
    ///       &lt;property&gt;.
    /// </summary>
    public class Property : ConfigurationElement
    {
        
        #region Constants
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string KeyPropertyName = "key";
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ValuePropertyName = "value";
        
        #endregion
        
        #region Public Properties
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false ;
        }
        
        /// <summary>
        /// The Key.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty("key", IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        [System.ComponentModel.Description("The Key.")]
        public virtual string Key {
            get {
                return ((string)(base[KeyPropertyName]));
            }
            set {
                base[KeyPropertyName] = value;
            }
        }
        
        /// <summary>
        /// The Value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty("value", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        [System.ComponentModel.Description("The Value.")]
        public virtual string Value {
            get {
                return ((string)(base[ValuePropertyName]));
            }
            set {
                base[ValuePropertyName] = value;
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
