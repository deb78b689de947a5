using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using PririRio.DataContracts;

 

namespace PririRio.Configuration
{

    /// <summary>
    /// Class Subscription.
    /// </summary>
    public class Subscription : ConfigurationElement
    {
        private readonly char[] _splitChars = new[] { ',', ';' };
        /// <summary>Gets a value indicating whether the element is read-only.</summary>
        /// <returns>true if the element is read-only; otherwise, false.</returns>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    


        #region Properties
		
					
        #region Id
        /// <summary>
        /// The identifier name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";

        /// <summary>
        /// The unique identifier of the Subscription.
        /// </summary>
        [System.Configuration.ConfigurationProperty(IdPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        [Description("The unique identifier of the Subscription.")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string Id
        {
            get
            {
                return (string)base[IdPropertyName];
            }
            set
            {
                base[IdPropertyName] = value;
            }
        }
        #endregion
            
					
        #region Name
        /// <summary>
        /// The name name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string NamePropertyName = "name";

        /// <summary>
        /// The Name.
        /// </summary>
        [System.Configuration.ConfigurationProperty(NamePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The Name.")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string Name
        {
            get
            {
                return (string)base[NamePropertyName];
            }
            set
            {
                base[NamePropertyName] = value;
            }
        }
        #endregion
            
					
        #region EndpointId
        /// <summary>
        /// The endpoint identifier name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string EndpointIdPropertyName = "endpointId";

        /// <summary>
        /// Comma seperated list of endpoint ids
        /// </summary>
        [System.Configuration.ConfigurationProperty(EndpointIdPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [Description("Comma seperated list of endpoint ids")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string EndpointId
        {
            get
            {
                return (string)base[EndpointIdPropertyName];
            }
            set
            {
                base[EndpointIdPropertyName] = value;
            }
        }
        #endregion
            
					
        #region ExpiryDateTimeUtc
        /// <summary>
        /// The expiry date time UTC name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ExpiryDateTimeUtcPropertyName = "expiryDateTimeUtc";

        /// <summary>
        /// The Expiration DateTime in Utc time. After the Subscription has expired, it will not be used in the Subscription evaluation process.
        /// </summary>
        [System.Configuration.ConfigurationProperty(ExpiryDateTimeUtcPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The Expiration DateTime in Utc time. After the Subscription has expired, it will not be used in the Subscription evaluation process.")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual System.DateTime ExpiryDateTimeUtc
        {
            get
            {
                return (System.DateTime)base[ExpiryDateTimeUtcPropertyName];
            }
            set
            {
                base[ExpiryDateTimeUtcPropertyName] = value;
            }
        }
        #endregion
            
					
        #region Persistent
        /// <summary>
        /// The persistent name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PersistentPropertyName = "persistent";

        /// <summary>
        /// Indicates whether a request (and any associated response(s)) need to be persisted in the PririRio message repository.
        /// </summary>
        [System.Configuration.ConfigurationProperty(PersistentPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = true)]
        [Description("Indicates whether a request (and any associated response(s)) need to be persisted in the PririRio message repository.")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual bool Persistent
        {
            get
            {
                return (bool)base[PersistentPropertyName];
            }
            set
            {
                base[PersistentPropertyName] = value;
            }
        }
        #endregion

        #region FilterIds

        /// <summary>
        /// The filter ids name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string FilterIdsPropertyName = "filterIds";

        /// <summary>
        /// Comma seperated list of filter ids.
        /// </summary>
        [System.Configuration.ConfigurationProperty(FilterIdsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("Comma seperated list of filter ids.")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string FilterIds
        {
            get
            {
                return (string)base[FilterIdsPropertyName];
            }
            set
            {
                base[FilterIdsPropertyName] = value;
            }
        }
        #endregion


        #region MessageValidityDuration

        /// <summary>
        /// The message validity duration property name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string MessageValidityDurationPropertyName = "messageValidityDuration";

        /// <summary>
        /// The duration for which a message should be persisted in the message store (only supported with a custom implementation of the IMessageRepository; see the PririRio.MessageRepository.Db.MessageRepository for an example).
        /// </summary>
        [System.Configuration.ConfigurationProperty(MessageValidityDurationPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The duration for which a message should be persisted in the message store (only supported with a custom implementation of the IMessageRepository; see the PririRio.MessageRepository.Db.MessageRepository for an example).")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual System.TimeSpan MessageValidityDuration
        {
            get
            {
                return (System.TimeSpan)base[MessageValidityDurationPropertyName];
            }
            set
            {
                base[MessageValidityDurationPropertyName] = value;
            }
        }

        #endregion

        #region MaxDeliveryAttemptCount

        /// <summary>
        /// The max delivery attempt count property name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string MaxDeliveryAttemptCountPropertyName = "maxDeliveryAttemptCount";

        /// <summary>
        /// The maximum number of times a message should be attempted to be delivered (only supported with a custom implementation of the IMessageRepository; see the PririRio.MessageRepository.Db.MessageRepository for an example).
        /// </summary>
        [System.Configuration.ConfigurationProperty(MaxDeliveryAttemptCountPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The maximum number of times a message should be attempted to be delivered (only supported with a custom implementation of the IMessageRepository; see the PririRio.MessageRepository.Db.MessageRepository for an example).")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual int MaxDeliveryAttemptCount
        {
            get
            {
                return (int)base[MaxDeliveryAttemptCountPropertyName];
            }
            set
            {
                base[MaxDeliveryAttemptCountPropertyName] = value;
            }
        }

        #endregion

        #region DeliveryAttemptInterval

        /// <summary>
        /// The delivery attempt interval
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DeliveryAttemptIntervalPropertyName = "deliveryAttemptInterval";

        /// <summary>
        /// The interval with which delivery attempts should be performed (only supported with a custom implementation of the IMessageRepository; see the PririRio.MessageRepository.Db.MessageRepository for an example).
        /// </summary>
        [System.Configuration.ConfigurationProperty(DeliveryAttemptIntervalPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The interval with which delivery attempts should be performed (only supported with a custom implementation of the IMessageRepository; see the PririRio.MessageRepository.Db.MessageRepository for an example).")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual System.TimeSpan DeliveryAttemptInterval
        {
            get
            {
                return (System.TimeSpan)base[DeliveryAttemptIntervalPropertyName];
            }
            set
            {
                base[DeliveryAttemptIntervalPropertyName] = value;
            }
        }

        #endregion
	
        #region RequestPipelineId
        /// <summary>
        /// The request pipeline identifier name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string RequestPipelineIdPropertyName = "requestPipelineId";

        /// <summary>
        /// The RequestPipelineId.
        /// </summary>
        [System.Configuration.ConfigurationProperty(RequestPipelineIdPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The RequestPipelineId.")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string RequestPipelineId
        {
            get
            {
                return (string)base[RequestPipelineIdPropertyName];
            }
            set
            {
                base[RequestPipelineIdPropertyName] = value;
            }
        }
        #endregion	
        #region ResponsePipelineId
        /// <summary>
        /// The response pipeline identifier name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ResponsePipelineIdPropertyName = "responsePipelineId";

        /// <summary>
        /// The ResponsePipelineId.
        /// </summary>
        [System.Configuration.ConfigurationProperty(ResponsePipelineIdPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The ResponsePipelineId.")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string ResponsePipelineId
        {
            get
            {
                return (string)base[ResponsePipelineIdPropertyName];
            }
            set
            {
                base[ResponsePipelineIdPropertyName] = value;
            }
        }
        #endregion

        #region Filters

        /// <summary>
        /// The filters name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string FiltersPropertyName = "filters";

        /// <summary>
        /// The Filters.
        /// </summary>
        [System.Configuration.ConfigurationProperty(FiltersPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The Filters.")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual SubscriptionElementReferences Filters
        {
            get
            {
                return (SubscriptionElementReferences)base[FiltersPropertyName];
            }
            set
            {
                base[FiltersPropertyName] = value;
            }
        }
        #endregion

                        
					
        #region Pipeline
        /// <summary>
        /// The pipeline name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PipelinePropertyName = "pipeline";

        /// <summary>
        /// The Pipeline.
        /// </summary>
        [System.Configuration.ConfigurationProperty(PipelinePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The Pipeline.")]
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual Pipeline Pipeline
        {
            get
            {
                return (Pipeline)base[PipelinePropertyName];
            }
            set
            {
                base[PipelinePropertyName] = value;
            }
        }
        #endregion
  
        #endregion


        #region Methods
        /// <summary>
        /// Creates the subscription detail.
        /// </summary>
        /// <param name="parentId">The parent identifier.</param>
        /// <returns>SubscriptionDetail.</returns>
        public SubscriptionDetail CreateSubscriptionDetail(string parentId)
        {

            return new SubscriptionDetail(
                                            parentId,
                                            Id,
                                            Name,
                                            EndpointId,
                                            Persistent,
                                            MessageValidityDuration,
                                            DeliveryAttemptInterval == TimeSpan.Zero ? (TimeSpan?)null : DeliveryAttemptInterval,
                                            MaxDeliveryAttemptCount <= 0 ? (int?)null : MaxDeliveryAttemptCount,
                                false, 
                                ExpiryDateTimeUtc == DateTime.MinValue ? (DateTime?)null : ExpiryDateTimeUtc,
                                RequestPipelineId, 
                                ResponsePipelineId);

        }
        #endregion

        /// <summary>
        /// Gets the filter ids.
        /// </summary>
        /// <returns>IEnumerable&lt;System.String&gt;.</returns>
        public IEnumerable<string> GetFilterIds()
        {
            
                // get it from config entities
                var ids = FilterIds.Split(_splitChars);
                if (ids != null && ids.Length > 0)
                    foreach (var id in ids)
                    {
                        if (string.IsNullOrEmpty(id)) continue;

                            var trimmed = id.Trim();
                            if (string.IsNullOrEmpty(trimmed)) continue;

                            yield return trimmed;
                        
                      
                    }

                foreach (SubscriptionElementReference filter in Filters)
                {
                    yield return filter.Id;
                }
            
        }
    }
}
