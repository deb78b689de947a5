/*
 * Orders and equates EndpointInfo values by Id alone, ignoring case under the invariant culture,
 * so "Orders" and "ORDERS" match; hash codes follow the same rule.
 */
using System.Collections.Generic;

namespace PririRio.DataContracts
{
	public class EndpointInfoComparer : IComparer<EndpointInfo>, IEqualityComparer<EndpointInfo>
	{
		public int Compare(EndpointInfo x, EndpointInfo y)
		{
			return System.StringComparer.InvariantCultureIgnoreCase.Compare(x.Id, y.Id);
		}

		public bool Equals(EndpointInfo x, EndpointInfo y)
		{
			return this.Compare(x,y) == 0;
		}

		public int GetHashCode(EndpointInfo obj)
		{
			if(obj == null)
				return 0;
			
			return System.StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Id);
		}
	}
}
