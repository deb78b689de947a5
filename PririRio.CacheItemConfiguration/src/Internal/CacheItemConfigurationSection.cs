using System.CodeDom.Compiler;
using System.Configuration;
using System.ComponentModel;
namespace PririRio.CacheItemConfiguration.Internal
{
    /// <summary>
    /// CacheItemConfigurationSection
    /// </summary>
    public class CacheItemConfigurationSection : ConfigurationSection
    {
        #region Properties
        /// <summary>
        /// cacheItemConfigurationSectionSectionName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        internal const string CacheItemConfigurationSectionSectionName = "cacheItemConfigurationSection";
        /// <summary>
        /// XmlnsPropertyName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        internal const string XmlnsPropertyName = "xmlns";
        /// <summary>
        /// CacheItemConfigurationsPropertyName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string CacheItemConfigurationsPropertyName = "cacheItemConfigurations";
        /// <summary>
        /// CacheItemConfigurationSection Instance
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public static CacheItemConfigurationSection Instance
        {
            get
            {
                return (CacheItemConfigurationSection)ConfigurationManager.GetSection(CacheItemConfigurationSectionSectionName);
            }
        }

        /// <summary>
        /// Xmlns
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        [ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public string Xmlns
        {
            get
            {
                return (string)this[XmlnsPropertyName];
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// IsReadOnly
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
        #endregion

        #region CacheItemConfigurations
        /// <summary>
        /// Gets or Sets CacheItemConfigurations
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [ConfigurationProperty(CacheItemConfigurationsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The CacheItemConfigurations.")]
        public Internal.CacheItemConfigurations CacheItemConfigurations
        {
            get
            {
                return (Internal.CacheItemConfigurations)this[CacheItemConfigurationsPropertyName];
            }
            set
            {
                this[CacheItemConfigurationsPropertyName] = value;
            }
        }
        #endregion
    }




     /// <summary>
    /// CacheItemConfiguration
    /// </summary>
    public class CacheItemConfiguration : ConfigurationElement
    {
        #region Properties
        /// <summary>
        /// keyPropertyName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string KeyPropertyName = "key";
        /// <summary>
        /// cacheItemNamePropertyName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        internal const string CacheItemNamePropertyName = "cacheItemName";

        /// <summary>
        /// timeToLiveSecsPropertyName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string TimeToLiveSecsPropertyName = "timeToLiveSecs";
        #endregion

        #region Methods
        /// <summary>
        /// IsReadOnly
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
        #endregion

        #region Key
        /// <summary>
        /// Gets or Sets Key
        /// </summary>
        [ConfigurationProperty(KeyPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        [Description("The Key.")]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        public string Key
        {
            get
            {
                return (string)this[KeyPropertyName];
            }
            set
            {
                this[KeyPropertyName] = value;
            }
        }
        #endregion

        #region CacheItemName
        /// <summary>
        /// Gets or Sets CacheItemName
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator","2.0.0.0")]
        [ConfigurationProperty(CacheItemNamePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [Description("The CacheItemName.")]
        public string CacheItemName
        {
            get
            {
                return (string)this[CacheItemNamePropertyName];
            }
            set
            {
                this[CacheItemNamePropertyName] = value;
            }
        }
        #endregion

        #region TimeToLiveSecs
        /// <summary>
        /// Gets or Sets TimeToLiveSecs
        /// </summary>
        [ConfigurationProperty(TimeToLiveSecsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [Description("The TimeToLiveSecs.")]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public int TimeToLiveSecs
        {
            get
            {
                return (int)this[TimeToLiveSecsPropertyName];
            }
            set
            {
                this[TimeToLiveSecsPropertyName] = value;
            }
        }
        #endregion
    }
}
