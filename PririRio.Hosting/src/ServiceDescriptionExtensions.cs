/*
 * Filters a service description's endpoints by whether they carry a
 * DynamicServiceEndpointBehavior. The marker is matched by exact type, so subclasses of it don't
 * count.
 */
using System.Collections.Generic;
using System.ServiceModel.Description;
using System.Linq;

namespace PririRio.Hosting
{
	public static class ServiceDescriptionExtensions
	{
		public static void ClearStaticEndpoints(this ServiceDescription serviceDescription)
		{
			// Iterates over a snapshot, so removing endpoints from the collection doesn't break
			// the enumeration.
			foreach (var endpoint in serviceDescription.Endpoints.ToArray())
			{
				if (!endpoint.EndpointBehaviors.Any(eb => eb.GetType() == typeof(DynamicServiceEndpointBehavior)))
				{
					serviceDescription.Endpoints.Remove(endpoint);
				}
			}
		}

		public static void ClearDynamicEndpoints(this ServiceDescription serviceDescription)
		{
			if (serviceDescription == null)
			{
				return;
			}
			foreach (var endpoint in serviceDescription.Endpoints.ToArray())
			{
				if (endpoint.EndpointBehaviors.Any(eb => eb.GetType() == typeof(DynamicServiceEndpointBehavior)))
				{
					serviceDescription.Endpoints.Remove(endpoint);
				}
			}
		}
	}
}
