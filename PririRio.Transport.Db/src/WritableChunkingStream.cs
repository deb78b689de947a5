/*
 * Splits whatever is written to it into fixed-size fragments and hands each one to a callback as
 * soon as it fills, reusing one pooled buffer for all of them. Close emits the last, shorter
 * fragment, and Dispose then returns the buffer to the buffer manager. Disposing the stream in a
 * using block runs Close first, so the final fragment is still emitted. Reading, seeking and
 * Length throw.
 */
namespace PririRio.Transport.Db
{
    using System;
    using System.IO;
    using System.Reflection;

    using BufferManager.Interfaces;
    using Logging.Interfaces;

    public class WritableChunkingStream : Stream
    {
        long _position;

        public WritableChunkingStream(ILogger logger, IBufferManager bufferManager, int chunkSize, Action<byte[], int, int, int> processChunkAction)
        {
            Logger = logger;
            BufferManager = bufferManager;
            ChunkSize = chunkSize;
            ChunkIndex = 0;
            ProcessChunkAction = processChunkAction;
            // One buffer is taken for the whole stream and reused, so the callback must use or
            // copy each fragment's bytes before it returns.
            ChunkBuffer = BufferManager.TakeBuffer(ChunkSize);
        }

        public ILogger Logger { get; set; }
        IBufferManager BufferManager { get; set; }
        public int ChunkSize { get; set; }
        int ChunkIndex { get; set; }
        byte[] ChunkBuffer { get; set; }
        int ChunkOffset { get; set; }
        int ChunkRemainder { get { return ChunkSize - ChunkOffset; } }
        Action<byte[], int, int, int> ProcessChunkAction { get; set; }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Flush()
        {
            return;
        }

        public override long Length
        {
            get { throw new NotImplementedException(); }
        }

        public override long Position
        {
            get
            {
                return _position;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            Logger.LogVerbose(MethodBase.GetCurrentMethod(), "WCS: stage 0: {0}, {1}, {2}, {3}, {4}", offset, count, ChunkOffset, ChunkIndex, Position);

            // Because of >=, a write that exactly fills the buffer emits it at once. For example,
            // with ChunkSize 4, writing 10 bytes emits fragments 0 and 1 here and leaves 2 bytes
            // buffered.
            while (count > 0 && count >= ChunkRemainder)
            {
                Logger.LogVerbose(MethodBase.GetCurrentMethod(), "WCS: stage 1: {0}, {1}, {2}, {3}, {4}", offset, count, ChunkOffset, ChunkIndex, Position);
                Buffer.BlockCopy(buffer, offset, ChunkBuffer, ChunkOffset, ChunkRemainder);
                _position += ChunkRemainder;
                offset += ChunkRemainder;
                count -= ChunkRemainder;
                // The offset is reset before the callback runs, and a full fragment is always
                // passed with a count of ChunkSize.
                ChunkOffset = 0;
                ProcessChunkAction(ChunkBuffer, 0, ChunkSize, ChunkIndex);
                ++ChunkIndex;
            }
            if (count > 0)
            {
                Logger.LogVerbose(MethodBase.GetCurrentMethod(), "WCS: stage 2: {0}, {1}, {2}, {3}, {4}", offset, count, ChunkOffset, ChunkIndex, Position);
                Buffer.BlockCopy(buffer, offset, ChunkBuffer, ChunkOffset, count);
                _position += count;
                ChunkOffset += count;
            }
        }

        public override void Close()
        {
            Logger.LogVerbose(MethodBase.GetCurrentMethod(), "WCS: Closing: {0}, {1}, {2}, {3}, {4}", "-", "-", ChunkOffset, ChunkIndex, Position);
            // Nothing is emitted when the last write ended exactly on a fragment boundary or
            // nothing was written, so an empty message produces no fragments.
            if (ChunkOffset > 0)
            {
                // we ignore the remaining ChunkRemainder
                ProcessChunkAction(ChunkBuffer, 0, ChunkOffset, ChunkIndex);
                ChunkOffset = 0;
            }
            // base.Close disposes the stream, which returns the pooled buffer in Dispose.
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The null check keeps a second Dispose from returning the buffer twice.
            if (disposing && ChunkBuffer != null)
            {
                BufferManager.ReturnBuffer(ChunkBuffer);
                ChunkBuffer = null;
            }
        }
    }
}
