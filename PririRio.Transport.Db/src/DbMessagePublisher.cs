/*
 * Polls the message repository on a timer and feeds each dequeued queue entry back into the
 * routing pipeline. Enable and Disable start and stop the timer under a lock, and each tick claims
 * a guard flag and fetches a batch of entries asynchronously. For each entry the message is
 * rebuilt by streaming its stored fragments through ReadableDechunkingStream, then wrapped in a
 * context carrying the entry id and attempt count, moved to its next direction and handed to the
 * queue manager. A tick that arrives while a batch is still being handled is skipped.
 */
namespace PririRio.Transport.Db
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ServiceModel.Channels;
    using System.Threading;
    using System.Xml;

    using DataContracts;
    using Logging.Interfaces;
    using MessageRepository.Interfaces;
    using Messages.Interfaces;
    using PerformanceCounters.Interfaces;
    using Routing.Interfaces;
    using Utilities;

    public class DbMessagePublisher : IMessagePublisher
    {
        /// <summary>
        /// Property key under which the queue entry id travels in the message context;
        /// DbMessageProcessor reads it to complete or roll back the entry.
        /// </summary>
        public const string QueueEntryIdKey = "QueueEntryId";
        const string OperationCounterName = "PublishMessage";

        /// <summary>
        /// Shared by every rebuilt message; CloseInput is set to false in the constructor, so
        /// readers created from it leave the dechunking stream open.
        /// </summary>
        readonly XmlReaderSettings XmlReaderSettings = new XmlReaderSettings();
        readonly object _enabledLock = new object();
        /// <summary>
        /// Built on first use by Enable or Disable; isThreadSafe makes concurrent first accesses
        /// produce a single Timer.
        /// </summary>
        readonly Lazy<Timer> _pollTimer;

        bool _enabled;
        /// <summary>
        /// 0 when no poll is in progress, 1 while one is; set by PollTimerCallback with
        /// CompareExchange and cleared when DequeueAndProcessAsync finishes.
        /// </summary>
        int _runningGuard;

        static DbMessagePublisher()
        {
            // Mono's MessageVersion has no TypeConverter (.NET's has): ProcessQueueEntry needs one to read the stored version.
            System.ComponentModel.TypeDescriptor.AddAttributes(typeof(MessageVersion), new System.ComponentModel.TypeConverterAttribute(typeof(System.ServiceModel.Configuration.MessageVersionConverter)));
        }

        public DbMessagePublisher(
            ILogger logger,
            IPerformanceCounterFactory performanceCounterFactory,
            IMessageFactory messageFactory,
            IQueueManager queueManager,
            IMessageRepositoryHelper messageRepositoryHelper)
        {
            Logger = logger;
            PerformanceCounterFactory = performanceCounterFactory;
            MessageFactory = messageFactory;
            QueueManager = queueManager;
            MessageRepositoryHelper = messageRepositoryHelper;
            XmlReaderSettings.CloseInput = false;
            _pollTimer = new Lazy<Timer>(() => new Timer(PollTimerCallback), isThreadSafe: true);
        }

        private ILogger Logger { get; set; }
        private IPerformanceCounterFactory PerformanceCounterFactory { get; set; }
        private IMessageFactory MessageFactory { get; set; }
        private IQueueManager QueueManager { get; set; }
        private IMessageRepositoryHelper MessageRepositoryHelper { get; set; }

        Timer PollTimer
        {
            get { return _pollTimer.Value; }
        }

        public void Enable()
        {
            lock (_enabledLock)
            {
                if (_enabled)
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "DbMessagePublisher was already enabled.");
                }
                else
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "Enabling DbMessagePublisher.");
                    // A due time of 0 fires the first poll at once, then it repeats every
                    // PollingIntervalMs.
                    PollTimer.Change(0, MessageRepositoryHelper.PollingIntervalMs);
                    _enabled = true;
                }
            }
        }

        public void Disable()
        {
            lock (_enabledLock)
            {
                if (!_enabled)
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "DbMessagePublisher was already disabled.");
                }
                else
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "Disabling DbMessagePublisher.");
                    // Infinite due time and period stop further ticks; a poll already running
                    // carries on to completion.
                    PollTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _enabled = false;
                }
            }
        }

        void PollTimerCallback(object state)
        {
            try
            {
                // Atomically flips the guard from 0 to 1; a result of 1 means a previous poll has
                // not finished, so this tick is skipped.
                if (Interlocked.CompareExchange(ref _runningGuard, 1, 0) == 1)
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "PollTimerCallback was ignored because another was already running.");
                    return;
                }

                // Not awaited: the call returns at its first await, and the guard stays 1 until
                // the async work resets it.
                DequeueAndProcessAsync();
            }
            catch (Exception exception)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), exception);
            }
        }

        private async void DequeueAndProcessAsync()
        {
            try
            {
                var dequeueResult = await MessageRepositoryHelper.StartDequeueEntries();
                ProcessDequeueResult(dequeueResult);
            }
            catch (Exception exception)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), exception);
            }
            finally
            {
                // Released only after the batch has been processed or has failed, so the next tick
                // can start a new poll.
                _runningGuard = 0;
            }
        }

        private void ProcessDequeueResult(DequeueResult dequeueResult)
        {
            // A null result, a null entry list or an empty batch ends the poll without logging.
            if ((null == dequeueResult) || (null == dequeueResult.QueueEntries) || (dequeueResult.QueueEntries.Count <= 0))
            {
                return;
            }
            
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Dequeued {0} QueueEntries.", dequeueResult.QueueEntries.Count);

            foreach (var queueEntry in dequeueResult.QueueEntries)
            {
                // Entries are handled one after another; ProcessQueueEntry catches its own
                // exceptions, so one failing entry does not stop the rest.
                ProcessQueueEntry(queueEntry);
            }
        }

        private void ProcessQueueEntry(QueueEntry qe)
        {
            var operationCounter = PerformanceCounterFactory.CreateOperationCounter(OperationCounterName);
            operationCounter.Start();
            try
            {
                // extract the messageVersion
                var messageVersion = Conversions.ConvertWithTypeConverter<string, MessageVersion>(qe.MessageVersion);

                // create the dechunking/dequeuing stream
                var stream = new ReadableDechunkingStream(
                    Logger,
                    qe.Size,
                    qe.PartCount,
                    (chunkIndex) => MessageRepositoryHelper.GetMessageFragment(qe.MessageId, chunkIndex));

                // Fragments are fetched from the repository only as the XML reader pulls bytes,
                // bounded by the entry's stored size and part count.
                var reader = XmlReader.Create(stream, XmlReaderSettings);

                // recreate the message
                var msg = Message.CreateMessage(reader, 4096, messageVersion);

                // create the messageContext
                var messageContext = MessageFactory.CreateMessageContext(msg, qe.RoutingHeader);

                // set the entryId
                messageContext.SetProperty(QueueEntryIdKey, qe.Id);

                // and the attempts made so far, by which DbMessageProcessor tells the last one
                messageContext.SetProperty(RoutingHeader.DeliveryAttemptCountKey, qe.DeliveryAttemptCount);

                // Increment the Message Direction
                messageContext.ProcessingData.MessageDirection++;

                // The context carries the entry id and attempt count set above, which
                // DbMessageProcessor uses to complete or roll back this entry.
                QueueManager.ProcessMessage(messageContext);
            }
            catch (Exception exception)
            {
                operationCounter.Abort();
                Logger.Log(MethodBase.GetCurrentMethod(), exception);
            }
            finally
            {
                // Complete is called in every case, including after Abort.
                operationCounter.Complete();
            }
        }
    }
}
