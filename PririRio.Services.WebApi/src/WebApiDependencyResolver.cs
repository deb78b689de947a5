/*
 * Connects Web API to the shared DependencyManager container and turns resolution failures into
 * empty results so Web API can use its defaults.
 */
using System;
using System.Collections.Generic;
using System.Web.Http.Dependencies;
using PririRio.Composition.Interfaces;

namespace PririRio.Services.WebApi
{
    public class WebApiDependencyResolver : IDependencyResolver
    {
        /// <summary>
        /// The same object serves as every request scope, so ending a scope releases nothing.
        /// </summary>
        public IDependencyScope BeginScope()
        {
            return this;
        }

        public object GetService(Type type)
        {
            try
            {
                return DependencyManager.Instance.Resolve(type);
            }
            catch
            {
                // Returning null rather than throwing lets Web API fall back to its own default
                // services.
                return null;
            }
        }

        public IEnumerable<object> GetServices(Type type)
        {
            try
            {
                return DependencyManager.Instance.ResolveAll(type);
            }
            catch
            {
                return new List<object>();
            }
        }

        public void Dispose()
        {
        }
    }
}
