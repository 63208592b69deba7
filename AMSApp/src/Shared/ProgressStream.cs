using System;
using System.IO;
using FenlaNor.AMS.App;

namespace AMSApp.Shared
{
    /// <summary>
    /// Read-only view of a downloaded stream that reports, after each read, how many bytes have
    /// been read of the expected length (0 when the length is unknown). The wrapped stream stays
    /// with its owner, who disposes it.
    /// </summary>
    public class ProgressStream : Stream
    {
        private readonly Stream _inner;
        private readonly long _totalSize;
        private long _processedSize;

        public event EventHandler<ProgressEventArgs> GetDataProgress;

        public ProgressStream(Stream inner, long totalSize)
        {
            _inner = inner;
            _totalSize = totalSize;
        }

        public override bool CanRead => _inner.CanRead;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => _totalSize;

        public override long Position
        {
            get => _processedSize;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var read = _inner.Read(buffer, offset, count);
            if (read > 0)
            {
                _processedSize += read;
                GetDataProgress?.Invoke(this, new ProgressEventArgs(_processedSize, _totalSize, null, ProgressState.Retrieving));
            }

            return read;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
