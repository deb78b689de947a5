namespace PririRio.ServiceBus
{
    using PririRio.ConfigurationService.Interfaces;

    using System;
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.ComponentModel;

    public class Subscription : ConfigurationElement
    {
        #region Section and Element Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string IdPropertyName = "id";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string ActionFilterPropertyName = "actionFilter";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string XPathFilterPropertyName = "xPathFilter";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string ActionAndXPathPropertyName = "actionAndXPath";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string TopicFilterPropertyName = "topicFilter";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string EndpointIdPropertyName = "endpointId";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string PausedPropertyName = "paused";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string DurationPropertyName = "duration";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string ExpiryDateTimeUtcPropertyName = "expiryDateTimeUtc";
        #endregion

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override Boolean IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// The unique identifier for the Subscription.
        /// </summary>
        [ConfigurationProperty(IdPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [Description("The unique identifier for the Subscription.")]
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

        /// <summary>
        /// The Action Filter of the Subscription.
        /// </summary>
        [ConfigurationProperty(ActionFilterPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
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

        /// <summary>
        /// The XPath Filter of the Subscription.
        /// </summary>
        [ConfigurationProperty(XPathFilterPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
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

        /// <summary>
        /// Specifies whether AND semantics to the Action and XPath Filters should be applied.  If true, both the Action and XPath Filters must evaluate to true in order for a message to match this Subscription.  The default is true.  If only one Filter is specified, this value is ignored.
        /// </summary>
        [ConfigurationProperty(ActionAndXPathPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = ((bool)(true)))]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [Description("Specifies whether AND semantics to the Action and XPath Filters should be applied. If true, both the Action and XPath Filters must evaluate to true in order for a message to match this Subscription. The default is true. If only one Filter is specified, this value is ignored.")]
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

        /// <summary>
        /// The TopicFilter of this Subscription.  If specified, the Action and/or XPath Filters are ignored.
        /// </summary>
        [ConfigurationProperty(TopicFilterPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [Description("The TopicFilter of this Subscription. If specified, the Action and/or XPath Filters are ignored.")]
        public string TopicFilter
        {
            get
            {
                return ((string)(base[TopicFilterPropertyName]));
            }
            set
            {
                base[TopicFilterPropertyName] = value;
            }
        }

        /// <summary>
        /// The unique identifier of the Endpoint, to which the message will be delivered when the Subscription matches.
        /// </summary>
        [ConfigurationProperty(EndpointIdPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [Description("The unique identifier of the Endpoint, to which the message will be delivered when the Subscription matches.")]
        public string EndpointId
        {
            get
            {
                return ((string)(base[EndpointIdPropertyName]));
            }
            set
            {
                base[EndpointIdPropertyName] = value;
            }
        }

        /// <summary>
        /// Indicates whether the Subscription is currently Paused.  If true, the Subscription will not trigger, even if the MessageFilter(s) would evaluate to true.
        /// </summary>
        [ConfigurationProperty(PausedPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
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

        /// <summary>
        /// The Duration of the Subscription.  The Duration will be applied at receipt of the Subscription request by the Server.
        /// </summary>
        [ConfigurationProperty(DurationPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [Description("The Duration of the Subscription. The Duration will be applied at receipt of the Subscription request by the Server.")]
        public TimeSpan Duration
        {
            get
            {
                return ((System.TimeSpan)(base[DurationPropertyName]));
            }
            set
            {
                base[DurationPropertyName] = value;
            }
        }

        /// <summary>
        /// The Expiration DateTime in Utc time.  After the Subscription has expired, it will not be used in the Subscription evaluation process.
        /// </summary>
        [ConfigurationProperty(ExpiryDateTimeUtcPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [Description("The Expiration DateTime in Utc time. After the Subscription has expired, it will not be used in the Subscription evaluation process.")]
        public DateTime ExpiryDateTimeUtc
        {
            get
            {
                return ((System.DateTime)(base[ExpiryDateTimeUtcPropertyName]));
            }
            set
            {
                base[ExpiryDateTimeUtcPropertyName] = value;
            }
        }

        public Subscription() { }

        public Subscription(string id, string topicFilter, string endpointId)
        {
            this.Id = id;
            this.TopicFilter = topicFilter;
            this.EndpointId = endpointId;
        }

        public ClientSubscriptionInfo CreateSubscriptionInfo()
        {
            var subscriptionInfo = new ClientSubscriptionInfo()
            {
                Id = Id,
                ActionFilter = ActionFilter,
                XPathFilter = XPathFilter,
                ActionAndXPath = ActionAndXPath,
                TopicFilter = TopicFilter,
                EndpointId = EndpointId,
                Paused = Paused,
                Duration = null,
                ExpiryDateTimeUtc = null
            };

            if (Duration != TimeSpan.FromMilliseconds(0))
            {
                subscriptionInfo.Duration = Duration;
            }

            if (ExpiryDateTimeUtc != DateTime.MinValue)
            {
                subscriptionInfo.ExpiryDateTimeUtc = ExpiryDateTimeUtc;
            }

            return subscriptionInfo;
        }
    }
}
