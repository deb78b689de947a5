/*
 * Checks that the settings in TestData/host.config load into configuration objects, and that those
 * settings drive the cache manager and the buffer manager. Each test passes a lambda to
 * InHostConfig. InHostConfig creates an application domain whose configuration file is host.config
 * and runs the lambda there through a HostConfigRunner proxy, so every configuration read inside
 * the lambda sees host.config and not the test host's own file. The lambda's result, a string or a
 * tuple, crosses back to the calling domain, where it is compared with the expected value.
 */
using System;
using System.IO;
using System.Threading;
using PririRio.BufferManager;
using PririRio.CacheItemConfiguration;
using PririRio.Configuration;
using PririRio.Configuration.Interfaces;
using PririRio.Logging.Interfaces;
using Xunit;

namespace PririRio.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void HostConfigLoadsIntoInternalPublisherAndSubscriberConfigurations()
        {
            var result = InHostConfig(() =>
            {
                var section = ServiceBusConfigurationSection.Instance;
                IInternalConfiguration internalConfiguration = section.InternalConfiguration;
                IServiceBusExtensionsConfiguration extensions = new ServiceBusExtensionsConfiguration();
                // The publisher, subscriber, receive port, pipeline, response, namespace, filter
                // and subscription are each looked up by the key host.config gives them; a missing
                // key throws and fails the test.
                var publisher = section.Publishers.CreatePublisherConfiguration().EvaluationElementDictionary["OrderPublisher"];
                var receivePort = publisher.InfoDictionary["OrderPort"];
                var subscriber = section.Subscribers.CreateSubscriberConfiguration().EvaluationElementDictionary["Billing"];
                var subscription = subscriber.InfoDictionary["BigOrders"];
                // Every value is joined with "|" in a fixed order, so one string comparison covers
                // them all; each position in the expected string matches the same position in this
                // list.
                return string.Join("|",
                    internalConfiguration.ReinitLockTimeoutMs, internalConfiguration.CorrelationTimeoutMs, internalConfiguration.ServiceHostOpenTimeoutMs,
                    internalConfiguration.MaxDegreeOfParallelism, internalConfiguration.PerformanceCounterUpdateIntervalMs,
                    internalConfiguration.DefaultTransientMaxDeliveryAttemptCount, section.InternalConfiguration.IsolationLevel,
                    extensions.ContentFolder, extensions.CustomAssemblyFolder,
                    receivePort.ReceiveEndpointInfo.Address, receivePort.ReceiveEndpointInfo.ExchangeType, receivePort.ReceiveEndpointInfo.EndpointName,
                    receivePort.ReceiveEndpointInfo.TransactionScopeOption, receivePort.ResponseId, receivePort.Detail.RequestPipelineId,
                    publisher.PipelineInfoDictionary["OrderPipeline"].PipelineComponents[0].Configuration[0], publisher.ResponseInfoDictionary["OrderAck"].ResponseXml,
                    subscriber.IsStatic, subscriber.NamespaceInfoDictionary["o"].Namespace, subscriber.FilterInfoDictionary["BigOrder"].FilterType,
                    string.Join(",", subscription.FilterIds), subscription.EndpointInfo.TransportType, subscription.Detail.Persistent,
                    subscription.Detail.MaxDeliveryAttemptCount, subscription.Detail.DeliveryAttemptIntervalSecs);
            });
            Assert.Equal("5000|30000|20000|4|60000|5|Serializable|Content|CustomAssemblies|~/Orders|TwoWayRequestResponse|NetTcpEndpoint|Required|OrderAck|OrderPipeline"
                + "|[Schema, Order.xsd]|<ack />|True|urn:order|XPath|IsOrder,BigOrder|FileTransport|False|2|30", result);
        }

        [Fact]
        public void CacheManagerKeepsAnItemForItsConfiguredTimeToLive()
        {
            var result = InHostConfig(() =>
            {
                var item = new CacheItemConfiguration.CacheItemConfiguration("PersistenceSubscriberCacheItem");
                var cache = new Caching.CacheManager();
                // The item is stored under its configured cache name with its configured lifetime,
                // then read back at once while it is still alive.
                cache.Add(item.CacheItemName, "subscribers", item.TimeToLiveSecs);
                var kept = cache.Get<string>(item.CacheItemName);
                // With the 1 s lifetime that the expected tuple requires, the test sleeps 2 s, so
                // the entry has expired before the second read, which must return null.
                Thread.Sleep(TimeSpan.FromSeconds(item.TimeToLiveSecs + 1));
                return Tuple.Create(item.CacheItemName, item.TimeToLiveSecs, kept, cache.Get(item.CacheItemName));
            });
            // host.config must map the element "PersistenceSubscriberCacheItem" to the cache name
            // "SubscriberConfiguration" with a lifetime of 1 second.
            Assert.Equal(Tuple.Create("SubscriberConfiguration", 1, "subscribers", (object)null), result);
        }

        [Fact]
        public void BufferManagerLendsAndTakesBackBuffersUpToItsConfiguredSize()
        {
            var result = InHostConfig(() =>
            {
                var manager = new WcfBufferManager(new NullLogger(), new BufferManagerConfiguration("DbMessageTransport"));
                // A buffer of exactly the configured maximum size is requested, which must be
                // 4096.
                var buffer = manager.TakeBuffer(manager.Configuration.MaxBufferSize);
                manager.ReturnBuffer(buffer);
                // After the buffer is returned, a new request for 4096 bytes must hand back the
                // same array; this shows the buffer went back into the pool.
                return Tuple.Create(manager.Configuration.MaxBufferSize, buffer.Length, ReferenceEquals(buffer, manager.TakeBuffer(4096)));
            });
            Assert.Equal(Tuple.Create(4096, 4096, true), result);
        }

        /// <summary>
        /// Runs the body in an application domain whose configuration file is TestData/host.config.
        /// </summary>
        private static T InHostConfig<T>(Func<T> body)
        {
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var setup = new AppDomainSetup { ApplicationBase = baseDirectory, ConfigurationFile = Path.Combine(baseDirectory, "TestData", "host.config") };
            // A new domain is created on every call, so each test reads host.config afresh.
            var domain = AppDomain.CreateDomain("host.config", null, setup);
            // The domain is not unloaded: unloading crashes Mono's test host now and then.
            var runner = (HostConfigRunner)domain.CreateInstanceAndUnwrap(typeof(HostConfigRunner).Assembly.FullName, typeof(HostConfigRunner).FullName);
            // Run executes the body inside the new domain; T has to cross the domain boundary,
            // which string and System.Tuple, both serializable, can do.
            return runner.Run(body);
        }

        /// <summary>
        /// Deriving from MarshalByRefObject makes CreateInstanceAndUnwrap return a proxy, so Run
        /// executes in the domain where the runner was created.
        /// </summary>
        public class HostConfigRunner : MarshalByRefObject
        {
            public T Run<T>(Func<T> body)
            {
                return body();
            }
        }
    }
}
