using System.CodeDom.Compiler;
using System.Configuration;
using PririRio.Configuration.Interfaces;
using PririRio.DataContracts;

namespace PririRio.Configuration
{
    /// <summary>
    /// Defines a collection of Filters that can be referenced and used by a Subscription. This is used on Server-Side only.
    /// </summary>
    [ConfigurationCollection(typeof(Filter), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName=Filters.FilterPropertyName)]
    public class Filters: ConfigurationElementCollection
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string FilterPropertyName = "filter";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override ConfigurationElementCollectionType CollectionType {
            get {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName {
            get {
                return Filters.FilterPropertyName;
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName) {
            return (elementName == Filters.FilterPropertyName);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(ConfigurationElement element) {
            return ((Filter)(element)).Id;
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement() {
            return new Filter();
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Filter this[int index] {
            get {
                return ((Filter)(BaseGet(index)));
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Filter this[object id] {
            get {
                return ((Filter)(BaseGet(id)));
            }
        }
        
        /// <summary>
        /// Adds the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(Filter filter) {
            BaseAdd(filter);
        }
        
        /// <summary>
        /// Removes the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(Filter filter) {
            BaseRemove(GetElementKey(filter));
        }
        
        /// <summary>
        /// Gets the filter the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Filter GetItemAt(int index) {
            return this[index];
        }
    
        /// <summary>
        /// Gets the filter by its id.
        /// </summary>
        /// <param name="id">The id.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Filter GetItemByKey(string id) {
            return this[id];
        }
    
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
    }

    /// <summary>
    /// Defines a Filter that can be used by a Subscription. This is used on Server-Side only.
    /// </summary>
    public class Filter: ConfigurationElement
    {

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string FilterTypePropertyName = "filterType";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string FilterDataPropertyName = "filterData";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string Filter1IdPropertyName = "filter1Id";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string Filter2IdPropertyName = "filter2Id";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string CustomTypeNamePropertyName = "customTypeName";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
    
        /// <summary>
        /// The unique identifier of the Filter.
        /// </summary>
        [System.Configuration.ConfigurationPropertyAttribute(Filter.IdPropertyName, IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The unique identifier of the Filter.")]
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

        /// <summary>
        /// The FilterType of the Filter. This will affect how the FilterData, Filter1Id and Filter2Id values are used.
        /// </summary>
        [ConfigurationProperty(FilterTypePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The FilterType of the Filter. This will affect how the FilterData, Filter1Id and Filter2Id values are used.")]
        public virtual FilterTypeEnum FilterType
        {
            get
            {
                return ((FilterTypeEnum)(this[FilterTypePropertyName]));
            }
            set
            {
                this[FilterTypePropertyName] = value;
            }
        }
        
        /// <summary>
        /// The additional data for the Filter. I.e. for XPath filter, it should be a valid xpath expression.
        /// </summary>
        [ConfigurationProperty(FilterDataPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The additional data for the Filter. I.e. for XPath filter, it should be a valid xpath expression.")]
        public virtual string FilterData
        {
            get
            {
                return ((string)(this[FilterDataPropertyName]));
            }
            set
            {
                this[FilterDataPropertyName] = value;
            }
        }
        
        /// <summary>
        /// I.e. used by the 'And' FilterType to aggregate different filters.
        /// </summary>
        [ConfigurationProperty(Filter1IdPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("I.e. used by the 'And' FilterType to aggregate different filters.")]
        public virtual string Filter1Id
        {
            get
            {
                return ((string)(this[Filter1IdPropertyName]));
            }
            set
            {
                this[Filter1IdPropertyName] = value;
            }
        }
        
        /// <summary>
        /// I.e. used by the 'And' FilterType to aggregate different filters.
        /// </summary>
        [ConfigurationProperty(Filter2IdPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("I.e. used by the 'And' FilterType to aggregate different filters.")]
        public virtual string Filter2Id
        {
            get
            {
                return ((string)(this[Filter2IdPropertyName]));
            }
            set
            {
                this[Filter2IdPropertyName] = value;
            }
        }
        
        /// <summary>
        /// The Assembly Qualified Type Name of the Filter.
        /// </summary>
        [ConfigurationProperty(CustomTypeNamePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [System.ComponentModel.Description("The Assembly Qualified Type Name of the Filter.")]
        public virtual string CustomTypeName
        {
            get
            {
                return ((string)(this[CustomTypeNamePropertyName]));
            }
            set
            {
                this[CustomTypeNamePropertyName] = value;
            }
        }

        public FilterInfo CreateFilterInfo()
        {
            return new FilterInfo
            {
                Id = Id,
                FilterType = (PririRio.DataContracts.FilterTypeEnum)FilterType,
                FilterData = FilterData,
                Filter1Id = Filter1Id,
                Filter2Id = Filter2Id,
                CustomTypeName = CustomTypeName
            };
        }
    }
}
