namespace PririRio.ServiceBus
{
    using PririRio.ConfigurationService.Interfaces;

    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Configuration;
    using System.ComponentModel;

    public class SubscriberConfigurationSection : ConfigurationSection
    {
        #region Section and Element Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string SubscriberConfigurationSectionSectionName = "subscriberConfigurationSection";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string XmlnsPropertyName = "xmlns";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string SubscriberConfigurationsPropertyName = "subscribers";
        #endregion

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public static SubscriberConfigurationSection Instance
        {
            get
            {
                return ((SubscriberConfigurationSection)(ConfigurationManager.GetSection(SubscriberConfigurationSectionSectionName)));
            }
        }

        #region Properties
        [ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public string Xmlns
        {
            get
            {
                return ((string)(base[XmlnsPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override Boolean IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// The SubscriberConfigurations.
        /// </summary>
        [ConfigurationProperty(SubscriberConfigurationsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [Description("The SubscriberConfigurations.")]
        public SubscriberConfigurations SubscriberConfigurations
        {
            get
            {
                return ((SubscriberConfigurations)(base[SubscriberConfigurationsPropertyName]));
            }
            set
            {
                base[SubscriberConfigurationsPropertyName] = value;
            }
        }
        #endregion

        public PririRio.ConfigurationService.Interfaces.AddOrUpdateClientSubscribersRequest CreateSubscribersRequest()
        {
            return CreateSubscribersRequest(this.SubscriberConfigurations);
        }

        public PririRio.ConfigurationService.Interfaces.AddOrUpdateClientSubscribersRequest CreateSubscribersRequest(SubscriberConfigurations subscriberConfigurations)
        {
            var request = new PririRio.ConfigurationService.Interfaces.AddOrUpdateClientSubscribersRequest();

            foreach (SubscriberConfiguration subscriberConfiguration in subscriberConfigurations)
            {
                var subscriber = subscriberConfiguration.CreateSubscriber();
                request.Subscribers.Add(subscriber);
            }

            return request;
        }

        public PririRio.ConfigurationService.Interfaces.RemoveClientSubscriptionsRequest CreateRemoveSubscriptionsRequest(string subscriberId)
        {
            var subscriptionIds = new List<string>();

            foreach (Subscription subscription in this.SubscriberConfigurations[subscriberId].Subscriptions)
            {
                subscriptionIds.Add(subscription.Id);
            }

            return new PririRio.ConfigurationService.Interfaces.RemoveClientSubscriptionsRequest(subscriberId, subscriptionIds);
        }

        public PririRio.ConfigurationService.Interfaces.RemoveClientSubscribersRequest CreateRemoveSubscribersRequest()
        {
            IList<string> subscriberIds = new List<string>();
            
            foreach (SubscriberConfiguration subscriberConfiguration in this.SubscriberConfigurations)
            {
                var subscriber = subscriberConfiguration.CreateSubscriber();
                subscriberIds.Add(subscriber.Id);
            }

            return new PririRio.ConfigurationService.Interfaces.RemoveClientSubscribersRequest(subscriberIds);
        }
    }
}
