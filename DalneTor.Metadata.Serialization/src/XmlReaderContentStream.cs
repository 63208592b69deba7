using System;
using System.IO;
using System.Xml;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Read-only stream over the text content at the current position of an XmlReader; it ends at
    /// the first node that is not text. Closing it reads the rest of that content, so the reader
    /// is left on the node after it (past the end element too, when readEndElement is set). The
    /// reader is borrowed: closing this stream leaves it open.
    /// </summary>
    internal abstract class XmlReaderContentStream : Stream
    {
        protected XmlReader _reader;
        private readonly bool _readEndElement;
        protected long _position;

        protected XmlReaderContentStream(XmlReader reader, bool readEndElement)
        {
            _reader = reader ?? throw new ArgumentNullException("reader");
            _readEndElement = readEndElement;
        }

        public override bool CanRead => _reader != null;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position
        {
            get => _position;
            set => throw new NotSupportedException();
        }

        public override void Flush()
        {
        }

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing && _reader != null && _reader.ReadState == ReadState.Interactive)
            {
                var temp = new byte[4096];
                while (Read(temp, 0, temp.Length) > 0)
                { }
                if (_readEndElement && _reader.NodeType == XmlNodeType.EndElement)
                {
                    _reader.ReadEndElement();
                }
            }
            _reader = null;
            base.Dispose(disposing);
        }
    }
}
