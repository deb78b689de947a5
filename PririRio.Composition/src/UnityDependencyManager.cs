/*
 * Forwards every resolution call to one Unity container, which the subclass's CreateContainer
 * builds on first use by whichever method is called first.
 */
using Unity;
using System;
using System.Collections.Generic;
using PririRio.Composition.Interfaces;
using Microsoft.Practices.Unity.Configuration;

namespace PririRio.Composition
{
    public abstract class UnityDependencyManager : IDependencyManager
    {      
        private readonly Lazy<IUnityContainer> _container;

        protected abstract IUnityContainer CreateContainer();

        protected UnityDependencyManager()
        {
            // The delegate defers the virtual CreateContainer call until after derived
            // constructors have run. Thread-safe mode runs it at most once under concurrent first
            // calls, and if it throws, the same exception is rethrown on every later access.
            _container = new Lazy<IUnityContainer>(CreateContainer, true);
        }

        private IUnityContainer Container
        {
            get { return _container.Value; }
        }

        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        public T Resolve<T>(string name)
        {
            return Container.Resolve<T>(name);
        }

        /// <summary>
        /// Unity's ResolveAll returns only named registrations, so an unnamed mapping of T is not
        /// included.
        /// </summary>
        public IEnumerable<T> ResolveAll<T>()
        {
            return Container.ResolveAll<T>();
        }

        public object Resolve(Type type)
        {
            return Container.Resolve(type);
        }

        public object Resolve(Type type, string name)
        {
            return Container.Resolve(type, name);
        }

        public IEnumerable<object> ResolveAll(Type type)
        {
            return Container.ResolveAll(type);
        }
    }
}
