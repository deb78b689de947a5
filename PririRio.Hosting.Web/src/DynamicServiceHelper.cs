/*
 * Edits WCF's in-process table of service activations at run time, so addresses can be activated
 * without entries in configuration. Both static members are lazy. The activation Hashtable is
 * pulled by reflection out of the hosting environment's private hosting manager. The application's
 * base addresses come from an internal static method. UpdateActivations, RegisterService and
 * UnRegisterService all change that one Hashtable under a single static lock shared by every
 * instance. Entries present when the table is first read are remembered as configured ones, and
 * UpdateActivations never removes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Hosting;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;

namespace PririRio.Hosting.Web {
  public class DynamicServiceHelper {
    /// <summary>
    /// Keys found in the activation table on its first access. It is filled only by the lazy
    /// initializer below, so it stays empty until ServiceHostingEnvironmentServiceActivations is
    /// first read.
    /// </summary>
    private static readonly HashSet<string> staticActivations = new HashSet<string>();

    /// <summary>Gets the service service hosting environment service activations.</summary>
    /// <value>The service service hosting environment service activations.</value>
    private static Hashtable ServiceHostingEnvironmentServiceActivations { get { return _serviceHostingEnvironmentServiceActivations.Value; } }
    private static readonly Lazy<Hashtable> _serviceHostingEnvironmentServiceActivations = new Lazy<Hashtable>(() => {
      // Initializes the hosting environment first, so the private hosting manager read next has
      // been set up.
      ServiceHostingEnvironment.EnsureInitialized();

      // Reads the private static hosting manager, then its private instance field that holds the
      // activation Hashtable, keyed by relative address.
      var fieldInfo = typeof(ServiceHostingEnvironment).GetField("hostingManager", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField);
      var hostingManager = fieldInfo.GetValue(null);
      fieldInfo = hostingManager.GetType().GetField("serviceActivations", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);

      var serviceActivations = fieldInfo.GetValue(hostingManager) as Hashtable;

      // statically defined WCF Services
      foreach(string key in serviceActivations.Keys) {
        staticActivations.Add(key);
      }

      return serviceActivations;
    });

    /// <summary>Gets the base addresses.</summary>
    /// <value>The base addresses.</value>
    public static UriSchemeKeyedCollection BaseAddresses { get { return _baseAddresses.Value; } }
    private static readonly Lazy<UriSchemeKeyedCollection> _baseAddresses = new Lazy<UriSchemeKeyedCollection>(() => {
      // Calls the internal static GetBaseAddresses for the application's virtual path. Lazy caches
      // the returned Uri array, wrapped once, after the first call.
      var classType = Type.GetType("System.ServiceModel.Activation.HostedTransportConfigurationManager, System.ServiceModel.Activation, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
      var method = classType.GetMethod("GetBaseAddresses", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.InvokeMethod);
      var result = method.Invoke(null, new Object[]{ System.Web.Hosting.HostingEnvironment.ApplicationVirtualPath});

      return new UriSchemeKeyedCollection((Uri[]) result);
    });

    /// <summary>The lock object</summary>
    private static readonly object _lockObject = new object();

    /// <summary>Gets or sets the logger.</summary>
    /// <value>The logger.</value>
    public ILogger Logger { get; set; }

    /// <summary>Initializes a new instance of the <see cref="DynamicServiceHelper" /> class.</summary>
    /// <param name="logger">The logger.</param>
    public DynamicServiceHelper(ILogger logger) {
      this.Logger = logger;
    }

    public List<ReceivePortInfo> UpdateActivations(IDictionary<string, ReceivePortInfo> activeReceivePorts) {
      // The lock is static, so concurrent calls from any instance cannot interleave removals and
      // additions on the shared table.
      lock (_lockObject) {
        // remove no longer active WCF Services
        foreach (var activation in ServiceHostingEnvironmentServiceActivations.Keys.Cast<string>().ToArray()) {
          // Example: the table holds /a.svc from configuration and /b.svc added earlier, and the
          // active set is {/c.svc}. /a.svc stays as static, /b.svc is removed, and the next loop
          // adds /c.svc and returns only its ReceivePortInfo.
          if (!activeReceivePorts.ContainsKey(activation) && !staticActivations.Contains(activation)) {
            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Removing ServiceActivation for: {0}", activation);
            ServiceHostingEnvironmentServiceActivations.Remove(activation);
          }
        }

        var result = new List<ReceivePortInfo>();
        // add new or update existing active entries
        foreach (var addr_ReceivePortInfo in activeReceivePorts) {
          var addr = addr_ReceivePortInfo.Key;
          // Addresses already in the table are left as they are and are not returned, so the
          // caller gets only newly activated ports.
          if (!ServiceHostingEnvironmentServiceActivations.ContainsKey(addr)) {
            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "Adding ServiceActivation for: {0}", addr);

            var rpi = addr_ReceivePortInfo.Value;
            // Produces "publisherId;receivePortId", the two-part string that
            // DynamicWebReceivePortServiceHostFactory.CreateServiceHost splits on ';'.
            var constructorString = string.Format("{0};{1}", rpi.PublisherInfo.Id, rpi.Id);
            // The entry format is address|factory type|constructor string. It uses the factory's
            // assembly-qualified name so the type can be loaded from any assembly.
            var port = string.Format("{0}|{1}|{2}", addr, typeof(DynamicWebReceivePortServiceHostFactory).AssemblyQualifiedName, constructorString);
            ServiceHostingEnvironmentServiceActivations.Add(addr, port);
            result.Add(rpi);
          }
        }
        return result;
      }
    }

    public void RegisterService(string addr, Type serviceFactory, string constructorString) {
      lock (_lockObject) {
        var port = string.Format("{0}|{1}|{2}", addr, serviceFactory.AssemblyQualifiedName, constructorString);

        // An existing entry for the address, static or dynamic, is kept unchanged, so a repeated
        // registration is ignored.
        if (!ServiceHostingEnvironmentServiceActivations.ContainsKey(addr)) {
            ServiceHostingEnvironmentServiceActivations.Add(addr, port);
        }
      }
    }

    public void UnRegisterService(string addr) {
      lock(_lockObject) {
        // Unlike UpdateActivations, this removes any entry, including ones from configuration. An
        // unknown address does nothing.
        if (ServiceHostingEnvironmentServiceActivations.ContainsKey(addr)) {
          ServiceHostingEnvironmentServiceActivations.Remove(addr);
        }
      }
    }
  }
}
