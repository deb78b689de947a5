/*
 * Keeps WCF-hosted receive port services in step with the subscription configuration. On each
 * configuration change event, UpdateServiceHosts first marks every tracked host as stale. It then
 * re-marks those whose publisher id and receive port id are still configured and whose host is
 * still alive. Next it hands the configured addresses to DynamicServiceHelper to add or drop
 * activations, and finally it closes the hosts left stale. Hosts enter the tracking dictionary
 * only through RegisterDynamicServiceHost, which the activation factory calls as each host is
 * created, and the dictionary holds them by weak reference. An integer guard lets just one update
 * run at a time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading;
using System.Threading.Tasks;
using PririRio.Configuration.Interfaces;
using PririRio.DataContracts;
using PririRio.Hosting.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Utilities;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PririRio.Hosting.Web {
  /// <summary>
  /// Creates a DynamicServiceHost by handling the conditions described in https://social.msdn.microsoft.com/Forums/en-US/5c1b2028-5703-4f20-9b39-c7dc94f51c55/enable-clientcertificate-mode-on-servicemetadataextension-dynamically?forum=wcf
  /// </summary>
  /// <remarks>There were many synchronization keys (tuples) in this originally, but since the ActiveReceivePort is cached, using the object itself should be sufficient.</remarks>
  public class DynamicServiceHostManager : IServiceHostManager {
    /// <summary>
    /// Service host dictionary
    /// </summary>
    private ConcurrentDictionary<Tuple<string, string>, MutableTuple<bool, PublisherReceivePortInfo, WeakReference<ServiceHostBase>>> ServiceHostDictionary { get; set; }

    private DynamicServiceHelper DynamicServiceHelper { get; set; }

    /// <summary>Gets or sets the logger.</summary>
    /// <value>The logger.</value>
    private ILogger Logger { get; set; }

    /// <summary>Gets or sets the subscription configuration manager.</summary>
    /// <value>The subscription configuration manager.</value>
    private ISubscriptionConfigurationManager SubscriptionConfigurationManager { get; set; }

    private IInternalConfiguration Configuration { get; set; }
    private int _guard;

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicServiceHostManager" /> class.
    /// </summary>
    public DynamicServiceHostManager(ILogger logger,
      ISubscriptionConfigurationManager subscriptionConfigurationManager,
      IInternalConfiguration configuration) {
      // Keyed by (publisher id, receive port id). Each value holds a still-configured flag, the
      // host's PublisherReceivePortInfo, and a weak reference that does not keep the host alive.
      ServiceHostDictionary = new ConcurrentDictionary<Tuple<string, string>, MutableTuple<bool, PublisherReceivePortInfo, WeakReference<ServiceHostBase>>>();
      DynamicServiceHelper = new DynamicServiceHelper(logger);
      Logger = logger;

      SubscriptionConfigurationManager = subscriptionConfigurationManager;
      // Updates begin with the first change event after construction; Start only logs.
      SubscriptionConfigurationManager.OnSubscriptionConfigurationChanged += SubscriptionConfigurationManager_OnSubscriptionConfigurationChanged;
      Configuration = configuration;
    }

    public void Start() {
      Logger.LogInfo(MethodInfo.GetCurrentMethod(), "ServiceHostManager started.");
    }

    public async void UpdateServiceHosts(PublisherConfiguration publisherConfiguration) {
      if (publisherConfiguration == null) {
        return;
      }

      // CompareExchange sets the guard to 1 only if it was 0 and returns the prior value. A call
      // that sees 1 is dropped rather than queued, and the finally block resets the guard.
      if (Interlocked.CompareExchange(ref _guard, 1, 0) == 1) {
        Logger.LogWarning(MethodInfo.GetCurrentMethod(), "Another method was already running, skipping this time.");
        return;
      }

      Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Updating ServiceHosts and activations.");

      try {
        // Mark phase: every entry starts as stale, and only those re-marked in the loop below
        // survive the sweep.
        foreach (var item in ServiceHostDictionary.Values.ToArray()) {
          item.Item1 = false;
        }

        // use addresses as unique ids, collect active ReceivePorts
        var activeReceivePorts = new Dictionary<string, ReceivePortInfo>();
        foreach (var publisher in publisherConfiguration.EvaluationElementDictionary.Values.ToArray()) {
          foreach (var receivePort in publisher.InfoDictionary.Values.ToArray()) {
            // Receive ports with no endpoint or an empty address are neither activated nor marked,
            // so any host registered for them gets closed.
            if (receivePort.ReceiveEndpointInfo != null && !string.IsNullOrEmpty(receivePort.ReceiveEndpointInfo.Address)) {
              MutableTuple<bool, PublisherReceivePortInfo, WeakReference<ServiceHostBase>> serviceHostInfoValue;
              var serviceHostInfoKey = new Tuple<string, string>(publisher.Id, receivePort.Id);
              ServiceHostBase serviceHost;
              // An entry whose host has already been garbage collected fails TryGetTarget. It
              // stays unmarked and is removed in the sweep even if it is still configured.
              if (ServiceHostDictionary.TryGetValue(serviceHostInfoKey, out serviceHostInfoValue)
                && serviceHostInfoValue.Item3.TryGetTarget(out serviceHost)) {
                serviceHostInfoValue.Item1 = true;
              }

              // The address is the key, so when two receive ports share an address, the first one
              // met is the one activated.
              if (!activeReceivePorts.ContainsKey(receivePort.ReceiveEndpointInfo.Address)) {
                activeReceivePorts.Add(receivePort.ReceiveEndpointInfo.Address, receivePort);
              }
            }
          }
        }

        Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Number of active ServiceHosts: {0}", activeReceivePorts.Count);

        // Returns only addresses that had no activation entry before, so existing activations are
        // not rebuilt.
        var portsToOpen = DynamicServiceHelper.UpdateActivations(activeReceivePorts);
        foreach (var port in portsToOpen) {
          // A temporary host is built just to read its listen URI and is disposed at once. For
          // net.msmq, EnsureServiceAvailable activates the service immediately instead of waiting
          // for a first request.
          using (var serviceHost = new DynamicServiceHost(Logger, port)) {
            if (serviceHost.ListenUri.Scheme == "net.msmq") {
              ServiceHostingEnvironment.EnsureServiceAvailable(port.ReceiveEndpointInfo.Address);
            }
          }
        }

        var tasks = new List<Task>();

        var removedServiceHosts = 0;
        var closingServiceHosts = 0;
        foreach (var kvp in ServiceHostDictionary.ToArray()) {
          // Sweep phase: unmarked entries are removed and counted, but only when TryRemove
          // succeeds.
          if (!kvp.Value.Item1) {
            MutableTuple<bool, PublisherReceivePortInfo, WeakReference<ServiceHostBase>> sho = null;
            if (ServiceHostDictionary.TryRemove(kvp.Key, out sho)) {
              removedServiceHosts++;

              ServiceHostBase serviceHost;
              // Only hosts still alive are closed, each with a 60000 ms (60 second) timeout;
              // collected ones are simply dropped.
              if (sho.Item3.TryGetTarget(out serviceHost)) {
                closingServiceHosts++;

                var task = Task.Factory.FromAsync(BeginClose(serviceHost, 60000), EndClose);
                tasks.Add(task);
              }
            }
          }
        }

        Logger.LogDebug(MethodInfo.GetCurrentMethod(), "ServiceHosts Removed: {0}; Closing: {1}", removedServiceHosts, closingServiceHosts);

        if (tasks.Count > 0) {
          // ContinueWhenAll completes whether or not closes fail, so the await itself does not
          // throw. WaitAll then rethrows any close failure as an AggregateException, which the
          // catch below logs.
          await Task.Factory.ContinueWhenAll(tasks.ToArray(), c => { });
          Task.WaitAll(tasks.ToArray());
        }
      } catch (Exception ex) {
        Logger.Log(MethodInfo.GetCurrentMethod(), ex);
      } finally {
        // Reset only after all awaited closes finish, so a change event that arrives during
        // closing is skipped.
        _guard = 0;
      }
    }

    public void RegisterDynamicServiceHost(ReceivePortInfo receivePortInfo, ServiceHostBase serviceHost) {
      Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Registering ReceivePort ServiceHosts: {0}", receivePortInfo.ToString());

      var serviceHostInfoKey = new Tuple<string, string>(receivePortInfo.PublisherInfo.Id, receivePortInfo.Id);
      // The flag starts true, so a host registered between the mark and sweep phases of a running
      // update is not closed by that update.
      var entry = new MutableTuple<bool, PublisherReceivePortInfo, WeakReference<ServiceHostBase>>(true, null, new WeakReference<ServiceHostBase>(serviceHost, false));

      // Replaces any earlier entry for the same publisher and receive port, so only the newest
      // host for that key is tracked.
      this.ServiceHostDictionary.AddOrUpdate(serviceHostInfoKey, entry, (k1, e1) => entry);

      // Item2 is filled only for hosts that implement IReceivePortServiceHost, and only after the
      // entry is already in the dictionary; otherwise it stays null.
      var rph = serviceHost as IReceivePortServiceHost;
      if (rph != null) {
        entry.Item2 = rph.PublisherReceivePortInfo;
      }
    }

    public void RegisterStaticServiceHost(ServiceHostBase serviceHost) {
    }

    private Task OpenServiceHostAsync(ServiceHostBase serviceHost) {
      return Task.Factory.FromAsync(BeginOpen(serviceHost, Configuration.ServiceHostOpenTimeoutMs), EndOpen);
    }

    // No callback: the end call is made once, by FromAsync.
    private IAsyncResult BeginOpen(ServiceHostBase serviceHost, int timeoutMs) {
      // The host itself is passed as the async state, so EndOpen can recover it from the
      // IAsyncResult.
      return serviceHost.BeginOpen(TimeSpan.FromMilliseconds(timeoutMs), null, serviceHost);
    }

    private void EndOpen(IAsyncResult asyncResult) {
      var serviceHost = (ServiceHostBase)asyncResult.AsyncState;
      serviceHost.EndOpen(asyncResult);
    }

    private IAsyncResult BeginClose(ServiceHostBase serviceHost, int timeoutMs) {
      // The host is passed as the async state for the same reason, so EndClose can recover it.
      return serviceHost.BeginClose(TimeSpan.FromMilliseconds(timeoutMs), null, serviceHost);
    }

    private void EndClose(IAsyncResult asyncResult) {
      var serviceHost = (ServiceHostBase)asyncResult.AsyncState;
      serviceHost.EndClose(asyncResult);
    }

    private void SubscriptionConfigurationManager_OnSubscriptionConfigurationChanged(object sender, SubscriptionConfigurationChangedEventArgs e) {
      // UpdateServiceHosts is async void, so this handler returns at its first await. Failures
      // inside its try block are logged there rather than raised to the event source.
      UpdateServiceHosts(e.PublisherConfiguration);
    }
  }
}
