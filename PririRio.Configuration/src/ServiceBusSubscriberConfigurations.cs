/*
 * Maps "subscriber" configuration elements to a collection keyed by subscriber id and turns them
 * into a SubscriberConfiguration. CreateSubscriberConfiguration walks each element and builds a
 * SubscriberInfo from its namespaces, filters, endpoints and pipelines. It then adds each of that
 * element's subscriptions together with their filter ids, and stores the info in the result's
 * dictionary under the subscriber id.
 */
namespace PririRio.Configuration
{
	using System.Configuration;
	using DataContracts;

	/// <summary>
	/// The "subscribers" collection: one "subscriber" element per subscriber, keyed by its id.
	/// </summary>
	[ConfigurationCollection(typeof (ServiceBusSubscriberConfiguration), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = ServiceBusSubscriberConfigurationPropertyName)]
	public class ServiceBusSubscriberConfigurations : ConfigurationElementCollection
	{
		internal const string ServiceBusSubscriberConfigurationPropertyName = "subscriber";

		public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

		protected override string ElementName => ServiceBusSubscriberConfigurationPropertyName;

		protected override bool IsElementName(string elementName) => elementName == ServiceBusSubscriberConfigurationPropertyName;

		protected override object GetElementKey(ConfigurationElement element) => ((ServiceBusSubscriberConfiguration)element).Id;

		protected override ConfigurationElement CreateNewElement() => new ServiceBusSubscriberConfiguration();

		/// <summary>
		/// Returning false keeps the collection modifiable after it is loaded.
		/// </summary>
		public override bool IsReadOnly()
		{
			return false;
		}

		/// <summary>
		/// Creates the subscriber configuration: one SubscriberInfo per subscriber, holding its
		/// subscriptions.
		/// </summary>
		/// <param name="isStatic">Whether the subscribers are marked static (configured) or dynamic.</param>
		public SubscriberConfiguration CreateSubscriberConfiguration(bool isStatic = true)
		{
			var configuration = new SubscriberConfiguration();
			// isStatic applies to every subscriber built in this call; the default of true marks
			// them as configured rather than dynamic.
			foreach (ServiceBusSubscriberConfiguration subscriberConfig in this)
			{
				var info = new SubscriberInfo(
					subscriberConfig.Id,
					isStatic,
					subscriberConfig.CreateNamespaceInfos(),
					subscriberConfig.CreateFilterInfos(),
					subscriberConfig.CreateEndpointInfos(),
					subscriberConfig.CreatePipelineInfos());
				foreach (Subscription subscription in subscriberConfig.Subscriptions)
				{
					// Each subscription detail is created with the Id of the subscriber being
					// built, and its filter ids are passed alongside.
					info.AddSubscriptionInfo(subscription.CreateSubscriptionDetail(info.Id), subscription.GetFilterIds());
				}
				configuration.EvaluationElementDictionary.Add(info.Id, info);
			}
			return configuration;
		}
	}
}
