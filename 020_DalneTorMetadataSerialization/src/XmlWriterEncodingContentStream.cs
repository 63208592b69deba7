using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Write-only stream that decodes its bytes with the given text encoding and writes the chars
    /// as text content of the current element of an XmlWriter. The writer is borrowed: closing
    /// this stream leaves it open.
    /// </summary>
    internal sealed class XmlWriterEncodingContentStream : Stream
    {
        private XmlWriter _writer;
        private readonly Decoder _decoder;
        private char[] _chars = new char[256];
        private long _position;

        public XmlWriterEncodingContentStream(XmlWriter writer, Encoding encoding)
        {
            _writer = writer ?? throw new ArgumentNullException("writer");
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            _decoder = encoding.GetDecoder();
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

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (_writer == null)
            {
                throw new ObjectDisposedException("XmlWriterEncodingContentStream");
            }
            int maxCharCount = _decoder.GetCharCount(buffer, offset, count, false);
            if (maxCharCount > _chars.Length)
            {
                _chars = new char[maxCharCount];
            }
            int charCount = _decoder.GetChars(buffer, offset, count, _chars, 0, false);
            if (charCount > 0)
            {
                _writer.WriteChars(_chars, 0, charCount);
            }
            _position += count;
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing && _writer != null)
            {
                // Writes whatever the decoder still holds of a split character.
                int charCount = _decoder.GetChars(new byte[0], 0, 0, _chars, 0, true);
                if (charCount > 0)
                {
                    _writer.WriteChars(_chars, 0, charCount);
                }
            }
            _writer = null;
            base.Dispose(disposing);
        }
    }
}
