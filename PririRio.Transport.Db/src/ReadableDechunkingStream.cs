/*
 * Presents a message stored as numbered fragments as a forward-only readable stream, fetching each
 * fragment through a callback only when the reader reaches it. The caller supplies the total
 * length and the fragment count. Read copies whole remainders of fragments while the request
 * covers them, then a partial slice, tracking the position and the offset within the current
 * fragment. Seeking, writing and setting the position throw.
 */
namespace PririRio.Transport.Db
{
    using System;
    using System.IO;
    using System.Reflection;

    using Logging.Interfaces;

    public class ReadableDechunkingStream : Stream
    {
        /// <summary>
        /// Set from the length of each fetched fragment, so fragments need not share one size; it
        /// is 0 after the last fragment.
        /// </summary>
        int _chunkSize;
        readonly long _length;
        long _position;

        public ReadableDechunkingStream(ILogger logger, long length, int chunkCount, Func<int, byte[]> retrieveChunkFunc)
        {
            Logger = logger;
            _length = length;
            ChunkCount = chunkCount;
            RetrieveChunkFunc = retrieveChunkFunc;
        }

        public ILogger Logger { get; set; }

        public int ChunkSize
        {
            get { return _chunkSize; }
        }
        int ChunkIndex { get; set; }
        byte[] ChunkBuffer { get; set; }
        public bool HasChunk { get { return (null != ChunkBuffer); } }
        int ChunkOffset { get; set; }
        int ChunkRemainder { get { return ChunkSize - ChunkOffset; } }
        public int ChunkCount { get; set; }
        Func<int, byte[]> RetrieveChunkFunc { get; set; }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override void Flush()
        {
            return;
        }

        public override long Length
        {
            get { return _length; }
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
            Logger.LogVerbose(MethodBase.GetCurrentMethod(), "RDS: stage 0: {0}, {1}, {2}, {3}, {4}", offset, count, ChunkOffset, ChunkIndex, Position);

            // Reaching the stored length ends the stream, even if fragments remain.
            if (Position >= Length)
            {
                return 0;
            }

            if (!HasChunk)
            {
                RetrieveNextChunk();
            }

            var alreadyRead = 0;
            // Each pass drains the rest of the current fragment and fetches the next. For example,
            // with fragments of 4, 4 and 2 bytes, Read with count 6 copies 4 here, then 2 bytes of
            // the second fragment below, leaving ChunkOffset 2 and returning 6.
            while (HasChunk && (count > 0) && (count >= ChunkRemainder))
            {
                Logger.LogVerbose(MethodBase.GetCurrentMethod(), "RDS: stage 1: {0}, {1}, {2}, {3}, {4}", offset, count, ChunkOffset, ChunkIndex, Position);
                Buffer.BlockCopy(ChunkBuffer, ChunkOffset, buffer, offset, ChunkRemainder);
                _position += ChunkRemainder;
                offset += ChunkRemainder;
                count -= ChunkRemainder;
                alreadyRead += ChunkRemainder;
                RetrieveNextChunk();
            }

            // do we still need to transfer something?
            if (HasChunk && (count > 0))
            {
                // The request ends inside this fragment, so only part of it is copied, and
                // ChunkOffset moves so the next Read resumes there.
                Logger.LogVerbose(MethodBase.GetCurrentMethod(), "RDS: stage 2: {0}, {1}, {2}, {3}, {4}", offset, count, ChunkOffset, ChunkIndex, Position);
                Buffer.BlockCopy(ChunkBuffer, ChunkOffset, buffer, offset, count);
                _position += count;
                ChunkOffset += count;
                alreadyRead += count;
                count = 0;
            }

            // Fewer bytes than requested come back only when the fragments run out. In the
            // example, a second Read of 6 copies the last 2 bytes of the second fragment plus the
            // 2-byte third fragment and returns 4.
            return alreadyRead;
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
            throw new NotImplementedException();
        }

        bool RetrieveNextChunk()
        {
            if (ChunkIndex < ChunkCount)
            {
                ChunkBuffer = RetrieveChunkFunc(ChunkIndex);
                _chunkSize = ChunkBuffer.Length;
            }
            else
            {
                ChunkBuffer = null;
                _chunkSize = 0;
            }
            // The index advances even past ChunkCount, so once the fragments are exhausted every
            // later call leaves ChunkBuffer null.
            ++ChunkIndex;
            ChunkOffset = 0;
            return HasChunk;
        }
    }
}
