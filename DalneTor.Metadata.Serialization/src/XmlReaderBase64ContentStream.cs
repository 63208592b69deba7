using System;
using System.IO;
using System.Xml;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Read-only stream over the base64 text content at the current position of an XmlReader; it
    /// ends at the first node that is not text. Closing it reads the rest of that content, so the
    /// reader is left on the node after it (past the end element too, when readEndElement is set).
    /// The reader is borrowed: closing this stream leaves it open.
    /// </summary>
    internal sealed class XmlReaderBase64ContentStream : XmlReaderContentStream
    {
        public XmlReaderBase64ContentStream(XmlReader reader, bool readEndElement)
            : base(reader, readEndElement)
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (_reader == null)
            {
                throw new ObjectDisposedException("XmlReaderBase64ContentStream");
            }
            if (count <= 0 || !XmlImport.IsTextNode(_reader.NodeType))
            {
                return 0;
            }
            int n = _reader.ReadContentAsBase64(buffer, offset, count);
            _position += n;
            return n;
        }
    }
}
