using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Read-only stream over the text content at the current position of an XmlReader, as bytes in
    /// the given text encoding; it ends at the first node that is not text. Closing it reads the
    /// rest of that content, so the reader is left on the node after it (past the end element too,
    /// when readEndElement is set). The reader is borrowed: closing this stream leaves it open.
    /// </summary>
    internal sealed class XmlReaderTextContentStream : XmlReaderContentStream
    {
        private readonly Encoder _encoder;
        private readonly char[] _chars = new char[1024];
        private byte[] _bytes = new byte[0];
        private int _bytesIndex;
        private int _bytesCount;
        private string _value;
        private int _valueIndex;

        public XmlReaderTextContentStream(XmlReader reader, Encoding encoding, bool readEndElement)
            : base(reader, readEndElement)
        {
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            _encoder = encoding.GetEncoder();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (_reader == null)
            {
                throw new ObjectDisposedException("XmlReaderTextContentStream");
            }
            int total = 0;
            while (total < count)
            {
                if (_bytesIndex == _bytesCount && !ReadChars())
                {
                    break;
                }
                int n = Math.Min(count - total, _bytesCount - _bytesIndex);
                Array.Copy(_bytes, _bytesIndex, buffer, offset + total, n);
                _bytesIndex += n;
                total += n;
            }
            _position += total;
            return total;
        }

        /// <summary>
        /// Fills the byte buffer from the next chunk of text; false at the end of the text.
        /// </summary>
        private bool ReadChars()
        {
            _bytesIndex = _bytesCount = 0;
            while (true)
            {
                int charCount = 0;
                if (_value != null)
                {
                    charCount = Math.Min(_chars.Length, _value.Length - _valueIndex);
                    _value.CopyTo(_valueIndex, _chars, 0, charCount);
                    _valueIndex += charCount;
                    if (charCount == 0)
                    {
                        _value = null;
                        _reader.Read();
                        continue;
                    }
                }
                else if (XmlImport.IsTextNode(_reader.NodeType))
                {
                    if (_reader.CanReadValueChunk)
                    {
                        charCount = _reader.ReadValueChunk(_chars, 0, _chars.Length);
                        if (charCount == 0)
                        {
                            _reader.Read();
                            continue;
                        }
                    }
                    else
                    {
                        _value = _reader.Value;
                        _valueIndex = 0;
                        continue;
                    }
                }
                else if (_reader.NodeType == XmlNodeType.Comment || _reader.NodeType == XmlNodeType.ProcessingInstruction)
                {
                    _reader.Read();
                    continue;
                }
                if (charCount == 0)
                {
                    // End of the text: the encoder gives back anything it still holds.
                    _bytesCount = GetBytes(0, true);
                    return _bytesCount > 0;
                }
                _bytesCount = GetBytes(charCount, false);
                if (_bytesCount > 0)
                {
                    return true;
                }
            }
        }

        private int GetBytes(int charCount, bool flush)
        {
            int maxByteCount = _encoder.GetByteCount(_chars, 0, charCount, flush);
            if (maxByteCount > _bytes.Length)
            {
                _bytes = new byte[maxByteCount];
            }
            return _encoder.GetBytes(_chars, 0, charCount, _bytes, 0, flush);
        }
    }
}
