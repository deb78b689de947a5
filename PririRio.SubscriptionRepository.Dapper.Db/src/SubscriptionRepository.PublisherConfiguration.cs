/*
 * Reads publisher and subscriber configuration from the Client table and related tables using
 * Dapper over SQL Server connections. GetPublisherConfiguration loads each client row of type 1 as
 * a publisher, then, on the same open connection, attaches that publisher's endpoints, pipelines,
 * responses and receive ports using the row's database id. GetSubscriber loads one type 0 client
 * by its string id and fills in its namespaces, filters, pipelines, endpoints and subscriptions
 * the same way. Each public method opens its own connection and disposes of it at the end, and
 * passes that open connection to the private readers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PririRio.DataContracts;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.DataContracts.ConfigurationService;
using Dapper;

namespace PririRio.SubscriptionRepository.Db
{
    public partial class SubscriptionRepository : ISubscriptionRepository
    {
        public PublisherConfiguration GetPublisherConfiguration()
        {
            PublisherConfiguration publisherConfiguration = new PublisherConfiguration();

            // Maps each publisher's string Id to its DbId so the second loop can run the detail
            // queries. Add throws on a repeated Id, and this dictionary compares keys
            // case-sensitively.
            var publisherDbIdDictionary = new Dictionary<string, long>();
            using (IDbConnection dbConn = new SqlConnection(Configuration.ConnectionString))
            {
                dbConn.Open();
                string selectQuery = "select c.DbId " +
                    "       ,c.Id " +
                    "       ,c.ModificationDateTimeUtc " +
                    "from Client c " +
                    "where c.ClientTypeDbId = 1 ";
                var rows = dbConn.Query(selectQuery);
                foreach (var r in rows)
                {
                    // The casts unbox the dynamic row values, so DbId must come back as a 64-bit
                    // integer, and a NULL ModificationDateTimeUtc would throw.
                    long dbId = (long)r.DbId;
                    PublisherInfo publisherInfo = new PublisherInfo(
                                                (string)r.Id, 
                                                false,
                                                null, 
                                                null, 
                                                null, 
                                                null,
                                                (DateTime)r.ModificationDateTimeUtc); 
                    publisherDbIdDictionary.Add(publisherInfo.Id, dbId);
                    publisherConfiguration.EvaluationElementDictionary.Add(publisherInfo.Id, publisherInfo);
                }
                // Detail queries start only after all publisher rows have been collected, with
                // four queries per publisher on the same connection. For three publishers, that
                // makes twelve further queries.
                foreach (var publisherInfo in publisherConfiguration.EvaluationElementDictionary.Values)
                {
                    long publisherDbId = publisherDbIdDictionary[publisherInfo.Id];
                    publisherInfo.EndpointInfoDictionary = ReadEndpoints(dbConn, publisherDbId);
                    publisherInfo.PipelineInfoDictionary = ReadPipelines(dbConn, publisherDbId);
                    publisherInfo.ResponseInfoDictionary = ReadPublisherResponses(dbConn, publisherDbId);
                    // Receive ports are read last and receive the PublisherInfo itself as well as
                    // its DbId.
                    publisherInfo.InfoDictionary = ReadReceivePorts(dbConn, publisherDbId, publisherInfo);
                }
            }
            return publisherConfiguration;
        }

        public SubscriberInfo GetSubscriber(GetSubscriberRequest request)
        {
            if (string.IsNullOrEmpty(request.SubscriberId))
                throw new ArgumentException("request should contain a subscriber id", "request");

            SubscriberInfo subscriber = null;
            using (IDbConnection dbConn = new SqlConnection(Configuration.ConnectionString))
            {
                dbConn.Open();
                string selectQuery = "select DbId, Id, ModificationDateTimeUtc from Client c where c.ClientTypeDbId = 0 and c.Id = @subscriberId";
                var subscriberRow = dbConn.Query(selectQuery, new { subscriberId = request.SubscriberId });
                long subscriberDbId = 0;
                // If the query returns several rows, the loop keeps the last one. If it returns
                // none, subscriber stays null and the method returns null without running any
                // further queries.
                foreach (var r in subscriberRow)
                {
                    subscriberDbId = (long)r.DbId;
                    subscriber = new SubscriberInfo(
                                                (string)r.Id, 
                                                false,
                                                null, 
                                                null,
                                                null, 
                                                null, 
                                                null,
                                                (DateTime)r.ModificationDateTimeUtc); 
                }
                if (subscriber == null)
                    return null;
                
                // Past the null check, subscriberDbId holds the DbId of the row that built
                // subscriber.
                subscriber.NamespaceInfoDictionary = ReadNamespaces(dbConn, subscriberDbId);
                subscriber.FilterInfoDictionary = ReadFilters(dbConn, subscriberDbId);
                subscriber.PipelineInfoDictionary = ReadPipelines(dbConn, subscriberDbId);
                subscriber.EndpointInfoDictionary = ReadEndpoints(dbConn, subscriberDbId);
                // Subscriptions are read last and also receive the subscriber object.
                subscriber.InfoDictionary = ReadSubscriptions(dbConn, subscriberDbId, subscriber);
            }
            return subscriber;
        }

        private CaseInsensitiveStringDictionary<ResponseInfo> ReadPublisherResponses(IDbConnection dbConn, long publisherDbId)
        {
            var result = new CaseInsensitiveStringDictionary<ResponseInfo>();
            string responseSelectQuery = "select r.DbId " +
                "       ,r.Id " +
                "       ,r.ResponseAction " +
                "       ,r.BufferSize " +
                "       ,r.ResponseXml " +
                "from Response r " +
                "where r.PublisherDbId = @PublisherDbId";
            var responseRows = dbConn.Query(responseSelectQuery, new { PublisherDbId = publisherDbId });
            foreach (var r in responseRows)
            {
                // BufferSize is unboxed to int, so the column must come back as a 32-bit integer,
                // and a NULL value there throws.
                var responseInfo = new ResponseInfo(
                    (string)r.Id, 
                    (string)r.ResponseAction, 
                    (string)r.ResponseXml, 
                    (int)r.BufferSize); 
                result.Add(responseInfo.Id, responseInfo);
            }

            return result;
        }
    }
}
