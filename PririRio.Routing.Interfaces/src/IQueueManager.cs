/*
 * Declares a queue with three lanes, for messages, exceptions and retries; Register takes one
 * callback per lane, each receiving a message context.
 */
using PririRio.Messages.Interfaces;

using System;

namespace PririRio.Routing.Interfaces {
	public interface IQueueManager {
		void Register(Action<IMessageContext> dequeueMessageAction, Action<IMessageContext> dequeueExceptionAction, Action<IMessageContext> dequeueRetryAction );
		void ProcessMessage(IMessageContext messageContext);
		void ProcessException(IMessageContext messageContext);
		void ProcessRetry(IMessageContext messageContext);
	}
}
