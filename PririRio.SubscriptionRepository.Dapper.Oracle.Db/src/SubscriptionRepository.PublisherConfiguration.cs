/*
 * Loads publisher and subscriber configuration from an Oracle database through Dapper queries that
 * return dynamic rows. Publisher loading opens one connection and reads every client row of type 1
 * into a publisher entry. It then fills each publisher's endpoints, pipelines, responses and
 * receive ports through read helpers that share that open connection. Subscriber lookup reads the
 * type 0 client matching the requested id, returns null when there is none, and otherwise fills
 * its namespaces, filters, pipelines, endpoints and subscriptions. Each public method opens its
 * own connection and disposes it before returning.
 */
namespace PririRio.SubscriptionRepository.Dapper.Oracle.Db
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Linq;
    using Interfaces;

    using PririRio.DataContracts;
    using PririRio.DataContracts.ConfigurationService;
    using PririRio.Utilities;
    using global::Dapper;
    using global::Oracle.DataAccess.Client;

    public partial class SubscriptionRepository : ISubscriptionRepository
    {
        public PublisherConfiguration GetPublisherConfiguration()
        {
            var publisherConfiguration = new PublisherConfiguration();

            // Maps each publisher Id to its database key, because the built PublisherInfo does not
            // carry the key and the second loop needs it to query child rows. A repeated Id makes
            // Dictionary.Add throw.
            IDictionary<string, long> idDictionary = new Dictionary<string, long>();

            using (var dbConn = new OracleConnection(this.Configuration.ConnectionString))
            {
                dbConn.Open();
                var query = @"select c.DbId
       ,c.Id
       ,c.ModificationDateTimeUtc from Client c where c.ClientTypeDbId = 1 ";

                var dynamicPublishers =
                    dbConn.Query(query);

                foreach (var dynamicPub in dynamicPublishers)
                {
                    var publisherDbId = (long)dynamicPub.DbId;

                    var publisherInfo = new PublisherInfo((string)dynamicPub.Id, false, null, null, null, null, (DateTime)dynamicPub.ModificationDateTimeUtc);
                    idDictionary.Add(publisherInfo.Id, publisherDbId);
                    publisherConfiguration.EvaluationElementDictionary.Add(publisherInfo.Id, publisherInfo);
                }

                // This second pass runs only after all publisher rows are read. It must stay
                // inside the using block, because every helper queries the connection opened
                // above.
                foreach (var publisher in publisherConfiguration.EvaluationElementDictionary.Values)
                {
                    var publisherDbId = idDictionary[publisher.Id];
                    publisher.EndpointInfoDictionary = this.ReadEndpoints(dbConn, publisherDbId);
                    publisher.PipelineInfoDictionary = this.ReadPipelines(dbConn, publisherDbId);
                    publisher.ResponseInfoDictionary = this.ReadPublisherResponses(dbConn, publisherDbId);
                    publisher.InfoDictionary = this.ReadReceivePorts(dbConn, publisherDbId, publisher);
                }
            }

            return publisherConfiguration;
        }

        public SubscriberInfo GetSubscriber(GetSubscriberRequest request)
        {
            // A null or empty id is rejected before any connection is opened.
            if (string.IsNullOrEmpty(request.SubscriberId))
            {
                throw new ArgumentException("request should contain a subscriber id", "request");
            }

            SubscriberInfo info = null;

            using (var dbConn = new OracleConnection(this.Configuration.ConnectionString))
            {
                dbConn.Open();
                var query = "select DbId, Id, ModificationDateTimeUtc from Client c where c.ClientTypeDbId = 0 and c.Id = @subscriberId";
                var queryParameters = new
                {
                    subscriberId = request.SubscriberId
                };

                // Stays 0 only when no row matched, and that case returns before the key is used.
                long subscriberDbId = 0;

                var dynamicSubscribers = dbConn.Query(query, queryParameters);
                // If several rows match, each overwrites the previous one, so the last row
                // returned wins.
                foreach (var dynamicSub in dynamicSubscribers)
                {
                    subscriberDbId = (long)dynamicSub.DbId;
                    info = new SubscriberInfo((string)dynamicSub.Id, false, null, null, null, null, null, (DateTime)dynamicSub.ModificationDateTimeUtc);
                }

                // No matching subscriber yields null rather than an exception, and the using block
                // still disposes the connection.
                if (info == null)
                {
                    return null;
                }

                info.NamespaceInfoDictionary = this.ReadNamespaces(dbConn, subscriberDbId);
                info.FilterInfoDictionary = this.ReadFilters(dbConn, subscriberDbId);
                info.PipelineInfoDictionary = this.ReadPipelines(dbConn, subscriberDbId);
                info.EndpointInfoDictionary = this.ReadEndpoints(dbConn, subscriberDbId);
                info.InfoDictionary = this.ReadSubscriptions(dbConn, subscriberDbId, info);
            }

            return info;
        }

        #region private read methods

        /// <summary>
        /// Runs one parameterised query on the caller's already open connection, which it does not
        /// dispose. It builds a case-insensitive map keyed by response Id and returns an empty map
        /// when the publisher has no responses.
        /// </summary>
        private CaseInsensitiveStringDictionary<ResponseInfo> ReadPublisherResponses(IDbConnection dbConn, long publisherDbId)
        {
            var responses = new CaseInsensitiveStringDictionary<ResponseInfo>();

            var query = @"select r.DbId
       ,r.Id
      ,r.ResponseAction
      ,r.BufferSize
      ,r.ResponseXml from Response r where r.PublisherDbId = @PublisherDbId";

            var queryParameters = new
            {
                PublisherDbId = publisherDbId
            };

            var dynamicResponses = dbConn.Query(query, queryParameters);

            foreach (var dr in dynamicResponses)
            {
                var response = new ResponseInfo((string)dr.Id, (string)dr.ResponseAction, (string)dr.ResponseXml, (int)dr.BufferSize);
                responses.Add(response.Id, response);
            }

            return responses;
        }

        #endregion
    }
}
