/*
 * Resolves a cache item's name and time-to-live from the keyed entry in the configuration section,
 * or falls back to per-object defaults when the section, its collection or the entry is absent.
 * The section is looked up again on every property read.
 */
using PririRio.CacheItemConfiguration.Internal;
using System;

namespace PririRio.CacheItemConfiguration
{
    public interface ICacheItemConfiguration
    {
        String CacheItemName { get; }
        int TimeToLiveSecs { get; }
    }

    public class CacheItemConfiguration
        :
        ICacheItemConfiguration
    {
        /// <summary>
        /// Generated once per object, so an unconfigured key reads the same name from this object
        /// but a different one from another object.
        /// </summary>
        private readonly string DefaultCacheItemName = Guid.NewGuid().ToString();
        private const int DefaultTimeToLive = -1;

        public CacheItemConfiguration(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public string CacheItemName
        {
            get
            {
                if ((CacheItemConfigurationSection.Instance != null) && (CacheItemConfigurationSection.Instance.CacheItemConfigurations != null))
                {
                    // GetItemByKey yields null for an unknown key, which selects the default
                    // below.
                    if(CacheItemConfigurationSection.Instance.CacheItemConfigurations.GetItemByKey(Key) != null)
                        
                        return CacheItemConfigurationSection.Instance.CacheItemConfigurations[Key].CacheItemName;
                }

                return DefaultCacheItemName;
            }
        }

        public int TimeToLiveSecs
        {
            get
            {
                if ((CacheItemConfigurationSection.Instance != null) && (CacheItemConfigurationSection.Instance.CacheItemConfigurations != null))
                {
                    // Once an entry exists, its value is returned instead of DefaultTimeToLive.
                    if(CacheItemConfigurationSection.Instance.CacheItemConfigurations.GetItemByKey(Key) != null)
                        return CacheItemConfigurationSection.Instance.CacheItemConfigurations[Key].TimeToLiveSecs;
                }

                return DefaultTimeToLive;
            }
        }
    }
}
