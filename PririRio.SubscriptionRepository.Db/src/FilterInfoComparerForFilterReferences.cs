/*
 * Orders FilterInfo items so that those referencing no other filter come before those that do,
 * then by Id ignoring case.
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
            // The prefix ranks before the Id: "1" only when both Filter1Id and Filter2Id are
            // empty, else "2". For example, Id "b" without references becomes "1b" and sorts ahead
            // of a referencing "2a".
            var xVal = "2" + x.Id;
            if (string.IsNullOrEmpty(x.Filter1Id) && string.IsNullOrEmpty(x.Filter2Id))
            {
                xVal = "1" + x.Id;
            }
            var yVal = "2" + y.Id;
            if (string.IsNullOrEmpty(y.Filter1Id) && string.IsNullOrEmpty(y.Filter2Id))
            {
                yVal = "1" + y.Id;
            }

            return StringComparer.InvariantCultureIgnoreCase.Compare(xVal, yVal);
        }
    }
}
