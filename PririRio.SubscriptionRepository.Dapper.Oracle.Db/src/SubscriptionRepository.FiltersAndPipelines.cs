/*
 * Loads one client's filters and pipelines from Oracle into case-insensitive dictionaries keyed by
 * their string Id. Both private helpers take a caller-supplied connection and the client's numeric
 * database key. They share no state, so they can run in either order. Filters are mapped column by
 * column, while pipelines are rebuilt from a stored byte blob.
 */
using System.Data;
using System.Linq;
using Dapper;
using Oracle.DataAccess.Client;
using PririRio.DataContracts;
using PririRio.SubscriptionRepository.Interfaces;
using PririRio.Utilities;

namespace PririRio.SubscriptionRepository.Dapper.Oracle.Db
{
    public partial class SubscriptionRepository : ISubscriptionRepository
    {
        private CaseInsensitiveStringDictionary<FilterInfo> ReadFilters(
            IDbConnection dbConn,
            long clientDbId)
        {
            var filters = new CaseInsensitiveStringDictionary<FilterInfo>();
            // The two scalar subqueries turn the child-filter foreign keys into child Ids, or null
            // when a key is null or matches no row, so FilterInfo refers to other filters by Id
            // rather than DbId.
            const string sqlQuery =
@"select f.DbId
       ,f.Id
       ,f.FilterTypeDbId
       ,f.FilterData
       ,f.CustomTypeName
       ,(select Id from Filter f1 where f1.DbId = f.Filter1DbId) Filter1Id
       ,(select Id from Filter f2 where f2.DbId = f.Filter2DbId) Filter2Id
from Filter f
where f.ClientDbId = :ClientDbId
";

            var rows = dbConn.Query(sqlQuery, new { ClientDbId = clientDbId });
            foreach (var row in rows)
            {
                long filterDbId = (long)row.DbId;
                string filterId = (string)row.Id;
                long filterTypeDbId = (long)row.FilterTypeDbId;
                string filterData = row.FilterData;
                string customTypeName = row.CustomTypeName;
                string filter1Id = row.Filter1Id;
                string filter2Id = row.Filter2Id;
                // The type key is cast straight to the enum, so stored type keys must equal
                // FilterTypeEnum values.
                var filterInfo = new FilterInfo
                {
                    Id = filterId,
                    FilterType = (FilterTypeEnum)filterTypeDbId,
                    FilterData = filterData,
                    CustomTypeName = customTypeName,
                    Filter1Id = filter1Id,
                    Filter2Id = filter2Id
                };
                filters.Add(filterInfo.Id, filterInfo);
            }
            return filters;
        }

        private CaseInsensitiveStringDictionary<PipelineInfo> ReadPipelines(
            IDbConnection dbConn,
            long clientDbId)
        {
            var pipelines = new CaseInsensitiveStringDictionary<PipelineInfo>();
            const string sqlQuery =
@"select p.DbId
       ,p.Id
       ,p.PipelineInfo
from Pipeline p
where p.ClientDbId = :ClientDbId
";

            var rows = dbConn.Query(sqlQuery, new { ClientDbId = clientDbId });
            foreach (var row in rows)
            {
                // Only the blob column is read; the dictionary key comes from the deserialized
                // object, not from the Id column.
                byte[] bytes = (byte[])row.PipelineInfo;
                PipelineInfo pipelineInfo = PipelineInfo.CreateFromByteArray(bytes);
                pipelines.Add(pipelineInfo.Id, pipelineInfo);
            }
            return pipelines;
        }
    }
}
