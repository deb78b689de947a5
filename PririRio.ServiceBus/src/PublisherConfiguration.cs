namespace PririRio.ServiceBus
{
    using System.CodeDom.Compiler;
    using System.Configuration;
	using System.ComponentModel;

	[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
    public class PublisherConfiguration : ConfigurationElement
    {
        /// <summary>
        /// The id.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        internal const string IdPropertyName = "id";

        /// <summary>
        /// The NamespaceDefinitions.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        internal const string NamespaceDefinitionsPropertyName = "namespaceDefinitions";

        /// <summary>
        /// The Advertisements.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        internal const string AdvertisementsPropertyName = "advertisements";

        /// <summary>
        /// The Responses.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        internal const string ResponsesPropertyName = "responses";

        
        [Description("The Id.")]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        [ConfigurationProperty(IdPropertyName, IsDefaultCollection=false, IsKey=true, IsRequired=true)]
        public string Id
        {
            get
            {
                return ((string)(base[IdPropertyName]));
            }
            set
            {
                base[IdPropertyName] = value;
            }
        }
        
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        [ConfigurationProperty(NamespaceDefinitionsPropertyName, IsDefaultCollection=false, IsKey=false, IsRequired=false)]
        [Description("The NamespaceDefinitions.")]
        public NamespaceDefinitions NamespaceDefinitions
        {
            get
            {
                return ((NamespaceDefinitions)(base[NamespaceDefinitionsPropertyName]));
            }
            set
            {
                base[NamespaceDefinitionsPropertyName] = value;
            }
        }
        
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        [Description("The Advertisements.")]
        [ConfigurationProperty(AdvertisementsPropertyName, IsDefaultCollection=false, IsKey=false, IsRequired=false)]
        public Advertisements Advertisements
        {
            get
            {
                return ((Advertisements)(base[AdvertisementsPropertyName]));
            }
            set
            {
                base[AdvertisementsPropertyName] = value;
            }
        }
        
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        [Description("The Responses.")]
        [ConfigurationProperty(ResponsesPropertyName, IsDefaultCollection=false, IsKey=false, IsRequired=false)]
        public Responses Responses
        {
            get
            {
                return ((Responses)(base[ResponsesPropertyName]));
            }
            set
            {
                base[ResponsesPropertyName] = value;
            }
        }

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
		public override bool IsReadOnly()
		{
			return false;
		}

		public ConfigurationService.Interfaces.Publisher CreatePublisher()
		{
			var retVal = new ConfigurationService.Interfaces.Publisher(Id);

			foreach (NamespaceDefinition namespaceDefinition in NamespaceDefinitions)
			{
				retVal.Namespaces.Add(namespaceDefinition.CreateNamespaceInfo());
			}
			foreach( Response response in Responses)
			{
				var responseInfo = response.CreateResponseInfo();
				retVal.Responses.Add(responseInfo);
			}
			foreach( Advertisement advertisement in Advertisements)
			{
				var advertisementInfo = advertisement.CreateAdvertisementInfo();
				retVal.Advertisements.Add(advertisementInfo);
			}
			return retVal;
		}
    }
}
