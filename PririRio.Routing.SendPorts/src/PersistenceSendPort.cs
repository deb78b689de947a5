/*
 * Persists a message context by sending one persistence message per routing header to a store
 * endpoint chosen by its direction. Contexts with an exception are aborted and End contexts are
 * ignored, both before the counter starts. The sends start inside a transaction scope; a
 * continuation then waits for every send and either marks the context End and requeues it or
 * records the exception. The counter is completed in that continuation, or aborted on a
 * synchronous failure.
 */
using System;
using System.ServiceModel.Channels;
using PririRio.Routing.Interfaces;
using PririRio.Logging.Interfaces;
using System.Reflection;
using PririRio.DataContracts;
using System.Collections.Generic;
using System.Threading.Tasks;
using PririRio.PerformanceCounters.Interfaces;
using PririRio.Messages.Interfaces;

namespace PririRio.Routing.SendPorts
{
	public class PersistenceSendPort : IMessageProcessor
	{
		// static configuration by magic string:
		private const string OperationCounterName = "PersistMessage";

		public PersistenceSendPort(ILogger                         logger,
									IPerformanceCounterFactory     performanceCounterFactory,
									IMessageFactory                messageFactory,
		                            IQueueManager                  queueManager,
		                            ITransportManager              transportManager,
			                        IPersistenceSendPortConfiguration persistenceSendPortConfiguration)
		{
			Logger = logger;
			PerformanceCounterFactory = performanceCounterFactory;
			MessageFactory = messageFactory;
			QueueManager = queueManager; 
			TransportManager = transportManager;
			Configuration = persistenceSendPortConfiguration;
		}

		private ILogger                    Logger                    { get; set; }
		private IPerformanceCounterFactory PerformanceCounterFactory { get; set; }
		private IMessageFactory            MessageFactory            { get; set; }
		private IQueueManager              QueueManager              { get; set; }
		private ITransportManager          TransportManager          { get; set; }
		private IPersistenceSendPortConfiguration Configuration      { get; set; }

		/// <summary>
		/// Only InboundRequest (request endpoint) and InboundResponse (reply endpoint) have a store
		/// endpoint. Any other direction throws ArgumentException.
		/// </summary>
		private EndpointInfo GetDestinationEndpoint(IMessageContext messageContext)
		{
			switch(messageContext.ProcessingData.MessageDirection)
			{
				case MessageDirectionEnum.InboundRequest:
					return Configuration.RequestEndpoint;
				case MessageDirectionEnum.InboundResponse:
					return Configuration.ReplyEndpoint;
				default:
					throw new ArgumentException("Invalid MessageDirection.");
			}
		}

		public MessageProcessorEnum ProcessingStep
		{
			get
			{
				return MessageProcessorEnum.PersistenceSendPort;
			}
		}

		public void ProcessMessage(IMessageContext messageContext)
		{
			Logger.LogDebug(MethodBase.GetCurrentMethod(), "{0}", messageContext);

			// A context that already failed is aborted here, before anything is sent or counted.
			if (messageContext.Exception != null)
			{
				messageContext.Abort();
				return;
			}

			if(messageContext.ProcessingData.MessageDirection == MessageDirectionEnum.End)
					return; 

			var oc = PerformanceCounterFactory.CreateOperationCounter(PersistenceSendPort.OperationCounterName);
			oc.Start();
			try
			{
				// A direction other than InboundRequest or InboundResponse throws
				// ArgumentException, which the catch below rethrows after aborting the counter.
				var endpoint = GetDestinationEndpoint(messageContext);

				// One client serves every header, because the endpoint depends only on the
				// direction.
				var client = TransportManager.GetOrCreateClient(endpoint);

				var tasks = new List<Task>();

				using(var transactionScope = messageContext.CreateTransactionScope(endpoint.TransactionScopeOption))
				{
					foreach (var routingHeader in messageContext.RoutingHeaders)
					{
						// Each header gets its own message to the same endpoint; for example,
						// three headers give three sends and three tasks.
						var message = MessageFactory.CreatePersistenceMessage(messageContext,
						                                                      routingHeader,
						                                                      client.MessageVersion);
						Logger.LogDebug(MethodBase.GetCurrentMethod(), "SENDING to {0}: {1}", endpoint.Address, messageContext);
						
						var task = client.StartTransportMessage(message);
						tasks.Add(task);
					}
					transactionScope.Complete();
				}

				// With no routing headers the array is empty, and ContinueWhenAll throws
				// ArgumentException for an empty array, which reaches the catch below.
				var tasksArray = tasks.ToArray();

				// The continuation runs once every task has finished, whatever each outcome.
				Task.Factory.ContinueWhenAll(tasksArray, _ =>
				                                         {
				                                         	try 
				                                         	{
				                                         		// WaitAll rethrows as an AggregateException if any
				                                         		// send faulted or was canceled; this is how a single
				                                         		// failed send is detected.
				                                         		Task.WaitAll(tasksArray);
																Logger.LogDebug(MethodBase.GetCurrentMethod(), "SENDING SUCCEEDED to {0}: {1}", endpoint.Address, messageContext);
				                                         		// The message becomes End only when every send
				                                         		// succeeded. One failure sends the whole context to
				                                         		// exception handling.
				                                         		messageContext.ProcessingData.MessageDirection = MessageDirectionEnum.End;
				                                         
				                                         		QueueManager.ProcessMessage(messageContext);
				                                         	}
				                                         	catch (Exception ex)
				                                         	{
																Logger.LogError(MethodBase.GetCurrentMethod(), "SENDING FAILED to {0}: {1}; EXCEPTION: {2}", endpoint.Address, messageContext, ex);

				                                         		// The stored exception is the AggregateException,
				                                         		// which holds each failed send's error.
				                                         		messageContext.Exception = ex;
				                                         		QueueManager.ProcessException(messageContext);
				                                         	}
				                                         	finally 
				                                         	{
				                                         		oc.Complete();
				                                         	}
				                                         });
			}
			catch
			{
				// Reached only by synchronous failures, before the continuation is attached; the
				// bare throw keeps the original exception.
				oc.Abort();
				throw;
			}
		}
	}
}
