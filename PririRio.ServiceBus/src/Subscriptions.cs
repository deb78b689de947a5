#pragma warning disable 1591

namespace PririRio.ServiceBus
{
    using System;
    using System.ServiceModel;
    using System.Configuration;
    
    
    /// <summary>
    /// The definition of your subscribers
    /// </summary>
    [ConfigurationCollection(typeof(Subscription), AddItemName="subscription", CollectionType=ConfigurationElementCollectionType.BasicMapAlternate)]
    public class Subscriptions : ConfigurationElementCollection {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string SubscriptionPropertyName = "subscription";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override ConfigurationElementCollectionType CollectionType {
            get {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override string ElementName {
            get {
                return SubscriptionPropertyName;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override bool IsElementName(string elementName) {
            return (elementName == SubscriptionPropertyName);
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override object GetElementKey(ConfigurationElement element) {
            return ((Subscription)(element)).Id;
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override ConfigurationElement CreateNewElement() {
            return new Subscription();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Subscription this[int index] {
            get {
                return ((Subscription)(BaseGet(index)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Subscription this[object id] {
            get {
                return ((Subscription)(BaseGet(id)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public void Add(Subscription subscription) {
            this.BaseAdd(subscription);
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public void Remove(Subscription subscription) {
            BaseRemove(this.GetElementKey(subscription));
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Subscription GetItemAt(int index) {
            return ((Subscription)(BaseGet(index)));
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Subscription GetItemByKey( System.String id) {
            return ((Subscription)(BaseGet(id)));
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override bool IsReadOnly() {
            return false;
        }
    }
}
#pragma warning restore 1591
