/*
 * A pipeline, identified by Id, that processes a message and returns the message that continues
 * on.
 */
using System.ServiceModel.Channels;
using PririRio.PipelineComponent.Interfaces;

namespace PririRio.Pipeline.Interfaces
{
    public interface IPipeline
    {
        string Id { get; }
        Message Execute(Message message, IPipelineContext pipelineContext);
    }
}
