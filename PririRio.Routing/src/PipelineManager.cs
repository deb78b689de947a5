/*
 * Runs WCF messages through the pipeline for one of four directions. Requests and responses on the
 * publisher side are keyed by receive port detail, and those on the subscriber side by
 * subscription detail. Each public method asks the pipeline factory for a pipeline and passes it
 * to Execute. Execute returns the message unchanged when the factory gives null and otherwise runs
 * the pipeline with a fresh pipeline context. A subscription-configuration-changed event makes the
 * factory reinitialize with both the subscriber and publisher configuration.
 */
using System;
using System.Reflection;
using System.ServiceModel.Channels;
using PririRio.Logging.Interfaces;
using PririRio.DataContracts;
using PririRio.Messages.Interfaces;
using PririRio.Pipeline.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.Routing
{
	public class PipelineManager : IPipelineManager
	{
		#region Properties

		public PipelineManager(ILogger logger,
			IPerformanceCounterFactory performanceCounterFactory,
			IMessageFactory messageFactory,
			IQueueManager queueManager,
			ISubscriptionConfigurationManager subscriptionConfigurationManager,
			IPipelineFactory pipelineFactory)
		{
            Logger = logger;
            PerformanceCounterFactory = performanceCounterFactory;
            MessageFactory = messageFactory;
            QueueManager = queueManager;
            PipelineFactory = pipelineFactory;
			subscriptionConfigurationManager.OnSubscriptionConfigurationChanged += subscriptionConfigurationManager_OnSubscriptionConfigurationChanged;
		}

        private ILogger Logger { get; set; }
        private IPerformanceCounterFactory PerformanceCounterFactory { get; set; }
        private IMessageFactory MessageFactory { get; set; }
        private IQueueManager QueueManager { get; set; }
		private IPipelineFactory PipelineFactory { get; set; }

        #endregion

		/// <summary>
		/// No lock is taken here, so any coordination between reinitialization and Execute calls
		/// already in progress is left to the pipeline factory. Errors are logged and never reach
		/// the event raiser.
		/// </summary>
		private void subscriptionConfigurationManager_OnSubscriptionConfigurationChanged(object sender, SubscriptionConfigurationChangedEventArgs e)
		{
			try
			{
				PipelineFactory.Reinitialize(e.SubscriberConfiguration, e.PublisherConfiguration);
			}
			catch (Exception ex)
			{
				Logger.LogError(MethodBase.GetCurrentMethod(), ex.ToString());
			}
		}
		
        #region Process Requests and Responses

		public Message ProcessInboundRequest(Message message, ReceivePortDetail receivePortDetail)
		{
            var pipeline = PipelineFactory.CreateInboundRequestPipeline(receivePortDetail);
            return Execute(pipeline, message);
		}

		public Message ProcessOutboundResponse(Message message, ReceivePortDetail receivePortDetail)
		{
            var pipeline = PipelineFactory.CreateOutboundResponsePipeline(receivePortDetail);
            return Execute(pipeline, message);
		}

		public Message ProcessOutboundRequest(Message message, SubscriptionDetail subscriptionDetail)
		{
            var pipeline = PipelineFactory.CreateOutboundRequestPipeline(subscriptionDetail);
            return Execute(pipeline, message);
		}

		public Message ProcessInboundResponse(Message message, SubscriptionDetail subscriptionDetail)
		{
            var pipeline = PipelineFactory.CreateInboundResponsePipeline(subscriptionDetail);
		    return Execute(pipeline, message);
		}
		
	    private Message Execute(IPipeline pipeline, Message message)
	    {
            // A missing pipeline is a pass-through, not an error: the input message comes back as
            // is.
            if (pipeline == null)
            {
                Logger.LogDebug(MethodBase.GetCurrentMethod(), "No pipeline specified for Message with action {0}",
                    message.Headers.Action);
                return message;
            }
            if (message == null)
            {
                throw new InvalidOperationException("No input message specified.");
            }

            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Executing pipeline {0} for message with action {1}", pipeline.Id, message.Headers.Action);
            // Each execution gets its own context, created by the factory from the message being
            // processed.
            var pipelineContext = PipelineFactory.CreatePipelineContext(message);

            var result = pipeline.Execute(message, pipelineContext);
            return result;

	    }

	    #endregion
	}
}
