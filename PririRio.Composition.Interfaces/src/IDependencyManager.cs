/*
 * Looks up components by type, either unnamed or by registration name. The generic and Type-based
 * overloads mirror each other.
 */
namespace PririRio.Composition.Interfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Resolves the service bus components.
    /// </summary>
    public interface IDependencyManager
    {
        T Resolve<T>();

        T Resolve<T>(string name);

        IEnumerable<T> ResolveAll<T>();

        object Resolve(Type type);

        object Resolve(Type type, string name);

        IEnumerable<object> ResolveAll(Type type);
    }
}
