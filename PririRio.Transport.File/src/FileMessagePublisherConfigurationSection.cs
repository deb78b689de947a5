namespace PririRio.Transport.File
{
   using System.CodeDom.Compiler;
   using System.ComponentModel;
   using System.Configuration;

   public class FileMessagePublisherConfigurationSection : ConfigurationSection
   {
   
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      internal const string FileMessagePublisherConfigurationSectionSectionName = "fileMessagePublisherConfigurationSection";
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      internal const string XmlnsPropertyName = "xmlns";

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      internal const string FileMessagePublisherConfigurationsPropertyName = "fileMessagePublisherConfigurations";
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public static FileMessagePublisherConfigurationSection Instance
      {
         get
         {
            return ((FileMessagePublisherConfigurationSection)(ConfigurationManager.GetSection(FileMessagePublisherConfigurationSectionSectionName)));
         }
      }
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      [ConfigurationProperty(XmlnsPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
      public string Xmlns
      {
         get
         {
            return ((string)(base[XmlnsPropertyName]));
         }
      }
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public override bool IsReadOnly()
      {
         return false;
      }
      
      [ConfigurationProperty(FileMessagePublisherConfigurationsPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      [Description(@"The FileMessagePublisherConfigurations.")]
      public FileMessagePublisherConfigurations FileMessagePublisherConfigurations
      {
         get
         {
            return ((FileMessagePublisherConfigurations)(base[FileMessagePublisherConfigurationsPropertyName]));
         }
         set
         {
            base[FileMessagePublisherConfigurationsPropertyName] = value;
         }
      }
   }
}
