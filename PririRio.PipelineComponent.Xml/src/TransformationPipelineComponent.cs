/*
 * Applies an XSLT stylesheet to a message body and returns a new message built from the output.
 * The stylesheet path is read from configuration at construction, but the file is loaded and
 * compiled only on the first Execute, and that compiled transform is reused by every later call.
 * Execute writes the transform output into memory, rewinds it and hands a reader over it to the
 * pipeline's message factory.
 */
using System;
using System.IO;
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Xsl;
using PririRio.Configuration;
using PririRio.PipelineComponent.Interfaces;

namespace PririRio.PipelineComponent.Xml
{
    public class TransformationPipelineComponent : IPipelineComponent
    {
        private readonly Lazy<XslCompiledTransform> _compiledTransform;

        public TransformationPipelineComponent(IPipelineComponentConfiguration configuration)
        {
            Configuration = configuration;

            XsltFileName = Configuration["XsltFileName"];
            SoapAction = Configuration["SoapAction"];

            // Thread-safe lazy creation means concurrent first calls compile the stylesheet only
            // once.
            _compiledTransform = new Lazy<XslCompiledTransform>(CreateCompiledTransform, true);
        }

        public IPipelineComponentConfiguration Configuration { get; private set; }

        private string XsltFileName { get; set; }

        private string SoapAction { get; set; }

        private XslCompiledTransform CompiledTransform
        {
            get { return _compiledTransform.Value; }
        }

        private XslCompiledTransform CreateCompiledTransform()
        {
            var fullName = Path.Combine(ServiceBusConfigurationSection.Instance.Extensions.ContentFolder, XsltFileName);

            var compiled = new XslCompiledTransform();
            compiled.Load(fullName);

            return compiled;
        }

        public Message Execute(Message message, IPipelineContext pipelineContext)
        {
            var stream = new MemoryStream();

            using (var messageBodyReader = message.GetReaderAtBodyContents())
            {
                CompiledTransform.Transform(messageBodyReader, null, stream);
                // Rewinding is required, because otherwise the new reader would start at the end
                // of the written output and find no content.
                stream.Position = 0;

                var reader = XmlReader.Create(stream);
                reader.MoveToContent();

                // When SoapAction is null, the incoming message's action is kept.
                var newMessage = pipelineContext.MessageFactory.CreateMessage(reader, SoapAction ?? message.Headers.Action, message);

                return newMessage;
            }
        }
    }
}
