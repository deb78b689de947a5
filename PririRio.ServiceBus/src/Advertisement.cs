using System;
using System.Configuration;
using System.ComponentModel;

namespace PririRio.ServiceBus
{
	#region Using Directives

	using System.CodeDom.Compiler;

	#endregion

	/// <summary>
	/// Represents a configuration section within a configuration file.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The <see cref="Advertisement"/> is configured by
	/// assigning values to its properties.
	/// </para>
	/// </remarks>
	[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
	public class Advertisement : ConfigurationElement
	{
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string IdPropertyName = "id";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string ActionFilterPropertyName = "actionFilter";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string XPathFilterPropertyName = "xPathFilter";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string ActionAndXPathPropertyName = "actionAndXPath";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string TopicNamePropertyName = "topicName";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string PausedPropertyName = "paused";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string DurationPropertyName = "duration";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string ExpiryDateTimeUtcPropertyName = "expiryDateTimeUtc";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string ResponseIdPropertyName = "responseId";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string GenerateDefaultResponsePropertyName = "generateDefaultResponse";

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether the associated <see cref="T:System.Configuration.ConfigurationElement"/> object is read-only.
		/// </summary>
		/// <returns>
		/// true if the associated <see cref="T:System.Configuration.ConfigurationElement"/> object is read-only; otherwise, false.
		/// </returns>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		public override bool IsReadOnly()
		{
			return false;
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(IdPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
		[Description("The unique identifier for the Advertisement.")]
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

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(ActionFilterPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[Description("The Action Filter of the Subscription.")]
		public string ActionFilter
		{
			get
			{
				return ((string)(base[ActionFilterPropertyName]));
			}
			set
			{
				base[ActionFilterPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(XPathFilterPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[Description("The XPath Filter of the Subscription.")]
		public string XPathFilter
		{
			get
			{
				return ((string)(base[XPathFilterPropertyName]));
			}
			set
			{
				base[XPathFilterPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(ActionAndXPathPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = true)]
		[Description("Specifies whether AND semantics to the Action and XPath Filters should be applied. If true, both the Action and XPath Filters must evaluate to true in order for a message to match this Subscription. If only one Filter is specified, this value is ignored.")]
		public bool ActionAndXPath
		{
			get
			{
				return ((bool)(base[ActionAndXPathPropertyName]));
			}
			set
			{
				base[ActionAndXPathPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(TopicNamePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		[Description("The TopicName of this Advertisement. Messages, that match this Advertisement, will be associated to this TopicName.")]
		public string TopicName
		{
			get
			{
				return ((string)(base[TopicNamePropertyName]));
			}
			set
			{
				base[TopicNamePropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(PausedPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[Description("Indicates whether the Subscription is currently Paused. If true, the Subscription will not trigger, even if the MessageFilter(s) would evaluate to true.")]
		public bool Paused
		{
			get
			{
				return ((bool)(base[PausedPropertyName]));
			}
			set
			{
				base[PausedPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(DurationPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[Description("The Duration of the Subscription. The Duration will be applied at receipt of the Subscription request by the Server.")]
		public TimeSpan Duration
		{
			get
			{
				return ((TimeSpan)(base[DurationPropertyName]));
			}
			set
			{
				base[DurationPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(ExpiryDateTimeUtcPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[Description("The Expiration DateTime in Utc time. After the Subscription has expired, it will not be used in the Subscription evaluation process.")]
		public DateTime ExpiryDateTimeUtc
		{
			get
			{
				return ((DateTime)(base[ExpiryDateTimeUtcPropertyName]));
			}
			set
			{
				base[ExpiryDateTimeUtcPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(ResponseIdPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[Description("The ResponseId.")]
		public string ResponseId
		{
			get
			{
				return ((string)(base[ResponseIdPropertyName]));
			}
			set
			{
				base[ResponseIdPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(GenerateDefaultResponsePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[Description("The GenerateDefaultResponse.")]
		public bool GenerateDefaultResponse
		{
			get
			{
				return ((bool)(base[GenerateDefaultResponsePropertyName]));
			}
			set
			{
				base[GenerateDefaultResponsePropertyName] = value;
			}
		}

		public ConfigurationService.Interfaces.ClientAdvertisementInfo CreateAdvertisementInfo()
		{
			var retVal = new ConfigurationService.Interfaces.ClientAdvertisementInfo
			             	{
			             		Id = Id,
			             		ActionFilter = ActionFilter,
			             		XPathFilter = XPathFilter,
			             		TopicName = TopicName,
			             		Paused = Paused,
			             		Duration = null,
			             		ExpiryDateTimeUtc = null,
			             		ResponseId = ResponseId,
			             		GenerateDefaultResponse = GenerateDefaultResponse
			             	};

			if(Duration != TimeSpan.FromMilliseconds(0))
			{
				retVal.Duration = Duration;
			}
			if(ExpiryDateTimeUtc != DateTime.MinValue)
			{
				retVal.ExpiryDateTimeUtc = ExpiryDateTimeUtc;
			}
			return retVal;
		}
	}
}
