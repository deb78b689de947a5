/*
 * Keeps the set of open dynamic WCF service hosts in step with the publisher configuration, one
 * host per publisher and receive port pair. Start subscribes to configuration change events, and
 * each change runs UpdateServiceHosts. That method marks every tracked entry unseen, opens hosts
 * for new pairs through the injected factory, and closes the entries left unmarked. The concurrent
 * dictionary is the state shared by that update pass, its open continuations and
 * RegisterDynamicServiceHost. Static hosts are kept in a separate list that updates never touch.
 */
using PririRio.Configuration.Interfaces;
using PririRio.DataContracts;
using PririRio.Hosting.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.ServiceModel;
using PririRio.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace PririRio.Hosting
{
    public class SelfHostedServiceHostManager : IServiceHostManager
    {
        public SelfHostedServiceHostManager(ILogger logger, ISubscriptionConfigurationManager subscriptionConfigurationManager, IReceivePortServiceHostFactory receivePortServiceHostFactory, IInternalConfiguration configuration)
        {            
            // Keyed by (publisher Id, receive port Id); the value holds a seen-in-current-pass
            // flag, the port's publisher info and the host.
            DynamicServiceHostDictionary = new ConcurrentDictionary<Tuple<string, string>, MutableTuple<bool, PublisherReceivePortInfo, ServiceHostBase>>();
            StaticServiceHosts = new List<ServiceHostBase>();
            Logger = logger;
            SubscriptionConfigurationManager = subscriptionConfigurationManager;
            ReceivePortServiceHostFactory = receivePortServiceHostFactory;
            Configuration = configuration;
        }

        private ILogger Logger { get; set; }
        private ISubscriptionConfigurationManager SubscriptionConfigurationManager { get; set; }
        private IReceivePortServiceHostFactory ReceivePortServiceHostFactory { get; set; }
        private IInternalConfiguration Configuration { get; set; }
        private ConcurrentDictionary<Tuple<string, string>, MutableTuple<bool, PublisherReceivePortInfo, ServiceHostBase>> DynamicServiceHostDictionary { get; set; }
        private List<ServiceHostBase> StaticServiceHosts { get; set; }
        /// <summary>
        /// 0 when no update is running and 1 while one is; it is set by CompareExchange and cleared
        /// in the finally of UpdateServiceHosts.
        /// </summary>
        private int _guard = 0;

        public void Start()
        {
            Logger.LogInfo(MethodBase.GetCurrentMethod(), "ServiceHostManager starting.");

            // No update runs here; hosts are only created or closed once the subscription manager
            // raises a change event.
            SubscriptionConfigurationManager.OnSubscriptionConfigurationChanged += SubscriptionConfigurationManager_OnSubscriptionConfigurationChanged;
        }

        /// <summary>
        /// Because this is async void, the event handler gets control back at the first await, so a
        /// later fault surfaces only through the catch below, and the guard stays set until every
        /// open and close has finished.
        /// </summary>
        public async void UpdateServiceHosts(PublisherConfiguration publisherConfiguration)
        {
            if (publisherConfiguration == null)
            {
                return;
            }

            // Only one pass runs at a time; a call that arrives while another is in progress
            // returns at once without applying its configuration.
            if (Interlocked.CompareExchange(ref _guard, 1, 0) == 1)
            {
                Logger.LogWarning(MethodBase.GetCurrentMethod(), "Another method was already running, skipping this time.");
                return;
            }

            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Updating ServiceHosts.");

            try
            {
                // Mark phase: every tracked host starts as unseen, so any host whose key is not
                // met again in the configuration below is swept afterwards. ToArray snapshots the
                // values before they are changed.
                foreach (var dictionaryValue in DynamicServiceHostDictionary.Values.ToArray())
                {
                    dictionaryValue.Item1 = false;
                }

                var tasks = new List<Task>();

                int active = 0;
                int opening = 0;
                foreach (var publisher in publisherConfiguration.EvaluationElementDictionary.Values)
                {
                    foreach (var receivePortInfo in publisher.InfoDictionary.Values)
                    {
                        // Ports without an endpoint address get no host, and an existing host
                        // under the same key stays unmarked and is closed by the sweep.
                        if (receivePortInfo.ReceiveEndpointInfo == null || string.IsNullOrEmpty(receivePortInfo.ReceiveEndpointInfo.Address))
                        {
                            continue;
                        }

                        var key = new Tuple<string, string>(publisher.Id, receivePortInfo.Id);

                        MutableTuple<bool, PublisherReceivePortInfo, ServiceHostBase> tuple;
                        // Example: with (P1,R1) and (P1,R2) tracked and a configuration listing P1
                        // with R1 and R3, R1 is marked and counted active, R3 is opened, and R2 is
                        // removed later, giving Active 1, Opening 1, Removed 1.
                        if (DynamicServiceHostDictionary.TryGetValue(key, out tuple))
                        {
                            tuple.Item1 = true;
                            active++;
                            continue;
                        }

                        opening++;
                        // New hosts are not in the dictionary yet, so the sweep below cannot close
                        // them during this pass.
                        var serviceHost = ReceivePortServiceHostFactory.CreateServiceHost(receivePortInfo, new Uri[] { });
                        var task = OpenServiceHostAsync(serviceHost);
                        task = task.ContinueWith(t =>
                        {
                            // The entry is added only when the open has succeeded.
                            if (t.IsFaulted)
                            {
                                Logger.LogError(MethodBase.GetCurrentMethod(), "Error opening ServiceHost for PublisherId: {0}, ReceivePortId: {1}. EXCEPTION: {2}", publisher.Id, receivePortInfo.Id, t.Exception);
                                return;
                            }

                            // The flag is created true, so a host whose open finishes while the
                            // sweep is running is not treated as unseen.
                            tuple = new MutableTuple<bool, PublisherReceivePortInfo, ServiceHostBase>(true, receivePortInfo.GetPublisherReceivePortInfo(), serviceHost);
                            DynamicServiceHostDictionary.TryAdd(key, tuple);
                        });
                        tasks.Add(task);
                    }
                }

                Logger.LogDebug(MethodBase.GetCurrentMethod(), "ServiceHosts Active: {0}; Opening: {1}", active, opening);


                int removed = 0;
                // Sweep phase over a snapshot; only a successful TryRemove leads to a close, so
                // each removed host is counted and closed once.
                foreach (var pair in DynamicServiceHostDictionary.ToArray())
                {
                    if (!pair.Value.Item1)
                    {
                        MutableTuple<bool, PublisherReceivePortInfo, ServiceHostBase> tuple = null;
                        if (DynamicServiceHostDictionary.TryRemove(pair.Key, out tuple))
                        {
                            removed++;
                            // The close task joins the list, so the pass waits for closes as well
                            // as opens before it releases the guard.
                            var gracefulClose = tuple.Item3.TryCloseAsync(60000);
                            tasks.Add(gracefulClose);
                        }
                    }
                }

                Logger.LogDebug(MethodBase.GetCurrentMethod(), "ServiceHosts Removed: {0};", removed);

                if (tasks.Count > 0)
                {
                    // ContinueWhenAll waits for every task without throwing; WaitAll then rethrows
                    // any faults as an AggregateException, which the catch logs. Open failures
                    // have already been logged in their continuations.
                    await Task.Factory.ContinueWhenAll(tasks.ToArray(), ta => { });

                    Task.WaitAll(tasks.ToArray());
                }
            }
            catch (Exception ex)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), ex);
            }
            finally
            {
                // Released on success and on failure alike, so the next configuration change can
                // run.
                _guard = 0;
            }
        }

        /// <summary>
        /// Adds a host opened elsewhere under (publisher Id, port Id). If that key is already
        /// tracked, the existing entry is kept and this host is not stored. The next update sweeps
        /// the host unless the configuration lists the same pair.
        /// </summary>
        public void RegisterDynamicServiceHost(ReceivePortInfo receivePortInfo, ServiceHostBase serviceHost)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Registering ReceivePort ServiceHosts: {0}", receivePortInfo.ToString());

            var key = new Tuple<string, string>(receivePortInfo.PublisherInfo.Id, receivePortInfo.Id);
            var tuple = new MutableTuple<bool, PublisherReceivePortInfo, ServiceHostBase>(true, null, serviceHost);
            var added = DynamicServiceHostDictionary.TryAdd(key, tuple);

            // Publisher info is filled in only for a newly added entry whose host implements
            // IReceivePortServiceHost; otherwise it stays null.
            var receivePortHost = serviceHost as IReceivePortServiceHost;
            if (added && receivePortHost != null)
            {
                tuple.Item2 = receivePortHost.PublisherReceivePortInfo;
            }
        }

        public void RegisterStaticServiceHost(ServiceHostBase serviceHost)
        {
            // Static hosts live outside the dynamic dictionary, so updates never mark, sweep or
            // close them.
            StaticServiceHosts.Add(serviceHost);
        }

        private Task OpenServiceHostAsync(ServiceHostBase serviceHost)
        {
            // The open timeout comes from configuration. Opened synchronously on a pool thread: on
            // Mono a host begun with BeginOpen only reaches Opened through its EndOpen.
            return serviceHost.TryOpenAsync(Configuration.ServiceHostOpenTimeoutMs);
        }

        private IAsyncResult BeginOpen(ServiceHostBase serviceHost, int timeoutMs)
        {
            // No callback: EndOpen is made once, by FromAsync.
            return serviceHost.BeginOpen(TimeSpan.FromMilliseconds(timeoutMs), null, serviceHost);
        }

        private void EndOpen(IAsyncResult asyncResult)
        {
            // AsyncState is the host passed as state to BeginOpen, so EndOpen completes on the
            // same instance.
            var serviceHost = asyncResult.AsyncState as ServiceHostBase;
            serviceHost.EndOpen(asyncResult);
        }

        private IAsyncResult BeginClose(ServiceHostBase serviceHost, int timeoutMs)
        {
            return serviceHost.BeginClose(TimeSpan.FromMilliseconds(timeoutMs), null, serviceHost);
        }

        private void EndClose(IAsyncResult asyncResult)
        {
            var serviceHost = asyncResult.AsyncState as ServiceHostBase;
            serviceHost.EndClose(asyncResult);
        }

        private void SubscriptionConfigurationManager_OnSubscriptionConfigurationChanged(object sender, SubscriptionConfigurationChangedEventArgs e)
        {
            // The update is not awaited; the handler returns while opens and closes continue.
            UpdateServiceHosts(e.PublisherConfiguration);
        }
    }
}
