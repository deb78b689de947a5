/*
 * Binds the serviceBusConfigurationSection element of the application configuration file to typed
 * properties and exposes it through a static accessor. Instance asks ConfigurationManager for the
 * section by name on each call, so this class keeps no state of its own. Every property reads or
 * writes the framework's value store through the base indexer, keyed by the constant names above.
 * Subscribers, Publishers, PersistenceConfiguration, InternalConfiguration and Extensions are
 * typed sub-objects whose contents their own classes define. Refresh marks the section stale so
 * that the next Instance call reparses it from the file.
 */
namespace PririRio.Configuration {
    using System.Configuration;

    
    /// <summary>
    /// Represents the ServiceBusConfigurationSection configuration section.
    /// </summary>
    public class ServiceBusConfigurationSection : global::System.Configuration.ConfigurationSection {
        
        #region Section XmlElementSchema properties
        
        /// <summary>
        /// Gets the name of the 'serviceBusConfigurationSection' configuration section.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ServiceBusConfigurationSectionSectionName = "serviceBusConfigurationSection";
        
        /// <summary>
        /// Gets the name of the 'xmlns' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string XmlnsPropertyName = "xmlns";
        
        /// <summary>
        /// Gets the name of the 'subscribers' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string SubscribersPropertyName = "subscribers";
        
        /// <summary>
        /// Gets the name of the 'publishers' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PublishersPropertyName = "publishers";
        
        /// <summary>
        /// Gets the name of the 'persistenceConfiguration' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PersistenceConfigurationPropertyName = "persistenceConfiguration";
        
        /// <summary>
        /// Gets the name of the 'internalConfiguration' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string InternalConfigurationPropertyName = "internalConfiguration";
        
        /// <summary>
        /// Gets the name of the 'extensions' configuration property.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ExtensionsPropertyName = "extensions";
        #endregion
        

        /// <summary>
        /// Returns whatever ConfigurationManager has loaded under the section name, and stores
        /// nothing here, so callers get the reparsed section after Refresh. If the configuration
        /// file declares no section of that name, GetSection returns null and so does this
        /// property. If the section is registered with a different type, the cast throws
        /// InvalidCastException.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public static ServiceBusConfigurationSection Instance
        {
            get { return (ServiceBusConfigurationSection)global::System.Configuration.ConfigurationManager.GetSection(ServiceBusConfigurationSectionSectionName); }
        }

        #region Section properties

        /// <summary>
        /// Gets the Xmlns.
        /// </summary>
        /// <returns>The Xmlns.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.Configuration.ConfigurationPropertyAttribute(XmlnsPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public string Xmlns {
            // Has only a getter: declaring xmlns as a configuration property lets the section
            // element carry that attribute without the framework rejecting it as unrecognized
            // during parsing.
            get {
                return ((string)(base[XmlnsPropertyName]));
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <returns>true if this instance is read only; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            // Returning false lets the setters below change values at runtime. Under the framework
            // default, a section obtained from ConfigurationManager reports itself read-only, and
            // its setters throw.
            return false;
        }
        
        /// <summary>
        /// Gets or sets the Subscribers.
        /// </summary>
        /// <returns>The Subscribers.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The configuration for the subscribers.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(SubscribersPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual ServiceBusSubscriberConfigurations Subscribers {
            get {
                // The base indexer returns the object the framework built for this property when
                // it parsed the section. The cast relies on the ConfigurationProperty attribute
                // having declared this type.
                return ((ServiceBusSubscriberConfigurations)(base[SubscribersPropertyName]));
            }
            set {
                // Replaces the value only in memory on this section object; nothing here writes it
                // back to the file. After Refresh, Instance returns a freshly parsed section
                // without the change.
                base[SubscribersPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the Publishers.
        /// </summary>
        /// <returns>The Publishers.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The configuration for the publishers.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(PublishersPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual ServiceBusPublisherConfigurations Publishers {
            get {
                return ((ServiceBusPublisherConfigurations)(base[PublishersPropertyName]));
            }
            set {
                base[PublishersPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the PersistenceConfiguration.
        /// </summary>
        /// <returns>The PersistenceConfiguration.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The server side persistence configuration. This is typically used for the StaticSendPor" +
            "t to configure MSMQ persistence through WCF.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(PersistenceConfigurationPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual ServiceBusPersistenceConfiguration PersistenceConfiguration {
            get {
                return ((ServiceBusPersistenceConfiguration)(base[PersistenceConfigurationPropertyName]));
            }
            set {
                base[PersistenceConfigurationPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the InternalConfiguration.
        /// </summary>
        /// <returns>The InternalConfiguration.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [global::System.ComponentModel.Description("The InternalConfiguration.")]
        [global::System.Configuration.ConfigurationPropertyAttribute(InternalConfigurationPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual InternalConfiguration InternalConfiguration {
            get {
                // The returned element supplies the timeouts, parallelism and transaction
                // settings. Its IsolationLevel turns TransactionIsolationLevel into the
                // System.Transactions value by a direct enum cast.
                return ((InternalConfiguration)(base[InternalConfigurationPropertyName]));
            }
            set {
                base[InternalConfigurationPropertyName] = value;
            }
        }

        /// <summary>
        /// ServiceBusExtensionsConfiguration reads ContentFolder and CustomAssembliesFolder from
        /// this element through Instance, and returns null when this property is null.
        /// </summary>
        [ConfigurationProperty(ExtensionsPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        [global::System.ComponentModel.Description("The configuration for extending PririRio.")]
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        
        public virtual ServiceBusExtensions Extensions {
            get {
                return ((ServiceBusExtensions)(base[ExtensionsPropertyName]));
            }
            set {
                base[ExtensionsPropertyName] = value;
            }
        }
        #endregion

        /// <summary>
        /// Calls RefreshSection on the section name rather than touching this object, so this
        /// instance and any objects already taken from it keep their old values. Only the next
        /// GetSection call, made through Instance, rereads the file. Values set in memory through
        /// the setters are lost to callers who fetch the section again.
        /// </summary>
        public void Refresh()
        {
            ConfigurationManager.RefreshSection(ServiceBusConfigurationSectionSectionName);
        }
        
    }
}
