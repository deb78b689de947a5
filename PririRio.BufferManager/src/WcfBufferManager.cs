/*
 * Wraps a pooled WCF buffer manager whose limits come from the configuration, and logs at verbose
 * level each buffer handed out or given back. Callers take buffers with TakeBuffer, hand them back
 * with ReturnBuffer, and Clear empties the pool.
 */
using System;
using System.ServiceModel.Channels;
using PririRio.BufferManager.Interfaces;
using System.Reflection;
using PririRio.Logging.Interfaces;

namespace PririRio.BufferManager
{
    public class WcfBufferManager : IBufferManager
    {
        public WcfBufferManager(ILogger logger, IBufferManagerConfiguration configuration)
        {
            Logger = logger;
            Configuration = configuration;
            // The limits are read only here, so later configuration changes never resize this
            // pool.
            InternalBufferManager = System.ServiceModel.Channels.BufferManager.CreateBufferManager(Configuration.MaxBufferPoolSize, Configuration.MaxBufferSize);
        }

        private ILogger Logger { get; set; }
        public IBufferManagerConfiguration Configuration { get; private set; }
        private System.ServiceModel.Channels.BufferManager InternalBufferManager { get; set; }

        public void Clear()
        {
            InternalBufferManager.Clear();
        }

        public void ReturnBuffer(byte[] buffer)
        {
            Logger.LogVerbose(MethodBase.GetCurrentMethod(), "Returning buffer with HashCode {0} and size {1}", buffer.GetHashCode(), buffer.Length);
            InternalBufferManager.ReturnBuffer(buffer);
        }

        public byte[] TakeBuffer(int bufferSize)
        {
            byte[] returnBuffer = InternalBufferManager.TakeBuffer(bufferSize);
            // The pool may hand out a buffer larger than bufferSize, so the logged length is the
            // actual buffer size.
            Logger.LogVerbose(MethodBase.GetCurrentMethod(), "Taking buffer with HashCode {0} and size {1}", returnBuffer.GetHashCode(), returnBuffer.Length);
            return returnBuffer;
        }
    }
}
