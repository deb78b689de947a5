/*
 * Sorts FilterInfo items so that those with neither Filter1Id nor Filter2Id set come before those
 * with either set, then by Id within each group, as case-insensitive text.
 */
using System;
using System.Collections.Generic;
using PririRio.DataContracts;

namespace PririRio.SubscriptionRepository.Db
{
    public class FilterInfoComparerForFilterReferences : IComparer<FilterInfo>
    {
        public FilterInfoComparerForFilterReferences(bool asc)
        {
            
        }

        public int Compare(FilterInfo x, FilterInfo y)
        {
            var xValue = "2" + x.Id;
            if (string.IsNullOrEmpty(x.Filter1Id) && string.IsNullOrEmpty(x.Filter2Id))
            {
                xValue = "1" + x.Id;
            }

            var yValue = "2" + y.Id;
            if (string.IsNullOrEmpty(y.Filter1Id) && string.IsNullOrEmpty(y.Filter2Id))
            {
                yValue = "1" + y.Id;
            }
            // Ids compare as strings, so Id "10" sorts before "9" within a group: "110" is less
            // than "19".
            return StringComparer.InvariantCultureIgnoreCase.Compare(xValue, yValue);
        }
    }
}
