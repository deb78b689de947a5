/*
 * Saves subscriber configuration to an Oracle database through Dapper, and removes clients
 * together with the rows that hang off them. AddOrUpdateSubscriberConfiguration opens one
 * connection and, for each subscriber, upserts its Client and Subscriber rows, then its
 * namespaces, filters, endpoints and pipelines, and last its subscriptions and their filter links.
 * Database keys returned by earlier steps feed later ones. Each upsert first runs an UPDATE on the
 * natural key, and INSERTs with RETURNING DbId only when no row matched. The removal methods
 * select client DbIds by ClientTypeDbId and pass each one to ClientDelete, which empties child
 * tables before deleting the Client row.
 */
using System;
using System.Linq;
using System.Data;
using Dapper;
using Oracle.DataAccess.Client;
using System.Collections.Generic;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Utilities;

namespace PririRio.SubscriptionRepository.Dapper.Oracle.Db
{
    public partial class SubscriptionRepository : ISubscriptionRepository
    {
        #region Construction

        /// <summary>
        /// Stores the logger and configuration; every method below builds its own OracleConnection
        /// from Configuration.ConnectionString.
        /// </summary>
        public SubscriptionRepository(ILogger logger
                                     ,IDbSubscriptionRepositoryConfiguration configuration)
        {
            Logger = logger;
            Configuration = configuration;
        }

        #endregion

        #region Public Methods

        public ILogger Logger { get; set; }
        /// <summary>
        /// Read for its ConnectionString each time a method creates a connection, so replacing it
        /// affects only later calls.
        /// </summary>
        public IDbSubscriptionRepositoryConfiguration Configuration { get; set; }

        public void ClearAllClients()
        {
            // Subscribers (type 0) are removed before publishers (type 1); both paths go through
            // ClientDelete, so each client loses all its dependent rows as well.
            this.RemoveAllSubscribers(new RemoveAllSubscribersRequest());
            this.RemoveAllPublishers(new RemoveAllPublishersRequest());
        }

        public void RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            IDbConnection dbConn = new OracleConnection(Configuration.ConnectionString);
            // ClientTypeDbId 0 marks subscriber clients; ClientInsertUpdate writes that same value
            // when it creates or refreshes a client.
            string subscriberIdSql =
@"select c.DbId from Client c where c.ClientTypeDbId = 0 ";
            // The ids are read first and then deleted one client at a time, so a failure partway
            // leaves the earlier clients already removed.
            IEnumerable<long> subscriberDbIds = dbConn.Query<long>(subscriberIdSql);
            foreach (long clientDbId in subscriberDbIds)
                this.ClientDelete(dbConn, clientDbId);
        }

        public void RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            IDbConnection dbConn = new OracleConnection(Configuration.ConnectionString);
            // ClientTypeDbId 1 selects publisher clients; nothing in this class writes that value.
            string publisherIdSql =
@"select c.DbId from Client c where c.ClientTypeDbId = 1 ";
            IEnumerable<long> publisherDbIds = dbConn.Query<long>(publisherIdSql);
            foreach (long clientDbId in publisherDbIds)
                this.ClientDelete(dbConn, clientDbId);
        }

        /// <summary>
        /// Deletes every row keyed by the client's DbId and then the Client row itself, so the
        /// dependent tables are emptied before their parent. The same id is used as PublisherDbId,
        /// ClientDbId and SubscriberDbId, which means one call covers both the publisher and the
        /// subscriber role.
        /// </summary>
        public void ClientDelete(IDbConnection dbConn, long clientDbId)
        {
            // Subscriptions and their filter links go first, because the link rows are found
            // through the Subscription rows.
            this.SubscriptionDeleteBySubscriberDbId(dbConn, clientDbId);

            string receivePortSql =
@"delete ReceivePort where PublisherDbId = @PublisherDbId ";
            dbConn.ExecuteOracleSafe(receivePortSql, new { PublisherDbId = clientDbId });

            string namespaceDefinitionSql =
@"delete NamespaceDefinition where ClientDbId = @ClientDbId ";
            dbConn.ExecuteOracleSafe(namespaceDefinitionSql, new { ClientDbId = clientDbId });

            string filterSql =
@"delete Filter where ClientDbId = @ClientDbId ";
            dbConn.ExecuteOracleSafe(filterSql, new { ClientDbId = clientDbId });

            string pipelineSql =
@"delete Pipeline where ClientDbId = @ClientDbId ";
            dbConn.ExecuteOracleSafe(pipelineSql, new { ClientDbId = clientDbId });

            string endpointSql =
@"delete Endpoint where ClientDbId = @ClientDbId ";
            dbConn.ExecuteOracleSafe(endpointSql, new { ClientDbId = clientDbId });

            string responseSql =
@"delete Response where PublisherDbId = @PublisherDbId ";
            dbConn.ExecuteOracleSafe(responseSql, new { PublisherDbId = clientDbId });

            string publisherSql =
@"delete Publisher where PublisherDbId = @ClientDbId ";
            // The Publisher and Subscriber rows use the Client's DbId as their own key, so they
            // are matched directly on that value.
            dbConn.ExecuteOracleSafe(publisherSql, new { ClientDbId = clientDbId });

            string subscriberSql =
@"delete Subscriber where SubscriberDbId = @ClientDbId ";
            dbConn.ExecuteOracleSafe(subscriberSql, new { ClientDbId = clientDbId });

            string clientSql =
@"delete Client where DbId = @ClientDbId ";
            dbConn.ExecuteOracleSafe(clientSql, new { ClientDbId = clientDbId });
        }

        /// <summary>
        /// Deletes the filter links before the subscriptions. If Subscription went first, the
        /// subquery would match nothing and the Subscription_Filter rows would be left behind.
        /// </summary>
        public void SubscriptionDeleteBySubscriberDbId(IDbConnection dbConn, long ClientDbId)
        {
            string subscriptionIdSql =
@"select s.DbId from Subscription s where s.SubscriberDbId = @SubscriberDbId";

            string subscriptionFilterSql =
"delete Subscription_Filter where SubscriptionDbId in (" + subscriptionIdSql + ") ";

            string subscriptionSql =
@"delete Subscription where SubscriberDbId = @SubscriberDbId ";

            dbConn.ExecuteOracleSafe(subscriptionFilterSql, new { SubscriberDbId = ClientDbId });
            dbConn.ExecuteOracleSafe(subscriptionSql,       new { SubscriberDbId = ClientDbId });
        }
        #endregion

        #region IEvaluatorConfigurationRepository Implementation

        /// <summary>
        /// Upserts every subscriber in the configuration over one opened connection that is
        /// disposed at the end. A subscription that names a filter Id missing from its subscriber's
        /// filter collection makes the dictionary lookup throw KeyNotFoundException, and the rows
        /// written before that point stay in the database.
        /// </summary>
        public void AddOrUpdateSubscriberConfiguration(SubscriberConfiguration subscriberConfiguration)
        {
            using (IDbConnection dbConn = new OracleConnection(Configuration.ConnectionString))
            {
                dbConn.Open();

                // ToArray takes a snapshot of the dictionary values before any database work
                // starts.
                foreach (SubscriberInfo subscriberInfo in subscriberConfiguration.EvaluationElementDictionary.Values.ToArray())
                {
                    long subscriberDbId = this.SubscriberInsertUpdate(dbConn, subscriberInfo.Id);

                    // The collections are written in this order so that filter DbIds exist before
                    // the subscription links that refer to them. Only the filter id map is kept,
                    // because only the links use it.
                    this.NamespaceDefinitionsInsertUpdate(dbConn, subscriberDbId, subscriberInfo.NamespaceInfoDictionary.Values);
                    IDictionary<string, long> filterReferences = this.FiltersInsertUpdate(dbConn, subscriberDbId, subscriberInfo.FilterInfoDictionary.Values);
                    this.EndpointsInsertUpdate(dbConn, subscriberDbId, subscriberInfo.EndpointInfoDictionary.Values);
                    this.PipelinesInsertUpdate(dbConn, subscriberDbId, subscriberInfo.PipelineInfoDictionary.Values);

                    foreach (KeyValuePair<string, SubscriptionInfo> kvp in subscriberInfo.InfoDictionary)
                    {
                        SubscriptionInfo subscriptionInfo = kvp.Value;
                        // An existing subscription has its filter links cleared inside
                        // SubscriptionInsertUpdate, so the loop below rebuilds them to match the
                        // current filter list exactly.
                        var subscriptionDbId = this.SubscriptionInsertUpdate(dbConn, subscriberDbId, subscriptionInfo);

                        foreach (FilterInfo subscriptionFilterInfo in subscriptionInfo.GetFilterInfoEnumerator())
                        {
                            // Turns the configuration's filter Id into the Filter.DbId that
                            // FiltersInsertUpdate returned for this subscriber.
                            var filterDbId = filterReferences[subscriptionFilterInfo.Id];
                            this.SubscriptionFilterInsertUpdate(dbConn, subscriptionDbId, filterDbId);
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Makes sure a Client row and a matching Subscriber row exist, and returns the client's
        /// DbId, which is also the Subscriber key.
        /// </summary>
        private long SubscriberInsertUpdate(IDbConnection dbConn, string subscriberId)
        {
            long SubscriberDbId = this.ClientInsertUpdate(dbConn, subscriberId);

            // This UPDATE writes the key onto itself, so it changes nothing; it is used only to
            // learn through the affected-row count whether the Subscriber row exists.
            string subscriberUpdateSql =
@"update Subscriber set SubscriberDbId = @ClientDbId where SubscriberDbId = @ClientDbId ";

            int subscriberUpdateResult = dbConn.ExecuteOracleSafe(subscriberUpdateSql, new { ClientDbId = SubscriberDbId });
            if (subscriberUpdateResult == 0)
            {
                string subscriberInsertSql =
@"insert into Subscriber (SubscriberDbId) values (@ClientDbId) ";
                dbConn.ExecuteOracleSafe(subscriberInsertSql, new { ClientDbId = SubscriberDbId });
            }

            return SubscriberDbId;
        }

        /// <summary>
        /// Matches the client on its Id. Exactly one updated row leads to a select of its DbId, and
        /// zero rows leads to an insert. Any other count falls through both branches and returns 0.
        /// </summary>
        private long ClientInsertUpdate(IDbConnection dbConn, string subscriberId)
        {
            string clientUpdateSql =
@"update Client set Id                      = @Id
                   ,ClientTypeDbId          = @ClientTypeDbId
                   ,ModificationDateTimeUtc = current_timestamp where Id = @Id ";

            // ClientTypeDbId is fixed at 0, so an existing client with this Id is marked as a
            // subscriber whatever its type was before. The same object serves as the argument for
            // both the UPDATE and the INSERT.
            var clientUpdateArguments = new
            {
                 Id                      = subscriberId
                ,ClientTypeDbId          = 0L
            };

            int clientUpdateResult = dbConn.ExecuteOracleSafe(clientUpdateSql, clientUpdateArguments);
            long SubscriberDbId = 0;

            if (clientUpdateResult == 1)
            {
                string clientSelectSql =
                    @"select c.DbId from Client c where c.Id = @Id";
                // This query goes straight to Dapper's Query, so its @ markers are rewritten to :,
                // Oracle's bind prefix. Single throws if the Id matches no row or more than one
                // row.
                SubscriberDbId = dbConn.Query<long>(clientSelectSql.Replace("@", ":"), new { Id = subscriberId }).Single();

            }
            else if (clientUpdateResult == 0)
            {
                string clientInsertSql =
@"insert into Client (Id
                     ,ClientTypeDbId
                     ,ModificationDateTimeUtc)
              values (@Id
                     ,@ClientTypeDbId
                     ,current_timestamp)
              returning DbId into @DbId";

                // QueryReturning receives the statement with its @DbId RETURNING target and the
                // name "DbId" of the value to read back.
                SubscriberDbId = dbConn.QueryReturning<long>(clientInsertSql, clientUpdateArguments, "DbId");
            }

            return SubscriberDbId;
        }

        /// <summary>
        /// Upserts a subscription, identified by its Id together with its subscriber's DbId, and
        /// returns its DbId. When the update hits one row, the existing filter links are deleted so
        /// the caller can rebuild them. When it hits zero rows, the subscription is inserted. Any
        /// other count returns 0.
        /// </summary>
        private long SubscriptionInsertUpdate(IDbConnection dbConn, long subscriberDbId, SubscriptionInfo subscriptionInfo)
        {
            string subscriptionUpdateSql =
@"update Subscription set Name                        = @Name    
                         ,EndpointId                  = @EndpointId
                         ,Persistent                  = @Persistent
                         ,DeliveryAttemptIntervalSecs = @DeliveryAttemptIntervalSecs
                         ,MaxDeliveryAttemptCount     = @MaxDeliveryAttemptCount
                         ,Paused                      = @Paused
                         ,ExpiryDateTimeUtc           = @ExpiryDateTimeUtc
                         ,MessageValidityDurationSecs = @MessageValidityDurationSecs
                         ,RequestPipelineId           = @RequestPipelineId
                         ,ResponsePipelineId          = @ResponsePipelineId
                   where Id             = @Id
                     and SubscriberDbId = @SubscriberDbId";
            // Empty pipeline ids are passed as null, so "" and null are written the same way.
            string requestPipelineId = null;
            if (!String.IsNullOrEmpty(subscriptionInfo.Detail.RequestPipelineId))
            {
                requestPipelineId = subscriptionInfo.Detail.RequestPipelineId;
            }
            string responsePipelineId = null;
            if (!String.IsNullOrEmpty(subscriptionInfo.Detail.ResponsePipelineId))
            {
                responsePipelineId = subscriptionInfo.Detail.ResponsePipelineId;
            }
            var subscriptionUpdateArguments = new
            {
                Id                          = subscriptionInfo.Detail.Id
               ,Name                        = subscriptionInfo.Detail.Name
               ,EndpointId                  = subscriptionInfo.Detail.EndpointId
               ,Persistent                  = subscriptionInfo.Detail.Persistent.BooleanToInt32()
               ,DeliveryAttemptIntervalSecs = subscriptionInfo.Detail.DeliveryAttemptIntervalSecs
               ,MaxDeliveryAttemptCount     = subscriptionInfo.Detail.MaxDeliveryAttemptCount
               ,Paused                      = subscriptionInfo.Detail.Paused.BooleanToInt32()
               ,ExpiryDateTimeUtc           = subscriptionInfo.Detail.ExpiryDateTimeUtc
               ,MessageValidityDurationSecs = subscriptionInfo.Detail.MessageValidityDurationSecs
               ,RequestPipelineId           = requestPipelineId
               ,ResponsePipelineId          = responsePipelineId
               ,SubscriberDbId              = subscriberDbId
            };

            // The update argument object carries every column the INSERT needs as well, so it is
            // reused below.
            int subscriptionUpdateResult = dbConn.ExecuteOracleSafe(subscriptionUpdateSql, subscriptionUpdateArguments);
            long subscriptionDbId = 0;

            // Exactly one matching row means the subscription already existed.
            if (subscriptionUpdateResult == 1)
            {
                var subscriptionSelectArguments = new
                {
                     Id              = subscriptionInfo.Detail.Id
                    ,SubscriberDbId  = subscriberDbId
                };

                // Delete all Subscription-Filter associations
                string subscriptionFilterDeleteSql =
@"delete Subscription_Filter where SubscriptionDbId in (select s.DbId
                            from Subscription s
                            where s.Id             = @Id
                              and s.SubscriberDbId = @SubscriberDbId) ";
                dbConn.ExecuteOracleSafe(subscriptionFilterDeleteSql, subscriptionSelectArguments);

                // Get the DbId of the Subscription row that was just updated
                string subscriptionSelectSql =
                    @"select s.DbId from Subscription s where s.Id = @Id   and s.SubscriberDbId = @SubscriberDbId ";
                // The same Id and SubscriberDbId pair identifies the row the UPDATE just touched;
                // Single throws if that pair is not unique.
                subscriptionDbId = dbConn.Query<long>(subscriptionSelectSql.Replace("@", ":"), subscriptionSelectArguments).Single();
            }
            else if (subscriptionUpdateResult == 0)
            {
                string subscriptionInsertSql =
@"insert into Subscription (Id
                          ,Name
                          ,EndpointId
                          ,Persistent
                          ,DeliveryAttemptIntervalSecs
                          ,MaxDeliveryAttemptCount
                          ,SubscriberDbId
                          ,Paused
                          ,ExpiryDateTimeUtc
                          ,MessageValidityDurationSecs
                          ,RequestPipelineId
                          ,ResponsePipelineId)
                   values (@Id
                          ,@Name
                          ,@EndpointId
                          ,@Persistent
                          ,@DeliveryAttemptIntervalSecs
                          ,@MaxDeliveryAttemptCount
                          ,@SubscriberDbId
                          ,@Paused
                          ,@ExpiryDateTimeUtc
                          ,@MessageValidityDurationSecs
                          ,@RequestPipelineId
                          ,@ResponsePipelineId)
                   returning DbId into @DbId";

                 // A newly inserted subscription has no filter links, so nothing needs to be
                 // cleared on this path.
                 subscriptionDbId = dbConn.QueryReturning<long>(subscriptionInsertSql, subscriptionUpdateArguments, "DbId");
            }

            return subscriptionDbId;
        }

        /// <summary>
        /// Upserts each endpoint and returns a map from endpoint Id to Endpoint.DbId. The caller
        /// currently discards this map.
        /// </summary>
        private IDictionary<string,long> EndpointsInsertUpdate(IDbConnection dbConn, long clientDbId, ICollection<EndpointInfo> endpoints)
        {
            IDictionary<string, long> idMap = new Dictionary<string,long>();

            foreach (EndpointInfo endpointInfo in endpoints)
            {
                EndpointInsertUpdate(dbConn, clientDbId, endpointInfo, idMap);
            }

            return idMap;
        }

        /// <summary>
        /// Adds the endpoint's DbId to idMap under ei.Id. Dictionary.Add throws ArgumentException
        /// if two endpoints in one call share an Id. An update count other than 0 or 1 stores 0.
        /// </summary>
        private void EndpointInsertUpdate(IDbConnection dbConn, long clientDbId, EndpointInfo ei, IDictionary<string, long> idMap)
        {
            string endpointUpdateSql =
@"update Endpoint set Address                    = @Address
                     ,EndpointNameDbId           = @EndpointNameDbId
                     ,CustomEndpointName         = @CustomEndpointName
                     ,TransportTypeDbId          = @TransportTypeDbId
                     ,CustomTransportType        = @CustomTransportType
                     ,ExchangeTypeDbId           = @ExchangeTypeDbId
                     ,TransactionScopeOptionDbId = @TransactionScopeOptionDbId
               where Id         = @Id 
                 and ClientDbId = @ClientDbId";

            var endpointUpdateArguments = new
            {
                Address                     = ei.Address
               ,EndpointNameDbId            = (int)ei.EndpointName
               ,CustomEndpointName          = ei.CustomEndpointName
               ,TransportTypeDbId           = (int)ei.TransportType
               ,CustomTransportType         = (string)null
               ,ExchangeTypeDbId            = (int)ei.ExchangeType
               ,TransactionScopeOptionDbId  = (int)ei.TransactionScopeOption
               ,Id                          = ei.Id
               ,ClientDbId                  = clientDbId
            };

            int endpointUpdateResult = dbConn.ExecuteOracleSafe(endpointUpdateSql, endpointUpdateArguments);
            long endpointDbId = 0;

            if (endpointUpdateResult == 1)
            {
                string endpointSelectSql =
    @"select e.DbId from Endpoint e where e.Id         = @Id 
                                             and e.ClientDbId = @ClientDbId";
                // The @ markers are rewritten to : for this direct Dapper query; Single requires
                // exactly one row per Id and ClientDbId.
                endpointDbId = dbConn.Query<long>(endpointSelectSql.Replace("@", ":"),
                    new { Id = ei.Id, ClientDbId = clientDbId }).Single();
            }
            else if (endpointUpdateResult == 0)
            {
                string endpointInsertSql =
    @"insert into Endpoint (Id
                           ,ClientDbId
                           ,Address
                           ,EndpointNameDbId
                           ,CustomEndpointName
                           ,TransportTypeDbId
                           ,CustomTransportType
                           ,ExchangeTypeDbId
                           ,TransactionScopeOptionDbId)
                    values (@Id
                           ,@ClientDbId
                           ,@Address
                           ,@EndpointNameDbId
                           ,@CustomEndpointName
                           ,@TransportTypeDbId
                           ,@CustomTransportType
                           ,@ExchangeTypeDbId
                           ,@TransactionScopeOptionDbId)
                    returning DbId into @DbId";

                endpointDbId = dbConn.QueryReturning<long>(endpointInsertSql, endpointUpdateArguments, "DbId");
            }

            idMap.Add(ei.Id, endpointDbId);
        }

        /// <summary>
        /// FilterInsertUpdate resolves Filter1Id and Filter2Id through idMap, so any filter that
        /// another filter refers to has to be written first. The sort is relied on to put the
        /// filters in that order; otherwise the lookup throws KeyNotFoundException.
        /// </summary>
        public IDictionary<string,long> FiltersInsertUpdate(IDbConnection dbConn, long clientDbId, ICollection<FilterInfo> filters)
        {
            // ToArray copies the values so the sort does not touch the caller's collection.
            FilterInfo[] filterInfoArray = filters.ToArray();
            Array.Sort(filterInfoArray, new FilterInfoComparerForFilterReferences(true));

            IDictionary<string, long> idMap = new Dictionary<string, long>();

            foreach (FilterInfo fi in filterInfoArray)
            {
                this.FilterInsertUpdate(dbConn, clientDbId, fi, idMap);
            }

            return idMap;
        }

        /// <summary>
        /// Upserts one filter on Id and ClientDbId, records its DbId in idMap, and returns it.
        /// Referenced filters must already be present in idMap when this is called.
        /// </summary>
        public long FilterInsertUpdate(IDbConnection dbConn, long clientDbId, FilterInfo fi, IDictionary<string, long> idMap)
        {
            string filterUpdateSql =
@"update Filter set FilterData     = @FilterData
                   ,FilterTypeDbId = @FilterTypeDbId
                   ,CustomTypeName = @CustomTypeName
                   ,Filter1DbId    = @Filter1DbId
                   ,Filter2DbId    = @Filter2DbId
             where Id         = @Id 
               and ClientDbId = @ClientDbId";

            var filterUpdateArguments = new
            {
                 FilterData      = fi.FilterData      
                ,CustomTypeName  = fi.CustomTypeName  
                ,Filter1DbId     = String.IsNullOrEmpty(fi.Filter1Id) ? null : idMap[fi.Filter1Id].ToString()
                ,Filter2DbId     = String.IsNullOrEmpty(fi.Filter2Id) ? null : idMap[fi.Filter2Id].ToString()
                ,Id              = fi.Id
               ,ClientDbId       = clientDbId   
               ,FilterTypeDbId   = (int)fi.FilterType
            };

            int filterUpdateResult = dbConn.ExecuteOracleSafe(filterUpdateSql, filterUpdateArguments);
            long filterDbId = 0;

            if (filterUpdateResult == 1)
            {
                string filterSelectSql =
                    @"select f.DbId from Filter f where f.Id         = @Id 
                                                    and f.ClientDbId = @ClientDbId";
                // The filter is selected again by Id and ClientDbId to fetch the DbId of the row
                // just updated.
                filterDbId = dbConn.Query<long>(filterSelectSql.Replace("@", ":"), new { Id = fi.Id, ClientDbId = clientDbId }).Single();
            }
            else if (filterUpdateResult == 0)
            {
                string filterInsertSql =
@"insert into Filter (Id
                     ,ClientDbId
                     ,FilterTypeDbId
                     ,FilterData
                     ,CustomTypeName
                     ,Filter1DbId
                     ,Filter2DbId)
              values (@Id
                     ,@ClientDbId
                     ,@FilterTypeDbId
                     ,@FilterData
                     ,@CustomTypeName
                     ,@Filter1DbId
                     ,@Filter2DbId)
              returning DbId into @DbId";

                filterDbId = dbConn.QueryReturning<long>(filterInsertSql, filterUpdateArguments, "DbId");
            }

            // Dictionary.Add throws ArgumentException on a repeated filter Id; the id is added
            // only after the row is written, so later filters can point at it.
            idMap.Add(fi.Id, filterDbId);

            return filterDbId;
        }

        /// <summary>
        /// Makes sure one link row exists for the pair. The UPDATE only rewrites the pair onto
        /// itself, so its row count serves as an existence check, and the INSERT runs only when
        /// that count is 0.
        /// </summary>
        private void SubscriptionFilterInsertUpdate(IDbConnection dbConn, long subscriptionDbId, long filterDbId)
        {
            string subscriptionFilterUpdateSql =
@"update Subscription_Filter set SubscriptionDbId = @SubscriptionDbId
                                ,FilterDbId       = @FilterDbId
                          where SubscriptionDbId = @SubscriptionDbId
                            and FilterDbId       = @FilterDbId";

            var subscriptionFilterUpdateArguments = new
            {
                SubscriptionDbId = subscriptionDbId
               ,FilterDbId = filterDbId
            };

            int subscriptionFilterUpdateResult = dbConn.ExecuteOracleSafe(subscriptionFilterUpdateSql, subscriptionFilterUpdateArguments);

            if (subscriptionFilterUpdateResult == 0)
            {
                string subscriptionFilterInsertSql =
    @"insert into Subscription_Filter (SubscriptionDbId
                                      ,FilterDbId)
                               values (@SubscriptionDbId
                                      ,@FilterDbId)";

                dbConn.ExecuteOracleSafe(subscriptionFilterInsertSql, subscriptionFilterUpdateArguments);
            }
        }

        /// <summary>
        /// Returns null for a null or empty id and the boxed DbId otherwise; an id not in idMap
        /// throws KeyNotFoundException.
        /// </summary>
        private object GetFilterDbId(string filterId, IDictionary<string, long> idMap)
        {
            if (String.IsNullOrEmpty(filterId))
                return null;

            return idMap[filterId];
        }

        /// <summary>
        /// Returns a map from namespace prefix to NamespaceDefinition.DbId; within a client, a
        /// namespace definition is identified by its prefix.
        /// </summary>
        private IDictionary<string, long> NamespaceDefinitionsInsertUpdate(IDbConnection dbConn, long clientDbId, IEnumerable<NamespaceInfo> namespaceDefinitions)
        {
            IDictionary<string, long> idMap = new Dictionary<string, long>();

            foreach (NamespaceInfo namespaceInfo in namespaceDefinitions)
            {
                NamespaceDefinitionInsertUpdate(dbConn, clientDbId, namespaceInfo, idMap);
            }

            return idMap;
        }

        /// <summary>
        /// Upserts on Prefix and ClientDbId. An existing row only gets its Namespace changed,
        /// because Prefix is written back with the same value. A second namespace with the same
        /// prefix in one call throws ArgumentException at idMap.Add.
        /// </summary>
        private void NamespaceDefinitionInsertUpdate(IDbConnection dbConn, long clientDbId, NamespaceInfo ni, IDictionary<string, long> idMap)
        {
            string namespaceDefinitionUpdateSql =
@"update NamespaceDefinition set Prefix    = @Prefix
                                ,Namespace = @Namespace
                          where Prefix     = @Prefix
                            and ClientDbId = @ClientDbId";

            var namespaceDefinitionUpdateArguments = new
            {
                Prefix    = ni.Prefix,
                Namespace = ni.Namespace,
                ClientDbId = clientDbId
            };

            int namespaceDefinitionUpdateResult = dbConn.ExecuteOracleSafe(namespaceDefinitionUpdateSql, namespaceDefinitionUpdateArguments);
            long namespaceDefinitionDbId = 0;

            if (namespaceDefinitionUpdateResult == 1)
            {
                string namespaceDefinitionSelectSql =
                    @"select n.DbId from NamespaceDefinition n where n.Prefix     = @Prefix
                                                                 and n.ClientDbId = @ClientDbId";
                // The @ markers are rewritten to : for Oracle because this select goes straight to
                // Dapper.
                namespaceDefinitionDbId = dbConn.Query<long>(namespaceDefinitionSelectSql.Replace("@", ":"),
                                          new { Prefix = ni.Prefix, ClientDbId = clientDbId }).Single();
            }
            else if (namespaceDefinitionUpdateResult == 0)
            {
                string namespaceDefinitionInsertSql =
@"insert into NamespaceDefinition (ClientDbId
                                  ,Prefix
                                  ,Namespace)
                           values (@ClientDbId
                                  ,@Prefix
                                  ,@Namespace)
                           returning DbId into @DbId";

                // The update arguments have exactly the three values the insert binds, so they are
                // reused here.
                namespaceDefinitionDbId = dbConn.QueryReturning<long>(namespaceDefinitionInsertSql, namespaceDefinitionUpdateArguments, "DbId");
            }

            idMap.Add(ni.Prefix, namespaceDefinitionDbId);
        }

        /// <summary>
        /// Writes each pipeline through PipelineInsertUpdate, which fills the map passed to it; the
        /// map is returned to the caller, which currently ignores it.
        /// </summary>
        public IDictionary<string, long> PipelinesInsertUpdate(IDbConnection dbConn, long clientDbId, ICollection<PipelineInfo> pipelines)
        {
            IDictionary<string, long> idMap = new Dictionary<string, long>();

            foreach (PipelineInfo pi in pipelines)
            {
                PipelineInsertUpdate(dbConn, clientDbId, pi, idMap);
            }

            return idMap;
        }
        #endregion
    }
}
