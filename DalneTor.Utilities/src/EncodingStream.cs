using System;
using System.IO;
using System.Text;

namespace DalneTor.Utilities
{
    /// <summary>
    /// Stream over a base stream of text in the given text encoding. In Encode mode bytes written
    /// here are Ascii85-encoded onto the base stream; the final partial block is written when the
    /// stream is closed. In Decode mode reads return the bytes decoded from the base stream, with
    /// whitespace between characters skipped. A lineLength above 0 breaks encoded text into lines
    /// of that many characters; 0 writes one line.
    /// </summary>
    public sealed class EncodingStream : Stream
    {
        const int CharBufferSize = 1024;

        Stream _baseStream;
        readonly Ascii85Encoding _encoding;
        readonly EncodingMode _mode;
        readonly Encoding _textEncoding;
        readonly int _lineLength;

        // Encode: bytes of the block being filled, and encoded chars not yet written.
        readonly byte[] _block = new byte[Ascii85Encoding.BytesPerBlock];
        int _blockCount;
        /// <summary>
        /// The size check runs only after a whole block has been appended, so the buffer has room
        /// past CharBufferSize for that block's characters and a line break.
        /// </summary>
        readonly char[] _chars = new char[CharBufferSize + Ascii85Encoding.CharsPerBlock + 2];
        int _charCount;
        int _lineColumn;

        // Decode: chars of the group being collected, and decoded bytes not yet read.
        Decoder _decoder;
        readonly char[] _group = new char[Ascii85Encoding.CharsPerBlock];
        int _groupCount;
        readonly byte[] _decoded = new byte[Ascii85Encoding.BytesPerBlock];
        int _decodedIndex, _decodedCount;
        bool _eof;
        long _position;

        public EncodingStream(Stream baseStream, Ascii85Encoding encoding, EncodingMode mode, Encoding textEncoding, int lineLength)
        {
            if (baseStream == null)
                throw new ArgumentNullException("baseStream");
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            if (textEncoding == null)
                throw new ArgumentNullException("textEncoding");
            if (lineLength < 0)
                throw new ArgumentOutOfRangeException("lineLength", "Invalid line length = " + lineLength);

            _baseStream = baseStream;
            _encoding = encoding;
            _mode = mode;
            _textEncoding = textEncoding;
            _lineLength = lineLength;

            if (mode == EncodingMode.Decode)
                _decoder = textEncoding.GetDecoder();
        }

        public override bool CanRead { get { return _baseStream != null && _mode == EncodingMode.Decode; } }
        public override bool CanWrite { get { return _baseStream != null && _mode == EncodingMode.Encode; } }
        public override bool CanSeek { get { return false; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position
        {
            get { return _position; }
            set { throw new NotSupportedException(); }
        }

        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!CanWrite)
                throw new NotSupportedException("Stream is not open for encoding");

            for (int i = 0; i < count; ++i)
            {
                _block[_blockCount++] = buffer[offset + i];

                if (_blockCount == Ascii85Encoding.BytesPerBlock)
                    EncodePendingBlock();
            }

            // Position counts the raw bytes written, not the encoded characters sent to the base
            // stream.
            _position += count;
        }

        void EncodePendingBlock()
        {
            var encoded = new char[Ascii85Encoding.CharsPerBlock];
            // A partial final block is encoded with fewer than BytesPerBlock bytes, so n can be
            // below CharsPerBlock.
            int n = _encoding.EncodeBlock(_block, 0, _blockCount, encoded, 0);
            _blockCount = 0;

            for (int i = 0; i < n; ++i)
            {
                // The break goes in before the next character rather than after a full line, so
                // the text never ends with a newline. A line length of 0 never breaks.
                if (_lineLength > 0 && _lineColumn == _lineLength)
                {
                    _chars[_charCount++] = '\n';
                    _lineColumn = 0;
                }

                _chars[_charCount++] = encoded[i];
                ++_lineColumn;
            }

            // Characters are batched and converted to bytes about CharBufferSize at a time, not
            // once per block.
            if (_charCount >= CharBufferSize)
                WritePendingChars();
        }

        void WritePendingChars()
        {
            if (_charCount == 0)
                return;

            byte[] bytes = _textEncoding.GetBytes(_chars, 0, _charCount);
            _baseStream.Write(bytes, 0, bytes.Length);
            _charCount = 0;
        }

        /// <summary>
        /// Writes the whole blocks encoded so far; a partial block waits for more bytes or Close.
        /// </summary>
        public override void Flush()
        {
            if (_baseStream == null)
                return;

            // Only whole encoded blocks go out. The partial block stays in _block, because
            // encoding it now would end the data in the middle of the stream.
            if (_mode == EncodingMode.Encode)
                WritePendingChars();

            _baseStream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!CanRead)
                throw new NotSupportedException("Stream is not open for decoding");

            int total = 0;

            while (total < count)
            {
                if (_decodedIndex == _decodedCount && !DecodeNextBlock())
                    break;

                int n = Math.Min(count - total, _decodedCount - _decodedIndex);
                Array.Copy(_decoded, _decodedIndex, buffer, offset + total, n);
                _decodedIndex += n;
                total += n;
            }

            _position += total;
            return total;
        }

        bool DecodeNextBlock()
        {
            // The caller has used up every decoded byte, so the buffer is reused from the start.
            _decodedIndex = _decodedCount = 0;

            while (!_eof)
            {
                int c = ReadChar();

                if (c < 0)
                {
                    _eof = true;
                    break;
                }

                // This also skips the line breaks that Encode mode inserts.
                if (char.IsWhiteSpace((char)c))
                    continue;

                // The zero-block character stands for a whole block only at the start of a group.
                // Inside a group it is collected like any other character, and DecodeBlock deals
                // with it.
                if (c == _encoding.ZeroBlockChar && _groupCount == 0)
                {
                    _group[0] = (char)c;
                    _decodedCount = _encoding.DecodeBlock(_group, 0, 1, _decoded, 0);
                    return true;
                }

                _group[_groupCount++] = (char)c;

                if (_groupCount == Ascii85Encoding.CharsPerBlock)
                {
                    _decodedCount = _encoding.DecodeBlock(_group, 0, _groupCount, _decoded, 0);
                    _groupCount = 0;
                    return true;
                }
            }

            if (_groupCount == 0)
                return false;

            // In Ascii85 a final group of k characters gives k-1 bytes, so a lone character
            // carries no data.
            if (_groupCount == 1)
                throw new InvalidDataException("Unexpected end of base-85 data");

            _decodedCount = _encoding.DecodeBlock(_group, 0, _groupCount, _decoded, 0);
            _groupCount = 0;
            return true;
        }

        readonly byte[] _readByte = new byte[1];
        /// <summary>
        /// Two chars because one byte fed to the decoder can finish a surrogate pair.
        /// </summary>
        readonly char[] _readChar = new char[2];
        int _readCharIndex, _readCharCount;

        int ReadChar()
        {
            // The decoder gets one byte at a time, so the base stream is never read past the
            // character needed. The loop goes on while the decoder is still waiting for more bytes
            // of a multi-byte character.
            while (_readCharIndex == _readCharCount)
            {
                _readCharIndex = 0;

                if (_baseStream.Read(_readByte, 0, 1) != 1)
                {
                    // At the end of the stream, flush=true makes the decoder give up any bytes it
                    // is holding. Only when it returns nothing is the input over.
                    _readCharCount = _decoder.GetChars(_readByte, 0, 0, _readChar, 0, true);

                    if (_readCharCount == 0)
                        return -1;
                }
                else
                    _readCharCount = _decoder.GetChars(_readByte, 0, 1, _readChar, 0, false);
            }

            return _readChar[_readCharIndex++];
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && _baseStream != null)
                {
                    if (_mode == EncodingMode.Encode)
                    {
                        // The partial final block must be encoded before the pending chars are
                        // written, and both must happen before the base stream is disposed.
                        if (_blockCount > 0)
                            EncodePendingBlock();

                        WritePendingChars();
                    }

                    _baseStream.Dispose();
                }
            }
            finally
            {
                // This is cleared even if the final write throws, so CanRead and CanWrite turn
                // false and Flush does nothing after dispose.
                _baseStream = null;
                base.Dispose(disposing);
            }
        }
    }
}
