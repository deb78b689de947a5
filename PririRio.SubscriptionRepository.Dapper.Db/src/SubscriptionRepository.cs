/*
 * Stores subscriber configurations in a SQL Server database through Dapper and removes stored
 * clients again. AddOrUpdateSubscriberConfiguration opens one connection and, for each subscriber,
 * writes the Client and Subscriber rows first, then namespace definitions, filters, endpoints,
 * pipelines, and last the subscriptions with their Subscription_Filter links, passing the
 * subscriber's DbId to every step. Each row is written by the same upsert pattern: an update keyed
 * on a natural key, then, by the affected row count, either a select of the existing DbId or an
 * insert that returns scope_identity(). The per-kind helpers fill natural Id to DbId maps, and the
 * filter map is what turns a subscription's filter Ids into link rows. The clear methods select
 * client DbIds by ClientTypeDbId and hand each one to ClientDelete, which removes the client's
 * dependent rows before the Client row itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
using Dapper;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.SubscriptionRepository.Interfaces;

namespace PririRio.SubscriptionRepository.Db
{
    public partial class SubscriptionRepository : ISubscriptionRepository
    {
        #region Ctor
        /// <summary>
        /// Both values are stored as given. Configuration.ConnectionString is read each time a
        /// method below creates a SqlConnection, so a changed configuration takes effect on the
        /// next call.
        /// </summary>
        public SubscriptionRepository(ILogger logger, IDbSubscriptionRepositoryConfiguration configuration)
        {
            Logger = logger;
            Configuration = configuration;
        }
        #endregion        

        #region General Properties
        public ILogger Logger { get; set; }
        /// <summary>
        /// Supplies the connection string that every method creating its own connection reads; the
        /// public methods that take an IDbConnection use the caller's connection instead.
        /// </summary>
        public IDbSubscriptionRepositoryConfiguration Configuration { get; set; }
        #endregion

        #region Clear Methods
        /// <summary>
        /// Removes subscribers (ClientTypeDbId 0) first and then publishers (ClientTypeDbId 1).
        /// Each half runs as its own series of statements, so a failure in the publisher half
        /// leaves the subscriber deletions in place.
        /// </summary>
        public void ClearAllClients()
        {
            RemoveAllSubscribers(new RemoveAllSubscribersRequest());
            RemoveAllPublishers(new RemoveAllPublishersRequest());
        }

        public void RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            // The connection is not opened here. Dapper opens a closed connection for each Query
            // or Execute and closes it again afterwards, so every statement below runs on a
            // freshly opened connection.
            IDbConnection dbConn = new SqlConnection(Configuration.ConnectionString);
            string sqlGetClientDbIds = @"select c.DbId
                                        from Client c
                                        where c.ClientTypeDbId = 0 ";

            // ClientTypeDbId 0 selects the clients written by SubscriberInsertUpdate, that is, the
            // subscribers.
            IEnumerable<long> clientDbIds = dbConn.Query<long>(
                sqlGetClientDbIds);

            // Dapper's Query buffers by default, so the full Id list is read before the first
            // delete runs and deleting Client rows does not disturb this loop. With no
            // subscribers, the loop does nothing.
            foreach (var clientDbId in clientDbIds)
            {
                ClientDelete(dbConn, clientDbId);
            }
        }

        /// <summary>
        /// Mirrors RemoveAllSubscribers for ClientTypeDbId 1, the value ClientInsertUpdate stores
        /// for clients that are not subscribers.
        /// </summary>
        public void RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            IDbConnection dbConn = new SqlConnection(Configuration.ConnectionString);
            string sqlGetClientDbIds = @"select c.DbId
                                        from Client c
                                        where c.ClientTypeDbId = 1 ";

            // The untyped Query returns one dynamic row per record, so each DbId is read by column
            // name in the loop.
            IEnumerable<dynamic> clientDbIds = dbConn.Query(
                sqlGetClientDbIds);

            foreach (var clientDbId in clientDbIds)
            {
                // clientDbId.DbId is dynamic, so the call to ClientDelete is bound at run time and
                // the column value is converted to long then.
                ClientDelete(dbConn, clientDbId.DbId);
            }
        }

        /// <summary>
        /// Deletes every row keyed by one client DbId. The same value is matched as PublisherDbId,
        /// ClientDbId and SubscriberDbId, since the Subscriber and Publisher rows use the client's
        /// DbId as their key. A client of either type can therefore be passed, and a table holding
        /// no rows for it simply affects zero rows.
        /// </summary>
        public void ClientDelete(IDbConnection dbConn, long clientDbId)
        {
            // Subscriptions and their Subscription_Filter links go first; those links hold
            // FilterDbId values, so they are removed before the Filter rows they point to.
            SubscriptionDeleteBySubscriberDbId(dbConn, clientDbId);
            // Receive ports and responses are matched by PublisherDbId, which is the same DbId
            // value as the client's.
            const string sqlDeleteReceivePorts = @"delete ReceivePort
                                                where PublisherDbId = @PublisherDbId ";

            dbConn.Execute(sqlDeleteReceivePorts, new
            {
                PublisherDbId = clientDbId,
            });

            const string sqlDeleteNamespaceDefinitions = @"delete NamespaceDefinition
                                                where ClientDbId = @ClientDbId ";

            dbConn.Execute(sqlDeleteNamespaceDefinitions, new
            {
                ClientDbId = clientDbId,
            });

            const string sqlDeleteFilters = @"delete Filter
                                                where ClientDbId = @ClientDbId ";

            dbConn.Execute(sqlDeleteFilters, new
            {
                ClientDbId = clientDbId,
            });

            const string sqlDeletePipelines = @"delete Pipeline
                                                where ClientDbId = @ClientDbId ";

            dbConn.Execute(sqlDeletePipelines, new
            {
                ClientDbId = clientDbId,
            });

            const string sqlDeleteEndpoints = @"delete Endpoint
                                                where ClientDbId = @ClientDbId ";

            dbConn.Execute(sqlDeleteEndpoints, new
            {
                ClientDbId = clientDbId,
            });

            const string sqlDeleteResponses = @"delete Response
                                                where PublisherDbId = @PublisherDbId ";

            dbConn.Execute(sqlDeleteResponses, new
            {
                PublisherDbId = clientDbId,
            });

            // The Publisher and Subscriber rows are keyed by the client DbId itself, so each
            // delete removes at most the one row that matches it.
            const string sqlDeletePublishers = @"delete Publisher
                                                where PublisherDbId = @ClientDbId ";

            dbConn.Execute(sqlDeletePublishers, new
            {
                ClientDbId = clientDbId,
            });

            const string sqlDeleteSubscribers = @"delete Subscriber
                                                where SubscriberDbId = @ClientDbId ";

            dbConn.Execute(sqlDeleteSubscribers, new
            {
                ClientDbId = clientDbId,
            });

            // The Client row goes last, after every row that carries its DbId has been removed.
            const string sqlDeleteClient = @"delete Client
                                                where DbId = @ClientDbId ";

            dbConn.Execute(sqlDeleteClient, new
            {
                ClientDbId = clientDbId,
            });
        }


        public void SubscriptionDeleteBySubscriberDbId(IDbConnection dbConn, long ClientDbId)
        {
            const string sqlSubscriptionDbIds = @"select s.DbId
                                                from Subscription s
                                                where s.SubscriberDbId = @SubscriberDbId";

            // The select text is embedded as a subquery, so the link delete finds its rows through
            // the Subscription table by SubscriberDbId.
            string sqlDeleteSubscription_Filter = @"delete Subscription_Filter
                                            where SubscriptionDbId in (" + sqlSubscriptionDbIds + ") ";

            const string sqlDeleteSubscription = @"delete Subscription
                                            where SubscriberDbId = @SubscriberDbId ";

            dbConn.Execute(sqlDeleteSubscription_Filter, new
            {
                SubscriberDbId = ClientDbId,
            });

            dbConn.Execute(sqlDeleteSubscription, new
            {
                SubscriberDbId = ClientDbId,
            });
        }
        #endregion

        #region AddOrUpdateSubscriberConfiguration
        /// <summary>
        /// Writes a whole subscriber configuration over one connection that stays open for the loop
        /// and is disposed by the using block. Existing rows are updated and missing ones inserted.
        /// </summary>
        public void AddOrUpdateSubscriberConfiguration(SubscriberConfiguration subscriberConfiguration)
        {
            using (IDbConnection dbConn = new SqlConnection(Configuration.ConnectionString))
            {
                dbConn.Open();
                // ToArray copies the subscribers before the loop, so the loop walks that copy
                // rather than the live dictionary.
                foreach (SubscriberInfo si in subscriberConfiguration.EvaluationElementDictionary.Values.ToArray())
                {
                    // The subscriber's DbId comes first because every following insert and update
                    // is keyed by it.
                    long subscriberDbId = SubscriberInsertUpdate(dbConn, si.Id);
                    NamespaceDefinitionsInsertUpdate(dbConn, subscriberDbId, si.NamespaceInfoDictionary.Values);
                    IDictionary<string, long> filterIdMap = FiltersInsertUpdate(dbConn, subscriberDbId, si.FilterInfoDictionary.Values);
                    EndpointsInsertUpdate(dbConn, subscriberDbId, si.EndpointInfoDictionary.Values);
                    PipelinesInsertUpdate(dbConn, subscriberDbId, si.PipelineInfoDictionary.Values);
                    // For a subscription that already exists, SubscriptionInsertUpdate deletes its
                    // filter links, and the inner loop re-adds the current ones, so the stored
                    // links end up matching this configuration.
                    foreach (KeyValuePair<string, SubscriptionInfo> kvSub in si.InfoDictionary)
                    {
                        SubscriptionInfo subInfo = kvSub.Value;
                        long subscriptionDbId = SubscriptionInsertUpdate(dbConn, subscriberDbId, subInfo);
                        foreach (FilterInfo fi in subInfo.GetFilterInfoEnumerator())
                        {
                            // A filter Id used by a subscription but missing from the subscriber's
                            // filter collection makes this lookup throw KeyNotFoundException.
                            long filterDbId = filterIdMap[fi.Id];
                            SubscriptionFilterInsertUpdate(dbConn, subscriptionDbId, filterDbId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Upserts the Client row with the subscriber type, then makes sure a Subscriber row keyed
        /// by the same DbId exists. The returned value is both the client DbId and the
        /// SubscriberDbId.
        /// </summary>
        private long SubscriberInsertUpdate(IDbConnection dbConn, string subscriberId)
        {
            long clientDbId = ClientInsertUpdate(dbConn, subscriberId, (long)ClientTypeEnum.Subscriber);

            // Setting SubscriberDbId to its own value changes nothing; the statement only reports
            // whether the row is already there.
            const string sqlUpdate = @"update Subscriber
                                        set SubscriberDbId = @ClientDbId
                                        where SubscriberDbId = @ClientDbId ";

            var nbrAffectedRows = dbConn.Execute(sqlUpdate, new
            {
                ClientDbId = clientDbId,
            });

            // Zero affected rows means no Subscriber row yet for this client, so one is inserted;
            // an existing row is left as it is.
            if (nbrAffectedRows == 0)
            {
                const string sqlInsert = @"insert into Subscriber (SubscriberDbId)
                                        values (@ClientDbId) ";

                dbConn.Execute(sqlInsert, new
                {
                    ClientDbId = clientDbId,
                });
            }

            return clientDbId;
        }

        /// <summary>
        /// Returns the Client DbId for clientId, creating the row when needed. If the update
        /// matches more than one row, neither branch runs and 0 is returned.
        /// </summary>
        private long ClientInsertUpdate(IDbConnection dbConn, string clientId, long clientTypeDbId)
        {
            // This is an upsert keyed on Id: try the update first and insert only when no row
            // matched. Setting Id to itself only makes the statement touch the row, and the row
            // count tells the two cases apart. The type is 0 for subscribers and 1 for publishers,
            // the values the Remove/Get methods select on.
            const string sqlUpdate = @"update Client
                                        set Id                      = @Id
                                        ,ClientTypeDbId          = @ClientTypeDbId
                                        ,ModificationDateTimeUtc = sysutcdatetime()
                                        where Id = @Id ";

            object sqlUpdateParameters = new
            {
                Id = clientId,
                ClientTypeDbId = clientTypeDbId,
            };

            var nbrAffectedRows = dbConn.Execute(sqlUpdate, sqlUpdateParameters);

            long clientDbId = 0;

            if (nbrAffectedRows == 1)
            {
                const string sqlGetClientDbId = @"select c.DbId
                                        from Client c
                                        where c.Id = @Id";

                // Single throws unless exactly one Client row has this Id.
                clientDbId = dbConn.Query<long>(
                    sqlGetClientDbId,
                    new
                    {
                        Id = clientId,
                    }).Single();
            }
            else if (nbrAffectedRows == 0)
            {
                // The insert and the select form one batch, so scope_identity() returns the
                // identity created by this insert. The cast to bigint lets Dapper read the value
                // as a long.
                const string sqlInsert = @"insert into Client (Id
                                        ,ClientTypeDbId
                                        ,ModificationDateTimeUtc)
                                        values (@Id
                                        ,@ClientTypeDbId
                                        ,sysutcdatetime())" +

                                        "select cast(scope_identity() as bigint)";


                // The update's parameter object is reused; it carries the Id and ClientTypeDbId
                // the insert needs.
                clientDbId = dbConn.Query<long>(
                    sqlInsert,
                    sqlUpdateParameters).Single();
            }

            return clientDbId;
        }

        /// <summary>
        /// Upserts one subscription, keyed on its Id together with the subscriber's DbId, so the
        /// same subscription Id under two subscribers gives two separate rows. Returns the
        /// subscription's DbId, or 0 when the update matches more than one row.
        /// </summary>
        private long SubscriptionInsertUpdate(IDbConnection dbConn, long subscriberDbId, SubscriptionInfo subscriptionInfo)
        {
            const string sqlUpdate = @"update Subscription
                                        set Name                        = @Name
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

            // An empty pipeline Id is stored as null, the same as a missing one: "" becomes null,
            // while "p1" is passed through unchanged.
            string nullSafeRequestPipelineId = null;
            if (!string.IsNullOrEmpty(subscriptionInfo.Detail.RequestPipelineId))
            {
                nullSafeRequestPipelineId = subscriptionInfo.Detail.RequestPipelineId;
            }

            string nullSafeResponsePipelineId = null;
            if (!string.IsNullOrEmpty(subscriptionInfo.Detail.ResponsePipelineId))
            {
                nullSafeResponsePipelineId = subscriptionInfo.Detail.ResponsePipelineId;
            }

            object sqlUpdateParameters = new
            {
                Id = subscriptionInfo.Detail.Id,
                Name = subscriptionInfo.Detail.Name,
                EndpointId = subscriptionInfo.Detail.EndpointId,
                Persistent = subscriptionInfo.Detail.Persistent,
                DeliveryAttemptIntervalSecs = subscriptionInfo.Detail.DeliveryAttemptIntervalSecs,
                MaxDeliveryAttemptCount = subscriptionInfo.Detail.MaxDeliveryAttemptCount,
                Paused = subscriptionInfo.Detail.Paused,
                ExpiryDateTimeUtc = subscriptionInfo.Detail.ExpiryDateTimeUtc,
                MessageValidityDurationSecs = subscriptionInfo.Detail.MessageValidityDurationSecs,
                RequestPipelineId = nullSafeRequestPipelineId,
                ResponsePipelineId = nullSafeResponsePipelineId,
                SubscriberDbId = subscriberDbId
            };

            var nbrAffectedRows = dbConn.Execute(sqlUpdate, sqlUpdateParameters);

            long subscriptionDbId = 0;

            // An existing subscription keeps its DbId. Its filter links are deleted here so the
            // caller can write the current set with SubscriptionFilterInsertUpdate.
            if (nbrAffectedRows == 1)
            {
                // The subquery selects by Id and SubscriberDbId, so only links of this one
                // subscription are removed.
                const string sqlDeleteSubscriptionFilters = @"delete Subscription_Filter
                                            where SubscriptionDbId in (select s.DbId
                                                                       from Subscription s
                                                                       where s.Id             = @Id
                                                                         and s.SubscriberDbId = @SubscriberDbId) ";

                dbConn.Execute(sqlDeleteSubscriptionFilters,
                    new
                    {
                        Id = subscriptionInfo.Detail.Id,
                        SubscriberDbId = subscriberDbId,
                    }
                );

                const string sqlGetSubscriptionDbId = @"select s.DbId
                                            from Subscription s
                                            where s.Id = @Id 
                                              and s.SubscriberDbId = @SubscriberDbId ";

                // The DbId is read after the link delete; the delete does not touch the
                // Subscription row, so this select still finds it.
                subscriptionDbId = dbConn.Query<long>(
                    sqlGetSubscriptionDbId,
                    new
                    {
                        Id = subscriptionInfo.Detail.Id,
                        SubscriberDbId = subscriberDbId,
                    }).Single();
            }
            else if (nbrAffectedRows == 0)
            {
                // The insert binds the same values as the update, plus SubscriberDbId as a column;
                // the trailing select returns the new identity from this batch.
                const string sqlInsert = @"insert into Subscription (Id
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
                                            ,@ResponsePipelineId)" +

                                            "select cast(scope_identity() as bigint)";

                subscriptionDbId = dbConn.Query<long>(
                    sqlInsert,
                    sqlUpdateParameters).Single();
            }

            return subscriptionDbId;
        }

        /// <summary>
        /// Upserts each endpoint of a client and returns a map from endpoint Id to DbId. Two
        /// endpoints with the same Id make Dictionary.Add throw ArgumentException on the second.
        /// </summary>
        private IDictionary<string, long> EndpointsInsertUpdate(IDbConnection dbConn, long clientDbId, ICollection<EndpointInfo> endpoints)
        {
            IDictionary<string, long> idMap = new Dictionary<string, long>();
            foreach (EndpointInfo ei in endpoints)
            {
                EndpointInsertUpdate(dbConn, clientDbId, ei, idMap);
            }
            return idMap;
        }

        /// <summary>
        /// Upserts one endpoint keyed on Id and ClientDbId and records its DbId in idMap under the
        /// endpoint Id.
        /// </summary>
        private void EndpointInsertUpdate(IDbConnection dbConn, long clientDbId, EndpointInfo ei, IDictionary<string, long> idMap)
        {
            const string sqlUpdate = @"update Endpoint
                                        set Address                    = @Address
                                        ,EndpointNameDbId           = @EndpointNameDbId
                                        ,CustomEndpointName         = @CustomEndpointName
                                        ,TransportTypeDbId          = @TransportTypeDbId
                                        ,CustomTransportType        = @CustomTransportType
                                        ,ExchangeTypeDbId           = @ExchangeTypeDbId
                                        ,TransactionScopeOptionDbId = @TransactionScopeOptionDbId
                                        where Id         = @Id 
                                          and ClientDbId = @ClientDbId";

            // The enum values are stored as their int values. CustomTransportType is written as
            // null on both the update and the insert.
            object sqlUpdateParameters = new
            {
                Address = ei.Address,
                EndpointNameDbId = (int)ei.EndpointName,
                CustomEndpointName = ei.CustomEndpointName,
                TransportTypeDbId = (int)ei.TransportType,
                CustomTransportType = default(string),
                ExchangeTypeDbId = (int)ei.ExchangeType,
                TransactionScopeOptionDbId = (int)ei.TransactionScopeOption,
                Id = ei.Id,
                ClientDbId = clientDbId
            };

            var nbrAffectedRows = dbConn.Execute(sqlUpdate, sqlUpdateParameters);

            long dbId = 0;

            if (nbrAffectedRows == 1)
            {
                const string sqlGetId = @"select e.DbId
                                        from Endpoint e
                                        where e.Id         = @Id 
                                          and e.ClientDbId = @ClientDbId";

                dbId = dbConn.Query<long>(
                    sqlGetId,
                    new
                    {
                        Id = ei.Id,
                        ClientDbId = clientDbId,
                    }).Single();
            }
            else if (nbrAffectedRows == 0)
            {
                const string sqlInsert = @"insert into Endpoint (Id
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
                                            ,@TransactionScopeOptionDbId)" +
                                            "select cast(scope_identity() as bigint)";

                dbId = dbConn.Query<long>(
                    sqlInsert,
                    sqlUpdateParameters).Single();
            }

            // When the update matches more than one row, dbId stays 0 and 0 is what gets recorded
            // for this Id.
            idMap.Add(ei.Id, dbId);
        }

        /// <summary>
        /// Upserts a client's filters and returns the map from filter Id to DbId.
        /// FilterInsertUpdate looks up each referenced filter in this map, so the sorted order has
        /// to put every filter after the filters it references; a reference to a filter not
        /// processed yet throws KeyNotFoundException.
        /// </summary>
        public IDictionary<string, long> FiltersInsertUpdate(IDbConnection dbConn, long clientDbId, ICollection<FilterInfo> filters)
        {
            // Sorting a copied array leaves the caller's collection untouched.
            FilterInfo[] orderedFilterInfoArray = filters.ToArray();
            Array.Sort(orderedFilterInfoArray, new FilterInfoComparerForFilterReferences(asc: true));

            IDictionary<string, long> filterIdMap = new Dictionary<string, long>();
            foreach (FilterInfo fi in orderedFilterInfoArray)
            {
                FilterInsertUpdate(dbConn, clientDbId, fi, filterIdMap);
            }
            return filterIdMap;
        }

        /// <summary>
        /// Upserts one filter keyed on Id and ClientDbId, adds its DbId to idMap and also returns
        /// it. The map must already hold the DbIds of the filters named by Filter1Id and Filter2Id.
        /// </summary>
        public long FilterInsertUpdate(IDbConnection dbConn, long clientDbId, FilterInfo fi, IDictionary<string, long> idMap)
        {
            const string sqlUpdate = @"update Filter
                                        set FilterData     = @FilterData
                                        ,FilterTypeDbId = @FilterTypeDbId
                                        ,CustomTypeName = @CustomTypeName
                                        ,Filter1DbId    = @Filter1DbId
                                        ,Filter2DbId    = @Filter2DbId
                                        where Id         = @Id 
                                          and ClientDbId = @ClientDbId";

            // Referenced filters are stored by their DbId from idMap. An empty or null reference
            // Id is stored as null.
            object sqlUpdateParameters = new
            {
                Id = fi.Id,
                ClientDbId = clientDbId,
                FilterTypeDbId = (int)fi.FilterType,
                FilterData = fi.FilterData,
                CustomTypeName = fi.CustomTypeName,
                Filter1DbId = string.IsNullOrEmpty(fi.Filter1Id) ? null : idMap[fi.Filter1Id].ToString(),
                Filter2DbId = string.IsNullOrEmpty(fi.Filter2Id) ? null : idMap[fi.Filter2Id].ToString(),
            };

            // Referenced DbIds are passed as strings, so a referenced filter with DbId 42 is sent
            // as "42".
            var nbrAffectedRows = dbConn.Execute(sqlUpdate, sqlUpdateParameters);

            long dbId = 0;

            if (nbrAffectedRows == 1)
            {
                const string sqlGetId = @"select f.DbId
                                        from Filter f
                                        where f.Id         = @Id 
                                          and f.ClientDbId = @ClientDbId";

                dbId = dbConn.Query<long>(
                    sqlGetId,
                    new
                    {
                        Id = fi.Id,
                        ClientDbId = clientDbId,
                    }).Single();
            }
            else if (nbrAffectedRows == 0)
            {
                const string sqlInsert = @"insert into Filter (Id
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
                                            ,@Filter2DbId)" +
                                            "select cast(scope_identity() as bigint)";

                dbId = dbConn.Query<long>(
                    sqlInsert,
                    sqlUpdateParameters).Single();
            }

            // Recording the DbId here is what lets filters processed later reference this one; a
            // repeated filter Id makes Add throw ArgumentException.
            idMap.Add(fi.Id, dbId);

            return dbId;
        }

        /// <summary>
        /// Ensures one Subscription_Filter row links the given subscription and filter. Calling it
        /// twice with the same pair still leaves a single row.
        /// </summary>
        private void SubscriptionFilterInsertUpdate(IDbConnection dbConn, long subscriptionDbId, long filterDbId)
        {
            // Both columns are set to the values they are matched on, so the update only reports
            // whether the link already exists.
            const string sqlUpdate = @"update Subscription_Filter
                                        set SubscriptionDbId = @SubscriptionDbId
                                        ,FilterDbId       = @FilterDbId
                                        where SubscriptionDbId = @SubscriptionDbId 
                                          and FilterDbId       = @FilterDbId";
            
            object sqlUpdateParameters = new
            {
                SubscriptionDbId = subscriptionDbId,
                FilterDbId = filterDbId,
            };

            var nbrAffectedRows = dbConn.Execute(sqlUpdate, sqlUpdateParameters);

            // Zero affected rows means the link is absent and is inserted; an existing link is
            // left as it is.
            if (nbrAffectedRows == 0)
            {
                const string sqlInsert = @"insert into Subscription_Filter (SubscriptionDbId
                                            ,FilterDbId)
                                            values (@SubscriptionDbId
                                            ,@FilterDbId)";

                dbConn.Execute(sqlInsert,
                    sqlUpdateParameters);
            }
        }

        /// <summary>
        /// Maps a filter Id to its DbId, returning null for a null or empty Id. The object return
        /// type lets one method give either null or a boxed long, and an Id missing from idMap
        /// throws KeyNotFoundException.
        /// </summary>
        private object GetFilterDbId(string filterId, IDictionary<string, long> idMap)
        {
            if (string.IsNullOrEmpty(filterId))
            {
                return null;
            }

            return idMap[filterId];
        }

        /// <summary>
        /// Upserts a client's namespace definitions and returns a map from prefix to DbId; the
        /// prefix is the key because it is what identifies a definition within a client.
        /// </summary>
        private IDictionary<string, long> NamespaceDefinitionsInsertUpdate(IDbConnection dbConn, long clientDbId, IEnumerable<NamespaceInfo> namespaceDefinitions)
        {
            IDictionary<string, long> idMap = new Dictionary<string, long>();
            foreach (NamespaceInfo ni in namespaceDefinitions)
            {
                NamespaceDefinitionInsertUpdate(dbConn, clientDbId, ni, idMap);
            }
            return idMap;
        }

        /// <summary>
        /// Upserts one namespace definition matched on Prefix and ClientDbId, so only Namespace can
        /// change for an existing prefix.
        /// </summary>
        private void NamespaceDefinitionInsertUpdate(IDbConnection dbConn, long clientDbId, NamespaceInfo ni, IDictionary<string, long> idMap)
        {
            // Prefix is set to the value it is matched on; the update changes only Namespace and
            // still reports whether the row exists.
            const string sqlUpdateNamespaceDefinition = @"update NamespaceDefinition
                                        set Prefix    = @Prefix
                                        ,Namespace = @Namespace
                                        where Prefix     = @Prefix 
                                          and ClientDbId = @ClientDbId";

            object sqlUpdateParameters = new
            {
                Prefix = ni.Prefix,
                Namespace = ni.Namespace,
                ClientDbId = clientDbId
            };

            var nbrAffectedRows = dbConn.Execute(sqlUpdateNamespaceDefinition, sqlUpdateParameters);

            long dbId = 0;

            if (nbrAffectedRows == 1)
            {
                const string sqlGetNamespaceDefinitionId = @"select n.DbId
                                        from NamespaceDefinition n
                                        where n.Prefix     = @Prefix 
                                          and n.ClientDbId = @ClientDbId";

                dbId = dbConn.Query<long>(
                    sqlGetNamespaceDefinitionId,
                    new
                    {
                        Prefix = ni.Prefix,
                        ClientDbId = clientDbId,
                    }).Single();
            }
            else if (nbrAffectedRows == 0)
            {
                const string sqlInsert = @"insert into NamespaceDefinition (ClientDbId
                                                ,Prefix
                                                ,Namespace)
                                                values (@ClientDbId
                                                ,@Prefix
                                                ,@Namespace)" +

                                                "select cast(scope_identity() as bigint)";

                dbId = dbConn.Query<long>(
                    sqlInsert,
                    sqlUpdateParameters).Single();
            }

            // A prefix repeated within one client's definitions makes Add throw ArgumentException.
            idMap.Add(ni.Prefix, dbId);
        }

        /// <summary>
        /// Upserts each pipeline of a client through PipelineInsertUpdate, which fills the shared
        /// map from pipeline Id to DbId that is returned.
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
