/*
 * Exposes one keyed entry of the application's buffer manager configuration section as
 * IBufferManagerConfiguration, looking both limits up in that section again on every property
 * read.
 */
using PririRio.BufferManager.Configuration;
using PririRio.BufferManager.Interfaces;

namespace PririRio.BufferManager
{
    public class BufferManagerConfiguration : IBufferManagerConfiguration
    {
        public BufferManagerConfiguration(string key)
        {
            Key = key;
        }

        /// <summary>
        /// If no entry carries this key, the collection lookup returns null and both getters throw.
        /// </summary>
        private string Key { get; set; } 
        public long MaxBufferPoolSize
        {
            get { return BufferManagerConfigurationSection.Instance.BufferManagerConfigurations[Key].MaxBufferPoolSize; }
        }

        public int MaxBufferSize
        {
            get { return BufferManagerConfigurationSection.Instance.BufferManagerConfigurations[Key].MaxBufferSize; }
        }
    }
}
