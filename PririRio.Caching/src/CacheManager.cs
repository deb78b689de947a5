/*
 * Wraps the process-wide default MemoryCache behind ICacheManager, storing values either forever
 * or with an absolute expiry a given number of seconds from now. Keys can also be registered with
 * a factory through AutoAdd. AutoGet then returns the cached value or, on a miss, runs that
 * factory, caches its result and returns it. Factories live in a concurrent dictionary separate
 * from the cache, so AutoRemove clears both. Generic overloads return null for a missing key and
 * throw InvalidCastException when the stored value is not of the requested type.
 */
using System;
using System.Runtime.Caching;
using System.Collections.Concurrent;
using PririRio.CacheManager.Interfaces;

namespace PririRio.Caching
{
	public class CacheManager : ICacheManager
	{
		private MemoryCache Cache
		{
			get;
			set;
		}

		/// <summary>
		/// Keyed like the cache entries. TryAdd in AutoAdd means a second registration for an
		/// existing key is ignored and the first factory stays.
		/// </summary>
		private readonly ConcurrentDictionary<string, ValueFactory> valueFactories = new ConcurrentDictionary<string, ValueFactory>();

		public CacheManager()
		{
			// MemoryCache.Default is shared across the process, so entries here are visible to any
			// other code using the default cache.
			Cache = MemoryCache.Default;
		}

		public void Add(string key, object value)
		{
			// MemoryCache.Add keeps an existing entry for the key rather than replacing it.
			Cache.Add(key, value, DateTimeOffset.MaxValue);
		}

		public void Add(string key, object value, int timeToLiveSecs)
		{
			// Expiry is absolute, not sliding. With timeToLiveSecs 60, the entry expires 60
			// seconds after this call however often it is read.
			Cache.Add(key, value, new DateTimeOffset(DateTime.UtcNow.AddSeconds(timeToLiveSecs)));
		}

		public void Add<T>(string key, T value) where T : class
		{
			Cache.Add(key, value, DateTimeOffset.MaxValue);
		}

		public void Add<T>(string key, T value, int timeToLiveSecs) where T : class
		{
			Cache.Add(key, value, new DateTimeOffset(DateTime.UtcNow.AddSeconds(timeToLiveSecs)));
		}

		public object Get(string key)
		{
			return Cache.Get(key);
		}

		public T Get<T>(string key) where T : class
		{
			var value = Cache.Get(key);

			if (value == null)
			{
				return null;
			}

			var castObject = value as T;

			if (castObject == null)
			{
				throw new InvalidCastException(string.Format("Unable to cast object with key {0} to type {1}", key, typeof(T).Name));
			}

			return castObject;
		}

		public object Remove(string key)
		{
			// Reads the value before removing it so it can be returned; a missing key yields null.
			var removedObject = Get(key);
			Cache.Remove(key);
			return removedObject;
		}

		public T Remove<T>(string key) where T : class
		{
			var removedObject = Get<T>(key);
			Cache.Remove(key);
			return removedObject;
		}

		public void AutoAdd<T>(string key, Func<T> valueFactory, bool isThreadSafe) where T : class
		{
			valueFactories.TryAdd(key, new ValueFactory<T>(valueFactory, isThreadSafe));
		}

		public void AutoAdd<T>(string key, Func<T> valueFactory, bool isThreadSafe, int timeToLiveSecs) where T : class
		{
			valueFactories.TryAdd(key, new ValueFactory<T>(valueFactory, isThreadSafe, timeToLiveSecs));
		}

		public object AutoGet(string key)
		{
			// Check if already cached and return it
			var cachedObject = Cache.Get(key);
			if (cachedObject != null)
			{
				return cachedObject;
			}

			// Check if we have a value factory to get new object
			ValueFactory valueFactory = null;
			if (!valueFactories.TryGetValue(key, out valueFactory))
			{
				return null;
			}

			// Thread-safe factories lock on their own LockObject and check the cache again inside
			// the lock, so concurrent misses on one key run the factory once. Otherwise each
			// concurrent caller may run it.
			if (valueFactory.IsThreadSafe)
			{
				lock(valueFactory.LockObject)
				{
					// Check if another thread already got and added the object
					cachedObject = Cache.Get(key);
					if (cachedObject != null)
					{
						return cachedObject;
					}

					// Call the func and add the results to the cache from this one thread
					cachedObject = valueFactory.Func();
					// The generated value is added with the time to live registered for the
					// factory, if any.
					AddGenerated(key, cachedObject, valueFactory);
					return cachedObject;
				}
			}
			else
			{
				// Call the func and add the results to the cache
				cachedObject = valueFactory.Func();
				AddGenerated(key, cachedObject, valueFactory);
				return cachedObject;
			}
		}

		public T AutoGet<T>(string key) where T : class
		{
			var value = AutoGet(key);

			if (value == null)
			{
				return null;
			}

			var castObject = value as T;

			if (castObject == null)
			{
				throw new InvalidCastException(string.Format("Unable to cast object with key {0} to type {1}", key, typeof(T).Name));
			}

			return castObject;
		}

		private void AddGenerated(string key, object value, ValueFactory valueFactory)
		{
			if (valueFactory.TimeToLiveSecs.HasValue)
			{
				Add(key, value, valueFactory.TimeToLiveSecs.Value);
			}
			else
			{
				Add(key, value);
			}
		}

		public object AutoRemove(string key)
		{
			// Reads the cache only, without running the factory, so an expired or never-built
			// value returns null while its factory is still discarded.
			var removedObject = Get(key);
			ValueFactory valueFactoryToRemove;
			valueFactories.TryRemove(key, out valueFactoryToRemove);
			Cache.Remove(key);
			return removedObject;
		}

		public T AutoRemove<T>(string key) where T : class
		{
			var removedObject = AutoRemove(key);

			if (removedObject == null)
			{
				return null;
			}

			var castObject = removedObject as T;

			if (castObject == null)
			{
				throw new InvalidCastException(string.Format("Unable to cast object with key {0} to type {1}", key, typeof(T).Name));
			}

			return castObject;
		}
	}
}
