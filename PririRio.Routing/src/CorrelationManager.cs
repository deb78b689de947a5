/*
 * Keeps pending request/response correlations in two concurrent dictionaries, one inbound and one
 * outbound, keyed by the message's CorrelationId. Starting a correlation stores the waiting
 * message context inside a TimeoutHelper armed with Configuration.CorrelationTimeoutMs. Satisfying
 * a correlation removes the entry, completes the helper and copies the response onto the stored
 * context. If the timer fires first, the timeout callback removes the entry itself, attaches a
 * TimeoutException and hands the context to the queue manager's exception queue. Because
 * ConcurrentDictionary.TryRemove gives an entry to one caller only, whichever of the satisfy,
 * remove or timeout paths removes it first is the one that handles it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using PririRio.Configuration.Interfaces;
using PririRio.DataContracts;
using PririRio.Messages.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Threading;
using PririRio.Utilities;
using PririRio.Logging.Interfaces;

namespace PririRio.Routing
{
	public class CorrelationManager : ICorrelationManager
	{
		/// <summary>
		/// Entries are added by TryStartInboundCorrelation and leave by
		/// TrySatisfyInboundCorrelation, TryRemoveInboundCorrelation or the timeout callback.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, TimeoutHelper<IMessageContext>> InboundCorrelationDictionary;
		/// <summary>
		/// Entries are added by TryStartOutboundCorrelation and leave by
		/// TrySatisfyOutboundCorrelation or the timeout callback.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, TimeoutHelper<IMessageContext>> OutboundCorrelationDictionary;

		public CorrelationManager(ILogger logger,
            IQueueManager queueManager, 
            IInternalConfiguration configuration)
		{
		    Logger = logger;
            QueueManager = queueManager;
		    Configuration = configuration;
			InboundCorrelationDictionary = new ConcurrentDictionary<Guid, TimeoutHelper<IMessageContext>>();
			OutboundCorrelationDictionary = new ConcurrentDictionary<Guid, TimeoutHelper<IMessageContext>>();
		}

        #region Properties

        private ILogger Logger { get; set; }
        private IQueueManager QueueManager { get; set; }
        private IInternalConfiguration Configuration { get; set; }

        #endregion

        // If returns false, no correlation started, continue processing
        public bool TryStartInboundCorrelation(IMessageContext messageContext)
		{
			// An inbound correlation starts only for a context with no routing headers yet; a
			// context that already carries headers gets false and nothing is tracked.
			if (!messageContext.RoutingHeaders.IsNullOrEmpty())
			{
				return false;
			}

			Logger.LogDebug(MethodBase.GetCurrentMethod(), "CorrelationManager - Starting inbound correlation for {0}", messageContext);

			// Start correlating
            var timeoutPropTimeoutHelper = new TimeoutHelper<IMessageContext>((eventContext, timedOut) => TryRemoveAfterTimeout(eventContext, timedOut, InboundCorrelationDictionary), messageContext,
                                                       Configuration.CorrelationTimeoutMs);
            
			// A second start with the same CorrelationId replaces the stored helper with the new
			// one instead of failing.
			InboundCorrelationDictionary.AddOrUpdate(messageContext.ProcessingData.CorrelationId,
				timeoutPropTimeoutHelper,
				(id, tp) => timeoutPropTimeoutHelper);

			return true;
		}

		// If returns false, no correlation started, continue processing
		public bool TryStartOutboundCorrelation(IMessageContext messageContext)
		{
			// Only contexts whose endpoint reports IsCorrelatedSubscriberEndpoint are tracked; all
			// others return false so the caller keeps processing.
			if (!messageContext.IsCorrelatedSubscriberEndpoint())
			{
				return false;
			}
            
			Logger.LogDebug(MethodBase.GetCurrentMethod(), "CorrelationManager - Starting outbound correlation for {0}", messageContext);

			// Start correlating
            var timeoutPropTimeoutHelper = new TimeoutHelper<IMessageContext>((eventContext, timedOut) => TryRemoveAfterTimeout(eventContext, timedOut, OutboundCorrelationDictionary), messageContext,
                                                       Configuration.CorrelationTimeoutMs);

			OutboundCorrelationDictionary.AddOrUpdate(messageContext.ProcessingData.CorrelationId,
                timeoutPropTimeoutHelper,
                (id, tp) => timeoutPropTimeoutHelper);

			return true;
		}


		public bool TrySatisfyInboundCorrelation(IMessageContext messageContext, out IMessageContext correlatedMessageContext)
		{
			correlatedMessageContext = null;

			TimeoutHelper<IMessageContext> timeoutHelper;
			// An unknown CorrelationId, or one already removed by the timeout callback, lands here
			// and only logs a warning.
			if (!InboundCorrelationDictionary.TryRemove(messageContext.ProcessingData.CorrelationId, out timeoutHelper))
			{
                Logger.LogWarning(MethodBase.GetCurrentMethod(), "Unknown CorrelationId for {0}", messageContext);
				return false;
			}

			// Complete the timeout
			timeoutHelper.Complete();
			// The returned context is the one stored when the correlation started, not the
			// response context that was passed in.
			correlatedMessageContext = timeoutHelper.State;

			// A timed-out inbound correlation still returns true, so the caller gets the original
			// context carrying a TimeoutException and no response.
			if (timeoutHelper.IsTimedOut)
			{
				correlatedMessageContext.Exception = new TimeoutException("No response was produced within the specified timeout.");
				return true;
			}

            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Satisfying inbound correlation for {0}", correlatedMessageContext);

			// Only the first routing header of the response context is copied back; FirstOrDefault
			// yields null when it has none.
			correlatedMessageContext.SetRoutingHeader(messageContext.RoutingHeaders.FirstOrDefault());
			correlatedMessageContext.ResponseMessage = messageContext.ResponseMessage;
			correlatedMessageContext.ProcessingData.MessageDirection = MessageDirectionEnum.InboundResponse;
			return true;

		}

		public bool TrySatisfyOutboundCorrelation(IMessageContext messageContext, out IMessageContext correlatedMessageContext)
		{
			correlatedMessageContext = null;

			TimeoutHelper<IMessageContext> timeoutHelper;
			if (!OutboundCorrelationDictionary.TryRemove(messageContext.ProcessingData.CorrelationId, out timeoutHelper))
			{
                Logger.LogWarning(MethodBase.GetCurrentMethod(), "Unknown CorrelationId for {0}", messageContext);
				return false;
			}

			// Complete the timeout
			timeoutHelper.Complete();
			correlatedMessageContext = timeoutHelper.State;

			// Unlike the inbound path, a timed-out outbound correlation returns false, although
			// correlatedMessageContext is still set and carries the TimeoutException.
			if (timeoutHelper.IsTimedOut)
			{
				correlatedMessageContext.Exception = new TimeoutException("No response was produced within the specified timeout.");
				return false;
			}
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Satisfying outbound correlation for {0}", correlatedMessageContext);

			correlatedMessageContext.ResponseMessage = messageContext.ResponseMessage;
			correlatedMessageContext.ProcessingData.MessageDirection = MessageDirectionEnum.OutboundResponse;
			return true;
		}

		/// <summary>
		/// Cancels a pending inbound correlation without producing a response; returns false when
		/// no entry exists for the CorrelationId.
		/// </summary>
		public bool TryRemoveInboundCorrelation(IMessageContext messageContext)
		{
			TimeoutHelper<IMessageContext> timeoutHelper;
			if (!InboundCorrelationDictionary.TryRemove(messageContext.ProcessingData.CorrelationId, out timeoutHelper))
			{
				return false;
			}

			// Completing stops the timeout.
			timeoutHelper.Complete();
			return true;
		}

        /// <summary>
        /// Shared timeout callback for both dictionaries. Callbacks that are not timeout events are
        /// ignored. When the entry is still present it is removed, the stored context gets a
        /// TimeoutException and is sent to the exception queue. When a satisfy or remove call got
        /// there first, TryRemove fails and nothing happens.
        /// </summary>
        private void TryRemoveAfterTimeout(IMessageContext messageContext,
            bool isTimedOutEvent,
            ConcurrentDictionary<Guid, TimeoutHelper<IMessageContext>> dict)
        {
            if (!isTimedOutEvent)
            {
                return;
            }

            TimeoutHelper<IMessageContext> timeoutHelper;
            if (dict.TryRemove(messageContext.ProcessingData.CorrelationId,
                out timeoutHelper))
            {
                if (!timeoutHelper.IsTimedOut)
                {
                    // should never happen
                    Logger.LogWarning(MethodBase.GetCurrentMethod(), "Impossible: Dictionary entry was removed after timeout, but TimeoutHelper.IsTimedOut was false");
                }

                var timedOutMessageContext = timeoutHelper.State;
                timedOutMessageContext.Exception = new TimeoutException("No response was produced within the specified timeout.");

                // Throws InvalidOperationException if QueueManager.Register has not run yet,
                // because the exception queue does not exist until then.
                QueueManager.ProcessException(timedOutMessageContext);
            }
        }
	}
}
