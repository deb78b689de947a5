/*
 * Exposes the buffer pool limits for one named entry of the buffer manager configuration section.
 * Each property read looks the entry up by key again, and nothing is cached.
 */
using PririRio.BufferManager.Interfaces;
using PririRio.ServiceModel.BufferManagerConfiguration.Internal;

namespace PririRio.ServiceModel.BufferManagerConfiguration
{
    public class BufferManagerConfiguration : IBufferManagerConfiguration
    {
        public BufferManagerConfiguration(string key)
        {
            Key = key;
        }

        private string Key { get; set; }

        /// <summary>
        /// The collection lookup returns null for an unknown key, so reading either property then
        /// throws.
        /// </summary>
        public long MaxBufferPoolSize => BufferManagerConfigurationSection.Instance.BufferManagerConfigurations[Key].MaxBufferPoolSize;

        public int MaxBufferSize => BufferManagerConfigurationSection.Instance.BufferManagerConfigurations[Key].MaxBufferSize;
    }
}
