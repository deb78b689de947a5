/*
 * Exercises routing parts one at a time: subscription filters and topic matching, a receive port
 * pipeline, the parallel queue, operation performance counters, message contexts and the
 * evaluation manager. The subscriber fixtures come from Subscriber and the SOAP 1.2 order messages
 * from OrderMessage, so every filter's XPath can rely on the prefixes s and o. The queue test and
 * the counter test share one lazily built PerformanceCounterFactory. The queue test also uses the
 * instance fields that its Process callback updates; xUnit creates a new class instance for each
 * test, so those fields start at zero every time. The pipeline test runs in a separate application
 * domain so that the routing configuration file applies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Xml;
using System.Xml.Linq;
using Moq;
using PririRio.Configuration;
using ExchangeTypeEnum = PririRio.DataContracts.ExchangeTypeEnum;
using FilterTypeEnum = PririRio.DataContracts.FilterTypeEnum;
using PririRio.DataContracts;
using PririRio.Exceptions;
using PririRio.Logging.Interfaces;
using PririRio.Messages;
using PririRio.Messages.Interfaces;
using PririRio.PerformanceCounters;
using PririRio.Pipeline;
using PririRio.Queueing.TplDataflow;
using PririRio.Routing;
using PririRio.Routing.Interfaces;
using PririRio.Subscription.Evaluators;
using PririRio.Subscription.Interfaces;
using Xunit;

namespace PririRio.Tests
{
    public class RoutingPartsTests
    {
        /// <summary>
        /// One factory for the tests here: on Mono two factories installing the PririRio category
        /// at once break it for the process, and its few counter slots go to whoever comes first.
        /// </summary>
        private static readonly Lazy<PerformanceCounterFactory> Counters = new Lazy<PerformanceCounterFactory>(() =>
        {
            // A NullLogger keeps the factory's own logging silent during setup.
            var factory = new PerformanceCounterFactory(new NullLogger(), new PerformanceCounterConfiguration(new InternalConfiguration()));
            // Waits up to 30 s for the factory to finish installing its counters. The factory is
            // returned even if the wait times out, which is why the counter test asserts
            // IsInitialised itself.
            SpinWait.SpinUntil(() => factory.IsInitialised, 30000);
            return factory;
        });

        [Fact]
        public void SubscriptionFiltersSelectTheSubscribersOfAMessage()
        {
            // Every subscription is bound to the filter with id "f". In the "And" subscriber, "f"
            // combines filters "a" and "x", so that subscriber needs both the exact action and a
            // total of 5.
            var subscribers = new List<SubscriberInfo>
            {
                Subscriber("Topic", new FilterInfo("f", FilterTypeEnum.Topic, @"^orders\.")),
                Subscriber("Action", new FilterInfo("f", FilterTypeEnum.Action, "urn:order/*")),
                Subscriber("XPath", new FilterInfo("f", FilterTypeEnum.XPath, "/s:Envelope/s:Body/o:Order[o:Total > 100]")),
                Subscriber("And", new FilterInfo("a", FilterTypeEnum.Action, "urn:order/create"), new FilterInfo("x", FilterTypeEnum.XPath, "//o:Total = 5"), new FilterInfo("f", "a", "x")),
            };
            // Built before the MatchAll subscriber is added; the last assertion expects this
            // configuration still to match nothing, so it must not see the later Add.
            var withoutMatchAll = new SubscriberConfiguration(subscribers);
            subscribers.Add(Subscriber("All", new FilterInfo("f", FilterTypeEnum.MatchAll, null)));
            var configuration = new SubscriberConfiguration(subscribers);

            // With the action urn:order/create, the topic orders.created and a total of 5, these
            // match: the Action wildcard, the Topic regex, and "And" (its action matches and Total
            // = 5). XPath fails because 5 is not over 100. The sorted ids therefore join to
            // "Action And Topic".
            Assert.Equal("Action And Topic", Evaluate(withoutMatchAll, "urn:order/create", "orders.created", "5"));
            // The invoice action fails both action filters, there is no topic header, and 150
            // passes the Total > 100 XPath, so only XPath and the catch-all match.
            Assert.Equal("All XPath", Evaluate(configuration, "urn:invoice/create", null, "150"));
            Assert.Equal("All", Evaluate(configuration, "urn:invoice/cancel", "invoices.created", "6"));
            Assert.Equal("", Evaluate(withoutMatchAll, "urn:invoice/cancel", "invoices.created", "6"));
        }

        [Fact]
        public void ReceivePortPipelineRunsItsComponentsInOrder()
        {
            var results = InRoutingConfig(() =>
            {
                var publisher = new PublisherInfo("P", pipelineInfos: new[]
                {
                    new PipelineInfo("In", new[]
                    {
                        Component("Transform", "TransformationPipelineComponent", null, "XsltFileName", "Invoice.xslt"),
                        Component("Validate", "ValidationPipelineComponent", null, "XsdFileName", "Invoice.xsd"),
                        Component("Skipped", "TransformationPipelineComponent", "urn:other/*", "XsltFileName", "Missing.xslt"),
                    })
                });
                var receivePortDetail = new ReceivePortDetail("P", "Port", "Port", null, requestPipelineId: "In");
                publisher.AddReceivePortInfo(receivePortDetail);
                var publishers = new PublisherConfiguration();
                publishers.EvaluationElementDictionary.TryAdd(publisher.Id, publisher);
                var factory = new PipelineFactory(new NullLogger(), new MessageFactory(), new ServiceBusExtensionsConfiguration());
                factory.Reinitialize(new SubscriberConfiguration(), publishers);

                // The three inputs are a valid order, one whose total is not a number, and one
                // with no action at all.
                return new[] { OrderMessage("urn:order/create", null, "150"), OrderMessage("urn:order/create", null, "abc"), OrderMessage(null, null, "150") }.Select(message =>
                {
                    try
                    {
                        var result = factory.CreateInboundRequestPipeline(receivePortDetail).Execute(message, factory.CreatePipelineContext(message));
                        // The action and the compact body XML are joined into one string, so a
                        // single comparison checks both the header and the transformed payload.
                        return result.Headers.Action + " " + XElement.Load(result.GetReaderAtBodyContents()).ToString(SaveOptions.DisableFormatting);
                    }
                    catch (InvalidMessageException)
                    {
                        return "rejected";
                    }
                }).ToArray();
            });

            // The non-numeric total is expected to fail validation with InvalidMessageException.
            // The message without an action still goes through the unfiltered components and comes
            // out with an empty action.
            Assert.Equal(new[] { "urn:order/create <Invoice xmlns=\"urn:invoice\"><Amount>150</Amount></Invoice>", "rejected", " <Invoice xmlns=\"urn:invoice\"><Amount>150</Amount></Invoice>" }, results);
        }

        [Fact]
        public void QueueProcessesWhatIsEnqueuedWithTheConfiguredParallelism()
        {
            var configuration = new InternalConfiguration { MaxDegreeOfParallelism = 3 };
            // Process is the callback that the queue runs for each enqueued item.
            var queue = new QueueFactory(configuration, Counters.Value).CreateQueue<int>("Routing.Queue.Processing", Process);

            for (var i = 0; i < 6; i++)
            {
                queue.Enqueue(i);
            }

            // Allows up to 20 s for all six items. The bag is unordered, so the next assertion
            // sorts the items before comparing.
            Assert.True(SpinWait.SpinUntil(() => _processed.Count == 6, 20000));
            Assert.Equal(Enumerable.Range(0, 6), _processed.OrderBy(i => i));
            // Process holds items back until three are running at once, so the peak equals the
            // configured limit. A higher limit would push it above 3, and a lower one would keep
            // it below.
            Assert.Equal(3, _maxRunning);
        }

        [Fact]
        public void OperationCounterCountsStartedCompletedAndFailedOperationsUnderThePririRioCategory()
        {
            var factory = Counters.Value;
            Assert.True(factory.IsInitialised);
            // Reads the first three raw values of the first registered operation counter set. The
            // counters live in a shared machine category, so the test compares differences instead
            // of absolute values.
            Func<long[]> read = () => factory.GetReadOnlyOperationCounters().First().GetValues().Take(3).Select(c => c.RawValue).ToArray();

            var completed = factory.CreateOperationCounter("ReceiveMessage");
            // Taken before any Start call. From three starts, one Complete and one Abort, each of
            // executing, completed and failed should therefore rise by exactly 1.
            var before = read();
            var failed = factory.CreateOperationCounter("ReceiveMessage");
            var running = factory.CreateOperationCounter("ReceiveMessage");
            completed.Start();
            failed.Start();
            running.Start();
            completed.Complete();
            failed.Abort();

            // executing, completed, failed
            Assert.Equal(new long[] { 1, 1, 1 }, read().Zip(before, (after, b) => after - b));
            // The counter name is expected to be the operation name followed by ".Completed",
            // inside the PririRio category.
            Assert.True(PerformanceCounterCategory.CounterExists("ReceiveMessage.Completed", "PririRio"));
        }

        [Fact]
        public void SpunOffContextsKeepTheirOwnDirectionAndAbortFailsThePublisher()
        {
            var factory = new MessageFactory();
            var publisherTcs = new TaskCompletionSource<Message>();
            var processingData = new ProcessingData(Guid.NewGuid(), Guid.NewGuid(), ExchangeTypeEnum.TwoWayRequestResponse, MessageVersion.Soap12WSAddressing10);
            var request = new BufferedMessage(OrderMessage("urn:order/create", null, "5"), 65536);
            var subscriber = Subscriber("S", new FilterInfo("f", FilterTypeEnum.MatchAll, null)).InfoDictionary["S"];
            var transaction = new CommittableTransaction();

            // The transient context gets a routing header built from the same processingData.
            // Changing its direction on the next line is expected to leave the shared instance at
            // Received.
            var transient = factory.CreateTransientMessageContext(processingData, request, new RoutingHeader(processingData, new DeliveryInfo(subscriber.Detail, subscriber.EndpointInfo)), null, null, null);
            transient.ProcessingData.MessageDirection = MessageDirectionEnum.OutboundRequest;
            var persistent = factory.CreatePersistentMessageContext(processingData, request, transaction, null, publisherTcs, null, null);
            // Abort is expected to fault the publisher's completion source with this exception and
            // roll back the committable transaction.
            persistent.Exception = new TimeoutException();
            persistent.Abort();

            Assert.Equal(MessageDirectionEnum.Received, processingData.MessageDirection);
            Assert.Equal(MessageDirectionEnum.OutboundRequest, transient.RoutingHeaders.Single().ProcessingData.MessageDirection);
            Assert.IsType<TimeoutException>(publisherTcs.Task.Exception.InnerException);
            Assert.Equal(TransactionStatus.Aborted, transaction.TransactionInformation.Status);
        }

        [Fact]
        public void OnlyTheRequestResponseSubscriberGetsTheCompletionSourceOfADuplexPublisher()
        {
            var logger = new NullLogger();
            var queued = new List<IMessageContext>();
            var queueManager = new Mock<IQueueManager>();
            queueManager.Setup(q => q.ProcessMessage(It.IsAny<IMessageContext>())).Callback<IMessageContext>(queued.Add);
            var configuration = new SubscriberConfiguration();
            // The ids come from the running count, so the subscribers become "OneWay-0",
            // "TwoWayRequestResponse-1" and "OneWay-2".
            foreach (var exchange in new[] { ExchangeTypeEnum.OneWay, ExchangeTypeEnum.TwoWayRequestResponse, ExchangeTypeEnum.OneWay })
            {
                var subscriber = Subscriber(exchange + "-" + configuration.EvaluationElementDictionary.Count, new FilterInfo("f", FilterTypeEnum.MatchAll, null));
                subscriber.EndpointInfoDictionary["e"].ExchangeType = exchange;
                configuration.EvaluationElementDictionary.TryAdd(subscriber.Id, subscriber);
            }
            var evaluator = new SubscriptionEvaluator(logger, new MessageFilterFactory(logger));
            // The evaluator gets the configuration before the manager receives it, so every
            // subscriber is already loaded when the message is processed.
            evaluator.Initialize(configuration);
            var manager = new EvaluationManager(logger, new MessageFactory(), queueManager.Object, Mock.Of<ICorrelationManager>(), Mock.Of<ISubscriptionConfigurationManager>(), new InternalConfiguration(), new IEvaluator<SubscriberConfiguration>[] { evaluator });
            var processingData = new ProcessingData(Guid.NewGuid(), Guid.NewGuid(), ExchangeTypeEnum.OneWayRequestResponse, MessageVersion.Soap12WSAddressing10);
            var request = new BufferedMessage(OrderMessage("urn:order/create", null, "5"), 65536);

            // The publisher context carries a completion source but no transaction. Each
            // subscriber's context reaches the mocked queue manager and is recorded in queued.
            manager.ProcessMessage(new MessageFactory().CreatePersistentMessageContext(processingData, request, null, null, new TaskCompletionSource<Message>(), null, null));

            Assert.Equal(3, queued.Count);
            // Only the request-response subscriber's context should keep the publisher's
            // completion source; the one-way contexts carry none.
            Assert.Equal(new[] { "TwoWayRequestResponse-1" }, queued.Where(c => c.PublisherTcs != null).Select(c => c.RoutingHeaders.Single().SubscriptionDetail.Id));
        }

        /// <summary>
        /// The number of Process calls currently running, changed only through Interlocked.
        /// </summary>
        private int _running;
        /// <summary>
        /// The highest value _running reached; updated under the lock on _processed so that
        /// concurrent Max updates are not lost.
        /// </summary>
        private int _maxRunning;
        /// <summary>
        /// Receives every processed item; the queue test polls its Count to detect completion.
        /// </summary>
        private readonly ConcurrentBag<int> _processed = new ConcurrentBag<int>();

        private void Process(int item)
        {
            var running = Interlocked.Increment(ref _running);
            lock (_processed)
            {
                _maxRunning = Math.Max(_maxRunning, running);
            }
            // Holds each item until three run together (or 5 s pass), so more than three shows too.
            SpinWait.SpinUntil(() => Volatile.Read(ref _running) >= 3, 5000);
            // Keeps the item running a while longer so the others waiting in the spin can still
            // see three at once before any count drops.
            Thread.Sleep(100);
            Interlocked.Decrement(ref _running);
            _processed.Add(item);
        }

        /// <summary>
        /// Builds a subscriber with the namespace prefixes s and o, a single endpoint "e", and a
        /// subscription named after the id that is bound to endpoint "e" and filter "f". Callers
        /// must therefore supply a filter with id "f".
        /// </summary>
        private static SubscriberInfo Subscriber(string id, params FilterInfo[] filters)
        {
            var namespaces = new[] { new NamespaceInfo("s", "http://www.w3.org/2003/05/soap-envelope"), new NamespaceInfo("o", "urn:order") };
            var endpoints = new[] { new EndpointInfo { Id = "e", Address = "net.tcp://localhost/" + id } };
            var subscriber = new SubscriberInfo(id, namespaceInfos: namespaces, filterInfos: filters, endpointInfos: endpoints);
            subscriber.AddSubscriptionInfo(new SubscriptionDetail(id, id, id, "e", false), "f");
            return subscriber;
        }

        private static string Evaluate(SubscriberConfiguration configuration, string action, string topic, string total)
        {
            var logger = new NullLogger();
            var evaluators = new IEvaluator<SubscriberConfiguration>[] { new TopicEvaluator(logger), new SubscriptionEvaluator(logger, new MessageFilterFactory(logger)) };
            var result = new EvaluationResult(logger);
            var message = new BufferedMessage(OrderMessage(action, topic, total), 65536);
            foreach (var evaluator in evaluators)
            {
                evaluator.Initialize(configuration);
                evaluator.Evaluate(message, result);
            }
            return string.Join(" ", result.GetDeliveryInfos().Select(d => d.SubscriptionDetail.Id).OrderBy(id => id));
        }

        private static Message OrderMessage(string action, string topic, string total)
        {
            // The total goes into the XML as raw text, so "abc" yields a well-formed order with a
            // non-numeric total.
            var body = XmlReader.Create(new StringReader("<Order xmlns='urn:order'><Total>" + total + "</Total></Order>"));
            var message = Message.CreateMessage(MessageVersion.Soap12WSAddressing10, action, body);
            // The topic header is added only when a topic is given; a null topic produces a
            // message without one.
            if (topic != null)
            {
                message.Headers.Add(MessageHeader.CreateHeader("TopicHeader", StringConstants.PririRioNamespace, new TopicHeader(new TopicInfo(topic))));
            }
            return message;
        }

        private static PipelineComponentInfo Component(string id, string typeName, string soapActionFilter, string key, string value)
        {
            // Builds an assembly-qualified type name from the PririRio.PipelineComponent.Xml
            // assembly, with the single given configuration setting as its only key-value pair.
            return new PipelineComponentInfo(id, "PririRio.PipelineComponent.Xml." + typeName + ", PririRio.PipelineComponent.Xml", true, soapActionFilter,
                new[] { new KeyValuePair<string, string>(key, value) });
        }

        /// <summary>
        /// Runs the body in a new application domain whose configuration file is
        /// TestData/Routing/routing.config.
        /// </summary>
        private static T InRoutingConfig<T>(Func<T> body)
        {
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var setup = new AppDomainSetup { ApplicationBase = baseDirectory, ConfigurationFile = Path.Combine(baseDirectory, "TestData", "Routing", "routing.config") };
            var domain = AppDomain.CreateDomain("routing.config", null, setup);
            // The domain is not unloaded: unloading crashes Mono's test host now and then.
            var runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
            // The call crosses into the new domain through the proxy, so the body runs there and
            // reads routing.config. Its result comes back across the domain boundary.
            return runner.Run(body);
        }

        /// <summary>
        /// Derives from MarshalByRefObject so CreateInstanceAndUnwrap returns a proxy, and Run
        /// executes inside the domain that created the instance.
        /// </summary>
        public class Runner : MarshalByRefObject
        {
            public T Run<T>(Func<T> body)
            {
                return body();
            }
        }
    }
}
