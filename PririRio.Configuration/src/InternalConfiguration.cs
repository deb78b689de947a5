namespace PririRio.Configuration {
    
    
    /// <summary>
    /// Represents the InternalConfiguration configuration element.
    /// </summary>
    public class InternalConfiguration : global::System.Configuration.ConfigurationElement, PririRio.Configuration.Interfaces.IInternalConfiguration {
        
        #region XmlElementSchema properties
        
        /// <summary>
        /// Gets the name of the 'reinitializationIntervalMs' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ReinitializationIntervalMsPropertyName = "reinitializationIntervalMs";
        
        /// <summary>
        /// Gets the name of the 'reinitLockTimeoutMs' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ReinitLockTimeoutMsPropertyName = "reinitLockTimeoutMs";
        
        /// <summary>
        /// Gets the name of the 'correlationTimeoutMs' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string CorrelationTimeoutMsPropertyName = "correlationTimeoutMs";
        
        /// <summary>
        /// Gets the name of the 'performanceCounterUpdateIntervalMs' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PerformanceCounterUpdateIntervalMsPropertyName = "performanceCounterUpdateIntervalMs";
        
        /// <summary>
        /// Gets the name of the 'messageTimeoutMs' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string MessageTimeoutMsPropertyName = "messageTimeoutMs";
        
        /// <summary>
        /// Gets the name of the 'serviceHostOpenTimeoutMs' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ServiceHostOpenTimeoutMsPropertyName = "serviceHostOpenTimeoutMs";
        
        /// <summary>
        /// Gets the name of the 'maxDegreeOfParallelism' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string MaxDegreeOfParallelismPropertyName = "maxDegreeOfParallelism";
        
        /// <summary>
        /// Gets the name of the 'transactionIsolationLevel' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string TransactionIsolationLevelPropertyName = "transactionIsolationLevel";
        
        /// <summary>
        /// Gets the name of the 'transactionTimeoutMs' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string TransactionTimeoutMsPropertyName = "transactionTimeoutMs";
        
        /// <summary>
        /// Gets the name of the 'defaultTransientDeliveryAttemptIntervalSecs' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DefaultTransientDeliveryAttemptIntervalSecsPropertyName = "defaultTransientDeliveryAttemptIntervalSecs";
        
        /// <summary>
        /// Gets the name of the 'defaultTransientMaxDeliveryAttemptCount' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string DefaultTransientMaxDeliveryAttemptCountPropertyName = "defaultTransientMaxDeliveryAttemptCount";
        #endregion


        /// <summary>
        /// Casts the configuration enum straight to System.Transactions.IsolationLevel by its
        /// underlying number, so each member of TransactionIsolationLevelEnum must keep the same
        /// numeric value as the System.Transactions member of the same meaning, or the wrong
        /// isolation level is applied with no error.
        /// </summary>
        public System.Transactions.IsolationLevel IsolationLevel {
            get {
                return (System.Transactions.IsolationLevel)TransactionIsolationLevel;
            }
        }
        
        #region Public properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <returns>true if this instance is read only; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            // Returning false keeps the element writable, so the property setters below can change
            // values at run time without the configuration system throwing.
            return false;
        }

        /// <summary>
        /// Gets or sets the ReinitializationIntervalMs.
        /// </summary>
        /// <returns>The ReinitializationIntervalMs.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The interval (in milliseconds) with which the internal classes are reinitialized with the S" +
            "ubscriber and Publisher Configurations.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(ReinitializationIntervalMsPropertyName, DefaultValue=60000, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int ReinitializationIntervalMs {
            get {
                // The unboxing cast needs the stored value to be an int; the DefaultValue of 60000
                // in the attribute is an int literal, so an absent attribute still reads as an
                // int.
                return ((int)(base[ReinitializationIntervalMsPropertyName]));
            }
            set {
                base[ReinitializationIntervalMsPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the ReinitLockTimeoutMs.
        /// </summary>
        /// <returns>The ReinitLockTimeoutMs.</returns>
        [global::System.ComponentModel.Description("The timeout to use when trying to acquire a reader or writer lock(s) by the internal cla" +
            "sses")]
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.Configuration.ConfigurationPropertyAttribute(ReinitLockTimeoutMsPropertyName, DefaultValue=60000, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int ReinitLockTimeoutMs {
            // Default of 60000 ms (one minute) applies when the attribute is absent; the same
            // one-minute default is used by most of the timings in this element.
            get {
                return ((int)(base[ReinitLockTimeoutMsPropertyName]));
            }
            set {
                base[ReinitLockTimeoutMsPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the CorrelationTimeoutMs.
        /// </summary>
        /// <returns>The CorrelationTimeoutMs.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The CorrelationTimeoutMs.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(CorrelationTimeoutMsPropertyName, DefaultValue=60000, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int CorrelationTimeoutMs {
            get {
                return ((int)(base[CorrelationTimeoutMsPropertyName]));
            }
            set {
                base[CorrelationTimeoutMsPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the PerformanceCounterUpdateIntervalMs.
        /// </summary>
        /// <returns>The PerformanceCounterUpdateIntervalMs.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The PerformanceCounterUpdateIntervalMs.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(PerformanceCounterUpdateIntervalMsPropertyName, DefaultValue=60000, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int PerformanceCounterUpdateIntervalMs {
            get {
                return ((int)(base[PerformanceCounterUpdateIntervalMsPropertyName]));
            }
            set {
                base[PerformanceCounterUpdateIntervalMsPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the MessageTimeoutMs.
        /// </summary>
        /// <returns>The MessageTimeoutMs.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The MessageTimeoutMs.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(MessageTimeoutMsPropertyName, DefaultValue=60000, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int MessageTimeoutMs {
            get {
                return ((int)(base[MessageTimeoutMsPropertyName]));
            }
            set {
                base[MessageTimeoutMsPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the ServiceHostOpenTimeoutMs.
        /// </summary>
        /// <returns>The ServiceHostOpenTimeoutMs.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The ServiceHostOpenTimeoutMs.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(ServiceHostOpenTimeoutMsPropertyName, DefaultValue=60000, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int ServiceHostOpenTimeoutMs {
            get {
                return ((int)(base[ServiceHostOpenTimeoutMsPropertyName]));
            }
            set {
                base[ServiceHostOpenTimeoutMsPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the MaxDegreeOfParallelism.
        /// </summary>
        /// <returns>The MaxDegreeOfParallelism.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The MaxDegreeOfParallelism.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(MaxDegreeOfParallelismPropertyName, DefaultValue=-1, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int MaxDegreeOfParallelism {
            // Default of -1 is passed through as an int; any meaning of -1 as "no limit" lies with
            // the code that reads it.
            get {
                return ((int)(base[MaxDegreeOfParallelismPropertyName]));
            }
            set {
                base[MaxDegreeOfParallelismPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the TransactionIsolationLevel.
        /// </summary>
        /// <returns>The TransactionIsolationLevel.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The TransactionIsolationLevel.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(TransactionIsolationLevelPropertyName, DefaultValue=TransactionIsolationLevelEnum.ReadCommitted, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual TransactionIsolationLevelEnum TransactionIsolationLevel {
            // Defaults to ReadCommitted when the attribute is absent; the configuration system
            // parses the attribute text by enum member name.
            get {
                return ((TransactionIsolationLevelEnum)(base[TransactionIsolationLevelPropertyName]));
            }
            set {
                base[TransactionIsolationLevelPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the TransactionTimeoutMs.
        /// </summary>
        /// <returns>The TransactionTimeoutMs.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The TransactionTimeoutMs.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(TransactionTimeoutMsPropertyName, DefaultValue=60000, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int TransactionTimeoutMs {
            // Held in milliseconds, so 60000 is one minute; any conversion to a TimeSpan is left
            // to the caller.
            get {
                return ((int)(base[TransactionTimeoutMsPropertyName]));
            }
            set {
                base[TransactionTimeoutMsPropertyName] = value;
            }
        }
        
        /// <summary>
        /// The default delivery attempt interval in seconds to apply to messages with transient subscriptions.
        /// </summary>
        /// <returns>The default delivery attempt interval in seconds to apply to messages with transient subscriptions.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The default delivery attempt interval in seconds to apply to messages with transient s" +
            "ubscriptions.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(DefaultTransientDeliveryAttemptIntervalSecsPropertyName, DefaultValue=60, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int DefaultTransientDeliveryAttemptIntervalSecs {
            // Measured in seconds, unlike the millisecond timings above: the default 60 means one
            // minute between delivery attempts.
            get {
                return ((int)(base[DefaultTransientDeliveryAttemptIntervalSecsPropertyName]));
            }
            set {
                base[DefaultTransientDeliveryAttemptIntervalSecsPropertyName] = value;
            }
        }
        
        /// <summary>
        /// The default maximum delivery attempt count to apply to messages with transient subscriptions.
        /// </summary>
        /// <returns>The default maximum delivery attempt count to apply to messages with transient subscriptions.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The default maximum delivery attempt couont to apply to messages with transient subscrip" +
            "tions.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(DefaultTransientMaxDeliveryAttemptCountPropertyName, DefaultValue=3, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual int DefaultTransientMaxDeliveryAttemptCount {
            // Default of 3 attempts; with the 60-second default interval, retries for a transient
            // subscription span at least two minutes after the first attempt.
            get {
                return ((int)(base[DefaultTransientMaxDeliveryAttemptCountPropertyName]));
            }
            set {
                base[DefaultTransientMaxDeliveryAttemptCountPropertyName] = value;
            }
        }
        #endregion
    }
}
