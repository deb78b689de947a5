/*
 * Writes a publisher's configuration into SQL Server through Dapper, and removes publishers or
 * single receive ports again. AddOrUpdatePublisherConfiguration opens one connection and, for each
 * publisher, first resolves its database key, then upserts endpoints, pipelines, responses and
 * finally receive ports under that key. The receive port and response helpers shown here share one
 * pattern: run an UPDATE keyed by the element's Id plus the publisher key, read back DbId when
 * exactly one row changed, and INSERT with scope_identity() when none did. The removal methods
 * find rows through the Client table by the publisher's Id string rather than by database key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Data;

using PririRio.DataContracts;
using PririRio.SubscriptionRepository.Interfaces;
using Dapper;

namespace PririRio.SubscriptionRepository.Db
{
  public partial class SubscriptionRepository  : ISubscriptionRepository
  {

    /// <summary>
    /// Every helper receives the connection already opened here, so they must be called inside this
    /// using block; all publishers in the configuration share the one connection.
    /// </summary>
    public void AddOrUpdatePublisherConfiguration(PublisherConfiguration publisherConfiguration)
    {
      using(IDbConnection dbConn = new System.Data.SqlClient.SqlConnection(this.Configuration.ConnectionString))
      {
        dbConn.Open();

        // ToArray takes a snapshot of the dictionary values before the loop walks them.
        foreach (var publisherInfo in publisherConfiguration.EvaluationElementDictionary.Values.ToArray())
        {
          // The key must be known first, because every later write for this publisher stores or
          // matches rows by it.
          var publisherDbId = PublisherInsertUpdate(dbConn, publisherInfo.Id);

          EndpointsInsertUpdate(dbConn, publisherDbId, publisherInfo.EndpointInfoDictionary.Values);

          PipelinesInsertUpdate(dbConn, publisherDbId, publisherInfo.PipelineInfoDictionary.Values);

          ResponsesInsertUpdate(dbConn, publisherDbId, publisherInfo.ResponseInfoDictionary.Values);

          // Receive ports are written after endpoints, pipelines and responses, since each port
          // row carries the EndpointId, ResponseId and pipeline Ids of those elements.
          foreach (var r in publisherInfo.InfoDictionary)
          {
            var receivePortInfo = r.Value;
            ReceivePortInsertUpdate(dbConn, publisherDbId, receivePortInfo);              
          }
        }
      }
    }

    /// <summary>
    /// Ensures a Publisher row exists for the key returned by ClientInsertUpdate and returns that
    /// key. The UPDATE assigns the column to itself, so it changes nothing and only tests
    /// existence: 1 affected row means the row is present, 0 means it is inserted now. Any other
    /// count leaves rv at 0.
    /// </summary>
    private long PublisherInsertUpdate(IDbConnection dbConn, string publisherId)
    {
      var publisherDbId = ClientInsertUpdate(dbConn, publisherId, (long)ClientTypeEnum.Publisher);
      
      var sql = "update Publisher set PublisherDbId = @ClientDbId where PublisherDbId = @ClientDbId ";
      var parms = new { ClientDbId = publisherDbId };

      var updateRows = dbConn.Execute(sql, parms);
      var rv = 0L;
      
      if (updateRows == 1)
      {
        rv = publisherDbId;
      }
      else  if (updateRows == 0)
      {
        var insertSql = @"insert into Publisher (PublisherDbId) values (@ClientDbId) ";
        dbConn.Execute(insertSql, parms);
      
        rv = publisherDbId;
      }
    
      return rv;
    }
  
    /// <summary>
    /// Upserts one receive port and returns its DbId, or 0 if the UPDATE matched more than one row.
    /// </summary>
    private long ReceivePortInsertUpdate(IDbConnection dbConn, long publisherDbId, ReceivePortInfo receivePortInfo)
    {
      #region sql and params
      var updateSql = "update ReceivePort set " +
                        "Name                    = @Name    " +
                        ",Paused                  = @Paused    " +
                        ",EndpointId              = @EndpointId    " +
                        ",ExpiryDateTimeUtc       = @ExpiryDateTimeUtc    " +
                        ",ResponseId              = @ResponseId    " +
                        ",GenerateDefaultResponse = @GenerateDefaultResponse    " +
                        ",RequestPipelineId       = @RequestPipelineId    " +
                        ",ResponsePipelineId      = @ResponsePipelineId " +
                        "where Id            = @Id   and PublisherDbId = @PublisherDbId ";


      // Empty strings become null so the column gets NULL rather than ''; for example an
      // EndpointId of "" is stored as NULL, while "ep1" is stored as "ep1".
      string endpointId = null;
      if (!String.IsNullOrEmpty(receivePortInfo.Detail.EndpointId))
        endpointId = receivePortInfo.Detail.EndpointId;
      string requestPipelineId = null;
      if (!String.IsNullOrEmpty(receivePortInfo.Detail.RequestPipelineId))
        requestPipelineId = receivePortInfo.Detail.RequestPipelineId;
      string responsePipelineId = null;
      if (!String.IsNullOrEmpty(receivePortInfo.Detail.ResponsePipelineId))
        responsePipelineId = receivePortInfo.Detail.ResponsePipelineId;
      
      // ResponseId is the Id of the port's response, on update as well as on insert.
      var parms = new { Id                       = receivePortInfo.Detail.Id, 
                          Name                     = receivePortInfo.Detail.Name,
                          PublisherDbId            = publisherDbId,
                          EndpointId               = endpointId,
                          Paused                   = receivePortInfo.Detail.Paused,
                          ExpiryDateTimeUtc        = receivePortInfo.Detail.ExpiryDateTimeUtc,
                          ResponseId               = receivePortInfo.ResponseId,
                          GenerateDefaultResponse  = receivePortInfo.GenerateDefaultResponse,
                          RequestPipelineId        = requestPipelineId,
                          ResponsePipelineId       = responsePipelineId
                        };
      #endregion
      long receivePortDbId = 0;


      // The UPDATE matches on Id together with PublisherDbId, so the same port Id under two
      // publishers gives two separate rows.
      var updateCount = dbConn.Execute(updateSql, parms);
      
      if (updateCount == 1)
      {
        var selectSql = @"select r.DbId from ReceivePort r where r.Id            = @Id   and r.PublisherDbId = @PublisherDbId ";
        var selectParms = new {Id = receivePortInfo.Detail.Id, PublisherDbId = publisherDbId };
        // Single throws if the select returns no row or more than one.
        receivePortDbId = dbConn.Query<long>(selectSql, selectParms).Single();
      }
      else if (updateCount == 0)
      {
      // The batch inserts the row and then selects scope_identity(), the identity value just
      // generated in this scope, cast to bigint so Query<long> reads it as the new DbId.
      var insertSql = @"insert into ReceivePort " +
" (Id" +
" ,Name" +
" ,PublisherDbId" +
" ,EndpointId" +
" ,Paused" +
" ,ExpiryDateTimeUtc" +
" ,ResponseId" +
" ,GenerateDefaultResponse" +
" ,RequestPipelineId" +
" ,ResponsePipelineId) " +
" values (@Id        ,@Name        ,@PublisherDbId        ,@EndpointId        ,@Paused        ,@ExpiryDateTimeUtc        ,@ResponseId        ,@GenerateDefaultResponse        ,@RequestPipelineId        ,@ResponsePipelineId) " +
" select cast(scope_identity() as bigint)";
  
        // RECORD NOT PREXISTING -- INSERT
        receivePortDbId = dbConn.Query<long>(insertSql, parms).Single();
      }

      return receivePortDbId;
    }

    /// <summary>
    /// Upserts each response and returns a map from response Id to its DbId; an empty collection
    /// yields an empty map.
    /// </summary>
    private IDictionary<string, long> ResponsesInsertUpdate(IDbConnection dbConn, long publisherDbId, ICollection<ResponseInfo> responses)
    {
      IDictionary<string, long> idMap = new Dictionary<string, long>();
      foreach (var ri in responses)
      {
        ResponseInsertUpdate(dbConn, publisherDbId, ri, idMap);
      }

      return idMap;
    }

    /// <summary>
    /// Same update-then-insert pattern as ReceivePortInsertUpdate, with the resulting DbId also
    /// recorded in idMap.
    /// </summary>
    private long ResponseInsertUpdate(IDbConnection dbConn, long publisherDbId, ResponseInfo ri, IDictionary<string, long> idMap)
    {
      long responseDbId = 0;

      var updateSql = "update Response set ResponseAction = @ResponseAction    ,BufferSize     = @BufferSize    ,ResponseXml    = @ResponseXml where Id            = @Id  and PublisherDbId = @PublisherDbId";
      var updateParms = new { ResponseAction = ri.ResponseAction, BufferSize = ri.BufferSize, ResponseXml = ri.ResponseXml, Id = ri.Id, PublisherDbId = publisherDbId };

      var updateCount = dbConn.Execute(updateSql, updateParms);

      if (updateCount == 1)
      {
        var selectSql = "select r.DbId from Response r where r.Id            = @Id   and r.PublisherDbId = @PublisherDbId ";
        var selectParms = new { Id = ri.Id, PublisherDbId = publisherDbId };
        responseDbId = dbConn.Query<long>(selectSql, selectParms).Single();
      }
      else if (updateCount == 0)
      {
        var insertSql = "insert into Response (Id                      ,PublisherDbId                      ,ResponseAction                      ,BufferSize                      ,ResponseXml) values (@Id        ,@PublisherDbId        ,@ResponseAction        ,@BufferSize        ,@ResponseXml) select cast(scope_identity() as bigint)";
        var insertParms = new { Id = ri.Id, PublisherDbId = publisherDbId, ResponseAction = ri.ResponseAction, BufferSize = ri.BufferSize, ResponseXml = ri.ResponseXml };
        responseDbId = dbConn.Query<long>(insertSql, insertParms).Single();
      }

      // Dictionary.Add throws ArgumentException when two responses in the collection share an Id.
      // When the UPDATE matched several rows, the map receives 0 for this Id.
      idMap.Add(ri.Id, responseDbId);

      return responseDbId;
    }

    /// <summary>
    /// Resolves each publisher Id string to its PublisherDbId through the Client table and passes
    /// that key to ClientDelete.
    /// </summary>
    public void RemovePublishers(RemovePublishersRequest request)
    {
      using (IDbConnection dbConn = new System.Data.SqlClient.SqlConnection(this.Configuration.ConnectionString))
      {
        dbConn.Open();

        var sql = "select p.PublisherDbId from Publisher p join Client c on      c.DbId = p.PublisherDbId where c.Id = @PublisherId ";
        foreach (var publisherId in request.PublisherIds)
        {
          var parms = new { PublisherId = publisherId };

          // Single throws for an Id with no matching publisher, which stops the loop; Ids earlier
          // in the list have already been passed to ClientDelete.
          var publisherDbId = dbConn.Query<long>(sql, parms).Single();
          ClientDelete(dbConn, publisherDbId);
        }
      }
    }

    public void RemoveReceivePorts(RemoveReceivePortsRequest request)
    {
      using (IDbConnection dbConn = new System.Data.SqlClient.SqlConnection(this.Configuration.ConnectionString))
      {
        dbConn.Open();

        foreach (var receivePortId in request.ReceivePortIds)
        {
          RemoveReceivePort(dbConn, request.PublisherId, receivePortId);
        }
      }
    }

    /// <summary>
    /// Deletes a port only under the client whose Id equals publisherId, so a port with the same Id
    /// under another publisher is untouched; when nothing matches, the delete affects no rows and
    /// raises no error.
    /// </summary>
    private void RemoveReceivePort(IDbConnection dbConn, string publisherId, string receivePortId)
    {
      var sql = "delete r from ReceivePort r join Client c on      c.DbId = r.PublisherDbId where c.Id = @ClientId   and r.Id = @ReceivePortId ";
      var parms = new  {ClientId = publisherId, ReceivePortId = receivePortId};
      
            dbConn.Execute(sql, parms);
    }
  }
}
