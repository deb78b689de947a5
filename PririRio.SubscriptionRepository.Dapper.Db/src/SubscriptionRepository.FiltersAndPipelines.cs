/*
 * Loads one client's filter and pipeline definitions into case-insensitive dictionaries keyed by
 * Id, running Dapper dynamic queries on a connection the caller supplies. Filters are built from
 * plain columns, with referenced filters resolved in SQL, while pipelines are rebuilt from a
 * serialized byte column.
 */
using System.Data;
using System.Transactions;
using Dapper;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.SubscriptionRepository.Interfaces;

namespace PririRio.SubscriptionRepository.Db
{
    public partial class SubscriptionRepository : ISubscriptionRepository
    {
        private CaseInsensitiveStringDictionary<FilterInfo> ReadFilters(IDbConnection dbConn, long clientDbId)
        {
            var filters = new CaseInsensitiveStringDictionary<FilterInfo>();

            // The two subqueries turn the Filter1DbId and Filter2DbId keys into the referenced
            // filters' string Ids, giving null where the key is null or matches no row.
            string sql =
                @"select f.DbId
                       ,f.Id
                       ,f.FilterTypeDbId
                       ,f.FilterData
                       ,f.CustomTypeName
                       ,Filter1Id = (select Id from Filter f1 where f1.DbId = f.Filter1DbId)
                       ,Filter2Id = (select Id from Filter f2 where f2.DbId = f.Filter2DbId)
                from Filter f 
                where f.ClientDbId = @ClientDbId ";

            var readResults = dbConn.Query(sql, new {ClientDbId = clientDbId});

            foreach (var r in readResults)
            {
                long dbId = (long) r.DbId;

                // FilterTypeDbId is cast to long before the enum cast because the dynamic row
                // holds it boxed, and unboxing needs its exact type.
                FilterInfo newFilterInfo = new FilterInfo()
                {
                    Id = (string) r.Id,
                    FilterType = (FilterTypeEnum) (long) r.FilterTypeDbId,
                    FilterData = r.FilterData,
                    CustomTypeName = r.CustomTypeName,
                    Filter1Id = r.Filter1Id,
                    Filter2Id = r.Filter2Id
                };

                filters.Add(newFilterInfo.Id, newFilterInfo);
            }

            return filters;
        }

        private CaseInsensitiveStringDictionary<PipelineInfo> ReadPipelines(IDbConnection dbConn, long clientDbId)
        {
            var pipelines = new CaseInsensitiveStringDictionary<PipelineInfo>();


            string pipelineIdSql =
                @"select p.DbId
                       ,p.Id
                       ,p.PipelineInfo from Pipeline p where p.ClientDbId = @ClientDbId ";


            var readPipelineResults = dbConn.Query(pipelineIdSql, new {ClientDbId = clientDbId});

            foreach (var r in readPipelineResults)
            {
                // The PipelineInfo column holds the whole pipeline as bytes, so
                // CreateFromByteArray rebuilds the object from it.
                byte[] pipelineBytes = (byte[]) r.PipelineInfo;

                PipelineInfo newPipelineInfo = PipelineInfo.CreateFromByteArray(pipelineBytes);

                // The key is the Id read from the deserialized bytes, not the selected p.Id
                // column.
                pipelines.Add(newPipelineInfo.Id, newPipelineInfo);
            }

            return pipelines;


        }
    }
}
