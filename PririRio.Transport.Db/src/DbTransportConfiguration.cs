namespace PririRio.Transport.Db
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Configuration;

    /// <summary>
    /// Db transport configuration.
    /// </summary>
    public class DbTransportConfiguration : ConfigurationElement
    {
        /// <summary>
        /// The XML name of the <see cref="Id"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";

        /// <summary>
        /// The XML name of the <see cref="MessageFragmentSize"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string MessageFragmentSizePropertyName = "messageFragmentSize";

        /// <summary>
        /// The XML name of the <see cref="PollingBatchSize"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PollingBatchSizePropertyName = "pollingBatchSize";

        /// <summary>
        /// The XML name of the <see cref="PollingIntervalMs"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PollingIntervalMsPropertyName = "pollingIntervalMs";

        /// <summary>
        /// The XML name of the <see cref="DeliveryTimeout"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DeliveryTimeoutPropertyName = "deliveryTimeout";

        /// <summary>
        /// The XML name of the <see cref="DefaultDeliveryAttemptInterval"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DefaultDeliveryAttemptIntervalPropertyName = "defaultDeliveryAttemptInterval";

        /// <summary>
        /// The XML name of the <see cref="DefaultMaxDeliveryAttemptCount"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DefaultMaxDeliveryAttemptCountPropertyName = "defaultMaxDeliveryAttemptCount";

        /// <summary>
        /// The XML name of the <see cref="DefaultMessageValidityDuration"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DefaultMessageValidityDurationPropertyName = "defaultMessageValidityDuration";

        /// <summary>
        /// The XML name of the <see cref="DefaultMessageBufferMaxCount"/> property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DefaultMessageBufferMaxCountPropertyName = "defaultMessageBufferMaxCount";

        /// <summary>
        /// Indicates whether the configuration element is read-only.
        /// </summary>
        /// <returns>true if the configuration element is read-only; otherwise, false.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [ConfigurationProperty(IdPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        [Description("The Id.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string Id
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
        /// Gets or sets the message fragment size.
        /// </summary>
        [ConfigurationProperty(MessageFragmentSizePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [Description("The MessageFragmentSize.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual int MessageFragmentSize
        {
            get
            {
                return ((int)(base[MessageFragmentSizePropertyName]));
            }
            set
            {
                base[MessageFragmentSizePropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the polling batch size.
        /// </summary>
        [ConfigurationProperty(PollingBatchSizePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [Description("The PollingBatchSize.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual int PollingBatchSize
        {
            get
            {
                return ((int)(base[PollingBatchSizePropertyName]));
            }
            set
            {
                base[PollingBatchSizePropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the polling interval ms.
        /// </summary>
        [ConfigurationProperty(PollingIntervalMsPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [Description("The PollingIntervalMs.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual int PollingIntervalMs
        {
            get
            {
                return ((int)(base[PollingIntervalMsPropertyName]));
            }
            set
            {
                base[PollingIntervalMsPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the delivery timeout.
        /// </summary>
        [ConfigurationProperty(DeliveryTimeoutPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [Description("The DeliveryTimeout.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual int DeliveryTimeout
        {
            get
            {
                return ((int)(base[DeliveryTimeoutPropertyName]));
            }
            set
            {
                base[DeliveryTimeoutPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the default delivery attempt interval.
        /// </summary>
        /// <value>The default delivery attempt interval.</value>
        [ConfigurationProperty(DefaultDeliveryAttemptIntervalPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = "00:05:00")]
        [Description("The DefaultDeliveryAttemptInterval.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual TimeSpan DefaultDeliveryAttemptInterval
        {
            get
            {
                return ((TimeSpan)(base[DefaultDeliveryAttemptIntervalPropertyName]));
            }
            set
            {
                base[DefaultDeliveryAttemptIntervalPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the default maximum delivery attempt count. After a message has been attempted to be delivered for this number of times, the message will be put aside into an error message table.
        /// </summary>
        [ConfigurationProperty(DefaultMaxDeliveryAttemptCountPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = 4)]
        [Description("The default maximum delivery attempt count. After a message has been attempted to be delivered for this number of times, the message will be put aside into an error message table.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual int DefaultMaxDeliveryAttemptCount
        {
            get
            {
                return (int)(base[DefaultMaxDeliveryAttemptCountPropertyName]);
            }
            set
            {
                base[DefaultMaxDeliveryAttemptCountPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the default message validity duration.
        /// </summary>
        [ConfigurationProperty(DefaultMessageValidityDurationPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The DefaultMessageValidityDuration.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual TimeSpan DefaultMessageValidityDuration
        {
            get
            {
                return ((TimeSpan)(base[DefaultMessageValidityDurationPropertyName]));
            }
            set
            {
                base[DefaultMessageValidityDurationPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the default message buffer max count.
        /// </summary>
        [ConfigurationProperty(DefaultMessageBufferMaxCountPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The DefaultMessageBufferMaxCount.")]
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual int DefaultMessageBufferMaxCount
        {
            get
            {
                return (int)(base[DefaultMessageBufferMaxCountPropertyName]);
            }
            set
            {
                base[DefaultMessageBufferMaxCountPropertyName] = value;
            }
        }
    }
}
