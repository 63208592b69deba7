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
    internal sealed class XmlWriterEncodingContentStream : XmlWriterContentStream
    {
        private readonly Decoder _decoder;
        private char[] _chars = new char[256];

        public XmlWriterEncodingContentStream(XmlWriter writer, Encoding encoding)
            : base(writer)
        {
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            _decoder = encoding.GetDecoder();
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
            base.Dispose(disposing);
        }
    }
}
