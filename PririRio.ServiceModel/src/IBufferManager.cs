namespace PririRio.BufferManager.Interfaces
{
    /// <summary>
    /// Callers must hand back each taken buffer at most once and stop using it afterwards, since
    /// the pool may lend the same array again.
    /// </summary>
    public interface IBufferManager
    {
        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();

        /// <summary>
        /// Returns the buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        void ReturnBuffer(byte[] buffer);

        /// <summary>
        /// Takes the buffer.
        /// </summary>
        /// <param name="bufferSize">Size of the buffer.</param>
        byte[] TakeBuffer(int bufferSize);

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        IBufferManagerConfiguration Configuration { get; }
    }
}
