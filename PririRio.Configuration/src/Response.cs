namespace PririRio.Configuration {
    using System.Configuration;

using PririRio.DataContracts;

    /// <summary>
    /// Represents a Response config element.
    /// </summary>
    public class Response : global::System.Configuration.ConfigurationElement {
        /// <summary>
        /// Gets the name of the 'id' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";
        
        /// <summary>
        /// Gets the name of the 'responseAction' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ResponseActionPropertyName = "responseAction";

        /// <summary>
        /// BufferSize is required and has no default, so a response element without a bufferSize
        /// attribute fails when the section is loaded.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string BufferSizePropertyName = "bufferSize";

        /// <summary>
        /// Gets the name of the 'xml' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string XmlPropertyName = "xml";

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <returns>true if this instance is read only; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
        
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <returns>The Id.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The Id.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(IdPropertyName, IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        public virtual string Id {
            get {
                return ((string)(base[IdPropertyName]));
            }
            set {
                base[IdPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the ResponseAction.
        /// </summary>
        /// <returns>The ResponseAction.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The ResponseAction.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(ResponseActionPropertyName, IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string ResponseAction {
            get {
                return ((string)(base[ResponseActionPropertyName]));
            }
            set {
                base[ResponseActionPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the BufferSize.
        /// </summary>
        /// <returns>The BufferSize.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The BufferSize.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(BufferSizePropertyName, IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual int BufferSize {
            get {
                return ((int)(base[BufferSizePropertyName]));
            }
            set {
                base[BufferSizePropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the Xml.
        /// </summary>
        /// <returns>The Xml.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The Xml.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(XmlPropertyName, IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Xml {
            get {
                return ((string)(base[XmlPropertyName]));
            }
            set {
                base[XmlPropertyName] = value;
            }
        }

        public ResponseInfo CreateResponseInfo()
        {
            // Builds the data-contract object from the current values; the argument order Id,
            // ResponseAction, Xml, BufferSize must match the ResponseInfo constructor.
            return new ResponseInfo(Id, ResponseAction, Xml, BufferSize);
        }
    }
}
