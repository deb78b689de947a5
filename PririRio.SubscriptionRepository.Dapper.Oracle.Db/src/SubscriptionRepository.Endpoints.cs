/*
 * Loads every endpoint row stored for one client from an Oracle database through Dapper and
 * returns them keyed by endpoint Id.
 */
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Transactions;
using Dapper;
using Oracle.DataAccess.Client;
using PririRio.DataContracts;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Utilities;

namespace PririRio.SubscriptionRepository.Dapper.Oracle.Db
{
    public partial class SubscriptionRepository : ISubscriptionRepository
    {
        private CaseInsensitiveStringDictionary<EndpointInfo> ReadEndpoints(IDbConnection dbConn, long clientDbId)
        {
            var endpointInfoById = new CaseInsensitiveStringDictionary<EndpointInfo>();
            
            var sql = @"select e.DbId
,e.Id
,e.Address
,e.EndpointNameDbId
,e.CustomEndpointName
,e.TransportTypeDbId
,e.CustomTransportType
,e.ExchangeTypeDbId
,e.TransactionScopeOptionDbId
from Endpoint e
where e.ClientDbId = @ClientDbId
";
            // Oracle binds named parameters with a colon, so each @ becomes : before execution; no
            // transaction is passed and buffered is true, so all rows are read before the loop
            // starts.
            var results = dbConn.Query(sql.Replace("@", ":"),
                new
                {
                    ClientDbId = clientDbId
                }, null, true);
        
            foreach (var result in results)
            {
                var dbId = (long)result.DbId;
                // Lookup ids come back as long and are cast straight to enum values, so a stored 2
                // becomes the enum member whose value is 2.
                var endpointInfo = new EndpointInfo
                {
                    Id = (string)result.Id,
                    Address = (string)result.Address,
                    ExchangeType = (ExchangeTypeEnum)(long)result.ExchangeTypeDbId,
                    EndpointName = (EndpointNameEnum)(long)result.EndpointNameDbId,
                    CustomEndpointName = result.CustomEndpointName,
                    TransportType = (TransportTypeEnum)(long)result.TransportTypeDbId,
                    TransactionScopeOption =  (TransactionScopeOption)(long)result.TransactionScopeOptionDbId
                };
                endpointInfoById.Add(endpointInfo.Id, endpointInfo);
                    
            }
        
            // A client with no endpoint rows yields an empty dictionary, not null.
            return endpointInfoById;
        }
    }
}
