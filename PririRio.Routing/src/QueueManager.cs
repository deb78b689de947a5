/*
 * Owns three queues of message contexts: processing, exception and retry. Register must run before
 * any Process method, because it creates each queue through the queue factory with its counter
 * name and dequeue callback. Calling ProcessMessage, ProcessException or ProcessRetry before that
 * throws InvalidOperationException. Calling Register again replaces all three queues.
 */
using System;
using PririRio.Logging.Interfaces;
using PririRio.Exceptions;
using PririRio.Messages.Interfaces;
using PririRio.Queueing.Interfaces;
using PririRio.Routing.Interfaces;

namespace PririRio.Routing
{
	public class QueueManager : IQueueManager
	{
        /// <summary>
        /// Each name is passed to CreateQueue for the matching queue.
        /// </summary>
        private const string ProcessingQueueCounterName = "Routing.Queue.Processing";
        private const string RetryQueueCounterName = "Routing.RetryQueue.Processing";
        private const string ErrorQueueCounterName = "Routing.ErrorQueue.Processing";

        public QueueManager(ILogger logger, IQueueFactory queueFactory)
		{
			QueueFactory = queueFactory;
		}

        #region Properties

        private ILogger Logger { get; set; }
        private IQueueFactory QueueFactory { get; set; }

        private IQueue<IMessageContext> MessageQueue { get; set; }
        private IQueue<IMessageContext> ExceptionQueue { get; set; }
        private IQueue<IMessageContext> RetryQueue { get; set; }

		#endregion

		/// <summary>
		/// Each callback runs for items taken from its own queue: normal messages, exception
		/// contexts such as timed-out correlations, and retries.
		/// </summary>
		public void Register(Action<IMessageContext> dequeueMessageAction, 
			Action<IMessageContext> dequeueExceptionAction,
			Action<IMessageContext> dequeueRetryAction)
		{
            // The lambdas read the callbacks when an item is dequeued, so each queue calls the
            // action passed in this call.
            MessageQueue = QueueFactory.CreateQueue<IMessageContext>(ProcessingQueueCounterName, t => dequeueMessageAction(t));
            ExceptionQueue = QueueFactory.CreateQueue<IMessageContext>(ErrorQueueCounterName, t => dequeueExceptionAction(t));
            RetryQueue = QueueFactory.CreateQueue<IMessageContext>(RetryQueueCounterName, t => dequeueRetryAction(t));
		}

		#region Queueing Actions

		/// <summary>
		/// This is the queue that evaluation results and discarded contexts from the evaluation
		/// manager go into.
		/// </summary>
		public void ProcessMessage(IMessageContext messageContext)
		{
			if (MessageQueue == null)
			{
				throw new InvalidOperationException("MessageQueue has not been created yet.");
			}

            MessageQueue.Enqueue(messageContext);
		}

		public void ProcessException(IMessageContext messageContext)
		{
			if (ExceptionQueue == null)
			{
				throw new InvalidOperationException("ExceptionQueue has not been created yet.");
			}
			ExceptionQueue.Enqueue(messageContext);
		}

		public void ProcessRetry(IMessageContext messageContext)
		{
			if (RetryQueue == null)
			{
				throw new InvalidOperationException("RetryQueue has not been created yet.");
			}
			RetryQueue.Enqueue(messageContext);
		}

		#endregion
	}
}
