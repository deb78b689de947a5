namespace PririRio.Configuration
{
    using System;
    using System.Configuration;
    using System.ComponentModel;
    using PririRio.DataContracts;

    /// <summary>
    /// Defines the implementation of the ReceivePort configuration element.
    /// </summary>
    public class ReceivePort : ConfigurationElement
    {
        /// <summary>
        /// Defines the internal property name that handles access to the Id value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";

        /// <summary>
        /// Defines the internal property name that handles access to the Name value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string NamePropertyName = "name";

        /// <summary>
        /// Defines the internal property name that handles access to the EndpointId value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string EndpointIdPropertyName = "endpointId";

        /// <summary>
        /// Defines the internal property name that handles access to the ExpiryDateTimeUtc value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ExpiryDateTimeUtcPropertyName = "expiryDateTimeUtc";

        /// <summary>
        /// Defines the internal property name that handles access to the ResponseId value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ResponseIdPropertyName = "responseId";

        /// <summary>
        /// Defines the internal property name that handles access to the GenerateDefaultResponse value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string GenerateDefaultResponsePropertyName = "generateDefaultResponse";

        /// <summary>
        /// Defines the internal property name that handles access to the RequestPipelineId value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string RequestPipelineIdPropertyName = "requestPipelineId";

        /// <summary>
        /// Defines the internal property name that handles access to the ResponsePipelineId value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ResponsePipelineIdPropertyName = "responsePipelineId";

        /// <summary>
        /// Gets a value indicating whether the Configuration Element is intended to be read-only.
        /// </summary>
        /// <returns>true, if the Configuration Elements is to be read-only; otherwise false.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets a value for the Id defined in the ReceivePort.
        /// </summary>
        [Description("The unique identifier for the ReceivePort.")]
        [ConfigurationProperty(IdPropertyName, IsRequired=true, IsKey=true)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string Id
        {
            get
            {
                return ((string)(this[IdPropertyName]));
            }
            set
            {
                this[IdPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the Name defined in the ReceivePort.
        /// </summary>
        [Description("The Name.")]
        [ConfigurationProperty(NamePropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string Name
        {
            get
            {
                return ((string)(this[NamePropertyName]));
            }
            set
            {
                this[NamePropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the EndpointId defined in the ReceivePort.
        /// </summary>
        [Description("The EndpointId.")]
        [ConfigurationProperty(EndpointIdPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string EndpointId
        {
            get
            {
                return ((string)(this[EndpointIdPropertyName]));
            }
            set
            {
                this[EndpointIdPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the ExpiryDateTimeUtc defined in the ReceivePort.
        /// </summary>
        [Description("The Expiration DateTime in Utc time. After the ReceivePort has expired, it will not be used in the ReceivePort evaluation process.")]
        [ConfigurationProperty(ExpiryDateTimeUtcPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual System.DateTime ExpiryDateTimeUtc
        {
            get
            {
                return ((System.DateTime)(this[ExpiryDateTimeUtcPropertyName]));
            }
            set
            {
                this[ExpiryDateTimeUtcPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the ResponseId defined in the ReceivePort.
        /// </summary>
        [Description("The id of the response, referring to the response defined in the Responses section. When a message is received, that complies to this ReceivePort, the response with this id will be returned to indicate successful message receipt.")]
        [ConfigurationProperty(ResponseIdPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string ResponseId
        {
            get
            {
                return ((string)(this[ResponseIdPropertyName]));
            }
            set
            {
                this[ResponseIdPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the GenerateDefaultResponse defined in the ReceivePort.
        /// </summary>
        [Description("Will send the default PririRioAck response upon successful message receipt.")]
        [ConfigurationProperty(GenerateDefaultResponsePropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual bool GenerateDefaultResponse
        {
            get
            {
                return ((bool)(this[GenerateDefaultResponsePropertyName]));
            }
            set
            {
                this[GenerateDefaultResponsePropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the RequestPipelineId defined in the ReceivePort.
        /// </summary>
        [Description("The RequestPipelineId.")]
        [ConfigurationProperty(RequestPipelineIdPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string RequestPipelineId
        {
            get
            {
                return ((string)(this[RequestPipelineIdPropertyName]));
            }
            set
            {
                this[RequestPipelineIdPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the ResponsePipelineId defined in the ReceivePort.
        /// </summary>
        [Description("The ResponsePipelineId.")]
        [ConfigurationProperty(ResponsePipelineIdPropertyName, IsRequired=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string ResponsePipelineId
        {
            get
            {
                return ((string)(this[ResponsePipelineIdPropertyName]));
            }
            set
            {
                this[ResponsePipelineIdPropertyName] = value;
            }
        }

        /// <summary>
        /// Create a ReceivePortDetail from this ReceivePort configuration section and include a Parent Id.
        /// </summary>
        /// <param name="parentId">The parent the ReceivePortDetail belongs to.</param>
        /// <returns>ReceivePortDetail.</returns>
        public ReceivePortDetail CreateReceivePortDetail(string parentId)
        {
            ReceivePortDetail rvRes = new ReceivePortDetail(
                parentId,
                this.Id,
                this.Name,
                this.EndpointId,
                false,
                this.ExpiryDateTimeUtc == DateTime.MinValue ? (DateTime?)null : this.ExpiryDateTimeUtc,
                this.RequestPipelineId,
                this.ResponsePipelineId);

            return rvRes;
        }

        /// <summary>
        /// Create a receive port info including a publisher id.
        /// </summary>
        /// <param name="pi">PublisherInfo.</param>
        /// <returns>ReceivePortInfo.</returns>
        public ReceivePortInfo CreateReceivePortInfo(PublisherInfo pi)
        {
            ReceivePortDetail rpd = this.CreateReceivePortDetail(pi.Id);
            ReceivePortInfo rvRes = new ReceivePortInfo(pi, rpd, this.ResponseId, this.GenerateDefaultResponse);

            return rvRes;
        }

    }
}
