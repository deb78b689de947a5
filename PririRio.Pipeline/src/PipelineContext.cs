/*
 * Carries the logger and message factory that are handed to each pipeline component during
 * execution; both are set once in the constructor and are read-only afterwards.
 */
using PririRio.Logging.Interfaces;
using PririRio.Messages.Interfaces;
using PririRio.PipelineComponent.Interfaces;

namespace PririRio.Pipeline
{
    public class PipelineContext : IPipelineContext
    {
        public PipelineContext
        (
            ILogger logger,
            IMessageFactory messageFactory
        )
        {
            Logger = logger;
            MessageFactory = messageFactory;
        }
        
        public ILogger Logger { get; private set; }

        public IMessageFactory MessageFactory { get; private set; }
    }
}
