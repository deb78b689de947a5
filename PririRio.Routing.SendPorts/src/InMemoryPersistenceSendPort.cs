using System;
using System.ServiceModel.Channels;
using PririRio.Configuration.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Logging.Interfaces;
using System.Reflection;
using PririRio.PerformanceCounters.Interfaces;
using PririRio.DataContracts;
using PririRio.Messages.Interfaces;

namespace PririRio.Routing.SendPorts
{
	public class InMemoryPersistenceSendPort : IMessageProcessor
	{
		// static configuration by magic string:
		private const string OperationCounterName = "PersistMessage";

		public InMemoryPersistenceSendPort(ILogger                              logger,
											IPerformanceCounterFactory              performanceCounterFactory,
											IInternalConfiguration                  configuration,
											IMessageFactory                         messageFactory,
		                                   IQueueManager                           queueManager)
		{
			Logger = logger;
			PerformanceCounterFactory = performanceCounterFactory;
			Configuration = configuration;
			MessageFactory             = messageFactory;
			QueueManager               = queueManager;
		}

		private ILogger                        Logger                    { get; set; }
		private IPerformanceCounterFactory     PerformanceCounterFactory { get; set; }
		private IInternalConfiguration         Configuration             { get; set; }
		private IMessageFactory                MessageFactory            { get; set; }
		private IQueueManager                  QueueManager              { get; set; }

		public MessageProcessorEnum ProcessingStep
		{
			get
			{
				return MessageProcessorEnum.PersistenceSendPort;
			}
		}

		/// <summary>
		/// Fans a message out into one new context per routing header, then marks the original as
		/// End.
		/// </summary>
		public void ProcessMessage(IMessageContext messageContext)
		{
			Logger.LogDebug(MethodBase.GetCurrentMethod(), "{0}", messageContext);

			var oc = PerformanceCounterFactory.CreateOperationCounter(InMemoryPersistenceSendPort.OperationCounterName);
			oc.Start();
			try
			{
				// A message at End has nothing left to persist.
				if(messageContext.ProcessingData.MessageDirection == MessageDirectionEnum.End)
					return; 

				// A message that already failed goes to retry instead of being fanned out again.
				if(messageContext.Exception != null)
				{
					QueueManager.ProcessRetry(messageContext);
					return;
				}

				// Moves the direction to the next enum member (InboundRequest to OutboundRequest,
				// InboundResponse to OutboundResponse), which the copies below take over; so this
				// depends on the order of MessageDirectionEnum.
				messageContext.ProcessingData.MessageDirection++;
				foreach (var routingHeader in messageContext.RoutingHeaders)
				{
					// Transient defaults are filled in only where the subscription left the value
					// unset.
					if(!routingHeader.SubscriptionDetail.DeliveryAttemptIntervalSecs.HasValue)
						routingHeader.SubscriptionDetail.DeliveryAttemptIntervalSecs = Configuration.DefaultTransientDeliveryAttemptIntervalSecs;
					if(!routingHeader.SubscriptionDetail.MaxDeliveryAttemptCount.HasValue)
						routingHeader.SubscriptionDetail.MaxDeliveryAttemptCount = Configuration.DefaultTransientMaxDeliveryAttemptCount;

					// Each header gets its own copy of the processing data, so the fanned-out
					// contexts do not share state.
					routingHeader.ProcessingData = new ProcessingData(messageContext.ProcessingData);

					var newMessageContext = MessageFactory.CreateMessageContext(messageContext.Message.Message, routingHeader);
					QueueManager.ProcessMessage(newMessageContext);
				}

				// Marked End only after every copy has been queued. An exception part-way
				// leaves the original in its incremented direction.
				messageContext.ProcessingData.MessageDirection = MessageDirectionEnum.End;

				QueueManager.ProcessMessage(messageContext);
			}
			catch 
			{
				oc.Abort();
				throw;
			}
			finally
			{
				oc.Complete();
			}
		}
	}
}
