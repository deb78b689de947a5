namespace PririRio.Transport.File
{
   using System.CodeDom.Compiler;
   using System.Configuration;

   [ConfigurationCollection(typeof(FileMessagePublisherConfiguration), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName=FileMessagePublisherConfigurationPropertyName)]
   public class FileMessagePublisherConfigurations : ConfigurationElementCollection
   {
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      internal const string FileMessagePublisherConfigurationPropertyName = "fileMessagePublisherConfiguration";
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public override ConfigurationElementCollectionType CollectionType
      {
         get
         {
            return ConfigurationElementCollectionType.BasicMapAlternate;
         }
      }
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      protected override string ElementName
      {
         get
         {
            return FileMessagePublisherConfigurationPropertyName;
         }
      }
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      protected override bool IsElementName(string elementName)
      {
         return (elementName == FileMessagePublisherConfigurationPropertyName);
      }
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      protected override object GetElementKey(System.Configuration.ConfigurationElement element)
      {
         return ((FileMessagePublisherConfiguration)(element)).Id;
      }
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      protected override System.Configuration.ConfigurationElement CreateNewElement()
      {
         return new FileMessagePublisherConfiguration();
      }
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public FileMessagePublisherConfiguration this[int index]
      {
         get
         {
            return  ((FileMessagePublisherConfiguration)(BaseGet(index)));
         }
      }
      
      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public FileMessagePublisherConfiguration this[object id]
      {
         get
         {
            return  ((FileMessagePublisherConfiguration)(BaseGet(id)));
         }
      }

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public void Add(FileMessagePublisherConfiguration fileMessagePublisherConfiguration)
      {
         BaseAdd((ConfigurationElement)(fileMessagePublisherConfiguration));
      }

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public void Remove(FileMessagePublisherConfiguration fileMessagePublisherConfiguration)
      {
         BaseRemove(GetElementKey((ConfigurationElement)(fileMessagePublisherConfiguration)));
      }

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public FileMessagePublisherConfiguration GetItemAt(int index)
      {
         return ((FileMessagePublisherConfiguration)(BaseGet(index)));
      }

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public FileMessagePublisherConfiguration GetItemByKey(string id)
      {
         return ((FileMessagePublisherConfiguration)(BaseGet(((object)(id)))));
      }

      [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
      public override bool IsReadOnly()
      {
         return false;
      }
   }
}
