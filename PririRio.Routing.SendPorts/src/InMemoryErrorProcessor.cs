/*
 * Handles failed contexts at the error step: it logs the context with its exception, then aborts
 * the context, so nothing is retried or requeued.
 */
using PririRio.Routing.Interfaces;
using PririRio.Logging.Interfaces;
using System;
using System.Reflection;
using PririRio.Messages.Interfaces;

namespace PririRio.Routing.SendPorts
{
	public class InMemoryErrorProcessor : IMessageProcessor
	{
		public InMemoryErrorProcessor(ILogger logger)
		{
			Logger = logger;
		}
		
		public MessageProcessorEnum ProcessingStep
		{
			get
			{
				return MessageProcessorEnum.ErrorManager;
			}
		}

		public void ProcessMessage(IMessageContext messageContext)
        {
			Logger.LogError(MethodBase.GetCurrentMethod(), "ERROR for {0}:{1}{2}", messageContext, Environment.NewLine, messageContext.Exception);

        	messageContext.Abort();
		}

		public ILogger Logger {get;set;}
	}
}
