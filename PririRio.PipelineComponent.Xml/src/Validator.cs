/*
 * Builds a schema-validating reader over a message body and turns validation failures into
 * InvalidMessageException. The reader settings are created once per instance and carry the
 * compiled schema set and the handler.
 */
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Schema;
using PririRio.Exceptions;
using PririRio.PipelineComponent.Interfaces;

namespace PririRio.PipelineComponent.Xml
{
    public class Validator
    {
        public Validator(XmlSchemaSet compiledSchemaSet, IPipelineComponentConfiguration configuration)
        {
            Settings = new XmlReaderSettings
                       {
                           Schemas = compiledSchemaSet,
                       };
            // With a handler attached, validation events come here instead of the reader throwing
            // on its own.
            Settings.ValidationEventHandler += ValidationEventHandler;
            Settings.ValidationType = ValidationType.Schema;

            Configuration = configuration;
        }

        private XmlReaderSettings Settings { get; set; }

        private IPipelineComponentConfiguration Configuration { get; set; }

        public XmlReader CreateValidatingReader(Message message, IPipelineContext pipelineContext)
        {
            var messageBodyReader = message.GetReaderAtBodyContents();
            // Mono hands the body reader out before its first node; ReadSubtree needs the element.
            messageBodyReader.MoveToContent();
            // ReadSubtree limits validation to the body element, so the reader ends at the
            // element's closing tag rather than running on into the envelope.
            var validatingReader = XmlReader.Create(messageBodyReader.ReadSubtree(), Settings);
            return validatingReader;
        }

        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            if (e.Exception != null)
            {
                throw new InvalidMessageException(
                    string.Format("Document validation failed in PipelineComponent {0} ({2}/{3}): {1}.",
                        Configuration.Id,
                        e.Message,
                        e.Exception.LineNumber,
                        e.Exception.LinePosition),
                    e.Exception);
            }
        }
    }
}
