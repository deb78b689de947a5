/*
 * Stores and reads subscriber data in an Oracle database through Dapper. Pipelines are saved as an
 * upsert: the code tries an update, then either reads back the existing DbId or inserts a row and
 * takes the generated DbId. The removal methods open their own connection and work through the ids
 * in the request one at a time. GetSubscriberConfiguration first loads every client of type 0 as a
 * SubscriberInfo. It then makes a second pass on the same open connection to fill each
 * subscriber's namespaces, filters, pipelines, endpoints and subscriptions.
 */
namespace PririRio.SubscriptionRepository.Dapper.Oracle.Db
{
  using PririRio.DataContracts;
  using PririRio.SubscriptionRepository.Interfaces;
  using PririRio.Utilities;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;
  using global::Oracle.DataAccess.Client;
  using global::Dapper;

  public partial class SubscriptionRepository : ISubscriptionRepository
  {
    /// <summary>
    /// The caller supplies the connection and must have opened it, because this method neither
    /// opens nor closes it. The row is matched on both Id and ClientDbId, so the same pipeline Id
    /// under another client is a separate row.
    /// </summary>
    public long PipelineInsertUpdate(IDbConnection dbConn, long clientDbId, PipelineInfo pi, IDictionary<string, long> idMap)
    {
      string pipelineUpdateQ =
                  @"update 
                      Pipeline 
                    set 
                      PipelineInfo = @PipelineInfo 
                    where 
                      Id         = @Id   and 
                      ClientDbId = @ClientDbId";

      var pipelineInfoBytes = pi.GetByteArray();

      // The update and the insert use this same parameter object.
      var pipelineParms = new
      {
        PipelineInfo = pipelineInfoBytes,
        Id = pi.Id,
        ClientDbId = clientDbId
      };

      var numAffected = dbConn.ExecuteOracleSafe(pipelineUpdateQ, pipelineParms);

      // If the update matches more than one row, neither branch runs, so 0 is recorded in idMap
      // and returned.
      var dbId = 0L;

      if (numAffected == 1)
      {
        string retPipelineDbIdQ =
                   @"select 
                            p.DbId 
                       from 
                            Pipeline p
                       where 
                            p.Id         = @Id   and 
                            p.ClientDbId = @ClientDbId";

        // Replacing @ with : turns the placeholders into Oracle bind-variable syntax. Single
        // throws if the select finds no row or more than one.
        dbId = dbConn.Query<long>(retPipelineDbIdQ.Replace("@", ":"), new
        {
          Id = pi.Id,
          ClientDbId = clientDbId
        }).Single();
      }
      else if (numAffected == 0)
      {
        string pipelineInsertQ =
                    @"insert into 
                        Pipeline 
                        (
                          Id                      ,
                          ClientDbId                      ,
                          PipelineInfo
                        )
                      values 
                        (
                          @Id        ,
                          @ClientDbId        ,
                          @PipelineInfo
                        )
                      returning 
                        DbId into @DbId";

        // The name passed here matches the target of the returning clause, which is where the
        // generated DbId comes from.
        dbId = dbConn.QueryReturning<long>(pipelineInsertQ, pipelineParms, "DbId");
      }

      // Every branch adds the mapping. If idMap is a standard Dictionary that already holds pi.Id,
      // Add throws.
      idMap.Add(pi.Id, dbId);

      return dbId;
    }


    /// <summary>
    /// Each external subscriber Id is turned into a DbId by joining Subscriber to Client on
    /// Client.Id, and that DbId is passed to ClientDelete. An Id with no match makes Single throw,
    /// and the loop stops at that Id.
    /// </summary>
    public void RemoveSubscribers(RemoveSubscribersRequest request)
    {

      using (var dbConn = new OracleConnection(Configuration.ConnectionString))
      {
        dbConn.Open();

        string subsriberQ =
                    @"select 
                        s.SubscriberDbId 
                      from 
                        Subscriber s 
                      join 
                        Client c on 
                        c.DbId = s.SubscriberDbId
                      where 
                        c.Id = @SubscriberId ";

        var subscriberIds = request.SubscriberIds;

        // A null SubscriberIds makes this foreach throw.
        foreach (var s in subscriberIds)
        {
          var subscriberDbId = dbConn.Query<long>(subsriberQ.Replace("@", ":"),
                                      new
                                      {
                                        SubscriberId = s
                                      }).Single();
          ClientDelete(dbConn, subscriberDbId);
        }
      }

    }


    public void RemoveSubscriptions(RemoveSubscriptionsRequest request)
    {

      using (var dbConn = new OracleConnection(Configuration.ConnectionString))
      {
        dbConn.Open();

        var subscriptionIds = request.SubscriptionIds;

        foreach (var s in subscriptionIds)
        {
          // Every subscription Id in the request is removed under the one SubscriberId it carries.
          RemoveSubscription(dbConn, request.SubscriberId, s);
        }
      }
    }


    /// <summary>
    /// Filter rows go first, then the subscription row, so no Subscription_Filter row is left
    /// pointing at a removed subscription's DbId. Both deletes are limited to the given client's
    /// Id, so a subscription with the same Id under another client is not touched. Ids that match
    /// nothing delete nothing.
    /// </summary>
    private void RemoveSubscription(IDbConnection dbConn, string subscriberId, string subscriptionId)
    {

      string subscriptionDeleteQ =
                  @"delete Subscription_Filter where 
                      SubscriptionDbId in 
                      (select s.DbId
                           from 
                           Subscription s 
                           where s.Id = @SubscriptionId
                             and s.SubscriberDbId in 
                             (select c.DbId
                                  from 
                                  Client c
                                  where c.Id = @ClientId)
                      ) ";
      dbConn.ExecuteOracleSafe(subscriptionDeleteQ, 
                            new
                            {
                              ClientId = subscriberId,
                              SubscriptionId = subscriptionId
                            });
      string subscriptionRowDeleteQ =
                  @"delete Subscription where 
                      Id = @SubscriptionId
                      and SubscriberDbId in 
                      (select c.DbId
                           from 
                           Client c
                           where c.Id = @ClientId) ";
      dbConn.ExecuteOracleSafe(subscriptionRowDeleteQ, 
                            new
                            {
                              ClientId = subscriberId,
                              SubscriptionId = subscriptionId
                            });
    }

    public SubscriberConfiguration GetSubscriberConfiguration()
    {
      var ret = new SubscriberConfiguration();

      // SubscriberInfo is built without its DbId, so this map from external Id to DbId is what
      // lets the second pass run its per-subscriber queries.
      IDictionary<string, long> iDDict = new Dictionary<string, long>();

      using (var dbConn = new OracleConnection(Configuration.ConnectionString))
      {
        dbConn.Open();
        string subscriberQ =
                    @"select 
                        c.DbId
                       ,c.Id
                       ,c.ModificationDateTimeUtc
                     from 
                     Client c
                     where 
                        c.ClientTypeDbId = 0 ";

        var sLst = dbConn.Query(subscriberQ);

        foreach (var s in sLst)
        {
          // Only the Id and the modification time come from this row. The null slots are filled by
          // the second loop.
          var cs = new SubscriberInfo
                      (
                        (string)(s.Id),
                        false,
                        null,
                        null,
                        null,
                        null,
                        null,
                        (DateTime?)(s.ModificationDateTimeUtc)
                      );

          // A repeated Id makes Add throw, and the catch skips that row before it reaches
          // EvaluationElementDictionary. For example, with two clients both having Id "A", only
          // the first row returned is kept.
          try
          {
            iDDict.Add(cs.Id, (long)(s.DbId));
          }
          catch (Exception)
          {
            continue;
          }
          ret.EvaluationElementDictionary.Add(cs.Id, cs);
        }

        // This pass runs only after every client has been read, and it issues one set of queries
        // per subscriber.
        foreach (var s in ret.EvaluationElementDictionary.Values)
        {
          var subscriberDbId = iDDict[s.Id];
          s.NamespaceInfoDictionary = ReadNamespaces(dbConn, subscriberDbId);
          s.FilterInfoDictionary = ReadFilters(dbConn, subscriberDbId);
          s.PipelineInfoDictionary = ReadPipelines(dbConn, subscriberDbId);
          s.EndpointInfoDictionary = ReadEndpoints(dbConn, subscriberDbId);
          // The SubscriberInfo itself is passed as well as its DbId.
          s.InfoDictionary = ReadSubscriptions(dbConn, subscriberDbId, s);
        }
      }

      return ret;
    }


    /// <summary>
    /// The result is keyed by Prefix, matched without regard to case, rather than by the row's
    /// DbId.
    /// </summary>
    private CaseInsensitiveStringDictionary<NamespaceInfo> ReadNamespaces(IDbConnection dbConn, long clientDbId)
    {
      var retDict = new CaseInsensitiveStringDictionary<NamespaceInfo>();

      string namespaceQ =
                  @"select 
                      n.DbId
                     ,n.Prefix
                     ,n.Namespace
                  from 
                    NamespaceDefinition n
                  where 
                    n.ClientDbId = @ClientDbId ";

      // Only namespace definitions owned by the given client are returned.
      var nsLst = dbConn.Query(namespaceQ.Replace("@", ":"), new { ClientDbId = clientDbId });

      foreach (var ns in nsLst)
      {
        var id = (long)(ns.DbId);
        var lns = new NamespaceInfo
        {
          Prefix = (string)(ns.Prefix),
          Namespace = (string)(ns.Namespace)
        };


        retDict.Add(lns.Prefix, lns);
      }

      return retDict;
    }
  }
}
