/*
 * Exercises the data contracts and configuration validators with xUnit facts. The request
 * validators accept a well-formed subscriber and report each missing or malformed part through its
 * own message. A publisher configuration drops expired receive ports and merges publishers by id,
 * ignoring case. A cloned subscriber configuration and a serialized pipeline come back with their
 * links and values intact. Two helpers build minimal one-subscriber fixtures, and Errors flattens
 * validation failures into one string for Assert.Contains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PririRio.ConfigurationService.Interfaces;
using PririRio.ConfigurationService.Validation;
using PririRio.DataContracts;
using Xunit;

namespace PririRio.Tests
{
    public class DataContractsTests
    {
        /// <summary>
        /// Builds a valid subscriber with one match-all filter f1, one net.tcp endpoint e1 and one
        /// subscription sub1 tied to e1 and filter f1, so that each test can break a single part of
        /// it.
        /// </summary>
        static SubscriberInfo Subscriber(string id)
        {
            var subscriber = new SubscriberInfo(id, filterInfos: new[] { new FilterInfo("f1", FilterTypeEnum.MatchAll, null) },
                endpointInfos: new[] { new EndpointInfo { Id = "e1", Address = "net.tcp://localhost:9000/e1", EndpointName = EndpointNameEnum.NetTcpEndpoint } });
            subscriber.AddSubscriptionInfo(new SubscriptionDetail(id, "sub1", "sub1", "e1", false), "f1");
            return subscriber;
        }

        /// <summary>
        /// Builds the client-side counterpart: subscriber s1 with endpoint e1 and subscription
        /// sub1. Either filter can be passed as null so the other is tested alone.
        /// </summary>
        static AddOrUpdateClientSubscribersRequest ClientRequest(string xPathFilter, string topicFilter)
        {
            var subscriber = new Subscriber("s1");
            subscriber.Endpoints.Add(new EndpointInfo { Id = "e1", Address = "net.tcp://localhost:9000/e1", EndpointName = EndpointNameEnum.NetTcpEndpoint });
            subscriber.Subscriptions.Add(new ClientSubscriptionInfo { Id = "sub1", EndpointId = "e1", XPathFilter = xPathFilter, TopicFilter = topicFilter });
            return new AddOrUpdateClientSubscribersRequest(subscriber);
        }

        /// <summary>
        /// Joins every error message with spaces, so a test can look for one rule's message among
        /// all the failures.
        /// </summary>
        static string Errors<T>(FluentValidation.AbstractValidator<T> validator, T request)
        {
            return string.Join(" ", validator.Validate(request).Errors.Select(e => e.ErrorMessage));
        }

        [Fact]
        public void ConfigurationRequestWithAMistakeIsRejectedWithTheValidatorsMessage()
        {
            var validator = new AddOrUpdateSubscribersRequestValidator();
            Assert.True(validator.Validate(new AddOrUpdateSubscribersRequest(Subscriber("s1"))).IsValid);
            // An empty id fails the not-empty rule, whose message names the property.
            Assert.Contains("'Id' must not be empty.", Errors(validator, new AddOrUpdateSubscribersRequest(Subscriber(""))));
            // A null dictionary, Detail or EndpointId is reported by its own rule instead of throwing.
            var noEndpoints = Subscriber("s1");
            noEndpoints.EndpointInfoDictionary = null;
            Assert.Contains("'Endpoint Info Dictionary' must not be empty.", Errors(validator, new AddOrUpdateSubscribersRequest(noEndpoints)));
            var noSubscriptions = Subscriber("s1");
            noSubscriptions.InfoDictionary = null;
            Assert.Contains("'Info Dictionary' must not be empty.", Errors(validator, new AddOrUpdateSubscribersRequest(noSubscriptions)));
            var noDetail = Subscriber("s1");
            noDetail.InfoDictionary["sub1"].Detail = null;
            Assert.Contains("'Detail' must not be empty.", Errors(validator, new AddOrUpdateSubscribersRequest(noDetail)));
            var noEndpointId = Subscriber("s1");
            noEndpointId.InfoDictionary["sub1"].Detail.EndpointId = null;
            Assert.Contains("'Endpoint Id' must not be empty.", Errors(validator, new AddOrUpdateSubscribersRequest(noEndpointId)));
            // The publisher validator applies the same not-empty rule to its InfoDictionary.
            var publisher = new PublisherInfo("p1") { InfoDictionary = null };
            Assert.Contains("'Info Dictionary' must not be empty.", Errors(new AddOrUpdatePublishersRequestValidator(), new AddOrUpdatePublishersRequest(publisher)));

            var clientValidator = new AddOrUpdateClientSubscribersRequestValidator();
            // A valid XPath and a valid regular expression pass. Each malformed one below is
            // reported through the validator's own message rather than by an exception.
            Assert.True(clientValidator.Validate(ClientRequest("/order/id", "^orders\\..*")).IsValid);
            Assert.Contains("contains invalid xpath expression!", Errors(clientValidator, ClientRequest("/order[", null)));
            Assert.Contains("contains invalid regular expression!", Errors(clientValidator, ClientRequest(null, "(orders")));
            Assert.Contains("'Subscriptions' must not be empty.", Errors(clientValidator, new AddOrUpdateClientSubscribersRequest(new Subscriber("s1") { Subscriptions = null })));
        }

        [Fact]
        public void PublisherConfigurationPurgesExpiredReceivePortsAndMergesByIdIgnoringCase()
        {
            var publisher = new PublisherInfo("p1");
            // This port expired a minute ago, so PurgeExpired with the current time removes it,
            // while the port below has no expiry and stays.
            publisher.AddReceivePortInfo(new ReceivePortDetail("p1", "old", "old", null, expiryDateTimeUtc: DateTime.UtcNow.AddMinutes(-1)));
            publisher.AddReceivePortInfo(new ReceivePortDetail("p1", "current", "current", null));
            var configuration = new PublisherConfiguration();
            configuration.EvaluationElementDictionary.Add(publisher.Id, publisher);

            configuration.PurgeExpired(DateTime.UtcNow);
            ReceivePortInfo receivePortInfo;
            Assert.False(configuration.TryFindReceivePortInfo("p1", "old", out receivePortInfo));
            // Lookups ignore case in both the publisher id and the port id.
            Assert.True(configuration.TryFindReceivePortInfo("P1", "CURRENT", out receivePortInfo));

            var other = new PublisherConfiguration();
            other.EvaluationElementDictionary.Add("P1", new PublisherInfo("P1"));
            other.EvaluationElementDictionary.Add("p2", new PublisherInfo("p2"));
            // P1 merges into the existing p1 entry, so adding p2 makes the count two. The p1 ports
            // are replaced by the other publisher's empty set rather than combined.
            configuration.Merge(other);
            Assert.Equal(2, configuration.EvaluationElementDictionary.Count);
            Assert.Empty(configuration.EvaluationElementDictionary["p1"].InfoDictionary);
        }

        [Fact]
        public void ConfigurationsAndPipelinesComeBackWhole()
        {
            // Clone must rebuild the back references: the subscription points at the cloned
            // subscriber instance, and its endpoint and filter resolve through the copy. The
            // uppercase keys also show that lookups ignore case.
            var copy = (SubscriberConfiguration)new SubscriberConfiguration(Subscriber("s1")).Clone();
            var subscription = copy.EvaluationElementDictionary["S1"].InfoDictionary["SUB1"];
            Assert.Same(copy.EvaluationElementDictionary["s1"], subscription.SubscriberInfo);
            Assert.Equal("net.tcp://localhost:9000/e1", subscription.EndpointInfo.Address);
            Assert.Equal("f1", subscription.GetFilterInfoEnumerator().Single().Id);

            // A pipeline round-trips through its byte array and keeps the component's type name
            // and configuration pairs.
            var pipeline = new PipelineInfo("pl", new[] { new PipelineComponentInfo("c1", "T, A", true, "*", new Dictionary<string, string> { { "k", "v" } }) });
            var component = PipelineInfo.CreateFromByteArray(pipeline.GetByteArray()).PipelineComponents.Single();
            Assert.Equal("T, A", component.TypeName);
            Assert.Equal("v", component.Configuration.Single(kv => kv.Key == "k").Value);
        }
    }
}
