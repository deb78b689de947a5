/*
 * Contracts for one pipeline step: a component runs on a message with a shared context, configured
 * by keyed settings and an action check.
 */
using System.ServiceModel.Channels;
using PririRio.Messages.Interfaces;

namespace PririRio.PipelineComponent.Interfaces
{
    public interface IPipelineComponent
    {
        IPipelineComponentConfiguration Configuration { get; }
        Message Execute(Message message, IPipelineContext pipelineContext);
    }

    public interface IPipelineComponentConfiguration
    {
        string Id { get; }
        string this[string key] { get; }
        /// <summary>
        /// Decides by the message's action whether this component runs.
        /// </summary>
        bool ShouldProcessMessage(string action);
    }

    public interface IPipelineContext
    {
        IMessageFactory MessageFactory { get; }
    }
}
