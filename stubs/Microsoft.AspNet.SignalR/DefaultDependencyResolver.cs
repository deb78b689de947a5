// Stand-in for Microsoft.AspNet.SignalR's IDependencyResolver, DefaultDependencyResolver and GlobalHost
// (package Microsoft.AspNet.SignalR.Core): factories registered by type, the last registration answering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AspNet.SignalR
{
    public interface IDependencyResolver
    {
        object GetService(Type serviceType);

        IEnumerable<object> GetServices(Type serviceType);

        void Register(Type serviceType, Func<object> activator);
    }

    public class DefaultDependencyResolver : IDependencyResolver
    {
        /// <summary>
        /// Starts empty, unlike SignalR's resolver, which registers its default services on
        /// construction; unregistered types give null here.
        /// </summary>
        private readonly Dictionary<Type, IList<Func<object>>> _resolvers = new Dictionary<Type, IList<Func<object>>>();

        public virtual object GetService(Type serviceType)
        {
            IList<Func<object>> activators;
            lock (_resolvers)
            {
                if (!_resolvers.TryGetValue(serviceType, out activators)) return null;
            }
            return activators.Last()();
        }

        public virtual IEnumerable<object> GetServices(Type serviceType)
        {
            IList<Func<object>> activators;
            lock (_resolvers)
            {
                if (!_resolvers.TryGetValue(serviceType, out activators)) return null;
            }
            return activators.Select(a => a()).ToList();
        }

        public virtual void Register(Type serviceType, Func<object> activator)
        {
            lock (_resolvers)
            {
                _resolvers[serviceType] = new List<Func<object>> { activator };
            }
        }
    }

    public static class GlobalHost
    {
        private static IDependencyResolver _resolver = new DefaultDependencyResolver();

        public static IDependencyResolver DependencyResolver
        {
            get { return _resolver; }
            set { _resolver = value; }
        }
    }
}
