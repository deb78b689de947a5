/*
 * Builds pipelines for the four legs of an exchange: inbound and outbound requests and responses.
 */
using System.ServiceModel.Channels;
using PririRio.DataContracts;
using PririRio.PipelineComponent.Interfaces;

namespace PririRio.Pipeline.Interfaces
{
    public interface IPipelineFactory
    {
        /// <summary>
        /// Takes the subscriber and publisher configurations together.
        /// </summary>
        void Reinitialize(SubscriberConfiguration subscriberConfiguration, PublisherConfiguration publisherConfiguration);
        IPipelineContext CreatePipelineContext(Message message);
        /// <summary>
        /// Receive-port details serve the publisher-facing legs; subscription details serve the
        /// subscriber-facing ones.
        /// </summary>
        IPipeline CreateInboundRequestPipeline(ReceivePortDetail receivePortDetail);
        IPipeline CreateOutboundRequestPipeline(SubscriptionDetail subscriptionDetail);
        IPipeline CreateInboundResponsePipeline(SubscriptionDetail subscriptionDetail);
        IPipeline CreateOutboundResponsePipeline(ReceivePortDetail receivePortDetail);
    }
}
