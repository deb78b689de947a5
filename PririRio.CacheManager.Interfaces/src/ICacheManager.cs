/*
 * Declares a key-based cache contract with two groups of members: Add, Get and Remove for stored
 * values, and Auto variants that register a factory delegate under a key in place of a value.
 */
using System;

namespace PririRio.CacheManager.Interfaces
{
    public interface ICacheManager
    {
        void Add(string key, object value);
        void Add(string key, object value, int timeToLiveSecs);

        void Add<T>(string key, T value)
            where T : class;
        void Add<T>(string key, T value, int timeToLiveSecs)
            where T : class;

        object Get(string key);
        T Get<T>(string key)
            where T : class;

        object Remove(string key);
        T Remove<T>(string key)
                where T : class;

        /// <summary>
        /// The isThreadSafe flag travels with the factory; every generic overload in the interface
        /// accepts only reference types.
        /// </summary>
        void AutoAdd<T>(string key, Func<T> valueFactory, bool isThreadSafe)
            where T : class;
        void AutoAdd<T>(string key, Func<T> valueFactory, bool isThreadSafe, int timeToLiveSecs)
            where T : class;

        object AutoGet(string key);
        T AutoGet<T>(string key)
            where T : class;

        object AutoRemove(string key);
        T AutoRemove<T>(string key)
                where T : class;

    }

   
}
