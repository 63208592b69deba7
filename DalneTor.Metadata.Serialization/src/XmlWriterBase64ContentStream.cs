using System;
using System.IO;
using System.Xml;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Write-only stream that writes its bytes as base64 text content of the current element of an
    /// XmlWriter. The writer is borrowed: closing this stream leaves it open.
    /// </summary>
    internal sealed class XmlWriterBase64ContentStream : XmlWriterContentStream
    {

        public XmlWriterBase64ContentStream(XmlWriter writer)
            : base(writer)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (_writer == null)
            {
                throw new ObjectDisposedException("XmlWriterBase64ContentStream");
            }
            if (count > 0)
            {
                _writer.WriteBase64(buffer, offset, count);
                _position += count;
            }
        }
    }
}
