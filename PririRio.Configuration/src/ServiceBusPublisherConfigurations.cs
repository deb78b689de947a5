namespace PririRio.Configuration
{
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Configuration;
	using DataContracts;

	/// <summary>
	/// <code>
    ///  &lt;publisherConfiguration&gt;
    ///    &lt;publishers&gt;
    ///      &lt;publisher&gt;
    ///        &lt;!--Define Endpoints--&gt;
    ///        &lt;endpoints&gt;
    ///        &lt;/endpoints&gt;
    ///        &lt;!--Define Pipelines--&gt;
    ///        &lt;pipelines&gt;
    ///        &lt;/pipelines&gt;
    ///         &lt;!--Define Responses--&gt;
    ///        &lt;responses&gt;
    ///        &lt;/responses&gt;
    ///      &lt;/publisher&gt;
    ///  &lt;/publishers&gt;
    ///  &lt;/publisherConfiguration&gt;
     /// </code> 
	/// </summary>
	[ConfigurationCollection(typeof (ServiceBusPublisherConfiguration), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = ServiceBusPublisherConfigurationPropertyName)]
	public class ServiceBusPublisherConfigurations : ConfigurationElementCollection
	{

		/// <summary>
		/// The name of this property.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		internal const string ServiceBusPublisherConfigurationPropertyName = "publisher";

		/// <summary>
		/// Gets the type of the <see cref="T:System.Configuration.ConfigurationElementCollection" />.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

		/// <summary>
		/// Gets the name used to identify this collection of elements in the configuration file when overridden in a derived class.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		protected override string ElementName => ServiceBusPublisherConfigurationPropertyName;



		/// <summary>
		/// Determines whether this is the name of an element that can be stored in this collection.
		/// </summary>
		/// <param name="elementName">The name of the element to verify.</param>
		/// <returns>
		///   <c>true</c> if <paramref name="elementName"/> is a known element name; otherwise, <c>false</c>.
		/// </returns>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		protected override bool IsElementName(string elementName) => elementName == ServiceBusPublisherConfigurationPropertyName;

		/// <summary>
		/// Gets the element key for a specified configuration element when overridden in a derived class.
		/// </summary>
		/// <param name="element"><see cref="T:System.Configuration.ConfigurationElement" /> to return the key for.</param>
		/// <returns>
		/// An <see cref="T:System.Object" /> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement" />.
		/// </returns>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		protected override object GetElementKey(ConfigurationElement element) => ((ServiceBusPublisherConfiguration)element).Id;

		/// <summary>
		/// Creates a new <see cref="T:System.Configuration.ConfigurationElement" />.
		/// </summary>
		/// <returns>
		/// A new <see cref="T:System.Configuration.ConfigurationElement" />.
		/// </returns>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		protected override ConfigurationElement CreateNewElement() => new ServiceBusPublisherConfiguration();


		/// <summary>
		/// Gets the <see cref="ServiceBusPublisherConfiguration"/> at the specified index.
		/// </summary>
		/// <value>
		/// The <see cref="ServiceBusPublisherConfiguration"/>.
		/// </value>
		/// <param name="index">The index.</param>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		public ServiceBusPublisherConfiguration this[int index]
		{
			get { return (ServiceBusPublisherConfiguration)BaseGet(index); }
		}

		/// <summary>
		/// Gets the <see cref="ServiceBusPublisherConfiguration"/> with the specified id.
		/// </summary>
		/// <value>
		/// The <see cref="ServiceBusPublisherConfiguration"/>.
		/// </value>
		/// <param name="id">The id.</param>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		public ServiceBusPublisherConfiguration this[object id]
		{
			get { return (ServiceBusPublisherConfiguration)BaseGet(id); }
		}

		/// <summary>
		/// Adds the specified publisher.
		/// </summary>
		/// <param name="publisher">The publisher.</param>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		public void Add(ServiceBusPublisherConfiguration publisher)
		{
			BaseAdd(publisher);
		}

		/// <summary>
		/// Removes the specified publisher.
		/// </summary>
		/// <param name="publisher">The publisher.</param>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		public void Remove(ServiceBusPublisherConfiguration publisher)
		{
			BaseRemove(GetElementKey(publisher));
		}

		/// <summary>
		/// Gets the item at.
		/// </summary>
		/// <param name="index">The index.</param>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		public ServiceBusPublisherConfiguration GetItemAt(int index)
		{
			return (ServiceBusPublisherConfiguration)BaseGet(index);
		}

		/// <summary>
		/// Gets the item by key.
		/// </summary>
		/// <param name="id">The id.</param>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		public ServiceBusPublisherConfiguration GetItemByKey(string id)
		{
			return (ServiceBusPublisherConfiguration)BaseGet(id);
		}

		/// <summary>
		/// When overridden in a derived class, indicates whether a <see cref="T:System.Configuration.ConfigurationElement" /> is read-only.
		/// </summary>
		/// <returns>
		/// <see langword="true" /> if this instance is read only; otherwise, <see langword="false" />.
		/// </returns>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		public override bool IsReadOnly()
		{
			return false;
		}

		/// <summary>
		/// Creates the publisher configuration collection.
		/// </summary>
		/// <param name="isStatic">Whether the publishers are marked static (configured) or dynamic.</param>
		public PublisherConfiguration CreatePublisherConfiguration(bool isStatic = true)
		{
			PublisherConfiguration configuration = new PublisherConfiguration();
			foreach (var info in CreatePublisherInfos(isStatic))
			{
				configuration.EvaluationElementDictionary.Add(info.Id, info);
			}
			return configuration;
		}
		/// <summary>
		/// Gets all the publisher ids defined in this configuration.
		/// </summary>
		/// <returns>All the ids of the publishers.</returns>
		public IEnumerable<string> GetPublisherIds()
		{
			foreach (ServiceBusPublisherConfiguration publisherConfig in this)
			{
				yield return publisherConfig.Id;
			}
		}

		/// <summary>
		/// Creates the publisher infos.
		/// </summary>
		public IEnumerable<PublisherInfo> CreatePublisherInfos(bool isStatic = true)
		{
			foreach (ServiceBusPublisherConfiguration publisherConfig in this)
			{
				var info = new PublisherInfo(
					publisherConfig.Id,
					isStatic,
					publisherConfig.CreateEndpointInfos(),
					publisherConfig.CreatePipelineInfos(),
					publisherConfig.CreateResponseInfos());
				foreach (ReceivePort port in publisherConfig.ReceivePorts)
				{
					info.AddReceivePortInfo(
						port.CreateReceivePortDetail(info.Id),
						port.ResponseId,
						port.GenerateDefaultResponse);
				}
				yield return info;
			}
		}


		/// <summary>
		/// Gets all the responses.
		/// </summary>
		public IEnumerable<ResponseInfo> CreateResponseInfos()
		{
			foreach (ServiceBusPublisherConfiguration publisherConfig in this)
			{
				foreach (Response response in publisherConfig.Responses)
				{
					yield return response.CreateResponseInfo();
				}
			}
		}
	}

}
