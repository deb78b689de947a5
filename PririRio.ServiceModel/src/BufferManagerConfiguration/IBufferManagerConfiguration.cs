namespace PririRio.BufferManager.Interfaces
{
    /// <summary>
    /// Limits for the pool: MaxBufferPoolSize caps the total bytes kept, and MaxBufferSize caps the
    /// size of a single pooled buffer.
    /// </summary>
    public interface IBufferManagerConfiguration
    {
        /// <summary>
        /// Gets the size of the max buffer pool.
        /// </summary>
        /// <value>
        /// The size of the max buffer pool.
        /// </value>
        long MaxBufferPoolSize { get; }

        /// <summary>
        /// Gets the size of the max buffer.
        /// </summary>
        /// <value>
        /// The size of the max buffer.
        /// </value>
        int MaxBufferSize { get; }
    }
}
