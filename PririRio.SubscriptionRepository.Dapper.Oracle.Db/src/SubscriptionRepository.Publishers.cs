/*
 * Writes publisher configuration into an Oracle database through Dapper, and removes publishers
 * and receive ports from it. Each public method opens its own connection and passes it to private
 * helpers, so every statement of one call runs on that connection. Saving walks each publisher.
 * Its Publisher row is keyed by the DbId its Client row gets, and that DbId then scopes the
 * endpoint, pipeline, response and receive port rows. The response and receive port writes first
 * run an update keyed by Id and PublisherDbId, insert only when no row matched, and read back the
 * surrogate DbId either way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PririRio.DataContracts;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Utilities;
using Dapper;
using Oracle.DataAccess.Client;

namespace PririRio.SubscriptionRepository.Dapper.Oracle.Db
{
	public partial class SubscriptionRepository : ISubscriptionRepository
	{
		public void AddOrUpdatePublisherConfiguration(PublisherConfiguration publisherConfiguration)
		{
			using (IDbConnection dbConn = new OracleConnection(Configuration.ConnectionString))
			{
				dbConn.Open();

				// ToArray copies the publishers first, so the writes iterate a snapshot of the
				// dictionary's values.
				foreach (var publisher in
					publisherConfiguration.EvaluationElementDictionary.Values.ToArray())
				{
					// The publisher is stored first because its DbId is the key that every later
					// write in this iteration is scoped by.
					long publisherDbId = PublisherInsertUpdate(dbConn, publisher.Id);

					EndpointsInsertUpdate(dbConn, publisherDbId,
						  publisher.EndpointInfoDictionary
						.Values);

					PipelinesInsertUpdate(dbConn, publisherDbId,
						publisher.PipelineInfoDictionary
						.Values);

					ResponsesInsertUpdate(dbConn, publisherDbId,
						publisher.ResponseInfoDictionary
						.Values);

					// Receive ports are written last, after endpoints, pipelines and responses,
					// each under the same publisher DbId.
					foreach (var kv in publisher.InfoDictionary)
					{
						var receivePortInfo = kv.Value;

						ReceivePortInsertUpdate(dbConn, publisherDbId,
							receivePortInfo);
					}

				}
			}
		}

		private long PublisherInsertUpdate(IDbConnection dbConn, string publisherId)
		{
			long clientDbId = ClientInsertUpdate(dbConn, publisherId);

			// The update sets the key to itself, so its row count only tells whether a Publisher
			// row for this client exists: 1 means it does, and 0 means it must be inserted.
			const string sqlUpdate = @"update Publisher set PublisherDbId = @ClientDbId 
				where PublisherDbId = @ClientDbId ";

			int recCnt = dbConn.ExecuteOracleSafe(sqlUpdate, new { ClientDbId = clientDbId });

			// If the update reports any count other than 0 or 1, neither branch runs and 0 is
			// returned.
			long publisherDbId = 0;

			if (recCnt == 1)
			{
				publisherDbId = clientDbId;
			}
			else if (recCnt == 0)
			{
				const string sqlInsert = "insert into Publisher (PublisherDbId) values (@ClientDbId) ";

				dbConn.ExecuteOracleSafe(sqlInsert, new { ClientDbId = clientDbId });
				publisherDbId = clientDbId;
			}

			return publisherDbId;
		}

		private long ReceivePortInsertUpdate(IDbConnection dbConn, long publisherDbId, ReceivePortInfo receivePortInfo)
		{
			const string sqlUpdate = @"update ReceivePort set Name                    = @Name
				    ,Paused                  = @Paused
				    ,EndpointId              = @EndpointId
				    ,ExpiryDateTimeUtc       = @ExpiryDateTimeUtc
				    ,ResponseId              = @ResponseId
				    ,GenerateDefaultResponse = @GenerateDefaultResponse
				    ,RequestPipelineId       = @RequestPipelineId
				    ,ResponsePipelineId      = @ResponsePipelineId
				where Id            = @Id 
				  and PublisherDbId = @PublisherDbId ";

			// Null or empty ids are sent as null, so an absent endpoint or pipeline reference is
			// written as a database null.
			string endpointId = null;
			if (!string.IsNullOrEmpty(receivePortInfo.Detail.EndpointId))
			{
				endpointId = receivePortInfo.Detail.EndpointId;
			}

			string requestPipelineId = null;
			if (!string.IsNullOrEmpty(receivePortInfo.Detail.RequestPipelineId))
			{
				requestPipelineId = receivePortInfo.Detail.RequestPipelineId;
			}

			string responsePipelineId = null;
			if (!string.IsNullOrEmpty(receivePortInfo.Detail.ResponsePipelineId))
			{
				responsePipelineId = receivePortInfo.Detail.ResponsePipelineId;
			}

			// Booleans are sent as 0 or 1 through BooleanToInt32. ResponseId is the Id of the
			// port's response, as the ReceivePort row stores it.
			object param = new
			{
				receivePortInfo.Detail.Id,
				receivePortInfo.Detail.Name,
				Paused = receivePortInfo.Detail.Paused.BooleanToInt32(),
				endpointId,
				receivePortInfo.Detail.ExpiryDateTimeUtc,
				receivePortInfo.ResponseId,
				GenerateDefaultResponse = receivePortInfo.GenerateDefaultResponse.BooleanToInt32(),
				requestPipelineId,
				responsePipelineId,
				PublisherDbId = publisherDbId
			};

			long receivePortDbId = 0;

			// Matching on both Id and PublisherDbId means the same port Id under two publishers
			// lives in two separate rows.
			int cnt = dbConn.ExecuteOracleSafe(sqlUpdate, param);

			if (cnt == 1)
			{
				//existing record get dbId
				const string sqlSelectDbId = @"select r.DbId
	from ReceivePort r
	where r.Id            = @Id 
	  and r.PublisherDbId = @PublisherDbId ";

				// This select goes through plain Dapper Query, so each '@' marker is rewritten to
				// Oracle's ':' bind prefix here. Single throws if no row or more than one row
				// comes back.
				receivePortDbId = dbConn.Query<long>(sqlSelectDbId
						.Replace("@", ":"), 
						new { receivePortInfo.Detail.Id, PublisherDbId = publisherDbId })
					.Single();
			}
			else if (cnt == 0)
			{
				//new record
				const string sqlInsert = @"insert into ReceivePort (Id
				,Name
				,PublisherDbId
				,EndpointId
				,Paused
				,ExpiryDateTimeUtc
				,ResponseId
				,GenerateDefaultResponse
				,RequestPipelineId
				,ResponsePipelineId) values (@Id
			,@Name
			,@PublisherDbId
			,@EndpointId
			,@Paused
			,@ExpiryDateTimeUtc
			,@ResponseId
			,@GenerateDefaultResponse
			,@RequestPipelineId
			,@ResponsePipelineId) returning DbId into @DbId";

				// The generated DbId comes back through the RETURNING clause and is read by the
				// output name DbId.
				receivePortDbId = dbConn.QueryReturning<long>(sqlInsert, param, "DbId");
			}

			// A count other than 0 or 1 leaves the result at 0.
			return receivePortDbId;
		}

		/// <summary>
		/// Builds a fresh map from each response Id to its database DbId, filled in by
		/// ResponseInsertUpdate as each response is written.
		/// </summary>
		private IDictionary<string, long> ResponsesInsertUpdate(IDbConnection dbConn,
			long publisherDbId,
			ICollection<ResponseInfo> responses)
		{
			IDictionary<string, long> idMap = new Dictionary<string, long>();

			foreach (var ri in responses)
			{
				ResponseInsertUpdate(dbConn, publisherDbId, ri, idMap);
			}

			return idMap;
		}

		private long ResponseInsertUpdate(IDbConnection dbConn, long publisherDbId, ResponseInfo ri, IDictionary<string, long> idMap)
		{
			const string sqlUpdate = @"update Response set ResponseAction = @ResponseAction
	    ,BufferSize     = @BufferSize
	    ,ResponseXml    = @ResponseXml where Id            = @Id 
	  and PublisherDbId = @PublisherDbId";

			object param = new
			{
				ri.ResponseAction,
				ri.BufferSize,
				ri.ResponseXml,
				ri.Id,
				PublisherDbId = publisherDbId
			};

			long responseDbId = 0;

			// For example, a response whose Id already exists under this publisher gives cnt 1, so
			// its DbId is selected; a new Id gives cnt 0, so it is inserted.
			int cnt = dbConn.ExecuteOracleSafe(sqlUpdate, param);

			if (cnt == 1)
			{
				//existing record get dbId
				const string sqlSelectDbId = @"select r.DbId
	from Response r
	where r.Id            = @Id 
	  and r.PublisherDbId = @PublisherDbId ";

				// As for receive ports, '@' becomes ':' for the Oracle bind syntax, and Single
				// requires exactly one matching row.
				responseDbId = dbConn.Query<long>(sqlSelectDbId
						.Replace("@", ":"), 
						new { ri.Id, PublisherDbId = publisherDbId })
					.Single();
			}
			else if (cnt == 0)
			{
				//new record
				const string sqlInsert = @"insert into Response (Id
		,PublisherDbId
		,ResponseAction
		,BufferSize
		,ResponseXml) values (@Id
	,@PublisherDbId
	,@ResponseAction
	,@BufferSize
	,@ResponseXml) returning DbId into @DbId";

				responseDbId = dbConn.QueryReturning<long>(sqlInsert, param,
					"DbId");
			}

			// Add throws if two responses in one call share an Id, because the map is keyed by Id.
			// A count other than 0 or 1 records 0 here.
			idMap.Add(ri.Id, responseDbId);

			return responseDbId;
		}

		public void RemovePublishers(RemovePublishersRequest request)
		{
			using (IDbConnection dbConn = new OracleConnection(Configuration.ConnectionString))
			{
				dbConn.Open();

				// Publisher ids are client Ids, so the Publisher row is found through the Client
				// row whose DbId it shares.
				const string sqlSelectPublisherDbId = @"select p.PublisherDbId 
				from Publisher p
				join Client c on
				      c.DbId = p.PublisherDbId
				where c.Id = @PublisherId ";

				long publisherDbId;
				foreach (var publisherId in request.PublisherIds)
				{
					// Single throws when an id has no publisher or matches several, which stops
					// the loop before later ids in the request are processed.
					publisherDbId = dbConn.Query<long>(sqlSelectPublisherDbId
							.Replace("@", ":"),
							new { PublisherId = publisherId })
						.Single();

					// Removal itself is handed to ClientDelete with the publisher's DbId.
					ClientDelete(dbConn, publisherDbId);
				}
			}
		}

		public void RemoveReceivePorts(RemoveReceivePortsRequest request)
		{
			using (IDbConnection dbConn = new OracleConnection(Configuration.ConnectionString))
			{
				dbConn.Open();

				foreach (var receivePortId in request.ReceivePortIds)
				{
					// Every port in the request is removed under the one PublisherId that the
					// request carries.
					RemoveReceivePort(dbConn, request.PublisherId, receivePortId);
				}
			}
		}

		private void RemoveReceivePort(IDbConnection dbConn,
			string publisherId,
			string receivePortId)
		{
			// ReceivePort
			const string sqlDeleteReceivePort =
				@"delete from ReceivePort r
				where r.PublisherDbId in (select c.DbId from Client c where c.Id = @ClientId)
				  and r.Id = @ReceivePortId ";

			// The subquery resolves the publisher's client Id to DbIds inside the delete, so an
			// unknown publisher or port Id deletes zero rows without error.
			var p = new {ClientId = publisherId, ReceivePortId = receivePortId};

			dbConn.ExecuteOracleSafe(sqlDeleteReceivePort, p);
		}

	}
}
