/*
 * Runs a message through an ordered chain of components, where each component takes the previous
 * one's output as its input. A component runs only when its configuration accepts the message's
 * SOAP action. Otherwise it is skipped with a warning, and the message passes on unchanged.
 */
using System.Collections.Generic;
using System.Reflection;
using PririRio.Logging.Interfaces;
using PririRio.Pipeline.Interfaces;
using PririRio.PipelineComponent.Interfaces;
using System.ServiceModel.Channels;

namespace PririRio.Pipeline
{
    public class Pipeline : IPipeline
    {
        public Pipeline
        (
            ILogger logger,
            string id,
            IEnumerable<IPipelineComponent> pipelineComponents
        )
        {
            Logger = logger;
            Id = id;
            // Copies the sequence, so later changes to the caller's collection cannot alter the
            // chain or its order.
            PipelineComponents = new List<IPipelineComponent>(pipelineComponents);
        }

        private ILogger Logger { get; set; }

        private List<IPipelineComponent> PipelineComponents { get; set; }

        public string Id { get; private set; }

        public Message Execute
        (
            Message message,
            IPipelineContext pipelineContext
        )
        {
            foreach (IPipelineComponent pipelineComponent in PipelineComponents)
            {
                if (!pipelineComponent.Configuration.ShouldProcessMessage(message.Headers.Action))
                {
                    Logger.LogWarning(MethodInfo.GetCurrentMethod(), "Skipping PipelineComponent with id {0}.", pipelineComponent.Configuration.Id);
                }
                else
                {
                    message = pipelineComponent.Execute(message, pipelineContext);
                }
            }

            // When no component ran, this is the same message that was passed in.
            return message;
        }
    }
}
