/*
 * Loads a publisher's unexpired receive ports with a Dapper query, wraps each row in a
 * ReceivePortDetail and a ReceivePortInfo tied to the given publisher, and returns them keyed by
 * port Id.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Dapper;
using PririRio.DataContracts;
using PririRio.Exceptions;
using PririRio.Utilities;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Logging.Interfaces;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

namespace PririRio.SubscriptionRepository.Dapper.Oracle.Db
{
  public partial class SubscriptionRepository : ISubscriptionRepository
  {
    /// <summary>
    /// publisherDbId selects the rows, while pi supplies the publisher Id and object stored in each
    /// port.
    /// </summary>
    private CaseInsensitiveStringDictionary<ReceivePortInfo> ReadReceivePorts(IDbConnection dbConn, long publisherDbId, PublisherInfo pi)
    {
      var retval = new CaseInsensitiveStringDictionary<ReceivePortInfo>();
      IDictionary<string, long> rpDbIds = new Dictionary<string, long>();

      // Only ports whose expiry is null or later than the database server's current UTC time are
      // returned.
      const string qReceivePorts =
    "select r.DbId       ,r.Id       ,r.Name       ,r.EndpointId      ,r.Paused       ,r.ExpiryDateTimeUtc       ,r.ResponseId       ,r.GenerateDefaultResponse       ,r.RequestPipelineId       ,r.ResponsePipelineId from ReceivePort r where r.PublisherDbId = @PublisherDbId  and (r.ExpiryDateTimeUtc is null    or r.ExpiryDateTimeUtc > sysutcdatetime()) ";

      foreach (dynamic r in dbConn.Query(qReceivePorts, new { PublisherDbId = publisherDbId }))
      {
        long rpDbId = r.DbId;
        // Kept dynamic, so the constructor overload is bound at run time from each row's values.
        dynamic endpointId = r.EndpointId;
        dynamic requestPipelineId = r.RequestPipelineId;
        dynamic responsePipelineId = r.ResponsePipelineId;
        var rpDetail = new ReceivePortDetail(pi.Id, (string)r.Id, (string)r.Name, endpointId, (bool)r.Paused, r.ExpiryDateTimeUtc, requestPipelineId, responsePipelineId);
        var rp = new ReceivePortInfo(pi, rpDetail, r.ResponseId, (bool)r.GenerateDefaultResponse);

        // rpDbIds is a plain Dictionary, so a repeated Id throws here before reaching retval.
        rpDbIds.Add(rp.Detail.Id, rpDbId);
        retval.Add(rp.Detail.Id, rp);
      }

      return retval;
    }
  }
}
