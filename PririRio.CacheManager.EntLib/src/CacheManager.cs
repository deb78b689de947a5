/*
 * Wraps the Enterprise Library caching block behind the ICacheManager interface, forwarding every
 * add, get and remove to one cache manager built from the default factory configuration. Timed
 * adds use normal priority and an absolute expiry.
 */
using System;

namespace PririRio.CacheManager.EntLib
{
	public class CacheManager : Interfaces.ICacheManager
	{
		private Microsoft.Practices.EnterpriseLibrary.Caching.ICacheManager EntLibCacheManager { get; set; }

		public CacheManager()
		{
			EntLibCacheManager = Microsoft.Practices.EnterpriseLibrary.Caching.CacheFactory.GetCacheManager();
		}

		public void Add(string key, object value)
		{
			EntLibCacheManager.Add(key, value);
		}

		public void Add(string key, object value, int timeToLiveSecs)
		{
			// With timeToLiveSecs of 60, the item expires one minute after this call, whether or
			// not it is read; no refresh action is registered.
			EntLibCacheManager.Add(key, 
				value, 
				Microsoft.Practices.EnterpriseLibrary.Caching.CacheItemPriority.Normal, 
				null, 
				new Microsoft.Practices.EnterpriseLibrary.Caching.Expirations.AbsoluteTime(TimeSpan.FromSeconds(timeToLiveSecs)));
		}

		public void Add<T>(string key, T value) where T : class
		{
			EntLibCacheManager.Add(key, value);
		}

		public void Add<T>(string key, T value, int timeToLiveSecs) where T : class
		{
			EntLibCacheManager.Add(key,
				value,
				Microsoft.Practices.EnterpriseLibrary.Caching.CacheItemPriority.Normal,
				null,
				new Microsoft.Practices.EnterpriseLibrary.Caching.Expirations.AbsoluteTime(TimeSpan.FromSeconds(timeToLiveSecs)));
		}

		public object Get(string key)
		{
			return EntLibCacheManager.GetData(key);
		}

		public T Get<T>(string key) where T : class
		{
			var value = EntLibCacheManager.GetData(key);
			if (value == null)
				return null;
			
			// A missing key returns null, but a value of another type throws, so callers can tell
			// the two cases apart.
			var castObj = value as T;
			if (castObj == null)
				throw new InvalidCastException(String.Format("Unable to cast object with key {0} to type {1}", key, typeof (T).Name));

			return castObj;
		}

		public object Remove(string key)
		{
			// Reads first so the removed value can be returned; null if the key was absent.
			var current = Get(key);
			EntLibCacheManager.Remove(key);
			return current;
		}

		public T Remove<T>(string key) where T : class
		{
			// A value of another type throws here, so the entry is left in place.
			var current = Get<T>(key);
			EntLibCacheManager.Remove(key);
			return current;
		}
	}
}
