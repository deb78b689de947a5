using System.Configuration;

namespace PririRio.Configuration
{

    [ConfigurationCollection(typeof(Advertisement), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="advertisement")]
    public class Advertisements : ConfigurationElementCollection
    {
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string AdvertisementPropertyName = "advertisement";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get {
                    return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }


        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override string ElementName
        {
            get {
                    return AdvertisementPropertyName;
            }
        }


        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == AdvertisementPropertyName);
        }


        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Advertisement)(element)).Id;
        }


        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Advertisement();
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Advertisement this[int index]
        {
            get {
                return ((Advertisement)(BaseGet(index)));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Advertisement this[object id]
        {
            get {
                return ((Advertisement)(BaseGet(id)));
            }
        }


        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public void Add(Advertisement advertisement)
        {
            BaseAdd(advertisement);
        }


        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public void Remove(Advertisement advertisement)
        {
            BaseRemove(GetElementKey(advertisement));
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Advertisement GetItemAt(int index)
        {
            return ((Advertisement)(BaseGet(index)));
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public Advertisement GetItemByKey(string id)
        {
            return ((Advertisement)(BaseGet(id)));
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
