using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using PririRio.DataContracts;
			
namespace PririRio.Configuration
{
    public class Advertisement : System.Configuration.ConfigurationElement
    {
		[System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		public override System.Boolean IsReadOnly()
		{
			return false;
		}

        [System.Configuration.ConfigurationProperty("id", IsRequired=true, IsKey=true, IsDefaultCollection=false), System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0"), System.ComponentModel.Description("The Id.")]
		public string Id
		{
			get
			{
				return ((string)(this[Advertisement.IdPropertyName]));
			}
			set
			{
				this[Advertisement.IdPropertyName] = value;
			}
		}

		[System.Configuration.ConfigurationProperty("expiryDateTimeUtc", IsRequired=false, IsKey=false, IsDefaultCollection=false), System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0"), System.ComponentModel.Description("The ExpiryDateTimeUtc.")]
		public System.DateTime ExpiryDateTimeUtc
		{
			get
			{
				return ((System.DateTime)(this[Advertisement.ExpiryDateTimeUtcPropertyName]));
			}
			set
			{
				this[Advertisement.ExpiryDateTimeUtcPropertyName] = value;
			}
		}

        [ConfigurationProperty("filterIds", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [System.ComponentModel.Description("The FilterIds.")]
        public string FilterIds
        {
            get
            {
                return ((string)(this[FilterIdsPropertyName]));
            }
            set
            {
                this[FilterIdsPropertyName] = value;
            }
        }

        [System.Configuration.ConfigurationProperty("topicNames", IsRequired=false, IsKey=false, IsDefaultCollection=false), System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0"), System.ComponentModel.Description("The TopicNames.")]
		public string TopicNames
		{
			get
			{
				return ((string)(this[Advertisement.TopicNamesPropertyName]));
			}
			set
			{
				this[Advertisement.TopicNamesPropertyName] = value;
			}
		}

		[System.Configuration.ConfigurationProperty("responseId", IsRequired=false, IsKey=false, IsDefaultCollection=false), System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0"), System.ComponentModel.Description("The ResponseId.")]
		public string ResponseId
		{
			get
			{
				return ((string)(this[Advertisement.ResponseIdPropertyName]));
			}
			set
			{
				this[Advertisement.ResponseIdPropertyName] = value;
			}
		}

		[System.Configuration.ConfigurationProperty("generateDefaultResponse", IsRequired=false, IsKey=false, IsDefaultCollection=false), System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0"), System.ComponentModel.Description("The GenerateDefaultResponse.")]
		public bool GenerateDefaultResponse
		{
			get
			{
				return ((bool)(this[Advertisement.GenerateDefaultResponsePropertyName]));
			}
			set
			{
				this[Advertisement.GenerateDefaultResponsePropertyName] = value;
			}
		}

		[System.Configuration.ConfigurationProperty("filters", IsRequired=false, IsKey=false, IsDefaultCollection=false), System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0"), System.ComponentModel.Description("The Filters.")]
        public SubscriptionElementReferences Filters
		{
			get
			{
				return ((SubscriptionElementReferences)(this[Advertisement.FiltersPropertyName]));
			}
			set
			{
				this[Advertisement.FiltersPropertyName] = value;
			}
		}

		[System.Configuration.ConfigurationProperty("topics", IsRequired=false, IsKey=false, IsDefaultCollection=false), System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0"), System.ComponentModel.Description("The Topics.")]
        public SubscriptionElementReferences Topics
		{
			get
			{
				return ((SubscriptionElementReferences)(this[Advertisement.TopicsPropertyName]));
			}
			set
			{
				this[Advertisement.TopicsPropertyName] = value;
			}
		}

        #region Class Property Metadata
		/// <summary>
		/// The Id property name.
		/// </summary>
		/// <remarks>
		/// Documentation: The Id.
		/// </remarks>
		[System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string IdPropertyName = "id";



		/// <summary>
		/// The ExpiryDateTimeUtc property name.
		/// </summary>
		/// <remarks>
		/// Documentation: The ExpiryDateTimeUtc.
		/// </remarks>
		[System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string ExpiryDateTimeUtcPropertyName = "expiryDateTimeUtc";

		/// <summary>
		/// The FilterIds property name.
		/// </summary>
		/// <remarks>
		/// Documentation: The FilterIds.
		/// </remarks>
		[System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string FilterIdsPropertyName = "filterIds";

		/// <summary>
		/// The TopicNames property name.
		/// </summary>
		/// <remarks>
		/// Documentation: The TopicNames.
		/// </remarks>
		[System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string TopicNamesPropertyName = "topicNames";

		/// <summary>
		/// The ResponseId property name.
		/// </summary>
		/// <remarks>
		/// Documentation: The ResponseId.
		/// </remarks>
		[System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string ResponseIdPropertyName = "responseId";

		/// <summary>
		/// The GenerateDefaultResponse property name.
		/// </summary>
		/// <remarks>
		/// Documentation: The GenerateDefaultResponse.
		/// </remarks>
		[System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string GenerateDefaultResponsePropertyName = "generateDefaultResponse";

		/// <summary>
		/// The Filters property name.
		/// </summary>
		/// <remarks>
		/// Documentation: The Filters.
		/// </remarks>
		[System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string FiltersPropertyName = "filters";

		/// <summary>
		/// The Topics property name.
		/// </summary>
		/// <remarks>
		/// Documentation: The Topics.
		/// </remarks>
		[System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string TopicsPropertyName = "topics";

        #endregion

        public AdvertisementDetail CreateAdvertisementDetail()
        {
            var ad = new AdvertisementDetail() { Id = this.Id };

            if (ExpiryDateTimeUtc != DateTime.MinValue)
                ad.ExpiryDateTimeUtc = ExpiryDateTimeUtc;

            return ad;
        }

        public AdvertisementInfo CreateAdvertisementInfo(PublisherInfo pi)
        {
            AdvertisementDetail ad = CreateAdvertisementDetail();
            var ai = new AdvertisementInfo(pi, ad);

            ai.FilterIds = ai.FilterIds.Union(this.GetFilterIds()).ToList();
            ai.TopicNames = ai.TopicNames.Union(this.GetTopicIds()).ToList();

            ai.ResponseId = this.ResponseId;

            ai.GenerateDefaultResponse = this.GenerateDefaultResponse;

            return ai;
        }

        char[] _splitChars = new char[] { ',', ';' };
        public IEnumerable<string> GetFilterIds()
        {
            // comma separated filter ids
            var split = this.FilterIds.Split(_splitChars);
            if (split != null && split.Length > 0)
            {
                foreach (var item in split)
                {
                    if (string.IsNullOrEmpty(item)) continue;

                    var trimmed = item.Trim();
                    if (string.IsNullOrEmpty(trimmed)) continue;

                    yield return trimmed;
                }
            }

            // filters as child elements
            for (var i = 0; i < this.Filters.Count; i++)
            {
                var filter = this.Filters[i];

                yield return filter.Id;
            }
        }

        public IEnumerable<string> GetTopicIds()
        {
            // comma separated topic names
            var split = this.TopicNames.Split(_splitChars);
            if (split != null && split.Length > 0)
            {
                foreach (var item in split)
                {
                    if (string.IsNullOrEmpty(item)) continue;

                    var trimmed = item.Trim();
                    if (string.IsNullOrEmpty(trimmed)) continue;

                    yield return trimmed;
                }
            }

            // topics as child elements
            for (var i = 0; i < this.Topics.Count; i++)
            {
                var topic = this.Topics[i];

                yield return topic.Id;
            }
        }
	}
}
