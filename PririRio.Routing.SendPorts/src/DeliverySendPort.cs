/*
 * Delivers a message context to the destination of its first routing header, or marks it End and
 * requeues it when there is none. With a destination, it builds a service-model message for the
 * client's message version, runs the outbound pipeline and starts the send inside a transaction
 * scope, then attaches two continuations. One handles a completed send (fault, two-way response or
 * one-way end), the other a faulted send. The operation counter and the client are finished by
 * whichever continuation runs, or by the catch block on a synchronous failure.
 */
using System;
using System.Linq;
using PririRio.Routing.Interfaces;
using PririRio.DataContracts;
using PririRio.Exceptions;
using System.Reflection;
using System.Threading.Tasks;
using PririRio.PerformanceCounters.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.Messages.Interfaces;

namespace PririRio.Routing.SendPorts
{
	public class DeliverySendPort : IMessageProcessor
	{
		// static configuration by magic string:
		private const string OperationCounterName = "DeliverMessage";

		public DeliverySendPort(ILogger   logger,
									IPerformanceCounterFactory performanceCounterFactory,
									IMessageFactory            messageFactory,
		                            IPipelineManager pipelineManager,
									IQueueManager              queueManager,
		                            ITransportManager transportManager)
		{

			Logger                    = logger;
			PerformanceCounterFactory = performanceCounterFactory;
			MessageFactory            = messageFactory;
			PipelineManager           = pipelineManager;
			QueueManager              = queueManager;
			TransportManager          = transportManager;
		}

		private ILogger                    Logger                    { get; set; }
		private IPerformanceCounterFactory PerformanceCounterFactory { get; set; }
		private IMessageFactory            MessageFactory            { get; set; }
		private IPipelineManager           PipelineManager           { get; set; }
		private IQueueManager              QueueManager              { get; set; }
		private ITransportManager          TransportManager          { get; set; }

		public MessageProcessorEnum ProcessingStep
		{
			get
			{
				return MessageProcessorEnum.DeliverySendPort;
			}
		}

		public void ProcessMessage(IMessageContext messageContext)
		{
			Logger.LogDebug(MethodBase.GetCurrentMethod(), "{0}", messageContext);

			// The counter starts before the try so the catch can abort it; completion is left to
			// the continuations because the send finishes asynchronously.
			var oc = PerformanceCounterFactory.CreateOperationCounter(DeliverySendPort.OperationCounterName);
			oc.Start();
			// Declared outside the try so the catch and both continuations can dispose it; it
			// stays null if the failure comes before GetOrCreateClient returns, which the
			// null-conditional dispose allows.
			PririRio.Transport.Interfaces.ITransport client = null;
			try
			{
				// Only the first header is used; an empty RoutingHeaders makes First throw
				// InvalidOperationException, which reaches the catch below.
				var routingHeader = messageContext.RoutingHeaders.First();
				var endpoint = routingHeader.DestinationEndpoint;
				if(endpoint == null)
				{
					// no destination, so we are at the final stop in the bus:
					messageContext.ProcessingData.MessageDirection = MessageDirectionEnum.End;
					QueueManager.ProcessMessage(messageContext);
					return;
				}
				else
				{
					// A message with a destination must not be in the InboundRequest, InboundResponse
					// or End direction at this point; one that is throws a RoutingException.
					if(messageContext.ProcessingData.MessageDirection == MessageDirectionEnum.InboundRequest
					   || messageContext.ProcessingData.MessageDirection == MessageDirectionEnum.InboundResponse
					   || messageContext.ProcessingData.MessageDirection == MessageDirectionEnum.End)
						throw new RoutingException("Unexpected MessageDirection of message being delivered by DeliverySendPort.");
				}

				// The client's MessageVersion is read next, so the message envelope matches this
				// transport.
				client = TransportManager.GetOrCreateClient(endpoint);

				var message = MessageFactory.CreateServiceModelMessage(messageContext,
												                       routingHeader,
																	   client.MessageVersion,
				                                                       false,
				                                                       endpoint.IsCorrelated);
		
				Task<System.ServiceModel.Channels.Message> task = null;

				// The pipeline and the start of the send run under the endpoint's scope option; an
				// exception in either skips Complete, so the scope is disposed without completing.
				using(var transactionScope = messageContext.CreateTransactionScope(endpoint.TransactionScopeOption))
				{
					message = PipelineManager.ProcessOutboundRequest(message, routingHeader.SubscriptionDetail);

					Logger.LogDebug(MethodBase.GetCurrentMethod(), "SENDING to {0}: {1}", endpoint.Address, messageContext);

					// Only the start of the send happens inside the scope; its task finishes later
					// and is handled by the continuations below.
					task = client.StartTransportMessage(message);

					transactionScope.Complete();
				}

				// Runs only when the send task ran to completion; a faulted send is handled by the
				// second continuation instead.
				task.ContinueWith(t =>
				                  {
				                  	try
				                  	{
				                  		// A completed send can still carry a fault reply; that
				                  		// reply is wrapped in a fault context and sent to
				                  		// exception handling rather than treated as a response.
				                  		if (t.Result != null && t.Result.IsFault)
				                  		{
											Logger.LogError(MethodBase.GetCurrentMethod(), "SENDING FAILED (fault) to {0}: {1}", endpoint.Address, messageContext);

				                  			var faultMessageContext = MessageFactory.CreateFaultMessageContext(messageContext, t.Result);
											QueueManager.ProcessException(faultMessageContext);
				                  		}
				                  		else
				                  		{
											// A two-way endpoint needs a reply; a null result
											// throws DeliveryException, which the catch below
											// stores on the context.
											if (endpoint.ExchangeType == ExchangeTypeEnum.TwoWayRequestResponse)
				                  			{
												if (t.Result == null)
                                                {
                                                    Logger.LogError(MethodBase.GetCurrentMethod(), "SENDING FAILED (no result) to {0}: {1}", endpoint.Address, messageContext);
                                                    throw new DeliveryException("No response received on TwoWayRequestResponse Endpoint.");
                                                }

                                                Logger.LogDebug(MethodBase.GetCurrentMethod(), "SENDING SUCCEEDED to {0}: {1}", endpoint.Address, messageContext);

                                                // The reply goes through the inbound pipeline with
                                                // the same subscription detail, then is queued as a
                                                // new context derived from the original.
                                                var response = PipelineManager.ProcessInboundResponse(t.Result, routingHeader.SubscriptionDetail);

					                  			var responseMessageContext = MessageFactory.CreateResponseMessageContext(messageContext, response);
					                  			QueueManager.ProcessMessage(responseMessageContext);
				                  			}
				                  			else
				                  			{
				                  				// no response, so we are at the final stop in the bus:
					                  			messageContext.ProcessingData.MessageDirection = MessageDirectionEnum.End;
					                  			QueueManager.ProcessMessage(messageContext);
				                  			}
				                  		}	
				                  	}
				                  	catch(Exception ex)
				                  	{
				                  		// Any failure in this continuation, including
				                  		// DeliveryException, is recorded on the original context
				                  		// before exception handling.
				                  		messageContext.Exception = ex;
				                  		QueueManager.ProcessException(messageContext);
				                  	}
				                  	finally 
				                  	{
				                  		oc.Complete();
				                  		// The client is this delivery's own: closing it ends
				                  		// its session at the subscriber.
				                  		(client as IDisposable)?.Dispose();
				                  	}								
				                  }, TaskContinuationOptions.OnlyOnRanToCompletion);

                // Runs only when the send task faulted; t.Exception is the AggregateException that
                // wraps the send error.
                task.ContinueWith(t =>
                                  {
                                  	try
                                  	{
                                  		Logger.LogError(MethodBase.GetCurrentMethod(), "SENDING FAILED to {0}: {1}; EXCEPTION: {2}", endpoint.Address, messageContext.ToString(), t.Exception.ToString());

                                  		messageContext.Exception = t.Exception;
                                  		QueueManager.ProcessException(messageContext);
                                  	}
                                  	catch{}
                                  	finally 
                                  	{
                                  		oc.Complete();
                                  		(client as IDisposable)?.Dispose();
                                  	}								
                                  }, TaskContinuationOptions.OnlyOnFaulted);
			}
			catch
			{
				// This is reached only by synchronous failures, before either continuation has
				// been attached; the delivery's own client is closed here then.
				oc.Abort();
				(client as IDisposable)?.Dispose();
				// A bare throw rethrows the original exception to the caller with its stack trace.
				throw;
			}
		}
	}
}
