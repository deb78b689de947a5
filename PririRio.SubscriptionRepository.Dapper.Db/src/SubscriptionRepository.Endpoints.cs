/*
 * Loads a client's endpoint configuration from the Endpoint table with Dapper and turns each row
 * into an EndpointInfo, collected in a dictionary keyed by endpoint Id with case-insensitive
 * lookup.
 */
namespace PririRio.SubscriptionRepository.Db
{
    using System.Net;
    using PririRio.SubscriptionRepository.Interfaces;
    using PririRio.DataContracts;
    using System.Data;
    using global::Dapper;
    using System.Transactions;

    using PririRio.Logging.Interfaces;
    using System.Xml.Serialization;
    using System.Data.SqlClient;

    public partial class SubscriptionRepository : ISubscriptionRepository
    {
        /// <summary>
        /// Returns an empty dictionary when the client has no endpoint rows.
        /// </summary>
        private CaseInsensitiveStringDictionary<EndpointInfo> ReadEndpoints(IDbConnection dbConn, long clientDbId)
        {
            CaseInsensitiveStringDictionary<EndpointInfo> endpoints = new CaseInsensitiveStringDictionary<EndpointInfo>();

            var qEndpoints = "select e.DbId"
                           + "       ,e.Id"
                           + "       ,e.Address"
                           + "       ,e.EndpointNameDbId"
                           + "       ,e.CustomEndpointName"
                           + "       ,e.TransportTypeDbId"
                           + "       ,e.CustomTransportType"
                           + "       ,e.ExchangeTypeDbId"
                           + "       ,e.TransactionScopeOptionDbId "
                           + "from Endpoint e "
                           + "where e.ClientDbId = @ClientDbId ";

            // Dapper binds @ClientDbId from the anonymous object's property of the same name and
            // returns dynamic rows whose members are the selected column names, so renaming a
            // column in the query breaks the mappings below.
            var eRecords = dbConn.Query(qEndpoints, new { ClientDbId = clientDbId });
            foreach (var eRecord in eRecords)
            {
                var ei = new EndpointInfo();
                ei.Id = eRecord.Id;
                ei.Address = eRecord.Address;
                // Stored DbId numbers are cast straight to the enums, so each table value must
                // equal the matching member's numeric value; no range check is made.
                ei.ExchangeType = (ExchangeTypeEnum)eRecord.ExchangeTypeDbId;

                ei.EndpointName = (EndpointNameEnum)eRecord.EndpointNameDbId;
                ei.CustomEndpointName = eRecord.CustomEndpointName;
                ei.TransportType = (TransportTypeEnum)eRecord.TransportTypeDbId;
                ei.TransactionScopeOption = (TransactionScopeOption)eRecord.TransactionScopeOptionDbId;

                endpoints.Add(ei.Id, ei);
            }
            return endpoints;
        }
    }
}
