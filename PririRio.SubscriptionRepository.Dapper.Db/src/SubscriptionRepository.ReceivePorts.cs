/*
 * Reads a publisher's receive ports through Dapper, keeping only rows with no expiry or an expiry
 * later than the current UTC time. Each row becomes a ReceivePortDetail wrapped in a
 * ReceivePortInfo tied to the given PublisherInfo, and the result is keyed by the port's Id.
 */
using PririRio.DataContracts;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using System.Data.SqlClient;
using System.Data;
using System.Transactions;
namespace PririRio.SubscriptionRepository.Db
{
    public partial class SubscriptionRepository : Interfaces.ISubscriptionRepository
    {
        /// <summary>
        /// publisherDbId filters the rows, while pi supplies the publisher Id stored in each detail
        /// and is passed into each ReceivePortInfo.
        /// </summary>
        private CaseInsensitiveStringDictionary<ReceivePortInfo> ReadReceivePorts(IDbConnection dbConn, long publisherDbId, PublisherInfo pi)
        {
            var receivePorts = new CaseInsensitiveStringDictionary<ReceivePortInfo>();
            IDictionary<string, long> dbIds = new Dictionary<string, long>();
            var rparams = new
            {
                PublisherDbId = publisherDbId,
            };
            // The expiry check uses the database server's clock, and the comparison is strict, so
            // a port whose expiry equals the current time is left out.
            var rSql
                = @"select r.DbId
       ,r.Id
       ,r.Name
       ,r.EndpointId
       ,r.Paused 
       ,r.ExpiryDateTimeUtc 
       ,r.ResponseId 
       ,r.GenerateDefaultResponse 
       ,r.RequestPipelineId 
       ,r.ResponsePipelineId
from ReceivePort r
where r.PublisherDbId = @PublisherDbId 
and (r.ExpiryDateTimeUtc is null 
   or r.ExpiryDateTimeUtc > sysutcdatetime()) ";
            // Untyped Query returns dynamic rows, so the casts below set the types, and a null
            // DbId, Paused or GenerateDefaultResponse would make its cast fail.
            var rList = dbConn.Query(rSql, rparams);
            foreach (var rr in rList)
            {
                var dbId = (long)rr.DbId;
                var epId = rr.EndpointId;
                var rpPipeId = rr.RequestPipelineId;
                var respPipeId = rr.ResponsePipelineId;                
                var rm = new ReceivePortDetail(
                        pi.Id
                       , (string)rr.Id
                       , rr.Name
                       , epId
                       , (bool)rr.Paused
                       , rr.ExpiryDateTimeUtc
                       , rpPipeId
                       , respPipeId
                        );
                var responseId = rr.ResponseId;
                ReceivePortInfo rp = new ReceivePortInfo(pi, rm, responseId, (bool)rr.GenerateDefaultResponse);
                dbIds.Add(rp.Detail.Id, dbId);
                receivePorts.Add(rp.Detail.Id, rp);
            }
            return receivePorts;
        }
    }
}
