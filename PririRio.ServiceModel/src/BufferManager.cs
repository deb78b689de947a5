using System;
using System.Reflection;
using System.ServiceModel.Channels;
using PririRio.BufferManager.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.ServiceModel.BufferManagerConfiguration;

namespace PririRio.ServiceModel
{
    /// <summary>
    /// Wraps the framework pool and logs each hand-out and return with the array's hash code, so a
    /// take can be matched to its return.
    /// </summary>
    public class BufferManager : IBufferManager
    {
        public BufferManager(ILogger logger, IBufferManagerConfiguration configuration)
        {
            Logger = logger;
            Configuration = configuration;
            // The pool is built once from the configuration passed in, so later changes to that
            // configuration do not resize it.
            InternalBufferManager = System.ServiceModel.Channels.BufferManager.CreateBufferManager(Configuration.MaxBufferPoolSize, Configuration.MaxBufferSize);
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        private ILogger Logger { get; set; }

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        public IBufferManagerConfiguration Configuration { get; private set; }

        /// <summary>
        /// Gets or sets the internal buffer manager.
        /// </summary>
        /// <value>
        /// The internal buffer manager.
        /// </value>
        private System.ServiceModel.Channels.BufferManager InternalBufferManager { get; set; }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // Drops the buffers held in the pool. Buffers still out with callers are not affected.
            InternalBufferManager.Clear();
        }

        /// <summary>
        /// Returns the buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        public void ReturnBuffer(byte[] buffer)
        {
            // Logging happens before the return because once the array is back in the pool it may
            // be handed to another caller at once.
            Logger.LogVerbose(MethodBase.GetCurrentMethod(), "Returning buffer with HashCode {0} and size {1}", buffer.GetHashCode(), buffer.Length);
            InternalBufferManager.ReturnBuffer(buffer);
        }

        /// <summary>
        /// Takes the buffer.
        /// </summary>
        /// <param name="bufferSize">Size of the buffer.</param>
        public byte[] TakeBuffer(int bufferSize)
        {
            // The pooled buffer can be longer than bufferSize because the pool hands out arrays
            // from fixed size classes, so callers must track their own data length.
            var item = InternalBufferManager.TakeBuffer(bufferSize);
            Logger.LogVerbose(MethodBase.GetCurrentMethod(), "Taking buffer with HashCode {0} and size {1}", item.GetHashCode(), item.Length);
            return item;
        }
    }
}
