/*
 * Runs the built host under Mono as an end-to-end test. The constructor copies the host's build
 * output into a temporary folder. WriteConfig rewrites the copied config: each 471xx port becomes
 * a free port from FreePort, two timeouts are shortened and two host flags are set. Start launches
 * the process and feeds every line of its standard output and error into a BlockingCollection,
 * which ReadUntil reads. Tests then register subscribers hosted in this process, created by
 * Subscribe, and publishers, built by Publisher, through the configuration service; they send
 * messages to the host's addresses and collect deliveries from Subscriber instances with Take.
 * Dispose kills any process still running, closes the subscriber hosts and deletes the folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using PririRio.Composition.Interfaces;
using PririRio.ConfigurationService.Interfaces;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Monitoring;
using PririRio.Monitoring.Interfaces;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace PririRio.Tests
{
    /// <summary>
    /// Runs the built host (PririRio.Host) as a user would, from a copy of its output folder whose config
    /// file gets free ports, and talks to it with plain WCF clients on 127.0.0.1.
    /// </summary>
    public class HostTests : IDisposable
    {
        /// <summary>
        /// Action "*" lets the one operation send a message with any action, so each test picks the
        /// action per message; in the two-way contract, ReplyAction "*" accepts any reply.
        /// </summary>
        [ServiceContract(Namespace = "http://priririo.codeplex.com/")]
        public interface IOneWayClient { [OperationContract(IsOneWay = true, Action = "*")] void Send(Message message); }

        [ServiceContract(Namespace = "http://priririo.codeplex.com/")]
        public interface ITwoWayClient { [OperationContract(Action = "*", ReplyAction = "*")] Message Request(Message message); }

        /// <summary>
        /// With a single instance, Received collects from every session; Multiple concurrency lets
        /// calls from several sessions run at once; AddressFilterMode.Any accepts messages whatever
        /// address their To header names.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
        public class Subscriber : IOneWayClient, ITwoWayClient
        {
            /// <summary>
            /// Each entry has the form "Name:body", for example "A:order".
            /// </summary>
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            public string Name;
            public void Send(Message message) { Received.Add(Name + ":" + message.GetBody<string>()); }
            /// <summary>
            /// The request is recorded like a one-way message, then answered with "reply from "
            /// plus Name.
            /// </summary>
            public Message Request(Message message) { Send(message); return Message.CreateMessage(message.Version, "urn:reply", "reply from " + Name); }
        }

        /// <summary>
        /// xUnit creates one instance per test, so each test gets a folder and a host copy of its
        /// own.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "PririRioHost-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Maps each port of the shipped config to the free port chosen for it, so the rewritten
        /// config and the addresses the test uses agree.
        /// </summary>
        private readonly Dictionary<string, int> _ports = new Dictionary<string, int>();
        private readonly List<Process> _processes = new List<Process>();
        private readonly List<ServiceHost> _subscriberHosts = new List<ServiceHost>();

        public HostTests()
        {
            // A test output folder <root>/<tests project>/bin/<a>/<b> is mapped to
            // <root>/PririRio.Host/bin/<a>/<b>, the same build configuration folders under the
            // host project.
            var tests = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var host = Path.Combine(tests.Parent.Parent.Parent.Parent.FullName, "PririRio.Host", "bin", tests.Parent.Name, tests.Name);
            Directory.CreateDirectory(_folder);
            // Log files are not copied, so the log that a test reads holds only the output of this
            // run's host.
            foreach (var file in Directory.GetFiles(host).Where(f => !f.EndsWith(".log")))
            {
                File.Copy(file, Path.Combine(_folder, Path.GetFileName(file)));
            }
        }

        public void Dispose()
        {
            // Processes that already exited are skipped, because Kill on them would throw.
            _processes.Where(p => !p.HasExited).ToList().ForEach(p => p.Kill());
            _subscriberHosts.ForEach(h => h.Close());
            try
            {
                // The delete is tried once, and an IOException leaves the folder behind without
                // failing the test.
                Directory.Delete(_folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The set is static, so every test instance in the domain shares it, and the lock guards
        /// it across threads.
        /// </summary>
        private static readonly HashSet<int> HandedOut = new HashSet<int>();

        /// <summary>
        /// A free port that no caller in this domain got before: a port handed out stays free until
        /// its user binds it, so another caller could get the same one (then a receive port's host
        /// cannot open and its port stays open after the receive port is removed).
        /// </summary>
        internal static int FreePort()
        {
            while (true)
            {
                // Binding to port 0 lets the operating system pick a free port; the loop tries
                // again when that port was handed out before.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                lock (HandedOut)
                {
                    if (HandedOut.Add(port)) return port;
                }
            }
        }

        /// <summary>The host's port for one of the ports of the shipped config (471xx).</summary>
        private int Port(string shipped)
        {
            int port;
            // Ports are assigned lazily, and repeated calls for the same shipped port return the
            // same free port, so WriteConfig and Address agree whichever runs first.
            if (!_ports.TryGetValue(shipped, out port))
            {
                _ports[shipped] = port = FreePort();
            }
            return port;
        }

        private string Address(string shippedPort, string path)
        {
            return "net.tcp://127.0.0.1:" + Port(shippedPort) + "/PririRio/" + path;
        }

        private void WriteConfig(string hostCbrService = "true", string hostRoutingService = "true")
        {
            var file = Path.Combine(_folder, "PririRio.Host.exe.config");
            var config = Regex.Replace(File.ReadAllText(file), @"127\.0\.0\.1:(471\d\d)", m => "127.0.0.1:" + Port(m.Groups[1].Value));
            // A configuration change that comes while the receive ports are being updated is applied
            // by the next periodic reload.
            config = config.Replace("reinitializationIntervalMs=\"60000\"", "reinitializationIntervalMs=\"1000\"");
            // A two-way request without an answer fails after 5 s instead of 30 s.
            config = config.Replace("correlationTimeoutMs=\"30000\"", "correlationTimeoutMs=\"5000\"");
            // The value is written as given, without any check, so a test can pass one that is not
            // a boolean.
            config = Regex.Replace(config, "key=\"HostCbrService\" value=\"[^\"]*\"", "key=\"HostCbrService\" value=\"" + hostCbrService + "\"");
            config = Regex.Replace(config, "key=\"HostRoutingService\" value=\"[^\"]*\"", "key=\"HostRoutingService\" value=\"" + hostRoutingService + "\"");
            File.WriteAllText(file, config);
        }

        private Process Start(BlockingCollection<string> output, string arguments = "")
        {
            // The host copy runs under the mono runtime from the temporary folder, where it finds
            // its rewritten config and writes its log.
            var process = new Process
            {
                StartInfo = new ProcessStartInfo("mono", "PririRio.Host.exe " + arguments)
                {
                    WorkingDirectory = _folder, UseShellExecute = false,
                    RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
                }
            };
            // A null Data marks the end of a stream and is skipped; both streams feed one
            // collection, so their lines are mixed in the order they arrive.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) output.Add(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) output.Add(e.Data); };
            process.Start();
            // These calls start the asynchronous reads that raise the two handlers above.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // The process is recorded so that Dispose can kill it if it is still running.
            _processes.Add(process);
            return process;
        }

        private static List<string> ReadUntil(BlockingCollection<string> output, string text)
        {
            var lines = new List<string>();
            string line;
            // Each wait for the next line is capped at 60 s. Reading stops at the first line that
            // contains the text, or at a timeout; the lines read so far are returned either way,
            // so the caller's assertion shows the output it saw.
            while (output.TryTake(out line, 60000))
            {
                lines.Add(line);
                if (line.Contains(text))
                {
                    break;
                }
            }
            return lines;
        }

        /// <summary>Starts the host and waits for its Enter prompt.</summary>
        private Process StartHost()
        {
            WriteConfig();
            var output = new BlockingCollection<string>();
            var process = Start(output);
            Assert.Contains("Hit [Enter] to exit...", ReadUntil(output, "Hit [Enter]"));
            return process;
        }

        private static T Channel<T>(string address)
        {
            // Each call builds a new factory and channel with security turned off; the channel
            // opens on its first use.
            return new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), address).CreateChannel();
        }

        private IConfigurationService ConfigurationService()
        {
            return Channel<IConfigurationService>(Address("47103", "ConfigurationService"));
        }

        private static EndpointInfo Endpoint(string address, ExchangeTypeEnum exchangeType)
        {
            // Id "e" is the endpoint id that the details built in Subscribe and Publisher refer
            // to.
            return new EndpointInfo { Id = "e", Address = address, EndpointName = EndpointNameEnum.NetTcpEndpoint, ExchangeType = exchangeType, TransportType = TransportTypeEnum.WcfTransport };
        }

        /// <summary>
        /// A subscriber service in this process, serving at most the given number of sessions at once
        /// (Mono's default is 10), and its subscription on the action.
        /// </summary>
        private SubscriberInfo Subscribe(Subscriber service, string name, string action, bool twoWay = false, int sessions = 10)
        {
            // Each subscriber listens on a free port of its own, under a path equal to its name.
            var address = "net.tcp://127.0.0.1:" + FreePort() + "/" + name;
            var host = new ServiceHost(service);
            host.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentSessions = sessions });
            host.AddServiceEndpoint(twoWay ? typeof(ITwoWayClient) : typeof(IOneWayClient), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            _subscriberHosts.Add(host);
            // The subscriber is not static and has one action filter, "f", and one endpoint, "e";
            // its subscription "s" uses "f", and RemoveSubscriptions later removes subscriptions
            // by this id.
            var subscriber = new SubscriberInfo(name, false, null, new[] { new FilterInfo("f", FilterTypeEnum.Action, action) },
                new[] { Endpoint(address, twoWay ? ExchangeTypeEnum.TwoWayRequestResponse : ExchangeTypeEnum.OneWay) });
            subscriber.AddSubscriptionInfo(new SubscriptionDetail(name, "s", "s", "e", false), "f");
            return subscriber;
        }

        private static PublisherInfo Publisher(string id, string address, ExchangeTypeEnum exchangeType)
        {
            var publisher = new PublisherInfo(id, false, new[] { Endpoint(address, exchangeType) });
            // The receive port is named "rp" and uses endpoint "e"; RemoveReceivePorts later
            // removes it by this name.
            publisher.AddReceivePortInfo(new ReceivePortDetail(id, "rp", id, "e"));
            return publisher;
        }

        /// <summary>Waits up to 10 s for the address's port to be listening (or closed).</summary>
        private static bool Listening(string address, bool expected = true)
        {
            var uri = new Uri(address);
            // The check runs 100 times, 100 ms apart, which is about 10 s in all.
            for (var i = 0; i < 100; i++, Thread.Sleep(100))
            {
                bool open;
                try
                {
                    // A refused connection throws SocketException, which counts as the port being
                    // closed.
                    using (new TcpClient(uri.Host, uri.Port)) open = true;
                }
                catch (SocketException)
                {
                    open = false;
                }
                if (open == expected) return true;
            }
            return false;
        }

        /// <summary>
        /// The subscriber's next message, within 20 s. Under Mono a connection that comes just as the
        /// subscriber's listener starts waiting for the next one waits for another connection (README):
        /// with an address, one more session is opened and closed there after 2 s without a message
        /// (a bare TCP connection would hold one of the subscriber's sessions for good).
        /// </summary>
        private static string Take(Subscriber subscriber, string address = null)
        {
            string item;
            if (address != null)
            {
                // With an address, the first wait is only 2 s; if no message comes, a session is
                // opened in the background, and the final wait of up to 20 s follows.
                if (subscriber.Received.TryTake(out item, 2000)) return item;
                // Mono's Open waits for the subscriber with no timeout, so it is not waited for.
                Task.Run(() =>
                {
                    var session = (ICommunicationObject)Channel<IOneWayClient>(address);
                    session.Open();
                    session.Close();
                });
            }
            // null means no message arrived in time, which makes the caller's equality assertion
            // fail.
            return subscriber.Received.TryTake(out item, 20000) ? item : null;
        }

        [Fact]
        public void Host_PrintsAddresses_RoutesThroughRoutingService_AndClosesOnEnter()
        {
            WriteConfig();
            var output = new BlockingCollection<string>();
            var process = Start(output);
            var lines = ReadUntil(output, "Hit [Enter]");
            // Before its prompt, the host prints each address on its own line, indented by two
            // spaces.
            Assert.Contains("  " + Address("47110", "Router"), lines);
            Assert.Contains("  " + Address("47102", "TwoWay"), lines);

            var service = new Subscriber { Name = "R" };
            var configuration = ConfigurationService();
            // The subscriber is registered before the request is sent, so the router can match the
            // action "urn:ask" to R.
            configuration.AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(Subscribe(service, "R", "urn:ask", true)));
            ((ICommunicationObject)configuration).Close();
            var router = Channel<ITwoWayClient>(Address("47110", "Router"));
            var reply = router.Request(Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:ask", "q"));
            ((ICommunicationObject)router).Close();

            Assert.Equal("reply from R", reply.GetBody<string>());
            // An empty line on standard input answers the Enter prompt, and an exit code of 0 is
            // expected within 30 s.
            process.StandardInput.WriteLine();
            Assert.True(process.WaitForExit(30000));
            Assert.Equal(0, process.ExitCode);
        }

        [Fact]
        public void Host_WithInstallerArgument_StartsNewCopyAndExits()
        {
            WriteConfig();
            var output = new BlockingCollection<string>();
            var installer = Start(output, "INSTALLER");
            // The process started with INSTALLER has to exit within 30 s, and the configuration
            // service address must then still be listening.
            Assert.True(installer.WaitForExit(30000));

            Assert.Contains("  " + Address("47103", "ConfigurationService"), ReadUntil(output, "Hit [Enter]"));
            Assert.True(Listening(Address("47103", "ConfigurationService")));
            installer.StandardInput.WriteLine();
            Assert.True(Listening(Address("47103", "ConfigurationService"), false));
        }

        [Fact]
        public void Host_WithNonBooleanHostCbrService_StopsWithFormatException()
        {
            // "yes" is not a valid boolean, so the host must stop with a non-zero exit code and a
            // FormatException in its output.
            WriteConfig(hostCbrService: "yes");
            var output = new BlockingCollection<string>();
            var process = Start(output);

            Assert.True(process.WaitForExit(60000));
            Assert.NotEqual(0, process.ExitCode);
            Assert.Contains(ReadUntil(output, "FormatException"), l => l.Contains("System.FormatException"));
        }

        [Fact]
        public void ConfigurationService_ManagesSubscribersPublishersAndReceivePorts()
        {
            StartHost();
            var configuration = ConfigurationService();
            configuration.AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(new[] { Subscribe(new Subscriber(), "A", "urn:a"), Subscribe(new Subscriber(), "B", "urn:b", true) }));
            // The response must report the publisher P's "~/Orders" as the full Orders address on
            // the host's mapped 47100 port, and Q's address unchanged, in request order.
            var ports = new[] { Address("47100", "Orders"), "net.tcp://127.0.0.1:" + FreePort() + "/Q" };
            var response = configuration.AddOrUpdatePublishers(new AddOrUpdatePublishersRequest(Publisher("P", "~/Orders", ExchangeTypeEnum.OneWay), Publisher("Q", ports[1], ExchangeTypeEnum.TwoWayRequestResponse)));
            Assert.Equal(ports, response.Endpoints.Select(e => e.Address));

            Assert.Equal(new[] { "A", "B" }, configuration.GetSubscriberConfiguration().EvaluationElementDictionary.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "P", "Q" }, configuration.GetPublisherConfiguration().EvaluationElementDictionary.Keys.OrderBy(k => k));
            Assert.True(Listening(ports[0]) && Listening(ports[1]));

            // Removing B's only subscription leaves B registered, with an empty InfoDictionary.
            configuration.RemoveSubscriptions(new RemoveSubscriptionsRequest("B", "s"));
            Assert.Empty(configuration.GetSubscriberConfiguration().EvaluationElementDictionary["B"].InfoDictionary);
            // The unknown id is passed over and A is removed; the same holds for the unknown
            // publisher id below.
            configuration.RemoveSubscribers(new RemoveSubscribersRequest(new[] { "unknown", "A" }));
            Assert.Equal(new[] { "B" }, configuration.GetSubscriberConfiguration().EvaluationElementDictionary.Keys);
            configuration.RemoveReceivePorts(new RemoveReceivePortsRequest("P", "rp"));
            // Removing a receive port closes its listener, and removing publisher Q closes Q's
            // listener.
            Assert.True(Listening(ports[0], false));
            configuration.RemovePublishers(new RemovePublishersRequest(new[] { "unknown", "Q" }));
            Assert.True(Listening(ports[1], false));
            configuration.RemoveAllSubscribers(new RemoveAllSubscribersRequest());
            configuration.RemoveAllPublishers(new RemoveAllPublishersRequest());
            Assert.Empty(configuration.GetSubscriberConfiguration().EvaluationElementDictionary);
            Assert.Empty(configuration.GetPublisherConfiguration().EvaluationElementDictionary);

            var invalid = Subscribe(new Subscriber(), "X", "urn:x");
            // Pointing the subscription at an endpoint id that does not exist makes the request
            // invalid, and the service answers it with a fault.
            invalid.InfoDictionary["s"].Detail.EndpointId = "missing";
            var fault = Assert.ThrowsAny<FaultException>(() => configuration.AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(invalid)));
            Assert.Contains("At least one SubscriptionInfo.EndpointId does not exist", fault.Message);
        }

        [Fact]
        public void ReceivePort_DeliversOneWayToMatchingSubscribers_AndTwoWayReturnsReply()
        {
            StartHost();
            var services = new[] { new Subscriber { Name = "A" }, new Subscriber { Name = "B" }, new Subscriber { Name = "C" }, new Subscriber { Name = "R" } };
            // A and B both subscribe to "urn:order", C to "urn:invoice", and R, two-way, to
            // "urn:ask".
            ConfigurationService().AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(new[] {
                Subscribe(services[0], "A", "urn:order"), Subscribe(services[1], "B", "urn:order"), Subscribe(services[2], "C", "urn:invoice"), Subscribe(services[3], "R", "urn:ask", true) }));
            ConfigurationService().AddOrUpdatePublishers(new AddOrUpdatePublishersRequest(Publisher("P", "~/Orders", ExchangeTypeEnum.OneWay)));
            Assert.True(Listening(Address("47100", "Orders")));

            // The order goes in through P's receive port; the request goes through the host's
            // TwoWay address on its mapped 47102 port.
            Channel<IOneWayClient>(Address("47100", "Orders")).Send(Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:order", "order"));
            var reply = Channel<ITwoWayClient>(Address("47102", "TwoWay")).Request(Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:ask", "question"));

            Assert.Equal(new[] { "A:order", "B:order" }, new[] { Take(services[0]), Take(services[1]) });
            Assert.Equal("reply from R", reply.GetBody<string>());
            Assert.Equal("R:question", Take(services[3]));
            string none;
            // C's filter does not match "urn:order", so nothing may arrive for C within 1 s.
            Assert.False(services[2].Received.TryTake(out none, 1000));
        }

        /// <summary>
        /// More configuration clients than Mono's default of 10 sessions, each keeping its session; more
        /// messages to one subscriber than the 2 sessions it serves at once; a removal of one of X's
        /// subscriptions after X was added to a configuration that was not empty.
        /// </summary>
        [Fact]
        public void EveryClientAndMessageIsServed_AndARemovedSubscriptionNoLongerMatches()
        {
            StartHost();
            // Each of the 12 clients opens its session with a first call and keeps it, which is
            // more than Mono's default of 10 sessions.
            var clients = Enumerable.Range(0, 12).Select(i => ConfigurationService()).ToList();
            clients.ForEach(c => c.GetPublisherConfiguration());
            var x = new Subscriber { Name = "X" };
            var subscriber = Subscribe(x, "X", "urn:ping", sessions: 2);
            // X gets a second filter, "g", and a second subscription, "t", on "urn:other", so
            // after "s" is removed only "urn:other" should still reach X.
            subscriber.AddFilterInfos(new FilterInfo("g", FilterTypeEnum.Action, "urn:other"));
            subscriber.AddSubscriptionInfo(new SubscriptionDetail("X", "t", "t", "e", false), "g");
            var configuration = ConfigurationService();
            // Y is registered first, so X is added to a configuration that is not empty.
            configuration.AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(Subscribe(new Subscriber(), "Y", "urn:y")));
            configuration.AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(subscriber));
            var publisher = Channel<IOneWayClient>(Address("47101", "OneWay"));
            // X's address is passed to Take, which uses it to open the extra session.
            var address = subscriber.EndpointInfoDictionary["e"].Address;
            // One message at a time, half a second after the last one was taken: under Mono a message that
            // comes while X's instance context opens, or a connection that comes while X's listener still
            // holds another one in its queue, can be lost (README).
            for (var i = 0; i < 5; i++)
            {
                Thread.Sleep(500);
                publisher.Send(Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:ping", "ping"));
                Assert.Equal("X:ping", Take(x, address));
            }

            // Subscription "s" is the one on "urn:ping"; once it is removed, only the "urn:other"
            // message may reach X.
            configuration.RemoveSubscriptions(new RemoveSubscriptionsRequest("X", "s"));
            publisher.Send(Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:ping", "ping"));
            publisher.Send(Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:other", "other"));

            Assert.Equal("X:other", Take(x, address));
            string none;
            Assert.False(x.Received.TryTake(out none, 1000));
        }

        [Fact]
        public void TwoWayRequest_ToSubscriberThatIsDown_FailsAtCorrelationTimeout_AndOneWithoutSubscriberIsLoggedOnce()
        {
            StartHost();
            var down = Subscribe(new Subscriber(), "D", "urn:down", true);
            // The address is changed to a free port where nothing listens, so every delivery to D
            // fails.
            down.EndpointInfoDictionary["e"].Address = "net.tcp://127.0.0.1:" + FreePort() + "/D";
            ConfigurationService().AddOrUpdateSubscribers(new AddOrUpdateSubscribersRequest(down));
            var publisher = Channel<ITwoWayClient>(Address("47102", "TwoWay"));

            // "urn:none" matches no subscription, while "urn:down" waits for the 5 s correlation
            // timeout that WriteConfig sets.
            var none = Assert.ThrowsAny<FaultException>(() => publisher.Request(Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:none", "q")));
            var fault = Assert.ThrowsAny<FaultException>(() => publisher.Request(Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:down", "q")));

            Assert.Contains("No Subscriptions for Action: urn:none", none.Message);
            Assert.Contains("No response was produced within the specified timeout", fault.Message);
            // The host gets a second to write its log, in which the failure for "urn:none" must
            // appear exactly once.
            Thread.Sleep(1000);
            var log = File.ReadAllText(Path.Combine(_folder, "PririRio.Host.log"));
            Assert.Single(Regex.Matches(log, "ERROR for Action: urn:none").Cast<Match>());
        }

        /// <summary>The monitoring registrations of the composition, for a domain of its own.</summary>
        public class MonitoringDependencyManager : IDependencyManager
        {
            /// <summary>
            /// Only what CollectorManager needs is registered: a NullLogger, a configuration built
            /// from null, and one CollectorManager kept for the container's lifetime, so every
            /// Resolve returns the same instance.
            /// </summary>
            private readonly IUnityContainer _container = new UnityContainer()
                .RegisterType<ILogger, NullLogger>()
                .RegisterInstance<ICollectorManagerConfiguration>(new CollectorManagerConfiguration(null))
                .RegisterType<ICollectorManager, CollectorManager>(new ContainerControlledLifetimeManager());
            /// <summary>
            /// Each member passes its call straight to the Unity container.
            /// </summary>
            public T Resolve<T>() { return _container.Resolve<T>(); }
            public T Resolve<T>(string name) { return _container.Resolve<T>(name); }
            public IEnumerable<T> ResolveAll<T>() { return _container.ResolveAll<T>(); }
            public object Resolve(Type type) { return _container.Resolve(type); }
            public object Resolve(Type type, string name) { return _container.Resolve(type, name); }
            public IEnumerable<object> ResolveAll(Type type) { return _container.ResolveAll(type); }
        }

        public class MonitoringRunner : MarshalByRefObject
        {
            /// <summary>Starts the collection as the host's initialization does and reads the counters after a few samples.</summary>
            public string[] GetCounters()
            {
                // The cast needs the resolved collector to be the concrete CollectorManager, which
                // Stop is called on below.
                var collectorManager = (CollectorManager)DependencyManager.Instance.Resolve<ICollectorManager>();
                new CollectorManagerInitialization(collectorManager).Initialize();
                var counters = new Services.MonitoringService().GetCounters().Instances;
                // The counters are read up to 100 times, 100 ms apart, until at least one instance
                // is returned.
                for (var i = 0; i < 100 && !counters.Any(); i++, Thread.Sleep(100))
                {
                    counters = new Services.MonitoringService().GetCounters().Instances;
                }
                // The collection is stopped before returning.
                collectorManager.Stop();
                // Each counter is written as "Category\Counter\Instance=Value".
                return counters.Select(i => i.CategoryName + "\\" + i.CounterName + "\\" + i.InstanceName + "=" + i.Value).ToArray();
            }
        }

        /// <summary>
        /// In a domain of its own whose unity section maps the dependency manager; the domain stays
        /// (Mono may crash when a domain is unloaded while its threads run).
        /// </summary>
        [Fact]
        public void MonitoringService_GetCounters_ReturnsSampledCounters()
        {
            // The config file is written into the temporary folder, which Dispose deletes.
            var file = Path.Combine(_folder, "monitoring.config");
            // The unity section maps IDependencyManager to the nested MonitoringDependencyManager;
            // the '+' in its type name marks a nested type.
            File.WriteAllText(file, @"<configuration>
  <configSections><section name=""unity"" type=""Microsoft.Practices.Unity.Configuration.UnityConfigurationSection, Microsoft.Practices.Unity.Configuration""/></configSections>
  <unity><container><register type=""PririRio.Composition.Interfaces.IDependencyManager, PririRio.Composition.Interfaces"" mapTo=""PririRio.Tests.HostTests+MonitoringDependencyManager, PririRio.Tests""/></container></unity>
</configuration>");
            var domain = AppDomain.CreateDomain("monitoring", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = file });
            var runner = (MonitoringRunner)domain.CreateInstanceAndUnwrap(typeof(MonitoringRunner).Assembly.FullName, typeof(MonitoringRunner).FullName);

            // The processor's total time counter must be among the sampled counters.
            Assert.Contains(runner.GetCounters(), c => c.StartsWith("Processor\\% Processor Time\\_Total="));
        }
    }
}
