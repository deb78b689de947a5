/*
 * Resolves SignalR services from the base resolver's own registrations first. When that lookup
 * gives null, it falls back to DependencyManager.
 */
using System.Collections.Generic;
using Microsoft.AspNet.SignalR;
using PririRio.Composition.Interfaces;
using PririRio.Logging.Interfaces;

namespace PririRio.Services.SignalR
{
    public class SignalRDependencyResolver : DefaultDependencyResolver
    {
        public override object GetService(System.Type type)
        {
            // An exception from either lookup gives null here, and an empty list in GetServices,
            // so a failed resolve looks like an unregistered type.
            try
            {
                return base.GetService(type) ?? DependencyManager.Instance.Resolve(type);
            }
            catch { return null; }
        }

        public override IEnumerable<object> GetServices(System.Type type)
        {
            try
            {
                return base.GetServices(type) ?? DependencyManager.Instance.ResolveAll(type);
            }
            catch { return new List<object>(); }
        }
    }
}
