/*
 * Runs the database transport and the subscription repository without a database.
 * IMessageRepository is a Moq mock that keeps the fragments of message 1 in _fragments. The real
 * MessageRepositoryHelper, built with a 1024-byte fragment size and a WcfBufferManager, stores and
 * reads messages through that mock. The tests cover four cases: DbMessageProcessor splitting a
 * message into fragments that read back whole; DbMessagePublisher turning a claimed queue entry
 * into a message context for the queue manager; a full routing set-up in which one entry completes
 * with its reply and another ends in an error record; and SubscriptionRepository ordering
 * composite filters over a mocked IDbConnection. xUnit builds a new instance for each test, so
 * every test starts with fresh mocks and a fresh fragment list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Xml;
using Moq;
using PririRio.BufferManager;
using PririRio.BufferManager.Interfaces;
using PririRio.Configuration.Interfaces;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.MessageRepository.Interfaces;
using PririRio.Messages.Interfaces;
using PririRio.Messages;
using PririRio.PerformanceCounters.Interfaces;
using PririRio.Queueing.TplDataflow;
using PririRio.Routing;
using PririRio.Routing.Interfaces;
using PririRio.Routing.SendPorts;
using PririRio.SubscriptionRepository.Db;
using PririRio.Transport.Db;
using PririRio.Transport.Interfaces;
using Xunit;

namespace PririRio.Tests
{
    // The database parts need SQL Server; these tests run their logic on a repository or connection kept in memory.
    public class DatabaseTests
    {
        /// <summary>
        /// This is the version string stored with each message; the repository mock answers
        /// CreateMessage only for this version and the action "urn:order".
        /// </summary>
        const string Version = "Soap12WSAddressing10";
        static readonly string Text = string.Concat(Enumerable.Range(0, 400).Select(i => "line " + i + "; "));

        readonly ILogger _logger = new Mock<ILogger>().Object;
        readonly Mock<IMessageRepository> _repository = new Mock<IMessageRepository>();
        /// <summary>
        /// Index i holds fragment i; GetMessageFragment on the mock reads from this list.
        /// </summary>
        readonly List<byte[]> _fragments = new List<byte[]>();
        readonly Mock<IQueueManager> _queueManager = new Mock<IQueueManager>();
        readonly Mock<IPerformanceCounterFactory> _counters = new Mock<IPerformanceCounterFactory>();
        /// <summary>
        /// The first two tests share this object through their mocked contexts; DbMessagePublisher
        /// changes its MessageDirection, which the second test checks.
        /// </summary>
        readonly ProcessingData _processingData = new ProcessingData(Guid.NewGuid(), Guid.NewGuid(), ExchangeTypeEnum.OneWay, MessageVersion.Soap12WSAddressing10, MessageDirectionEnum.InboundRequest);
        readonly MessageRepositoryHelper _helper;

        public DatabaseTests()
        {
            // Message 1's fragments are kept as the repository stores them: the first size bytes of the reused buffer.
            _repository.Setup(r => r.CreateMessage(It.IsAny<string>(), Version, "urn:order", It.IsAny<DateTime>(), "")).Returns(1L);
            // Insert expects the fragments to arrive with indexes 0, 1, 2 and so on; an index
            // larger than the list's count would throw.
            _repository.Setup(r => r.CreateMessageFragment(1L, It.IsAny<int>(), It.IsAny<byte[]>(), It.IsAny<int>()))
                       .Callback((long id, int index, byte[] body, int size) => _fragments.Insert(index, body.Take(size).ToArray()));
            _repository.Setup(r => r.GetMessageFragment(1L, It.IsAny<int>())).Returns((long id, int index) => _fragments[index]);
            // Every operation counter is an empty mock, so the processors can count without real
            // performance counters.
            _counters.Setup(c => c.CreateOperationCounter(It.IsAny<string>())).Returns(new Mock<IOperationCounter>().Object);
            // Buffers hold at most 1024 bytes in a 64 KB pool, which matches the 1024-byte
            // fragment size.
            var buffers = new WcfBufferManager(_logger, Mock.Of<IBufferManagerConfiguration>(c => c.MaxBufferPoolSize == 65536 && c.MaxBufferSize == 1024));
            // The 3 attempts and the 60 s validity reappear in the EnqueueEntry verification; the
            // batch size of 10 matches the StartDequeueEnties setups.
            var configuration = Mock.Of<IDbTransportConfiguration>(c => c.MessageFragmentSize == 1024 && c.PollingIntervalMs == 50 && c.PollingBatchSize == 10 && c.DefaultMaxDeliveryAttemptCount == 3 && c.DefaultMessageValidityDurationSecs == 60L);
            _helper = new MessageRepositoryHelper(_logger, _repository.Object, configuration, buffers);
        }

        /// <summary>
        /// A new WCF Message is built on each call, because the body of a Message can be read only
        /// once.
        /// </summary>
        static IMessage Request()
        {
            var message = System.ServiceModel.Channels.Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:order", Text);
            // The mock returns the message's own Properties collection, and its version string
            // equals Version, so CreateMessage on the repository matches the setup.
            return Mock.Of<IMessage>(m => m.Message == message && m.Action == "urn:order" && m.Properties == message.Properties && m.GetMessageVersionAsString() == Version);
        }

        [Fact]
        public void DbSendPortStoresMessageInFragmentsThatReadBackWhole()
        {
            var context = new Mock<IMessageContext>();
            context.Setup(c => c.Message).Returns(Request());
            context.Setup(c => c.ProcessingData).Returns(_processingData);
            context.Setup(c => c.RoutingHeaders).Returns(new RoutingHeader[0]);
            // Each request for a Required scope gets a new TransactionScope.
            context.Setup(c => c.CreateTransactionScope(TransactionScopeOption.Required)).Returns(() => new TransactionScope());

            // ProcessMessage is expected to store the message through the helper and to hand the
            // context to the queue manager; both effects are checked below.
            new DbMessageProcessor(_logger, _counters.Object, new Mock<IMessageFactory>().Object, _queueManager.Object, _helper).ProcessMessage(context.Object);

            // With about 3.9 KB of text in a SOAP envelope, there must be at least three
            // fragments, and every fragment except the last must be full.
            Assert.True(_fragments.Count > 2);
            Assert.All(_fragments.Take(_fragments.Count - 1), f => Assert.Equal(1024, f.Length));
            var size = _fragments.Sum(f => f.Length);
            // CompleteMessage must receive the fragment count and the total byte count, the same
            // two values that the dechunking stream needs.
            _repository.Verify(r => r.CompleteMessage(1L, _fragments.Count, size));
            _queueManager.Verify(q => q.ProcessMessage(context.Object));
            // The stream rebuilds the message from fragments that the helper fetches by index,
            // which the mock serves from _fragments.
            var stream = new ReadableDechunkingStream(_logger, size, _fragments.Count, i => _helper.GetMessageFragment(1L, i));
            // 4096 is the largest size allowed for the headers when the message is read.
            var read = System.ServiceModel.Channels.Message.CreateMessage(XmlReader.Create(stream), 4096, MessageVersion.Soap12WSAddressing10);
            Assert.Equal("urn:order", read.Headers.Action);
            Assert.Equal(Text, read.GetBody<string>());
        }

        [Fact]
        public void DbMessagePublisherHandsClaimedEntryToQueueManager()
        {
            // StoreMessage fills _fragments and returns the fragment count and size that the queue
            // entry needs for reading the message back.
            var stored = _helper.StoreMessage(Request(), Guid.NewGuid());
            var entry = new QueueEntry { Id = 7, MessageId = 1, PartCount = stored.fragmentCount, Size = stored.size, MessageVersion = Version };
            var claimed = 0;
            // Interlocked.Exchange returns 0 only on the first poll, so the entry is claimed once;
            // every later poll gets null, however often the publisher asks.
            _repository.Setup(r => r.StartDequeueEnties(10, It.IsAny<string>(), It.IsAny<int>(), It.IsAny<int>(), It.IsAny<string>()))
                       .Returns(() => Task.FromResult(Interlocked.Exchange(ref claimed, 1) == 0 ? new DequeueResult(Guid.NewGuid(), new List<QueueEntry> { entry }) : null));
            var context = new Mock<IMessageContext>();
            context.Setup(c => c.ProcessingData).Returns(_processingData);
            string body = null;
            var factory = new Mock<IMessageFactory>();
            // The factory records the body of the message it receives, to check that the publisher
            // rebuilt it whole from the fragments.
            factory.Setup(f => f.CreateMessageContext(It.IsAny<Message>(), null)).Callback((Message m, RoutingHeader h) => body = m.GetBody<string>()).Returns(context.Object);
            var handed = new ManualResetEventSlim();
            // handed is set when the queue manager receives the context, which releases the wait
            // below.
            _queueManager.Setup(q => q.ProcessMessage(context.Object)).Callback(() => handed.Set());

            var publisher = new DbMessagePublisher(_logger, _counters.Object, factory.Object, _queueManager.Object, _helper);
            publisher.Enable();
            // The wait is capped at 10 s; Disable then stops the polling.
            Assert.True(handed.Wait(10000));
            publisher.Disable();

            Assert.Equal(Text, body);
            // The entry's Id, 7, must be put on the context under QueueEntryIdKey as a long.
            context.Verify(c => c.SetProperty(DbMessagePublisher.QueueEntryIdKey, 7L));
            // The publisher must turn the shared direction from InboundRequest to OutboundRequest.
            Assert.Equal(MessageDirectionEnum.OutboundRequest, _processingData.MessageDirection);
        }

        /// <summary>
        /// Two entries of a two-way subscriber come from the queue to the parts joined as DbIisDependencyManager joins
        /// them: entry 7 is answered, entry 8 gets a fault at its last attempt (2 made, the configured 3 allowed).
        /// </summary>
        [Fact]
        public void DbQueueEntryIsCompletedByItsResponseOrEndsInAnErrorRecordAfterItsLastAttempt()
        {
            // The message is stored once, and both entries point at message 1.
            var stored = _helper.StoreMessage(Request(), Guid.NewGuid());
            var entries = new[] { 7, 8 }.Select(id =>
            {
                var data = new ProcessingData(Guid.NewGuid(), Guid.NewGuid(), ExchangeTypeEnum.OneWay, MessageVersion.Soap12WSAddressing10, MessageDirectionEnum.InboundRequest);
                _helper.EnqueueEntry(1L, new RoutingHeader(data, new SubscriptionDetail("S", "s", "s", "e", true),
                    new EndpointInfo { Id = "e", Address = "net.tcp://127.0.0.1/" + id, EndpointName = EndpointNameEnum.NetTcpEndpoint, ExchangeType = ExchangeTypeEnum.TwoWayRequestResponse }));
                // Arguments[1] is the header byte array given to EnqueueEntry; the last such call
                // belongs to the entry just enqueued, so the header is read in the exact form the
                // publisher will decode.
                var header = (byte[])_repository.Invocations.Last(i => i.Method.Name == "EnqueueEntry").Arguments[1];
                // Each endpoint address ends in the entry's id, which is how the transport mocks
                // below choose between the reply and the fault.
                return new QueueEntry { Id = id, MessageId = 1, PartCount = stored.fragmentCount, Size = stored.size, MessageVersion = Version, DeliveryAttemptCount = id == 7 ? 0 : 2, RoutingHeader = RoutingHeader.CreateFromByteArray(header) };
            }).ToList();
            var claimed = 0;
            _repository.Setup(r => r.StartDequeueEnties(10, It.IsAny<string>(), It.IsAny<int>(), It.IsAny<int>(), It.IsAny<string>()))
                       .Returns(() => Task.FromResult(Interlocked.Exchange(ref claimed, 1) == 0 ? new DequeueResult(Guid.NewGuid(), entries) : null));
            // Calls can come from threads other than the test's; TryTake lets the test wait on
            // them with a time limit.
            var calls = new BlockingCollection<string>();
            _repository.Setup(r => r.CompleteEntry(It.IsAny<long>())).Callback((long id) => calls.Add("complete " + id));
            // The attempts argument is recorded, so "error after 3" shows the attempt count that
            // the error record carries.
            _repository.Setup(r => r.CreateErrorMessage(It.IsAny<long>(), It.IsAny<byte[]>(), It.IsAny<string>(), It.IsAny<int>(), It.IsAny<int>(), It.IsAny<int>(), It.IsAny<Exception>()))
                       .Callback((long m, byte[] h, string n, int p, int d, int attempts, Exception e) => calls.Add("error after " + attempts + ": " + e.Message));
            var reply = System.ServiceModel.Channels.Message.CreateMessage(MessageVersion.Soap12WSAddressing10, "urn:reply", "done");
            var fault = System.ServiceModel.Channels.Message.CreateMessage(MessageVersion.Soap12WSAddressing10, MessageFault.CreateFault(FaultCode.CreateSenderFaultCode("Refused", "urn:test"), "refused"), "urn:fault");
            var transports = new Mock<ITransportManager>();
            // The client for the address ending in 7 answers with reply; the client for 8 answers
            // with a sender fault whose reason is "refused".
            transports.Setup(t => t.GetOrCreateClient(It.Is<EndpointInfo>(e => e.Address.EndsWith("7")))).Returns(Mock.Of<ITransport>(t =>
                t.MessageVersion == MessageVersion.Soap12WSAddressing10 && t.StartTransportMessage(It.IsAny<Message>(), null) == Task.FromResult(reply)));
            transports.Setup(t => t.GetOrCreateClient(It.Is<EndpointInfo>(e => e.Address.EndsWith("8")))).Returns(Mock.Of<ITransport>(t =>
                t.MessageVersion == MessageVersion.Soap12WSAddressing10 && t.StartTransportMessage(It.IsAny<Message>(), null) == Task.FromResult(fault)));
            var pipeline = new Mock<IPipelineManager>();
            // Both pipeline steps return the message unchanged.
            pipeline.Setup(p => p.ProcessOutboundRequest(It.IsAny<Message>(), It.IsAny<SubscriptionDetail>())).Returns((Message m, SubscriptionDetail d) => m);
            pipeline.Setup(p => p.ProcessInboundResponse(It.IsAny<Message>(), It.IsAny<SubscriptionDetail>())).Returns((Message m, SubscriptionDetail d) => m);
            var configuration = Mock.Of<IInternalConfiguration>(c => c.MaxDegreeOfParallelism == -1 && c.CorrelationTimeoutMs == 30000);
            var queueManager = new QueueManager(_logger, new QueueFactory(configuration, _counters.Object));
            var factory = new MessageFactory();
            // The processors cover four steps: a mocked receive port, the database store, delivery
            // to the transports, and the database error handling. RoutingManager is not stored in
            // a variable, and the test uses only queueManager and the publisher after this point.
            new RoutingManager(_logger, queueManager, new CorrelationManager(_logger, queueManager, configuration), new IMessageProcessor[]
            {
                Mock.Of<IMessageProcessor>(p => p.ProcessingStep == MessageProcessorEnum.ReceivePort),
                new DbMessageProcessor(_logger, _counters.Object, factory, queueManager, _helper),
                new DeliverySendPort(_logger, _counters.Object, factory, pipeline.Object, queueManager, transports.Object),
                new DbErrorProcessor(_logger, _helper),
            });

            var publisher = new DbMessagePublisher(_logger, _counters.Object, factory, queueManager, _helper);
            publisher.Enable();
            string call;
            var made = new List<string>();
            // The test waits up to 10 s for each of the first two calls, then 500 ms for any
            // further one, so an extra call lands in made and fails the comparison.
            while (calls.TryTake(out call, made.Count < 2 ? 10000 : 500))
            {
                made.Add(call);
            }
            publisher.Disable();

            // Sorting makes the comparison independent of which entry finishes first.
            Assert.Equal(new[] { "complete 7", "error after 3: refused" }, made.OrderBy(c => c));
            // The subscription sets no validity, so each entry gets the configured default.
            _repository.Verify(r => r.EnqueueEntry(1L, It.IsAny<byte[]>(), 0, false, It.IsAny<string>(), It.IsAny<int>(), It.IsAny<int>(), 60L, It.IsAny<long>(), 3, false), Times.Exactly(2));
            // Besides its error record, entry 8 must be rolled back with a FaultException.
            _repository.Verify(r => r.RollbackEntry(8L, It.IsAny<FaultException>()));
        }

        [Fact]
        public void SubscriptionRepositoryWritesCompositeFiltersAfterTheFiltersTheyReference()
        {
            // Each insert records the filter's Id and its Filter1DbId parameter.
            var inserted = new List<Tuple<string, object>>();
            var connection = new Mock<IDbConnection>();
            connection.Setup(c => c.CreateCommand()).Returns(() => Command(inserted));
            // "a-both" is a composite of "z-action" and "y-address" and sorts first by name, so
            // its last place in the expected order shows that it follows the filters it
            // references.
            var filters = new[]
            {
                new FilterInfo("a-both", "z-action", "y-address"),
                new FilterInfo("z-action", FilterTypeEnum.Action, "urn:order"),
                new FilterInfo("y-address", FilterTypeEnum.EndpointAddress, "http://localhost/orders"),
            };

            // The subscriber's DbId is 5; the result maps each filter Id to the DbId its insert
            // returned.
            var ids = new SubscriptionRepository.Db.SubscriptionRepository(_logger, null).FiltersInsertUpdate(connection.Object, 5, filters);

            Assert.Equal(new[] { "y-address", "z-action", "a-both" }, inserted.Select(i => i.Item1));
            // The composite's Filter1DbId must equal, as text, the DbId that z-action received
            // from its earlier insert.
            Assert.Equal(ids["z-action"].ToString(), inserted[2].Item2);
        }

        // A command on which every update matches no row, so each filter is inserted and gets the next DbId.
        static IDbCommand Command(List<Tuple<string, object>> inserted)
        {
            // A real SqlParameterCollection lets the code under test add parameters and look them
            // up by name as it would against SQL Server.
            var parameters = new SqlCommand().Parameters;
            var command = new Mock<IDbCommand>();
            // SetupProperty makes CommandText keep whatever value the code assigns.
            command.SetupProperty(c => c.CommandText);
            command.Setup(c => c.Parameters).Returns(parameters);
            command.Setup(c => c.CreateParameter()).Returns(() => new SqlParameter());
            command.Setup(c => c.ExecuteReader(It.IsAny<CommandBehavior>())).Returns(() =>
            {
                // Each ExecuteReader is treated as one insert: the current Id and Filter1DbId are
                // recorded before the code sets them for the next filter.
                inserted.Add(Tuple.Create((string)parameters["Id"].Value, parameters["Filter1DbId"].Value));
                var table = new DataTable();
                table.Columns.Add("DbId", typeof(long));
                // The DbIds start at 101; the first insert gets 101, the second 102 and the third
                // 103.
                table.Rows.Add(100L + inserted.Count);
                return table.CreateDataReader();
            });
            return command.Object;
        }
    }
}
