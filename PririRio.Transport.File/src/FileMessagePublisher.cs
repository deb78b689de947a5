/*
 * Polls configured directories on timers and turns each matching file into a message for the queue
 * manager, then deletes the file. Enable reads the configuration entries loaded at construction
 * and creates one periodic Timer per entry Id, and Disable disposes those timers. On each tick,
 * the matching files are read as XML into a message context through the message factory and handed
 * to the queue manager. All timers share one running flag, so only one poll runs at a time in an
 * instance, and ticks that overlap return without doing any work.
 */
namespace PririRio.Transport.File
{
    using global::PririRio.Logging.Interfaces;
    using global::PririRio.Messages.Interfaces;
    using global::PririRio.PerformanceCounters.Interfaces;

    using global::PririRio.Routing.Interfaces;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.ServiceModel.Channels;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// Message Publisher for File
    /// </summary>
    public class FileMessagePublisher : IMessagePublisher
    {
        /// <summary>
        /// Holds 0 when idle and 1 while a poll runs. It is shared by every configuration, so a
        /// poll of one directory makes the ticks of all the other directories skip.
        /// </summary>
        int _isRunning;
        /// <summary>
        /// Serialises adds and removes on PollTimers, because Dictionary does not support
        /// concurrent writers.
        /// </summary>
        readonly object pollTimersLockObject = new object();
        const string OperationCounterName = "PublishMessage";
        /// <summary>
        /// Initializes a new instance of the <see cref="FileMessagePublisher" /> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="performanceCounterFactory">The performance counter factory.</param>
        /// <param name="messageFactory">The message factory.</param>
        /// <param name="queueManager">The queue manager.</param>
        public FileMessagePublisher(ILogger logger, IPerformanceCounterFactory performanceCounterFactory, IMessageFactory messageFactory, IQueueManager queueManager)
        {
            this.Logger = logger;
            this.Logger = logger;
            this.PerformanceCounterFactory = performanceCounterFactory;
            this.MessageFactory = messageFactory;
            this.QueueManager = queueManager;
            // ConformanceLevel.Auto lets the reader accept either a full document or a fragment.
            this.ReaderSettings = new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Auto, CloseInput = false };
            // Configurations are read once, here, so later changes to the config file are not
            // seen. GetSection returns null when the section is absent, which makes this line
            // throw.
            this.Configurations = FileMessagePublisherConfigurationSection.Instance.FileMessagePublisherConfigurations;
            // Keyed by configuration Id, which the configuration collection also uses as its
            // element key.
            this.PollTimers = new Dictionary<string, Timer>();
        }

        ILogger Logger { get; set; }
        IPerformanceCounterFactory PerformanceCounterFactory { get; set; }
        IMessageFactory MessageFactory { get; set; }

        IQueueManager QueueManager { get; set; }

        public XmlReaderSettings ReaderSettings { get; private set; }

        FileMessagePublisherConfigurations Configurations { get; set; }

        Dictionary<string, Timer> PollTimers { get; set; }



        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Enable()
        {
            // Each entry gets its own try, so one entry that fails is logged and the rest still
            // start.
            foreach (FileMessagePublisherConfiguration configuration in Configurations)
            {
                try
                {
                    EnableConfiguration(configuration);
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                }
            }
        }

        /// <summary>
        /// Enables the configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public void EnableConfiguration(FileMessagePublisherConfiguration configuration)
        {
            // Double-checked under the lock, so enabling an Id that already has a timer does
            // nothing, and calling Enable twice creates no duplicate timers.
            if (!this.PollTimers.ContainsKey(configuration.Id))
            {
                lock (this.pollTimersLockObject)
                {
                    //could have changed on lock
                    if (!this.PollTimers.ContainsKey(configuration.Id))
                    {
                        // The first tick comes after one full interval. With the default of 10000
                        // ms, polls run at 10 s, 20 s, and so on, on thread-pool threads, with the
                        // configuration passed as state.
                        this.PollTimers.Add(configuration.Id, new Timer(PollTimerCallback, configuration, configuration.PollingIntervalMs, configuration.PollingIntervalMs));
                    }
                }
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Disable()
        {
            foreach (FileMessagePublisherConfiguration configuration in Configurations)
            {
                try
                {
                    DisableConfiguration(configuration);
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                }
            }
        }

        /// <summary>
        /// Disables the configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public void DisableConfiguration(FileMessagePublisherConfiguration configuration)
        {
            if (this.PollTimers.ContainsKey(configuration.Id))
            {
                lock (this.pollTimersLockObject)
                {
                    //could have changed on lock
                    if (this.PollTimers.ContainsKey(configuration.Id))
                    {
                        var timer = this.PollTimers[configuration.Id];
                        this.PollTimers.Remove(configuration.Id);
                        // Disposing stops future ticks, but a callback that is already running
                        // still finishes.
                        timer.Dispose();
                    }
                }
            }
        }

        void PollTimerCallback(object state)
        {
            if (state == null) { return; }

            var configuration = state as FileMessagePublisherConfiguration;
            if (configuration == null) { return; }

            // Sets the flag to 1 only if it was 0, and returns the earlier value, so a result of 1
            // means another poll holds it.
            if (Interlocked.CompareExchange(ref _isRunning, 1, 0) == 1)
            {
                // Another poll is currently running.
                return;
            }

            try
            {
                var directoryInfo = new DirectoryInfo(configuration.Path);
                var fileInfos = directoryInfo.GetFiles(configuration.Filter);
                // This early return still passes through finally, so the flag is reset.
                if (fileInfos == null || fileInfos.Length == 0) { return; }

                // An exception from one file leaves this loop. That file and any later ones stay
                // on disk and are picked up on a later tick.
                foreach (var fileInfo in fileInfos)
                {
                    ProcessMessage(fileInfo);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), ex);
            }
            finally
            {
                // Resetting in finally keeps an exception or an early return from leaving every
                // later tick skipped.
                _isRunning = 0;
            }
        }

        void ProcessMessage(FileInfo fi)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Processing file {0}", fi.FullName);

            //-----------------------------------------------------------------
            if (fi.Length > int.MaxValue)
            {
                // The exception reaches the catch in PollTimerCallback, so the file is logged and
                // left in place rather than deleted.
                throw new InvalidDataException("Cannot handle files larger than 2GB.");
            }

            //-----------------------------------------------------------------
            var reader = XmlReader.Create(fi.FullName, ReaderSettings);
            // The message is always read as MessageVersion.Default.
            var context = MessageFactory.CreateMessageContext(reader, MessageVersion.Default);
            // The delete below runs only if this call returns without throwing, so a file whose
            // processing fails stays in the directory to be read again.
            QueueManager.ProcessMessage(context);

            //-----------------------------------------------------------------
            // Delete the file.
            fi.Delete();
        }
    }
}
