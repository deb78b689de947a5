/*
 * Hands out pipelines for the four message directions of receive ports and subscriptions, looking
 * each one up in a shared cache by parent id and the pipeline id for that direction. Reinitialize
 * must be called before any lookup, because the cache does not exist until then. Calling it again
 * replaces the cache, so pipelines are rebuilt from the new configuration on their next request.
 */
using System.ServiceModel.Channels;
using PririRio.Logging.Interfaces;
using PririRio.Messages.Interfaces;
using PririRio.Pipeline.Interfaces;
using PririRio.DataContracts;
using PririRio.Configuration.Interfaces;
using PririRio.PipelineComponent.Interfaces;

namespace PririRio.Pipeline
{
    public class PipelineFactory : IPipelineFactory
    {
        private PipelineDictionaries PipelineDictionaries;

        public PipelineFactory
        (
            ILogger logger,
            IMessageFactory messageFactory,
			IServiceBusExtensionsConfiguration configuration
        )
        {
            Logger = logger;
            MessageFactory = messageFactory;
            Configuration = configuration;
        }

        private ILogger Logger { get; set; }

        private IMessageFactory MessageFactory { get; set; }

        private IServiceBusExtensionsConfiguration Configuration { get; set; }

        public void Reinitialize(SubscriberConfiguration subscriberConfiguration, PublisherConfiguration publisherConfiguration)
        {
            PipelineDictionaries = new PipelineDictionaries(Logger, subscriberConfiguration, publisherConfiguration, Configuration.CustomAssemblyFolder);
        }

        /// <summary>
        /// The message is not used; each call returns a new context that shares the factory's
        /// logger and message factory.
        /// </summary>
        public IPipelineContext CreatePipelineContext(Message message)
        {
            return new PipelineContext(
                Logger,
                MessageFactory);
        }

        public IPipeline CreateInboundRequestPipeline(ReceivePortDetail receivePortDetail)
        {
			// With no detail or no request pipeline id there is no pipeline, so callers get null
			// rather than an exception.
			if (receivePortDetail == null
                || string.IsNullOrEmpty(receivePortDetail.RequestPipelineId))
            {
                return null;
            }
            return PipelineDictionaries.GetOrAddPipeline(receivePortDetail.ParentId, receivePortDetail.RequestPipelineId);
        }

        /// <summary>
        /// Subscriptions use the request pipeline on the way out and the response pipeline on the
        /// way back in; receive ports use them the other way round.
        /// </summary>
        public IPipeline CreateOutboundRequestPipeline(SubscriptionDetail subscriptionDetail)
        {
			if (subscriptionDetail == null
                || string.IsNullOrEmpty(subscriptionDetail.RequestPipelineId))
            {
                return null;
            }
            return PipelineDictionaries.GetOrAddPipeline(subscriptionDetail.ParentId, subscriptionDetail.RequestPipelineId);
        }

        public IPipeline CreateInboundResponsePipeline(SubscriptionDetail subscriptionDetail)
        {
			if (subscriptionDetail == null
                || string.IsNullOrEmpty(subscriptionDetail.ResponsePipelineId))
            {
                return null;
            }
            return PipelineDictionaries.GetOrAddPipeline(subscriptionDetail.ParentId, subscriptionDetail.ResponsePipelineId);
        }

        public IPipeline CreateOutboundResponsePipeline(ReceivePortDetail receivePortDetail)
        {
			if (receivePortDetail == null
                || string.IsNullOrEmpty(receivePortDetail.ResponsePipelineId))
            {
                return null;
            }
            return PipelineDictionaries.GetOrAddPipeline(receivePortDetail.ParentId, receivePortDetail.ResponsePipelineId);
        }
    }
}
