using System.CodeDom.Compiler;
using System.Configuration;
using PririRio.Configuration.Interfaces;
using PririRio.DataContracts;

namespace PririRio.Configuration
{
    /// <summary>
    /// Defines a collection of Endpoints that the Subscriptions use.
    /// </summary>
    [ConfigurationCollection(typeof(Endpoint), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName=Endpoints.EndpointPropertyName)]
    public class Endpoints : ConfigurationElementCollection {
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string EndpointPropertyName = "endpoint";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override ConfigurationElementCollectionType CollectionType {
            get {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName {
            get {
                return Endpoints.EndpointPropertyName;
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName) {
            return (elementName == Endpoints.EndpointPropertyName);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(ConfigurationElement element) {
            return ((Endpoint)(element)).Id;
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement() {
            return new Endpoint();
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Endpoint this[int index] {
            get {
                return ((Endpoint)(BaseGet(index)));
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Endpoint this[object id] {
            get {
                return ((Endpoint)(BaseGet(id)));
            }
        }
        
        /// <summary>
        /// Adds the specified endpoint.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(Endpoint endpoint) {
            BaseAdd(endpoint);
        }
        
        /// <summary>
        /// Removes the specified endpoint.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(Endpoint endpoint) {
            BaseRemove(GetElementKey(endpoint));
        }
        
        /// <summary>
        /// Gets the endpoint the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Endpoint GetItemAt(int index) {
            return this[index];
        }
    
        /// <summary>
        /// Gets the endpoint by its id.
        /// </summary>
        /// <param name="id">The id.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Endpoint GetItemByKey(string id) {
            return this[id];
        }
    
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
    }

    /// <summary>
    /// Defines an Endpoint that is used by the Subscription.
    /// </summary>
    public class Endpoint : ConfigurationElement
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ExchangeTypePropertyName = "exchangeType";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string TransportTypePropertyName = "transportType";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string EndpointNamePropertyName = "endpointName";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string CustomEndpointNamePropertyName = "customEndpointName";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string AddressPropertyName = "address";


        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string TransactionScopeOptionPropertyName = "transactionScopeOption";


        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string AddRoutingHeaderPropertyName = "addRoutingHeader";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
    
        /// <summary>
        /// The unique identifier of the Endpoint. This is the Endpoint is that is referred to from the Subscription Endpoint and EndpointIds.
        /// </summary>
        [System.Configuration.ConfigurationPropertyAttribute(Endpoint.IdPropertyName, IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The unique identifier of the Endpoint. This is the Endpoint is that is referred to from the Subscription Endpoint and EndpointIds.")]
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
        /// The Message Exchange Type to be used while sending message(s) to the Endpoint.
        /// </summary>
        [ConfigurationProperty(ExchangeTypePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The Message Exchange Type to be used while sending message(s) to the Endpoint.")]
        public virtual ExchangeTypeEnum ExchangeType
        {
            get
            {
                return ((ExchangeTypeEnum)(this[ExchangeTypePropertyName]));
            }
            set
            {
                this[ExchangeTypePropertyName] = value;
            }
        }

        /// <summary>
        /// The type of the transport to be used by the endpoint.
        /// </summary>
        [ConfigurationProperty(TransportTypePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The type of the transport to be used by the endpoint.")]
        public virtual TransportTypeEnum TransportType
        {
            get
            {
                return ((TransportTypeEnum)(this[TransportTypePropertyName]));
            }
            set
            {
                this[TransportTypePropertyName] = value;
            }
        }
        
        /// <summary>
        /// The Wcf Endpoint configuration name used by the PririRio Server.
        /// </summary>
        [ConfigurationProperty(EndpointNamePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The Wcf Endpoint configuration name used by the PririRio Server.")]
        public virtual EndpointNameEnum EndpointName
        {
            get
            {
                return ((EndpointNameEnum)(this[EndpointNamePropertyName]));
            }
            set
            {
                this[EndpointNamePropertyName] = value;
            }
        }
        
        /// <summary>
        /// Used if EndpointName is set to Custom. The Custom Endpoint configuration name used by the PririRio server.
        /// </summary>
        [ConfigurationProperty(CustomEndpointNamePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("Used if EndpointName is set to Custom. The Custom Endpoint configuration name used by the PririRio server.")]
        public virtual string CustomEndpointName
        {
            get
            {
                return ((string)(this[CustomEndpointNamePropertyName]));
            }
            set
            {
                this[CustomEndpointNamePropertyName] = value;
            }
        }
        
        /// <summary>
        /// The Address of the Endpoint.
        /// </summary>
        [ConfigurationProperty(AddressPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The Address of the Endpoint.")]
        public virtual string Address
        {
            get
            {
                return ((string)(this[AddressPropertyName]));
            }
            set
            {
                this[AddressPropertyName] = value;
            }
        }


        /// <summary>
        /// The TransactionScopeOption, to be used while sending message(s) to the Endpoint.
        /// </summary>
        [ConfigurationProperty(TransactionScopeOptionPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = TransactionScopeOptionEnum.Suppress)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The TransactionScopeOption, to be used while sending message(s) to the Endpoint.")]
        public virtual TransactionScopeOptionEnum TransactionScopeOption
        {
            get
            {
                return ((TransactionScopeOptionEnum)(this[TransactionScopeOptionPropertyName]));
            }
            set
            {
                this[TransactionScopeOptionPropertyName] = value;
            }
        }


        /// <summary>
        /// When true, will add the PririRio RoutingHeader to the SOAP headers of the message.
        /// </summary>
        [ConfigurationProperty(AddRoutingHeaderPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("When true, will add the PririRio RoutingHeader to the SOAP headers of the message.")]
        public virtual bool AddRoutingHeader
        {
            get
            {
                return ((bool)(this[AddRoutingHeaderPropertyName]));
            }
            set
            {
                this[AddRoutingHeaderPropertyName] = value;
            }
        }

        public EndpointInfo CreateEndpointInfo()
        {
            return new EndpointInfo
            {
                Id = Id,
                TransportType = (PririRio.DataContracts.TransportTypeEnum)TransportType,
                ExchangeType = (PririRio.DataContracts.ExchangeTypeEnum)ExchangeType,
                EndpointName = (PririRio.DataContracts.EndpointNameEnum)EndpointName,
                CustomEndpointName = CustomEndpointName,
                Address = Address,
                TransactionScopeOption = (System.Transactions.TransactionScopeOption)TransactionScopeOption,
                AddRoutingHeader = AddRoutingHeader
            };
        }
    }
}
