/*
 * Sorts filters so that those with neither Filter1Id nor Filter2Id set come before those that
 * reference other filters, and within each group by Id as text.
 */
using System;
using System.Collections.Generic;
using PririRio.DataContracts;

namespace PririRio.SubscriptionRepository.Dapper.Oracle.Db
{
    public class FilterInfoComparerForFilterReferences : IComparer<FilterInfo>
    {
        public FilterInfoComparerForFilterReferences(bool asc)
        {
        }

        public int Compare(FilterInfo x, FilterInfo y)
        {
            var xcode = "2" + x.Id;
            // For example, Id 10 with no references gives "110" and Id 9 with a reference gives
            // "29", so 10 sorts first.
            if (String.IsNullOrEmpty(x.Filter1Id) && String.IsNullOrEmpty(x.Filter2Id))
                xcode = "1" + x.Id;

            var ycode = "2" + y.Id;
            if (String.IsNullOrEmpty(y.Filter1Id) && String.IsNullOrEmpty(y.Filter2Id))
                ycode = "1" + y.Id;

            // Ids compare as text, so "10" precedes "9" within a group.
            return StringComparer.InvariantCultureIgnoreCase.Compare(xcode, ycode);
        }
    }
}
