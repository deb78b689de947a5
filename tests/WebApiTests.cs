/*
 * Runs the OWIN host in an application domain of its own and calls its web API over HTTP from the
 * test domain. The host's unity section maps IDependencyManager to FakeDependencyManager, which
 * hands out fake monitoring and configuration services, so answers are fixed and calls can be
 * recorded. FakeConfigurationService records calls in a static list inside the host domain, and
 * the tests read it back through Runner.Calls. xUnit builds one OwinHost for the whole class. The
 * SignalR hub test runs in the test domain instead, with a fake connection context.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;
using PririRio.Composition.Interfaces;
using PririRio.ConfigurationService.Interfaces;
using PririRio.DataContracts;
using PririRio.Hosting.Owin;
using PririRio.Logging.Interfaces;
using PririRio.Monitoring.DataContracts;
using PririRio.MonitoringService.Interfaces;
using PririRio.Services.SignalR;
using PririRio.Transport.Interfaces;
using Unity;
using Xunit;

namespace PririRio.Tests
{
    public class WebApiTests : IClassFixture<WebApiTests.OwinHost>
    {
        public class FakeMonitoringService : IMonitoringService
        {
            public PerformanceCountersResponse GetCounters()
            {
                // One counter with value 42, the values the JSON tests look for.
                return new PerformanceCountersResponse(new[] { new PerformanceCounterInstance("PririRio", "Messages Received", "CbrService", 42) });
            }
        }

        public class FakeConfigurationService : IConfigurationService
        {
            /// <summary>
            /// Static, so calls made on the instances Unity creates for each resolution stay
            /// visible; it lives in the host domain, so the tests read it through Runner.Calls
            /// rather than directly.
            /// </summary>
            public static readonly List<string> Calls = new List<string>();
            public SubscriberConfiguration GetSubscriberConfiguration() { Calls.Add("GetSubscriberConfiguration"); return new SubscriberConfiguration(); }
            /// <summary>
            /// Records the ids of the request's subscribers joined by commas: a request for S1
            /// becomes "AddOrUpdateSubscribers S1".
            /// </summary>
            public PririRioAck AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request) { Calls.Add("AddOrUpdateSubscribers " + string.Join(",", request.Subscribers.Select(s => s.Id))); return new PririRioAck(); }
            public PririRioAck RemoveSubscribers(RemoveSubscribersRequest request) { throw new NotImplementedException(); }
            public PririRioAck RemoveSubscriptions(RemoveSubscriptionsRequest request) { throw new NotImplementedException(); }
            public PublisherConfiguration GetPublisherConfiguration() { throw new NotImplementedException(); }
            public AddOrUpdatePublishersResponse AddOrUpdatePublishers(AddOrUpdatePublishersRequest request) { throw new NotImplementedException(); }
            public PririRioAck RemovePublishers(RemovePublishersRequest request) { throw new NotImplementedException(); }
            public PririRioAck RemoveReceivePorts(RemoveReceivePortsRequest request) { throw new NotImplementedException(); }
            public PririRioAck RemoveAllSubscribers(RemoveAllSubscribersRequest request) { throw new NotImplementedException(); }
            public PririRioAck RemoveAllPublishers(RemoveAllPublishersRequest request) { throw new NotImplementedException(); }
        }

        /// <summary>The IDependencyManager the unity section of the host domain's config maps to.</summary>
        public class FakeDependencyManager : IDependencyManager
        {
            /// <summary>
            /// Resolves ILogger, IMonitoringService and IConfigurationService to NullLogger and the
            /// two fakes; every Resolve and ResolveAll below passes straight to this container.
            /// </summary>
            private readonly IUnityContainer _container = new UnityContainer()
                .RegisterType<ILogger, NullLogger>()
                .RegisterType<IMonitoringService, FakeMonitoringService>()
                .RegisterType<IConfigurationService, FakeConfigurationService>();
            public T Resolve<T>() { return _container.Resolve<T>(); }
            public T Resolve<T>(string name) { return _container.Resolve<T>(name); }
            public IEnumerable<T> ResolveAll<T>() { return _container.ResolveAll<T>(); }
            public object Resolve(Type type) { return _container.Resolve(type); }
            public object Resolve(Type type, string name) { return _container.Resolve(type, name); }
            public IEnumerable<object> ResolveAll(Type type) { return _container.ResolveAll(type); }
        }

        /// <summary>
        /// Start and Calls run in the host domain; only the string array of calls crosses back to
        /// the test domain.
        /// </summary>
        public class Runner : MarshalByRefObject
        {
            public void Start() { new OwinHostingInitialization(new NullLogger()).Initialize(); }
            public string[] Calls() { return FakeConfigurationService.Calls.ToArray(); }
        }

        /// <summary>
        /// Starts the OWIN host in a domain of its own, whose config holds the CbrService base address and the unity section.
        /// The domain stays until the process ends: the host keeps no handle to stop its listener, and Mono may crash a later
        /// domain when one is unloaded with the listener running.
        /// </summary>
        public class OwinHost
        {
            public readonly string BaseAddress;
            public readonly Runner Runner;

            public OwinHost()
            {
                // The same address becomes the CbrService base address in the host configuration
                // and the prefix of every request URL in the tests.
                BaseAddress = "http://127.0.0.1:" + HostTests.FreePort() + "/PririRio/";
                var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
                // The mapped type name uses '+' because FakeDependencyManager is nested in
                // WebApiTests.
                File.WriteAllText(file, @"<configuration>
  <configSections><section name=""unity"" type=""Microsoft.Practices.Unity.Configuration.UnityConfigurationSection, Microsoft.Practices.Unity.Configuration""/></configSections>
  <unity><container><register type=""PririRio.Composition.Interfaces.IDependencyManager, PririRio.Composition.Interfaces"" mapTo=""PririRio.Tests.WebApiTests+FakeDependencyManager, PririRio.Tests""/></container></unity>
  <system.serviceModel><services><service name=""PririRio.Services.CbrService""><host><baseAddresses>
    <add baseAddress=""" + BaseAddress + @"""/>
  </baseAddresses></host></service></services></system.serviceModel>
</configuration>");
                var domain = AppDomain.CreateDomain("owin", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = file });
                Runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                // Once Start returns, the tests call the host at BaseAddress.
                Runner.Start();
            }
        }

        private readonly OwinHost _host;
        private readonly HttpClient _client = new HttpClient();

        /// <summary>
        /// xUnit passes the class fixture's single OwinHost to each test instance.
        /// </summary>
        public WebApiTests(OwinHost host)
        {
            _host = host;
        }

        [Fact]
        public void MonitoringControllerReturnsTheCountersAsCamelCaseJson()
        {
            var json = _client.GetStringAsync(_host.BaseAddress + "api/MonitoringService/GetCounters").Result;

            // Property names arrive camelCase, with a space after each colon, and the value 42 is
            // written as the floating point number 42.0.
            Assert.Contains("\"categoryName\": \"PririRio\"", json);
            Assert.Contains("\"value\": 42.0", json);
        }

        [Fact]
        public void ConfigurationControllerForwardsGetAndAddOrUpdateToTheConfigurationService()
        {
            var get = _client.GetAsync(_host.BaseAddress + "api/ConfigurationService/GetSubscriberConfiguration").Result;
            var body = new StringContent("{ \"subscribers\": [ { \"id\": \"S1\" } ] }", Encoding.UTF8, "application/json");
            var post = _client.PostAsync(_host.BaseAddress + "api/ConfigurationService/AddOrUpdateSubscribers", body).Result;

            Assert.Equal(HttpStatusCode.OK, get.StatusCode);
            Assert.Equal(HttpStatusCode.OK, post.StatusCode);
            // Exactly these two calls in this order, so no other test in this class may call the
            // configuration service in the host domain.
            Assert.Equal(new[] { "GetSubscriberConfiguration", "AddOrUpdateSubscribers S1" }, _host.Runner.Calls());
        }

        [Fact]
        public void AnUnknownPathAnswersWithTheDefaultText()
        {
            // Any path the API does not handle gets this fixed text.
            Assert.Equal("PririRio Default.", _client.GetStringAsync(_host.BaseAddress + "no/such/page").Result);
        }

        [Fact]
        public void MonitoringHubSendsTheCountersToItsClientsOnItsTimer()
        {
            var sent = new BlockingCollection<string>();
            // Configured before the hub is built; the JSON expected below is camelCase with no
            // spaces.
            new SignalRConfiguration(new NullLogger()).Configure();
            var hub = new MonitoringHub(new NullLogger(), new FakeMonitoringService());
            // The connection context hands each outgoing message to this callback, which queues it
            // instead of sending it.
            hub.Clients = new HubConnectionContext("MonitoringHub", message => { sent.Add(message); return Task.FromResult(0); });

            hub.StartTimer();
            string first;
            // Waits up to 10 s for the first message, and stops the timer whether or not one came.
            var arrived = sent.TryTake(out first, 10000);
            hub.StopTimer();

            Assert.True(arrived);
            // In SignalR's invocation format M names the client method and A holds its arguments,
            // here one object whose instances list holds the fake counter.
            Assert.Contains("\"M\":\"updateCounters\"", first);
            Assert.Contains("\"A\":[{\"instances\":[{\"categoryName\":\"PririRio\",\"counterName\":\"Messages Received\",\"instanceName\":\"CbrService\",\"value\":42.0}]}]", first);
        }
    }
}
