using System;
using System.Reflection;
using System.Threading;
using PririRio.Configuration;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.SubscriptionRepository.Interfaces;

namespace PririRio.Routing
{
    /// <summary>
    /// Holds the subscriber and publisher configurations in force: the static ones from the
    /// service bus configuration section with the stored ones merged over them. They are read
    /// again every ReinitializationIntervalMs and whenever ExecuteTimerCallback is called, and each
    /// read raises OnSubscriptionConfigurationChanged.
    /// </summary>
    public class SubscriptionConfigurationManager : ISubscriptionConfigurationManager, IWithTimerCallback
    {
        private readonly object _lockObject = new object();
        private readonly Timer _reinitializationTimer;
        private EventHandler<SubscriptionConfigurationChangedEventArgs> _onSubscriptionConfigurationChanged;

        public SubscriptionConfigurationManager(ILogger logger, ISubscriptionRepository subscriptionRepository)
        {
            Logger = logger;
            SubscriptionRepository = subscriptionRepository;
            StaticSubscriberConfiguration = ServiceBusConfigurationSection.Instance.Subscribers.CreateSubscriberConfiguration();
            StaticPublisherConfiguration = ServiceBusConfigurationSection.Instance.Publishers.CreatePublisherConfiguration();
            Reload();

            var intervalMs = ServiceBusConfigurationSection.Instance.InternalConfiguration.ReinitializationIntervalMs;
            _reinitializationTimer = new Timer(ExecuteTimerCallback, null, intervalMs, intervalMs);
        }

        private ILogger Logger { get; set; }
        private ISubscriptionRepository SubscriptionRepository { get; set; }

        public SubscriberConfiguration StaticSubscriberConfiguration { get; private set; }
        public PublisherConfiguration StaticPublisherConfiguration { get; private set; }

        public SubscriberConfiguration SubscriberConfiguration { get; private set; }
        public PublisherConfiguration PublisherConfiguration { get; private set; }

        /// <summary>
        /// A handler is called with the configurations in force as soon as it is added, so it
        /// never waits for the next change to start from them.
        /// </summary>
        public event EventHandler<SubscriptionConfigurationChangedEventArgs> OnSubscriptionConfigurationChanged
        {
            add
            {
                lock (_lockObject)
                {
                    _onSubscriptionConfigurationChanged += value;
                    value(this, new SubscriptionConfigurationChangedEventArgs(SubscriberConfiguration, PublisherConfiguration));
                }
            }
            remove
            {
                lock (_lockObject)
                {
                    _onSubscriptionConfigurationChanged -= value;
                }
            }
        }

        /// <summary>
        /// Reads the configurations again and raises the change. Runs on a timer thread, where an
        /// exception would end the process, so failures are only logged.
        /// </summary>
        public void ExecuteTimerCallback(object state)
        {
            try
            {
                lock (_lockObject)
                {
                    Reload();
                    var handler = _onSubscriptionConfigurationChanged;
                    if (handler != null)
                    {
                        handler(this, new SubscriptionConfigurationChangedEventArgs(SubscriberConfiguration, PublisherConfiguration));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void Reload()
        {
            var subscriberConfiguration = new SubscriberConfiguration();
            subscriberConfiguration.Merge(StaticSubscriberConfiguration);
            subscriberConfiguration.Merge(SubscriptionRepository.GetSubscriberConfiguration());

            var publisherConfiguration = new PublisherConfiguration();
            publisherConfiguration.Merge(StaticPublisherConfiguration);
            publisherConfiguration.Merge(SubscriptionRepository.GetPublisherConfiguration());

            SubscriberConfiguration = subscriberConfiguration;
            PublisherConfiguration = publisherConfiguration;
        }
    }
}
