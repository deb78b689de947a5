// ReadSubscriptions and ReadSubscriptionFilters, as the Oracle repository holds them.
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Dapper;

using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.SubscriptionRepository.Interfaces;

namespace PririRio.SubscriptionRepository.Db
{
    public partial class SubscriptionRepository : ISubscriptionRepository
    {
        /// <summary>
        /// Reads the subscriber's unexpired subscriptions and pairs each with its filter ids, in
        /// two passes: one query for all subscription rows, then one filter query per subscription,
        /// so N subscriptions cost N+1 queries on the same connection.
        /// </summary>
        private CaseInsensitiveStringDictionary<SubscriptionInfo> ReadSubscriptions(IDbConnection dbConn,
            long subscriberDbId, SubscriberInfo si)
        {
            var subscriptions = new CaseInsensitiveStringDictionary<SubscriptionDetail>();
            IDictionary<string, long> subscriptionDbIds = new Dictionary<string, long>();
            // Only rows whose expiry is null or later than the database's current UTC time are
            // returned, so an expired subscription is dropped here and never reaches the caller.
            const string getAllSubscriptionsSql =
                @"select s.DbId       ,s.Id       ,s.Name       ,s.EndpointId       ,s.Persistent       ,s.Paused       ,s.ExpiryDateTimeUtc       ,s.MessageValidityDurationSecs       ,s.DeliveryAttemptIntervalSecs       ,s.MaxDeliveryAttemptCount       ,s.RequestPipelineId       ,s.ResponsePipelineId from Subscription s where s.SubscriberDbId = @SubscriberDbId " +
                @" and (s.ExpiryDateTimeUtc is null " +
                @"   or s.ExpiryDateTimeUtc > sysutcdatetime()) ";
            var subscriptionsResult = dbConn.Query(getAllSubscriptionsSql, new {SubscriberDbId = subscriberDbId});
            foreach (var subscriptionResult in subscriptionsResult)
            {
                // The database key is kept beside the detail in subscriptionDbIds, because
                // SubscriptionDetail holds only the string Id and the filter query needs the DbId.
                var subscriptionDbId = (long) subscriptionResult.DbId;
                var requestPipelineId = subscriptionResult.RequestPipelineId;
                var responsePipelineId = subscriptionResult.ResponsePipelineId;

                // The row is dynamic: the casts fix the types the constructor receives, while the
                // interval, attempt count, expiry and pipeline ids pass through uncast.
                SubscriptionDetail subscription = new SubscriptionDetail(si.Id, (string) subscriptionResult.Id,
                    (string) subscriptionResult.Name, (string) subscriptionResult.EndpointId,
                    (bool) subscriptionResult.Persistent, (long?) subscriptionResult.MessageValidityDurationSecs,
                    subscriptionResult.DeliveryAttemptIntervalSecs, subscriptionResult.MaxDeliveryAttemptCount,
                    (bool) subscriptionResult.Paused, subscriptionResult.ExpiryDateTimeUtc,
                    requestPipelineId, responsePipelineId);
                // Dictionary.Add throws ArgumentException on a repeated key, so an Id returned
                // twice stops the whole read rather than keeping one row.
                subscriptionDbIds.Add(subscription.Id, subscriptionDbId);
                subscriptions.Add(subscription.Id, subscription);
            }

            var result = new CaseInsensitiveStringDictionary<SubscriptionInfo>();
            // Every subscription read in the first pass has its DbId recorded, so the lookup below
            // always finds it.
            foreach (var subscription in subscriptions.Values)
            {
                var subscriptionDbId = subscriptionDbIds[subscription.Id];
                var subscriptionFilterIds = ReadSubscriptionFilters(dbConn, subscriptionDbId);
                var subscriptionInfo = new SubscriptionInfo(si, subscription, subscriptionFilterIds);
                result.Add(subscriptionInfo.Detail.Id, subscriptionInfo);
            }

            return result;
        }

        /// <summary>
        /// Returns the distinct filter Ids linked to the subscription through Subscription_Filter;
        /// a subscription with no links gives an empty list, not null.
        /// </summary>
        private IEnumerable<string> ReadSubscriptionFilters(IDbConnection dbConn, long subscriptionDbId)
        {
            IList<string> result = new List<string>();
            const string getFiltersSql =
                @"select distinct f.Id from Filter f join Subscription_Filter sf on " +
                @"     f.DbId = sf.FilterDbId where sf.SubscriptionDbId = @SubscriptionDbId ";
            var filtersResult = dbConn.Query(getFiltersSql, new {SubscriptionDbId = subscriptionDbId});
            foreach (var filterResult in filtersResult)
            {
                var filterId = (string) filterResult.Id;
                result.Add(filterId);
            }

            return result;
        }
    }
}
