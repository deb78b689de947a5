namespace PririRio.Transport.File
{
   using System.CodeDom.Compiler;
   using System.ComponentModel;
   using System.Configuration;

   public class FileMessagePublisherConfiguration : ConfigurationElement
   {
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      internal const string IdPropertyName = "id";

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      internal const string PathPropertyName = "path";

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      internal const string FilterPropertyName = "filter";

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      internal const string PollingIntervalMsPropertyName = "pollingIntervalMs";

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public override bool IsReadOnly()
      {
         return false;
      }

      [ConfigurationProperty(IdPropertyName, IsRequired=true, IsKey=true, IsDefaultCollection=false)]
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      [Description(@"The Id.")]
      public string Id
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

      [Description("The Path.")]
      [ConfigurationProperty(PathPropertyName, IsRequired=true, IsKey=false, IsDefaultCollection=false)]
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public string Path
      {
         get
         {
            return (string)base[PathPropertyName];
         }
         set
         {
            base[PathPropertyName] = value;
         }
      }

      [ConfigurationProperty(FilterPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      [Description(@"The Filter.")]
      public string Filter
      {
         get
         {
            return (string)base[FilterPropertyName];
         }
         set
         {
            base[FilterPropertyName] = value;
         }
      }

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      [Description("The PollingIntervalMs.")]
      [ConfigurationProperty(PollingIntervalMsPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false, DefaultValue=10000)]
      public int PollingIntervalMs
      {
         get
         {
            return (int)base[PollingIntervalMsPropertyName];
         }
         set
         {
            base[PollingIntervalMsPropertyName] = value;
         }
      }
   }
}
