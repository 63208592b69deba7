using System;
using System.IO;
using System.Xml;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Write-only stream that writes its bytes as text content of the current element of an
    /// XmlWriter. The writer is borrowed: closing this stream leaves it open.
    /// </summary>
    internal abstract class XmlWriterContentStream : Stream
    {
        protected XmlWriter _writer;
        protected long _position;

        protected XmlWriterContentStream(XmlWriter writer)
        {
            _writer = writer ?? throw new ArgumentNullException("writer");
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => _writer != null;
        public override long Length => throw new NotSupportedException();
        public override long Position
        {
            get => _position;
            set => throw new NotSupportedException();
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            _writer = null;
            base.Dispose(disposing);
        }
    }
}
