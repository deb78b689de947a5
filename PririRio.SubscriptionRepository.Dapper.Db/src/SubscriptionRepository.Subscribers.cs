/*
 * Reads and writes subscriber data in SQL Server through Dapper, as one part of the repository
 * class. Each public method opens its own SqlConnection from Configuration.ConnectionString and
 * passes it to private helpers, so every statement of one call runs on that connection, while
 * PipelineInsertUpdate works on a connection the caller supplies. GetSubscriberConfiguration first
 * maps client Ids to database keys, then uses those keys to fill each subscriber's child
 * dictionaries. Removal deletes child rows before the rows they point to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;
using Dapper;
using PririRio.DataContracts;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Logging.Interfaces;
using System.Data.SqlClient;


namespace PririRio.SubscriptionRepository.Db
{
    public partial class SubscriptionRepository : ISubscriptionRepository
    {

        /// <summary>
        /// Upserts a pipeline row for one client by trying an update first: one changed row means
        /// the row exists and its DbId is read back, while no changed row leads to an insert. The
        /// resulting DbId is recorded in idMap under the pipeline Id and also returned.
        /// </summary>
        public long PipelineInsertUpdate(IDbConnection dbConn, long clientDbId, PipelineInfo pi, IDictionary<string, long> idMap)
        {
            var queryUpdate = @"update Pipeline
                                set PipelineInfo = @PipelineInfo
                                where Id         = @Id   and
                                      ClientDbId = @ClientDbId";
            // The serialized bytes sit in one parameter object that both the update and the insert
            // use, so either path stores the same content.
            var pipelineBytes = pi.GetByteArray();

            var parameters = new
            {
                PipelineInfo = pipelineBytes,
                Id = pi.Id,
                ClientDbId = clientDbId
            };

            // Execute returns the number of rows the update matched, and that count selects the
            // branch below.
            var affected = dbConn.Execute(queryUpdate, parameters);

            long pipelineDbId = 0;
            if (affected == 1)
            {
                var queryGetDbId = @"select p.DbId from Pipeline p where p.Id         = @Id   and
                                                                           p.ClientDbId = @ClientDbId";
                // Single throws if the lookup finds no row or more than one.
                pipelineDbId = dbConn.Query<long>(queryGetDbId, new { Id = pi.Id, ClientDbId = clientDbId }, buffered: true).Single();
            }
            else if (affected == 0)
            {
                // The trailing select returns the identity generated in this scope, cast to bigint
                // so that Query<long> can map it to the new DbId.
                var queryInsert = @"insert into Pipeline (Id
                                                         ,ClientDbId
                                                         ,PipelineInfo) values (@Id
                                                                               ,@ClientDbId
                                                                               ,@PipelineInfo) select cast(scope_identity() as bigint)";

                pipelineDbId = dbConn.Query<long>(queryInsert, parameters, buffered: true).Single();

            }
            idMap.Add(pi.Id, pipelineDbId);
            return pipelineDbId;
        }

        public void RemoveSubscribers(RemoveSubscribersRequest request)
        {
            using (IDbConnection dbConn = new SqlConnection(Configuration.ConnectionString))
            {
            dbConn.Open();

            // Finds a subscriber's database key from the public client Id by joining Client to
            // Subscriber on the client's DbId.
            var querySubscriberDbId = @"select s.SubscriberDbId from Subscriber s join Client c on
                                                                      c.DbId = s.SubscriberDbId
                                                                      where c.Id = @SubscriberId ";

            foreach (var subscriber in request.SubscriberIds)
            {
                // Single throws when an Id matches no row or several, which stops the loop, and
                // subscribers handled before it stay deleted because no transaction wraps the
                // calls.
                var subscriberDbId = dbConn.Query<long>(querySubscriberDbId, new { SubscriberId = subscriber }, buffered: true).Single();
                ClientDelete(dbConn, subscriberDbId);
            }
            }
        }

        public void RemoveSubscriptions(RemoveSubscriptionsRequest request)
        {
            using (IDbConnection dbConn = new SqlConnection(Configuration.ConnectionString))
            {
            dbConn.Open();
            foreach (var subscription in request.SubscriptionIds)
            {
                // Every subscription in the request is removed under the request's single
                // SubscriberId, reusing the open connection.
                RemoveSubscription(dbConn, request.SubscriberId, subscription);
            }
            }
        }

        /// <summary>
        /// Deletes the Subscription_Filter rows of the matching subscription, then the subscription.
        /// The client lookup limits it to this subscriber, so another subscriber's subscription
        /// with the same Id stays.
        /// </summary>
        private void RemoveSubscription(IDbConnection dbConn, string subscriberId, string subscriptionId)
        {
            // Filters are deleted first because their subquery locates the subscription's DbId
            // through the Subscription table, and that lookup would find nothing once the
            // subscription row is gone.
            var queryDeleteFilters = @"delete Subscription_Filter where SubscriptionDbId in (select s.DbId
                                                                                             from Subscription s
                                                                                             where s.Id = @SubscriptionId
                                                                                               and s.SubscriberDbId in (select c.DbId
                                                                                                                        from Client c
                                                                                                                        where c.Id = @ClientId)) ";

            dbConn.Execute(queryDeleteFilters, new { ClientId = subscriberId, SubscriptionId = subscriptionId });
            dbConn.Execute(@"delete Subscription where Id = @SubscriptionId and SubscriberDbId in (select c.DbId from Client c where c.Id = @ClientId) ",
                           new { ClientId = subscriberId, SubscriptionId = subscriptionId });

        }

        public SubscriberConfiguration GetSubscriberConfiguration()
        {
            var configuration = new SubscriberConfiguration();
            IDictionary<string, long> idMap = new Dictionary<string, long>();
            using (IDbConnection dbConn = new SqlConnection(Configuration.ConnectionString))
            {
                dbConn.Open();

                // Only clients whose ClientTypeDbId is 0 are loaded as subscribers.
                var queryClients = @"select c.DbId
                                   ,c.Id
                                   ,c.ModificationDateTimeUtc
                                     from Client c
                                     where c.ClientTypeDbId = 0 ";
                // Rows come back as dynamic objects, so each column is read by name and cast to
                // its type.
                var queryResult = dbConn.Query(queryClients);
                foreach (var row in queryResult)
                {
                    // Only the Id and the modification time are set here; the dictionaries passed
                    // as null are filled in the second loop.
                    SubscriberInfo subscriber = new SubscriberInfo(
                        (string)row.Id,
                        false,
                        null,
                        null,
                        null,
                        null,
                        null,
                        (DateTime?)row.ModificationDateTimeUtc);
                    // If idMap already holds this Id, Add throws and the row is skipped, so the
                    // first row returned for a given Id is the one kept.
                    try
                    {
                        idMap.Add(subscriber.Id, (long)row.DbId);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    configuration.EvaluationElementDictionary.Add(subscriber.Id, subscriber);

                }
                // This second pass runs after all client rows have been read, and it queries each
                // subscriber's child data by DbId on the same connection.
                foreach (var subscriber in configuration.EvaluationElementDictionary.Values)
                {
                    var subscriberDbId = idMap[subscriber.Id];
                    subscriber.NamespaceInfoDictionary = ReadNamespaces(dbConn, subscriberDbId);
                    subscriber.FilterInfoDictionary = ReadFilters(dbConn, subscriberDbId);
                    subscriber.PipelineInfoDictionary = ReadPipelines(dbConn, subscriberDbId);
                    subscriber.EndpointInfoDictionary = ReadEndpoints(dbConn, subscriberDbId);
                    // Subscriptions are read last and receive the subscriber object as well as its
                    // key.
                    subscriber.InfoDictionary = ReadSubscriptions(dbConn, subscriberDbId, subscriber);
                }
            }
            return configuration;
        }

        /// <summary>
        /// Builds a dictionary of one client's namespace definitions keyed by prefix, where the
        /// prefix lookup ignores case.
        /// </summary>
        private CaseInsensitiveStringDictionary<NamespaceInfo> ReadNamespaces(IDbConnection dbConn, long clientDbId)
        {
            var namespaceDictionary = new CaseInsensitiveStringDictionary<NamespaceInfo>();
            var querySubscriberNamespaceDefinition = @"select n.DbId
                                                             ,n.Prefix
                                                             ,n.Namespace from NamespaceDefinition n where n.ClientDbId = @ClientDbId ";
            var queryResult = dbConn.Query(querySubscriberNamespaceDefinition, new { ClientDbId = clientDbId });

            foreach (var row in queryResult)
            {
                var namespaceDbId = (long)row.DbId;
                NamespaceInfo nameInfo = new NamespaceInfo
                {
                    Prefix = (string)row.Prefix,
                    Namespace = (string)row.Namespace
                };
                // The prefix is the key, so a caller resolves namespaces by prefix and not by
                // DbId.
                namespaceDictionary.Add(nameInfo.Prefix, nameInfo);
            }
            return namespaceDictionary;
        }

    }
}
