/*
 * Checks message bodies against XML schemas taken from a configured file, a configured folder, or
 * both. The schema set is built and compiled on the first Execute and shared by every later call.
 * Each Execute wraps it in a new Validator whose reader checks the body only as the outgoing
 * message is read, so validation errors surface downstream rather than inside Execute.
 */
using System;
using System.Configuration;
using System.IO;
using System.ServiceModel.Channels;
using System.Xml.Schema;
using PririRio.Configuration;
using PririRio.PipelineComponent.Interfaces;

namespace PririRio.PipelineComponent.Xml
{
    public class ValidationPipelineComponent : IPipelineComponent
    {
        private readonly Lazy<XmlSchemaSet> _compiledSchemaSet;

        public ValidationPipelineComponent(IPipelineComponentConfiguration configuration)
        {
            Configuration = configuration;
            _compiledSchemaSet = new Lazy<XmlSchemaSet>(CreateXmlSchemaSet, true);
        }

        public IPipelineComponentConfiguration Configuration { get; private set; }

        private XmlSchemaSet CompiledSchemaSet
        {
            get { return _compiledSchemaSet.Value; }
        }

        public Message Execute(Message message, IPipelineContext pipelineContext)
        {
            var validator = new Validator(CompiledSchemaSet, Configuration);
            var validatingReader = validator.CreateValidatingReader(message, pipelineContext);

            var newMessage = pipelineContext.MessageFactory.CreateMessage(validatingReader, message.Headers.Action, message);

            return newMessage;
        }

        private XmlSchemaSet CreateXmlSchemaSet()
        {
            var result = new XmlSchemaSet();

            // XSD File
            var xsdFile = Configuration["XsdFileName"];
            if (!string.IsNullOrEmpty(xsdFile))
            {
                xsdFile = Path.Combine(ServiceBusConfigurationSection.Instance.Extensions.ContentFolder, xsdFile);
                // A null namespace lets each schema's own targetNamespace be used.
                result.Add(null, xsdFile);
            }

            // XSD folder
            var xsdFolder = Configuration["XsdFolder"];
            if (!string.IsNullOrEmpty(xsdFolder))
            {
                xsdFolder = Path.Combine(ServiceBusConfigurationSection.Instance.Extensions.ContentFolder, xsdFolder);
                // Only .xsd files directly in the folder are taken, and subfolders are not
                // searched.
                var xsdFiles = Directory.EnumerateFiles(xsdFolder, "*.xsd");
                foreach (var folderXsdFile in xsdFiles)
                {
                    result.Add(null, folderXsdFile);
                }
            }

            // Check results
            if (result.Count == 0)
            {
                // Reached when neither setting is given or the folder holds no .xsd files. Because
                // this runs inside the lazy factory, the error appears on the first Execute, not
                // at construction.
                var message = string.Format("Invalid ValidationPipelineComponent configuration. Id: {0}",
                                                Configuration.Id);
                throw new ConfigurationErrorsException(message);
            }

            // All good - compile the schema for performance
            result.Compile();

            return result;
        }
    }
}
