using System.CodeDom.Compiler;
using System.Configuration;
using PririRio.Configuration.Interfaces;
using PririRio.DataContracts;

namespace PririRio.Configuration
{
    /// <summary>
    /// Defines a collection of subscriptions that PririRio uses to retrieve configuration on the server-side.
    /// </summary>
    [ConfigurationCollection(typeof(Subscription), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName=Subscriptions.SubscriptionPropertyName)]
    public class Subscriptions: ConfigurationElementCollection
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string SubscriptionPropertyName = "subscription";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override ConfigurationElementCollectionType CollectionType {
            get {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName {
            get {
                return Subscriptions.SubscriptionPropertyName;
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName) {
            return (elementName == Subscriptions.SubscriptionPropertyName);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(ConfigurationElement element) {
            return ((Subscription)(element)).Id;
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement() {
            return new Subscription();
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Subscription this[int index] {
            get {
                return ((Subscription)(BaseGet(index)));
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Subscription this[object id] {
            get {
                return ((Subscription)(BaseGet(id)));
            }
        }
        
        /// <summary>
        /// Adds the specified subscription.
        /// </summary>
        /// <param name="subscription">The subscription.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(Subscription subscription) {
            BaseAdd(subscription);
        }
        
        /// <summary>
        /// Removes the specified subscription.
        /// </summary>
        /// <param name="subscription">The subscription.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(Subscription subscription) {
            BaseRemove(GetElementKey(subscription));
        }
        
        /// <summary>
        /// Gets the subscription the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Subscription GetItemAt(int index) {
            return this[index];
        }
    
        /// <summary>
        /// Gets the subscription by its id.
        /// </summary>
        /// <param name="id">The id.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Subscription GetItemByKey(string id) {
            return this[id];
        }
    
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
    }
    
    /// <summary>
    /// References a Subscription.
    /// </summary>
    public class SubscriptionElementReference: ConfigurationElement
    {
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
    
        /// <summary>
        /// The Id.
        /// </summary>
        [System.Configuration.ConfigurationPropertyAttribute(SubscriptionElementReference.IdPropertyName, IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The Id.")]
        public virtual string Id
        {
            get
            {
                return ((string)(this[IdPropertyName]));
            }
            set
            {
                this[IdPropertyName] = value;
            }
        }
    }
}
